/*
 * Tests the internal side of the router. Commands and responses must reach the handler named after
 * their EApiMessageId, a command with no such handler must be logged, and plug-ins registered
 * through RegisterForInternalEvent must receive what is sent to the internal client. Results come
 * from TestRouter.Handled, from LogCapture or from the plug-in's record.
 */
using Torritix.SupportAssist.Client.DomainModel;
using Xunit;

namespace Torritix.SupportAssist.Client.MessageRouter.Tests
{
    public class InternalMessageTests
    {
        [Fact]
        public void CommandReachesItsApiHandlerAndNullIsIgnored()
        {
            var router = new TestRouter();
            var command = new BaseCommand { MessageId = EApiMessageId.Migration };

            // A null command must be ignored, so only the real command may appear in Handled.
            router.Manager.ProcessInternalRequest(null);
            router.Manager.ProcessInternalRequest(command);

            Assert.Same(command, TestRouter.Next(router.Handled));
            Assert.False(router.Handled.TryTake(out _, TimeSpan.FromMilliseconds(300)));
        }

        [Fact]
        public void CommandWithNoApiHandlerIsLogged()
        {
            using var log = new LogCapture();
            // Built with HeartBeatCheckHandler alone, so there is no MigrationApi to take the
            // command.
            var router = new TestRouter(typeof(HeartBeatCheckHandler));

            router.Manager.ProcessInternalRequest(new BaseCommand { MessageId = EApiMessageId.Migration });

            // WaitFor polls because the error may be logged after ProcessInternalRequest returns.
            Assert.True(log.WaitFor("Could not find the handler or api Migration"));
        }

        [Fact]
        public void ResponseReachesTheApiOfItsFirstKnownRequest()
        {
            var router = new TestRouter();
            // Maps request ids to APIs; r2 is the only id known.
            var jobs = new Dictionary<string, EApiMessageId> { ["r2"] = EApiMessageId.Migration };
            var unknown = new MessageResponse { RequestDetails = new List<RequestDetail> { new RequestDetail { RequestId = "r9" } } };
            var known = new MessageResponse
            {
                Progress = 50,
                RequestDetails = new List<RequestDetail> { new RequestDetail { RequestId = "r1" }, new RequestDetail { RequestId = "r2" } }
            };

            // The unknown response matches nothing and must reach no handler. The known response
            // lists r1 first, which is unmapped, so it is routed by r2 to MigrationApi.
            router.Manager.ProcessInternalResponse(unknown, jobs);
            router.Manager.ProcessInternalResponse(known, jobs);

            Assert.Same(known, TestRouter.Next(router.Handled));
            Assert.False(router.Handled.TryTake(out _, TimeSpan.FromMilliseconds(300)));
        }

        [Fact]
        public void RegisteredPluginIsNotifiedOfCommandsAndResponses()
        {
            var router = new TestRouter();
            var plugin = new RecordingPlugin();
            var command = new BaseCommand();
            var response = new MessageResponse();

            // Sent before registration, so the plug-in must not see this first command.
            router.Manager.SendMessageToInternalClient(command);
            router.Manager.RegisterForInternalEvent(plugin);
            router.Manager.SendMessageToInternalClient(command);
            router.Manager.SendMessageToInternalClient(response);

            Assert.Equal(new object[] { command, response }, plugin.Notified);
        }
    }
}
