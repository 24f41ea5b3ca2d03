using System.Collections.Concurrent;
using Microsoft.Extensions.DependencyInjection;
using Torritix.SupportAssist.Client.DomainModel;

namespace Torritix.SupportAssist.Client.MessageRouter.Tests
{
    /// <summary>
    /// A router set going as the agent does it, with the test's handlers.
    /// </summary>
    public sealed class TestRouter
    {
        /// <summary>
        /// Every router keeps a pool thread for its consumer: leave room for the handlers' tasks.
        /// </summary>
        static TestRouter()
        {
            ThreadPool.SetMinThreads(64, 64);
        }

        /// <summary>
        /// Builds a router with the given handlers, or with all the test's handlers.
        /// </summary>
        public TestRouter(params Type[] handlers)
        {
            var services = new ServiceCollection();
            // Registered so handlers can take the TestRouter in their constructors.
            services.AddSingleton(this);
            // No types means all three handlers; passing some limits routing to those.
            foreach (Type handler in handlers.Length > 0 ? handlers : new[] { typeof(HeartBeatCheckHandler), typeof(NotificationsGetHandler), typeof(MigrationApi) })
            {
                // Singletons, so each handler type has one instance for the router's life.
                services.AddSingleton(typeof(Handler.IBaseHandler), handler);
            }
            // Adds the router's services and sessions for both clients; it must run before
            // BuildServiceProvider.
            MessageRouterContainer.InitializeMessageRouter(services, new[] { EClientSource.INSTANT_MESSAGING, EClientSource.INTERNAL });
            this.Provider = services.BuildServiceProvider();
            // Resolving the manager starts its consumer, as StartupTests checks.
            this.Manager = this.Provider.GetRequiredService<IMessageRouterManager>();
            // Subscribed after resolution, so anything raised while resolving is not in Sent.
            this.Manager.OnMessageReceived += (sender, message) => this.Sent.Add(message);
        }

        public ServiceProvider Provider { get; }

        public IMessageRouterManager Manager { get; }

        /// <summary>
        /// What the handlers were invoked with.
        /// </summary>
        public BlockingCollection<object> Handled { get; } = new BlockingCollection<object>();

        /// <summary>
        /// What the router raised through OnMessageReceived.
        /// </summary>
        public BlockingCollection<BaseModel> Sent { get; } = new BlockingCollection<BaseModel>();

        /// <summary>
        /// Takes the next item, waiting a few seconds at most; null when none came.
        /// </summary>
        public static T Next<T>(BlockingCollection<T> items) where T : class
        {
            // Null on timeout, so the following assertion fails instead of the test hanging.
            return items.TryTake(out T item, TimeSpan.FromSeconds(5)) ? item : null;
        }

        /// <summary>
        /// A request from INSTANT_MESSAGING carrying its current signature.
        /// </summary>
        public BaseModel Request(string messageId, string command, EMessageType messageType = EMessageType.Request)
        {
            return new BaseModel
            {
                MetaData = new MetaData
                {
                    Source = EClientSource.INSTANT_MESSAGING,
                    Target = EClientSource.INTERNAL,
                    SequenceNumber = 7,
                    SessionSignature = this.Manager.GetClientSession(EClientSource.INSTANT_MESSAGING),
                    Version = "1.0",
                    MessageType = messageType
                },
                MessageHeader = new MessageHeader { MessageID = messageId, Command = command }
            };
        }
    }
}
