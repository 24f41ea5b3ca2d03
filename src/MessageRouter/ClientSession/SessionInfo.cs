using Torritix.SupportAssist.Client.DomainModel;

namespace Torritix.SupportAssist.Client.MessageRouter.ClientSession
{
    /// <summary>
    /// Class that holds the client connection and access details
    /// </summary>
    public class SessionInfo
    {
        /// <summary>
        /// Gets/Sets signature
        /// </summary>
        public string SessionSignature { get; set; }

        /// <summary>
        /// Gets/Sets Source
        /// </summary>
        public EClientSource Source { get; set; }

        #region Private Members

        /// <summary>
        /// Next Sequence number
        /// </summary>
        private int nextSequenceNumber = 1;
        /// <summary>
        /// This lock covers both the read-and-increment and the reset, so two callers never get the
        /// same number and a reset never lands halfway through an increment.
        /// </summary>
        private readonly object numlock = new();

        #endregion


        #region Public Methods

        /// <summary>
        /// Gets the next sequence number
        /// </summary>
        public int NextSequenceNumber
        {
            get
            {
                int number;
                lock (numlock)
                {
                    // This wraps before the increment can overflow. int.MaxValue itself is never
                    // handed out: after int.MaxValue - 1 is returned, the next caller gets 1.
                    if (nextSequenceNumber >= int.MaxValue)
                    {
                        nextSequenceNumber = 1;
                    }
                    number = nextSequenceNumber++;
                }
                return number;
            }
        }

        /// <summary>
        /// Resets the sequence number.
        /// </summary>
        public void ResetSequenceNo()
        {
            lock (numlock)
            {
                nextSequenceNumber = 1;
            }
        }

        #endregion

    }
}
