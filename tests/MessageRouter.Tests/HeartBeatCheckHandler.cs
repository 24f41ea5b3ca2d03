/*
 * Test version of the HeartBeat/Check handler. RecordingHandler records the request in
 * TestRouter.Handled, and then this handler sends the acknowledgement that ExternalRequestTests
 * reads from Sent.
 */
using Torritix.SupportAssist.Client.DomainModel;

namespace Torritix.SupportAssist.Client.MessageRouter.Tests
{
    /// <summary>
    /// Handles HeartBeat/Check and acknowledges it.
    /// </summary>
    public class HeartBeatCheckHandler : RecordingHandler
    {
        public HeartBeatCheckHandler(IMessageRouterManager messageRouterManager, TestRouter router)
            : base(messageRouterManager, router)
        {
        }

        public override void Invoke(BaseModel message)
        {
            base.Invoke(message);
            this.SendAckMessageToExternalClient(message);
        }
    }
}
