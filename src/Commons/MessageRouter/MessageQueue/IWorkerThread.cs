/*
 * Contract with a single parameterless method for retrieving the next work item.
 */
namespace Torritix.SupportAssist.Client.MessageRouter.MessageQueue
{
    public interface IWorkerThread
    {
        void RetrieveWorkItem();
    }
}
