namespace Torritix.SupportAssist.Client.DomainModel
{
    /// <summary>
    /// The internal APIs; each is handled by the handler named {value}Api.
    /// </summary>
    public enum EApiMessageId
    {
        /// <summary>
        /// The migration API.
        /// </summary>
        Migration
    }
}
