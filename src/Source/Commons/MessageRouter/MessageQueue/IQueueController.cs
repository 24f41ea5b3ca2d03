namespace Torritix.SupportAssist.Client.MessageRouter.MessageQueue
{
    public interface IQueueController<T> where T : QueueItem
    {
        void Enqueue(T t);

        T WaitForTheNewItem();
    }
}
