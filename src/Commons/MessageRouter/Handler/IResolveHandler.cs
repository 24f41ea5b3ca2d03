/*
 * Contract that carries out the work described by one QueueItem from the message queue.
 */
using Torritix.SupportAssist.Client.MessageRouter.MessageQueue;

namespace Torritix.SupportAssist.Client.MessageRouter.Handler
{
    public interface IResolveHandler
    {
        void Execute(QueueItem queueItem);
    }
}
