namespace Torritix.SupportAssist.Client.DomainModel
{
    /// <summary>
    /// A message exchanged with an external client.
    /// </summary>
    public class BaseModel
    {
        /// <summary>
        /// Gets or sets the meta data.
        /// </summary>
        public MetaData MetaData { get; set; }

        /// <summary>
        /// Gets or sets the message header.
        /// </summary>
        public MessageHeader MessageHeader { get; set; }
    }
}
