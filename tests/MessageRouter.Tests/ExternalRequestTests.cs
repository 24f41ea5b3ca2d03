/*
 * Tests ProcessExternalRequest with TestRouter's default handlers. A signed request reaches its
 * handler, malformed or wrongly signed ones reach none, and HeartBeatCheckHandler's
 * acknowledgement carries the expected routing fields. Results are read from the Handled and Sent
 * collections, which the handlers and OnMessageReceived fill. Next waits up to five seconds
 * because handling may complete on the router's consumer thread.
 */
using Microsoft.Extensions.DependencyInjection;
using Torritix.SupportAssist.Client.DomainModel;
using Torritix.SupportAssist.Client.MessageRouter.Handler;
using Xunit;

namespace Torritix.SupportAssist.Client.MessageRouter.Tests
{
    public class ExternalRequestTests
    {
        [Fact]
        public void RequestWithTheClientsSignatureReachesTheNamedHandler()
        {
            var router = new TestRouter();
            var request = router.Request("HeartBeat", "Check");

            router.Manager.ProcessExternalRequest(request);

            Assert.Same(request, TestRouter.Next(router.Handled));
        }

        [Fact]
        public void InvalidRequestsReachNoHandler()
        {
            var router = new TestRouter();
            string signature = router.Manager.GetClientSession(EClientSource.INSTANT_MESSAGING);
            var noMetaData = router.Request("HeartBeat", "Check");
            // Each request below differs from a valid one in a single way: missing MetaData or
            // MessageHeader, an empty MessageID or Command, a Response that is not awaited, or a
            // wrong signature.
            noMetaData.MetaData = null;
            var noHeader = router.Request("HeartBeat", "Check");
            noHeader.MessageHeader = null;
            var noMessageId = router.Request("", "Check");
            var noCommand = router.Request("HeartBeat", "");
            var responseNotAwaited = router.Request("HeartBeat", "Check", EMessageType.Response);
            var wrongSignature = router.Request("HeartBeat", "Check");
            wrongSignature.MetaData.SessionSignature = "wrong";

            router.Manager.ProcessExternalRequest(null);
            foreach (var request in new[] { noMetaData, noHeader, noMessageId, noCommand, responseNotAwaited, wrongSignature })
            {
                router.Manager.ProcessExternalRequest(request);
            }
            // The wrong signature must make the router refresh the INSTANT_MESSAGING session.
            Assert.NotEqual(signature, router.Manager.GetClientSession(EClientSource.INSTANT_MESSAGING));

            // Built after that refresh, so Request reads the new signature; a Notifications/Get
            // Response is expected to be let through, unlike the HeartBeat/Check one above.
            var responseAwaited = router.Request("Notifications", "Get", EMessageType.Response);
            router.Manager.ProcessExternalRequest(responseAwaited);
            Assert.Same(responseAwaited, TestRouter.Next(router.Handled));
            // Nothing more arrives within 300 ms, which shows that none of the invalid requests
            // got through.
            Assert.False(router.Handled.TryTake(out _, TimeSpan.FromMilliseconds(300)));
        }

        [Fact]
        public void HandlerAcknowledgesTheRequestAndOnErrorOnlyWhenAckRequired()
        {
            var router = new TestRouter();
            var request = router.Request("HeartBeat", "Check");

            router.Manager.ProcessExternalRequest(request);

            BaseModel ack = TestRouter.Next(router.Sent);
            Assert.NotNull(ack);
            Assert.Equal(EClientSource.INTERNAL, ack.MetaData.Source);
            Assert.Equal(EClientSource.INSTANT_MESSAGING, ack.MetaData.Target);
            // The ack copies the request's sequence number 7 and its signature, swaps the source
            // to INTERNAL and the target to the sender, and is a Response with Status true.
            Assert.Equal(7, ack.MetaData.SequenceNumber);
            Assert.Equal(EMessageType.Response, ack.MetaData.MessageType);
            Assert.Equal(request.MetaData.SessionSignature, ack.MetaData.SessionSignature);
            Assert.Equal(("HeartBeat", "Check", true), (ack.MessageHeader.MessageID, ack.MessageHeader.Command, ack.MessageHeader.Status));

            // The provider built the handler as a singleton, so calling it directly uses the same
            // router.
            var handler = router.Provider.GetServices<IBaseHandler>().OfType<HeartBeatCheckHandler>().Single();
            // With AckRequired false no error ack is sent; once it is true, exactly one ack with
            // Status false is sent.
            handler.SendAckMessageOnErrorToExternalClient(request);
            Assert.Empty(router.Sent);
            request.MetaData.AckRequired = true;
            handler.SendAckMessageOnErrorToExternalClient(request);
            BaseModel errorAck = Assert.Single(router.Sent);
            Assert.Equal(("HeartBeat", "Check", false), (errorAck.MessageHeader.MessageID, errorAck.MessageHeader.Command, errorAck.MessageHeader.Status));
        }
    }
}
