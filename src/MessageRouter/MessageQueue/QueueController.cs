using Torritix.SupportAssist.Client.Logger;
using System.Runtime.Versioning;

namespace Torritix.SupportAssist.Client.MessageRouter.MessageQueue
{
    /// <summary>
    /// Main class that manages queue items 
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [SupportedOSPlatform("windows")]
    internal class QueueController<T> : IQueueController<T> where T : QueueItem
    {
        #region private members
        /// <summary>
        /// Logger class instance
        /// </summary>
        private readonly ILogger Logger = LogManager.GetLogger(typeof(QueueController<T>));

        /// <summary>
        /// Event handler to wait and notify
        /// </summary>
        private readonly AutoResetEvent resetEvent = new AutoResetEvent(false);
       
        /// <summary>
        /// Object to take lock 
        /// </summary>
        private readonly object locker = new object();

        /// <summary>
        /// Queue list items
        /// </summary>
        private volatile List<T> items;

        #endregion

        #region public functions

        /// <summary>
        /// Initialize an instance of <see cref="QueueController{T}"/>
        /// </summary>
        public QueueController()
        {
            items = new List<T>();
        }


        /// <summary>
        /// To enqueue items
        /// </summary>
        /// <param name="t"></param>
        void IQueueController<T>.Enqueue(T t)
        {
            try
            {
                lock (locker)
                {
                    items.Add(t);
                }
                // Set outside the lock. An AutoResetEvent holds only one pending signal, so
                // several enqueues before a wait wake the consumer once; the leftover items are
                // found by the count check.
                resetEvent.Set();
            }
            catch (Exception ex)
            {
                Logger.Error("Error occurred while enqueueing request in queue : " + ex.Message);
            }
        }

        /// <summary>
        /// Blocking wait method for new item
        /// </summary>
        /// <returns></returns>
        T IQueueController<T>.WaitForTheNewItem()
        {
            try
            {
                T ret = default;
                int count;
                lock (locker)
                {
                    count = items.Count;
                }
                // Waits only when the list is empty; with items left from earlier enqueues it
                // takes one at once.
                if (count == 0)
                {
                    resetEvent.WaitOne();
                }
                lock (locker)
                {
                    // Takes the oldest item first. If the list is empty after waking, ret stays
                    // null, Remove(null) removes nothing, and the caller gets null.
                    ret = items.FirstOrDefault();
                    items.Remove(ret);
                }
                return ret;
            }
            catch (Exception ex)
            {
                Logger.Error("Error occurred while fetching the request from the queue : " + ex.Message);
                // Errors are logged and swallowed; the caller receives default instead of an
                // exception.
                return default;
            }
        }
        #endregion
    }
}
