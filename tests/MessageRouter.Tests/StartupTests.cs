/*
 * Tests that building a TestRouter is enough to start the router. Both clients must get distinct,
 * non-empty sessions, and an item put straight onto the queue controller must reach MigrationApi.
 * The second test checks that log lines from the manager and the session manager follow
 * StandardErrorLogger's format of time, level, type name and message.
 */
using Microsoft.Extensions.DependencyInjection;
using Torritix.SupportAssist.Client.DomainModel;
using Torritix.SupportAssist.Client.MessageRouter.MessageQueue;
using Xunit;

namespace Torritix.SupportAssist.Client.MessageRouter.Tests
{
    public class StartupTests
    {
        [Fact]
        public void ResolvingTheManagerStartsTheConsumerAndEveryClientHasASession()
        {
            var router = new TestRouter();

            string instantMessaging = router.Manager.GetClientSession(EClientSource.INSTANT_MESSAGING);
            string internalClient = router.Manager.GetClientSession(EClientSource.INTERNAL);
            Assert.False(string.IsNullOrEmpty(instantMessaging));
            Assert.False(string.IsNullOrEmpty(internalClient));
            Assert.NotEqual(instantMessaging, internalClient);

            var command = new BaseCommand { MessageId = EApiMessageId.Migration };
            // Enqueuing directly bypasses ProcessInternalRequest, so only a running consumer can
            // deliver the command to the handler.
            router.Provider.GetRequiredService<IQueueController<QueueItem>>()
                .Enqueue(new QueueItem { Source = EClientSource.INTERNAL, Message = command });
            Assert.Same(command, TestRouter.Next(router.Handled));
        }

        [Fact]
        public void EveryPartLogsItsLevelAndTypeName()
        {
            using var log = new LogCapture();
            var router = new TestRouter();
            var request = router.Request("HeartBeat", "Check");
            request.MetaData.SessionSignature = "wrong";

            router.Manager.ProcessExternalRequest(request);
            router.Manager.ProcessInternalRequest(null);

            // Matches the yyyy-MM-dd HH:mm:ss.fff timestamp that StandardErrorLogger writes,
            // followed by a space.
            const string time = @"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3} ";
            // (?m) lets ^ and $ match at each line break, and \r? allows Windows line endings.
            Assert.Matches("(?m)" + time + @"ERROR MessageRouterManager: Invalid signature for client: INSTANT_MESSAGING\r?$", log.Text);
            Assert.Matches("(?m)" + time + @"DEBUG SessionManager: Refreshing session for INSTANT_MESSAGING\r?$", log.Text);
            Assert.Matches("(?m)" + time + @"INFO MessageRouterManager: Process internal request object is null\r?$", log.Text);
        }
    }
}
