namespace Torritix.SupportAssist.Client.DomainModel
{
    /// <summary>
    /// Routing details of a message.
    /// </summary>
    public class MetaData
    {
        /// <summary>
        /// Gets or sets the client that sent the message.
        /// </summary>
        public EClientSource Source { get; set; }

        /// <summary>
        /// Gets or sets the client the message is for.
        /// </summary>
        public EClientSource Target { get; set; }

        /// <summary>
        /// Gets or sets the sequence number.
        /// </summary>
        public int SequenceNumber { get; set; }

        /// <summary>
        /// Gets or sets the session signature.
        /// </summary>
        public string SessionSignature { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets the message type.
        /// </summary>
        public EMessageType MessageType { get; set; }

        /// <summary>
        /// Gets or sets whether the message must be acknowledged.
        /// </summary>
        public bool AckRequired { get; set; }
    }
}
