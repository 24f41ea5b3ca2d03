namespace Torritix.SupportAssist.Client.DomainModel
{
    /// <summary>
    /// A message id and command pair.
    /// </summary>
    public class CommandMapping
    {
        /// <summary>
        /// Gets or sets the message id.
        /// </summary>
        public string MessageID { get; set; }

        /// <summary>
        /// Gets or sets the command.
        /// </summary>
        public string Command { get; set; }
    }
}
