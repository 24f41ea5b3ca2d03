/*
 * Wires a router with two handlers into a service collection and resolves the manager. It sends
 * the manager two HeartBeat/Check requests, one with the client's current session signature and
 * one with a wrong signature, and then a Migration command. The process exits with 0 if the
 * acknowledgement and MigrationApi's signal both arrive within five seconds, and with 1 otherwise.
 */
using MessageRouterExample;
using Microsoft.Extensions.DependencyInjection;
using Torritix.SupportAssist.Client.DomainModel;
using Torritix.SupportAssist.Client.MessageRouter;
using Torritix.SupportAssist.Client.MessageRouter.Handler;

// Done when the acknowledgement and the MigrationApi line are in.
var done = new CountdownEvent(2);
var services = new ServiceCollection();
// Registered as a singleton so MigrationApi's constructor receives this same countdown.
services.AddSingleton(done);
services.AddSingleton<IBaseHandler, HeartBeatCheckHandler>();
services.AddSingleton<IBaseHandler, MigrationApi>();
// Called after the handlers are added and before the provider is built, the same order TestRouter
// uses; INSTANT_MESSAGING is the only client passed.
MessageRouterContainer.InitializeMessageRouter(services, new[] { EClientSource.INSTANT_MESSAGING });
var router = services.BuildServiceProvider().GetRequiredService<IMessageRouterManager>();

// Each message the router raises for an external client is printed and counts as one signal.
router.OnMessageReceived += (sender, message) =>
{
    Console.WriteLine($"To {message.MetaData.Target}: {message.MessageHeader.MessageID}/{message.MessageHeader.Command}"
        + $" Status {message.MessageHeader.Status}, sequence number {message.MetaData.SequenceNumber}");
    done.Signal();
};

BaseModel HeartBeat(string signature) => new BaseModel
{
    MetaData = new MetaData
    {
        Source = EClientSource.INSTANT_MESSAGING,
        Target = EClientSource.INTERNAL,
        SequenceNumber = 1,
        SessionSignature = signature
    },
    MessageHeader = new MessageHeader { MessageID = "HeartBeat", Command = "Check" }
};

// Only this request carries the signature that GetClientSession returns, so it is the one
// acknowledged; the next request is built to fail the signature check.
router.ProcessExternalRequest(HeartBeat(router.GetClientSession(EClientSource.INSTANT_MESSAGING)));
router.ProcessExternalRequest(HeartBeat("a wrong signature"));
router.ProcessInternalRequest(new BaseCommand { MessageId = EApiMessageId.Migration });

// Wait returns false on timeout, so a missing signal turns into exit code 1.
return done.Wait(TimeSpan.FromSeconds(5)) ? 0 : 1;
