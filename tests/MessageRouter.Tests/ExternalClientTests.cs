/*
 * Tests what the manager does to messages sent out to the INSTANT_MESSAGING client, and to client
 * sessions when connection state changes. The first test sends notifications and a response, then
 * checks the numbering and signatures raised through OnMessageReceived, and checks the log. The
 * second follows session strings and OnClientConnectionStateChanged events through a series of
 * connect and disconnect calls.
 */
using Torritix.SupportAssist.Client.DomainModel;
using Xunit;

namespace Torritix.SupportAssist.Client.MessageRouter.Tests
{
    public class ExternalClientTests
    {
        [Fact]
        public void RepliesCarryTheTargetsSignatureAndNotificationsItsNextSequenceNumber()
        {
            using var log = new LogCapture();
            var router = new TestRouter();
            // The session before the forced refresh below; every message sent until then must
            // carry it.
            string before = router.Manager.GetClientSession(EClientSource.INSTANT_MESSAGING);
            BaseModel Notification() => new BaseModel
            {
                MetaData = new MetaData { Target = EClientSource.INSTANT_MESSAGING, MessageType = EMessageType.Notification },
                MessageHeader = new MessageHeader { MessageID = "Notifications", Command = "Get" }
            };

            // Three notifications with SequenceNumber left at 0 are expected to come out numbered
            // 1, 2 and 3.
            for (int i = 0; i < 3; i++)
            {
                router.Manager.SendMessageToExternalClient(Notification());
            }
            // The third argument forces a session refresh, and the expected numbers show it also
            // restarts notification numbering, so the next notification gets 1.
            router.Manager.UpdateClientConnectionState(true, EClientSource.INSTANT_MESSAGING, true);
            string after = router.Manager.GetClientSession(EClientSource.INSTANT_MESSAGING);
            router.Manager.SendMessageToExternalClient(Notification());
            var response = Notification();
            // A response keeps its own number, 7, instead of taking the next sequence number.
            response.MetaData.MessageType = EMessageType.Response;
            response.MetaData.SequenceNumber = 7;
            router.Manager.SendMessageToExternalClient(response);
            // Neither null nor a message without MetaData may be raised: only five messages are
            // expected.
            router.Manager.SendMessageToExternalClient(null);
            router.Manager.SendMessageToExternalClient(new BaseModel());

            var sent = router.Sent.ToList();
            Assert.Equal(new[] { 1, 2, 3, 1, 7 }, sent.Select(m => m.MetaData.SequenceNumber));
            Assert.Equal(new[] { before, before, before, after, after }, sent.Select(m => m.MetaData.SessionSignature));
            Assert.Contains("SendMessageToExternalClient: ", log.Text);
            // The log must mention SendMessageToExternalClient but must contain neither session
            // signature.
            Assert.DoesNotContain(before, log.Text);
            Assert.DoesNotContain(after, log.Text);
        }

        [Fact]
        public void DisconnectRefreshesTheSessionOfAllButInstantMessagingWhichOnlyAForcedRefreshRenews()
        {
            var router = new TestRouter();
            var states = new List<bool>();
            router.Manager.OnClientConnectionStateChanged += (sender, isConnected) => states.Add(isConnected);
            string Session(EClientSource client) => router.Manager.GetClientSession(client);
            string instantMessaging = Session(EClientSource.INSTANT_MESSAGING);
            string internalClient = Session(EClientSource.INTERNAL);

            // Disconnecting INSTANT_MESSAGING and connecting INTERNAL must leave both sessions
            // unchanged.
            router.Manager.UpdateClientConnectionState(false, EClientSource.INSTANT_MESSAGING);
            router.Manager.UpdateClientConnectionState(true, EClientSource.INTERNAL);
            Assert.Equal(instantMessaging, Session(EClientSource.INSTANT_MESSAGING));
            Assert.Equal(internalClient, Session(EClientSource.INTERNAL));

            // Disconnecting INTERNAL renews its session, while INSTANT_MESSAGING is renewed here
            // only by the forced refresh in the next call.
            router.Manager.UpdateClientConnectionState(false, EClientSource.INTERNAL);
            router.Manager.UpdateClientConnectionState(true, EClientSource.INSTANT_MESSAGING, true);
            Assert.NotEqual(internalClient, Session(EClientSource.INTERNAL));
            Assert.NotEqual(instantMessaging, Session(EClientSource.INSTANT_MESSAGING));
            // One event is expected per call, carrying its isConnected value, in call order.
            Assert.Equal(new[] { false, true, false, true }, states);
        }
    }
}
