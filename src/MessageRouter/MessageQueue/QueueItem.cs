using Torritix.SupportAssist.Client.DomainModel;

namespace Torritix.SupportAssist.Client.MessageRouter.MessageQueue
{
    /// <summary>
    /// Queue item 
    /// </summary>
    public class QueueItem
    {
        /// <summary>
        /// Gets or sets the updated time.
        /// </summary>
        /// <value>
        /// The updated time.
        /// </value>
        public DateTime UpdatedTime { get; set; }

        /// <summary>
        /// Gets or sets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public EClientSource Source { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>
        /// The message.
        /// </value>
        public object Message { get; set; }

        /// <summary>
        /// Gets or sets the process request for jobs in progress.
        /// </summary>
        /// <value>
        /// The JobDetailsInProgress.
        /// </value>
        public Dictionary<string, EApiMessageId> JobDetailsInProgress { get; set; }
    }
}
