namespace Torritix.SupportAssist.Client.DomainModel
{
    /// <summary>
    /// The kinds of message exchanged with external clients.
    /// </summary>
    public enum EMessageType
    {
        /// <summary>
        /// A request.
        /// </summary>
        Request,

        /// <summary>
        /// A response to a request.
        /// </summary>
        Response,

        /// <summary>
        /// A notification, numbered by the target client's sequence.
        /// </summary>
        Notification
    }
}
