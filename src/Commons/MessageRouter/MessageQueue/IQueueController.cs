namespace Torritix.SupportAssist.Client.MessageRouter.MessageQueue
{
    /// <summary>
    /// Contract for a queue of items waiting to be processed
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IQueueController<T> where T : QueueItem
    {
        /// <summary>
        /// To enqueue items
        /// </summary>
        /// <param name="t"></param>
        void Enqueue(T t);

        /// <summary>
        /// Blocking wait method for new item
        /// </summary>
        /// <returns></returns>
        T WaitForTheNewItem();
    }
}
