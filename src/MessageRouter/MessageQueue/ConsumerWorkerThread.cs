using Torritix.SupportAssist.Client.MessageRouter.Handler;
using Torritix.SupportAssist.Client.Logger;
using Torritix.SupportAssist.Client.DomainModel;

namespace Torritix.SupportAssist.Client.MessageRouter.MessageQueue
{
    public class ConsumerWorkerThread : IWorkerThread
    {
        private readonly IQueueController<QueueItem> _controller;
        private readonly IResolveHandler _resolveHandler;

        /// <summary>
        /// Initializes an instance of <see cref="ConsumerWorkerThread"/>
        /// in <see cref="IQueueController{T}"/>, <see cref="IResolveHandler"/> 
        /// </summary>
        /// <param name="controller"></param>
        /// <param name="resolveHandler"></param>
        public ConsumerWorkerThread(
            IQueueController<QueueItem> controller,
            IResolveHandler resolveHandler)
        {
            this._controller = controller;
            this._resolveHandler = resolveHandler;
        }

        /// <summary>
        /// Waits for new Queue item and send it for further process
        /// </summary>
        public void RetrieveWorkItem()
        {
            // Never returns, so run it on its own thread. Each item is handed to the thread pool,
            // so handlers run concurrently and may finish out of queue order.
            while (true)
            {
                // Can be null when the queue wakes with nothing left or fails; Execute ignores
                // null items.
                var queueItem = _controller.WaitForTheNewItem();
                Task.Run(() =>
                {
                    this.TriggerHandler(queueItem);
                });
            }
        }

        /// <summary>
        /// Invoke respective handler
        /// </summary>
        /// <param name="request"></param>
        private void TriggerHandler(QueueItem request)
        {
            this._resolveHandler.Execute(request);
        }
    }
}
