namespace Torritix.SupportAssist.Client.DomainModel
{
    /// <summary>
    /// What a message asks for and its outcome.
    /// </summary>
    public class MessageHeader
    {
        /// <summary>
        /// Gets or sets the message id.
        /// </summary>
        public string MessageID { get; set; }

        /// <summary>
        /// Gets or sets the command.
        /// </summary>
        public string Command { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        public bool Status { get; set; }
    }
}
