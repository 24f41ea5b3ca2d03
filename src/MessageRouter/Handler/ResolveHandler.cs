/*
 * Dispatches one dequeued QueueItem to a handler. It picks the handler from every IBaseHandler
 * registered in the service provider by comparing each instance's runtime class name. The Source
 * decides the message type and the name pattern. INTERNAL expects a BaseCommand and looks for
 * "{MessageId}Api". INTERNAL_RESPONSE expects a MessageResponse, maps one of its request ids to an
 * EApiMessageId through the item's JobDetailsInProgress, and looks for "{apiId}Api". Every other
 * source expects a BaseModel and looks for "{MessageID}{Command}Handler". ConsumerWorkerThread
 * calls Execute on a separate pool task for each item, and every exception is logged here rather
 * than thrown.
 */
using Torritix.SupportAssist.Client.MessageRouter.ClientSession;
using Torritix.SupportAssist.Client.MessageRouter.MessageQueue;
using Torritix.SupportAssist.Client.Logger;
using Microsoft.Extensions.DependencyInjection;
using System.Runtime.Versioning;
using Torritix.SupportAssist.Client.DomainModel;
using System.Text.Json;

namespace Torritix.SupportAssist.Client.MessageRouter.Handler
{
    [SupportedOSPlatform("windows")]
    internal class ResolveHandler : IResolveHandler
    {
        /// <summary>
        /// Logger class instance
        /// </summary>
        private readonly ILogger Logger = LogManager.GetLogger(typeof(ResolveHandler));
        /// <summary>
        /// Handlers are enumerated again on every call. Their registration lifetime therefore
        /// decides whether the same handler instance, with its Received* properties, is handed to
        /// every item.
        /// </summary>
        private readonly IServiceProvider _serviceProvider;
        /// <summary>
        /// Used only to put the session manager's type name into the error log.
        /// </summary>
        private readonly ISessionManager _sessionManager;

        /// <summary>
        /// Initialize an instance of <see cref="ResolveHandler"/>
        /// </summary>
        /// <param name="serviceProvider"></param>
        public ResolveHandler(IServiceProvider serviceProvider, ISessionManager sessionManager)
        {
            this._serviceProvider = serviceProvider;
            this._sessionManager = sessionManager;
        }

        /// <summary>
        /// Resolves an instance for the corresponding handler.
        /// </summary>
        /// <param name="queueItem">The queue item.</param>
        /// <returns>An instance of handler.</returns>
        public void Execute(QueueItem queueItem)
        {
            try
            {
                // A null item, which the queue's wait can return, is ignored.
                if (queueItem is null)
                {
                    return;
                }

                if (queueItem.Source == EClientSource.INTERNAL)
                {
                    var request = queueItem.Message as BaseCommand;
                    // GetType().Name is the bare class name without its namespace, compared
                    // case-insensitively, and the first match in registration order wins. For
                    // example, a MessageId that renders as "Status" selects a class named
                    // StatusApi or statusapi.
                    var handler =
                        this._serviceProvider.GetServices(typeof(IBaseHandler))
                        is IEnumerable<object> list
                        ? list.FirstOrDefault(x =>
                        string.Equals(x.GetType().Name, $"{request.MessageId}Api",
                        StringComparison.InvariantCultureIgnoreCase))
                        : null;

                    // The type pattern also covers a failed lookup, because FirstOrDefault then
                    // yields null and the else branch logs it.
                    if (handler is IBaseHandler baseHandler)
                    {
                        baseHandler.Invoke(request);
                    }
                    else
                    {
                        this.Logger.Info("Could not find the handler or api " + request.MessageId);
                    }
                }
                else if (queueItem.Source == EClientSource.INTERNAL_RESPONSE)
                {
                    var request = queueItem.Message as MessageResponse;
                    // Without a known request id the result is empty, and the item is dropped
                    // without any log entry.
                    string apiId = GetApiMessageIdFromRequestId(request, queueItem.JobDetailsInProgress);
                    if (!string.IsNullOrWhiteSpace(apiId))
                    {
                        var handler =
                        this._serviceProvider.GetServices(typeof(IBaseHandler))
                        is IEnumerable<object> list
                        ? list.FirstOrDefault(x =>
                        string.Equals(x.GetType().Name, $"{apiId}Api",
                        StringComparison.InvariantCultureIgnoreCase))
                        : null;
                        this.Logger.Debug($"Process internal response for Progress - {request.Progress} with apiId - {apiId} ");
                        if (handler is IBaseHandler baseHandler)
                        {
                            baseHandler.Invoke(request);
                        }
                        else
                        {
                            this.Logger.Info("Could not find the handler or api " + apiId);
                        }
                    }
                }
                else
                {
                    var request = queueItem.Message as BaseModel;

                    // For example, MessageID "CleanFiles" with Command "Fix" selects a class named
                    // CleanFilesFixHandler, ignoring case.
                    var handler =
                        this._serviceProvider.GetServices(typeof(IBaseHandler))
                        is IEnumerable<object> list
                        ? list.FirstOrDefault(x =>
                        string.Equals(x.GetType().Name,
                        $"{request.MessageHeader.MessageID}{request.MessageHeader.Command}Handler",
                        StringComparison.InvariantCultureIgnoreCase))
                        : null;

                    if (handler is IBaseHandler baseHandler)
                    {
                        baseHandler.Invoke(request);
                    }
                    else
                    {
                        this.Logger.Info("Could not find the handler or api "
                            + request.MessageHeader.MessageID + request.MessageHeader.Command);
                    }
                }
            }
            catch (Exception ex)
            {
                // A BaseModel goes through SerializeForLog so that its session signature is
                // blanked. Other message types are serialized unchanged.
                string messageText = queueItem.Message is BaseModel model
                    ? MessageRouterManager.SerializeForLog(model)
                    : JsonSerializer.Serialize(queueItem.Message);
                this.Logger.Error($"Error occured while resolving handler and invoking method. Error message : {ex.Message} for source {queueItem.Source} and message Id {messageText} and Enable {_sessionManager.GetType()}.RefreshSession once all the handlers are resolved");
            }
        }

        /// <summary>
        /// Gets ApiMessageID based on request id.
        /// </summary>
        /// <param name="messageResponse"></param>
        /// <param name="jobDetailsInProgress"></param>
        /// <returns>ApiMessageId</returns>
        private static string GetApiMessageIdFromRequestId(MessageResponse messageResponse, Dictionary<string, EApiMessageId> jobDetailsInProgress)
        {
            // The first entry in RequestDetails whose RequestId is a dictionary key decides the
            // result. For example, ids ["a","b"] with only "b" mapped to X return "X", so the
            // order of RequestDetails matters when several ids are known.
            foreach (var requestDetails in messageResponse.RequestDetails)
            {
                if (jobDetailsInProgress.TryGetValue(requestDetails.RequestId, out EApiMessageId apiMessageId))
                {
                    // The enum member's name becomes the prefix of the "{name}Api" class name that
                    // Execute looks for.
                    return apiMessageId.ToString();
                }
            }
            // An empty result tells Execute to skip the item.
            return string.Empty;
        }
    }
}
