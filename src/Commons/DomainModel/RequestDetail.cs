namespace Torritix.SupportAssist.Client.DomainModel
{
    /// <summary>
    /// A request that a response is for.
    /// </summary>
    public class RequestDetail
    {
        /// <summary>
        /// Gets or sets the request id.
        /// </summary>
        public string RequestId { get; set; }
    }
}
