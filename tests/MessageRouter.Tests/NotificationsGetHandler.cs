/*
 * Records Notifications/Get messages in TestRouter.Handled, where ExternalRequestTests sees an
 * awaited Response get through.
 */
namespace Torritix.SupportAssist.Client.MessageRouter.Tests
{
    /// <summary>
    /// Handles Notifications/Get.
    /// </summary>
    public class NotificationsGetHandler : RecordingHandler
    {
        public NotificationsGetHandler(IMessageRouterManager messageRouterManager, TestRouter router)
            : base(messageRouterManager, router)
        {
        }
    }
}
