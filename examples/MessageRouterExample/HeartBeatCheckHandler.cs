/*
 * Answers the external HeartBeat/Check request. It first runs BaseHandler's own handling of the
 * message, then asks the router to send an acknowledgement back to the external client.
 */
using Torritix.SupportAssist.Client.DomainModel;
using Torritix.SupportAssist.Client.MessageRouter;
using Torritix.SupportAssist.Client.MessageRouter.Handler;

namespace MessageRouterExample
{
    /// <summary>
    /// Handles the external HeartBeat/Check request by acknowledging it.
    /// </summary>
    public class HeartBeatCheckHandler : BaseHandler
    {
        public HeartBeatCheckHandler(IMessageRouterManager messageRouterManager)
            : base(messageRouterManager)
        {
        }

        public override void Invoke(BaseModel message)
        {
            base.Invoke(message);
            // In the example, Program counts this acknowledgement when it is raised through
            // OnMessageReceived.
            this.SendAckMessageToExternalClient(message);
        }
    }
}
