namespace Torritix.SupportAssist.Client.DomainModel
{
    /// <summary>
    /// An internal command.
    /// </summary>
    public class BaseCommand
    {
        /// <summary>
        /// Gets or sets the API the command is for.
        /// </summary>
        public EApiMessageId MessageId { get; set; }
    }
}
