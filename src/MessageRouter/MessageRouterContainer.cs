using Torritix.Client.Framework.Interfaces;
using Torritix.SupportAssist.Client.DomainModel;
using Torritix.SupportAssist.Client.MessageRouter.ClientSession;
using Torritix.SupportAssist.Client.MessageRouter.Handler;
using Torritix.SupportAssist.Client.MessageRouter.MessageQueue;
using Microsoft.Extensions.DependencyInjection;
using System.Runtime.Versioning;

namespace Torritix.SupportAssist.Client.MessageRouter
{
    /// <summary>
    /// This class contains the message run time services container
    /// </summary>
    [SupportedOSPlatform("windows")]
    public static class MessageRouterContainer
    {
        /// <summary>
        /// Agent instance will have all required services.
        /// </summary>
        public static IAgent Agent { get; set; }

        /// <summary>
        /// Object to take lock on container.
        /// </summary>
        private static object _syncObject = new object();

        /// <summary>
        /// Initializes the container with message runtime services
        /// </summary>
        /// <param name="services"></param>
        /// <param name="clientList"></param>
        public static void InitializeMessageRouter(ServiceCollection services, IEnumerable<EClientSource> clientList)
        {
            // The lock only keeps concurrent calls of this method from adding to a collection at
            // the same time.
            lock (_syncObject)
            {
                services.AddSingleton<IAckActionRequired, AckActionRequiredList>();
                // The factory keeps clientList and builds SessionManager from it when the
                // singleton is first resolved, not at registration.
                services.AddSingleton<ISessionManager, SessionManager>(x => new SessionManager(clientList));
                services.AddSingleton<IQueueController<QueueItem>, QueueController<QueueItem>>();
                services.AddSingleton<IWorkerThread, ConsumerWorkerThread>();
                services.AddSingleton<IResolveHandler, ResolveHandler>();
                services.AddSingleton<IMessageRouterManager, MessageRouterManager>();
                // Agent is read when IAgent is first resolved, so it must be set before then.
                // Later changes to Agent are not seen, because the singleton is already built.
                services.AddSingleton<IAgent>(x => Agent);
            }
        }
    }
}
