namespace Torritix.SupportAssist.Client.MessageRouter.Tests
{
    /// <summary>
    /// Handles the internal Migration API.
    /// </summary>
    public class MigrationApi : RecordingHandler
    {
        /// <summary>
        /// Only records; TestRouter registers this type for the Migration tests.
        /// </summary>
        public MigrationApi(IMessageRouterManager messageRouterManager, TestRouter router)
            : base(messageRouterManager, router)
        {
        }
    }
}
