namespace Torritix.SupportAssist.Client.DomainModel
{
    /// <summary>
    /// A response to internal requests.
    /// </summary>
    public class MessageResponse
    {
        /// <summary>
        /// Gets or sets the progress.
        /// </summary>
        public int Progress { get; set; }

        /// <summary>
        /// Gets or sets the requests the response is for.
        /// </summary>
        public List<RequestDetail> RequestDetails { get; set; }
    }
}
