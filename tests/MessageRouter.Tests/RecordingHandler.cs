/*
 * Base class for the test handlers. Each Invoke overload first runs BaseHandler's own handling and
 * then adds the message to the TestRouter's Handled collection, where tests take it with
 * TestRouter.Next. The TestRouter is injected from the container, which TestRouter registers with
 * itself, so all handlers built there record into one collection.
 */
using Torritix.SupportAssist.Client.DomainModel;
using Torritix.SupportAssist.Client.MessageRouter.Handler;

namespace Torritix.SupportAssist.Client.MessageRouter.Tests
{
    /// <summary>
    /// A caller's handler that records what it is invoked with.
    /// </summary>
    public abstract class RecordingHandler : BaseHandler
    {
        private readonly TestRouter _router;

        protected RecordingHandler(IMessageRouterManager messageRouterManager, TestRouter router)
            : base(messageRouterManager)
        {
            this._router = router;
        }

        public override void Invoke(BaseCommand message)
        {
            base.Invoke(message);
            this._router.Handled.Add(message);
        }

        public override void Invoke(BaseModel message)
        {
            base.Invoke(message);
            this._router.Handled.Add(message);
        }

        public override void Invoke(MessageResponse message)
        {
            base.Invoke(message);
            this._router.Handled.Add(message);
        }
    }
}
