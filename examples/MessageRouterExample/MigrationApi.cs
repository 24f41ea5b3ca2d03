/*
 * Handles the internal Migration command in the example. It runs BaseHandler's handling, prints
 * the command's id, and signals the countdown it shares with Program, whose final wait needs this
 * signal to finish.
 */
using Torritix.SupportAssist.Client.DomainModel;
using Torritix.SupportAssist.Client.MessageRouter;
using Torritix.SupportAssist.Client.MessageRouter.Handler;

namespace MessageRouterExample
{
    /// <summary>
    /// Handles the internal Migration command.
    /// </summary>
    public class MigrationApi : BaseHandler
    {
        /// <summary>
        /// Received from the container, so it is the same instance that Program registered and
        /// waits on.
        /// </summary>
        private readonly CountdownEvent _done;

        public MigrationApi(IMessageRouterManager messageRouterManager, CountdownEvent done)
            : base(messageRouterManager)
        {
            this._done = done;
        }

        public override void Invoke(BaseCommand message)
        {
            base.Invoke(message);
            Console.WriteLine($"MigrationApi got the internal command {message.MessageId}");
            // Each call takes one from the count, so the example expects exactly one Migration
            // command.
            this._done.Signal();
        }
    }
}
