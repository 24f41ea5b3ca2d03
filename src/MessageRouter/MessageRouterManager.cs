/*
 * Serves as both ends of the message router. Incoming external BaseModel messages, internal
 * BaseCommand requests and internal MessageResponse objects are each wrapped in a QueueItem whose
 * Source later chooses the dispatch branch in ResolveHandler. Each item is put on the shared queue
 * that the consumer loop, started in the constructor, drains. External messages must first pass a
 * null check, a structure check, session validation and, for responses, the ack table. Outgoing
 * external messages get a session signature, and notifications also get a sequence number, before
 * the OnMessageReceived event delivers them. Internal messages go to the registered plugin, and
 * connection changes may refresh a session before OnClientConnectionStateChanged is raised.
 */
using Torritix.SupportAssist.Client.MessageRouter.MessageQueue;
using Torritix.SupportAssist.Client.MessageRouter.ClientSession;
using Torritix.SupportAssist.Client.Logger;
using System.Runtime.Versioning;
using Torritix.SupportAssist.Client.DomainModel;
using System.Text.Json;
using Torritix.SupportAssist.Client.MessageRouter.Handler;
using Torritix.SupportAssist.Client.AgentContracts;
using System.Diagnostics.CodeAnalysis;

namespace Torritix.SupportAssist.Client.MessageRouter
{
    /// <summary>
    /// MessageRouterContainer registers this class as a singleton, so each service provider that
    /// resolves it creates one instance and therefore one consumer loop.
    /// </summary>
    [SupportedOSPlatform("windows")]
    public class MessageRouterManager : IMessageRouterManager
    {
        /// <summary>
        /// Logger class instance
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(MessageRouterManager));
        /// <summary>
        /// This is the same singleton queue that ConsumerWorkerThread waits on, which is what links
        /// enqueueing here to dispatch in ResolveHandler.
        /// </summary>
        private readonly IQueueController<QueueItem> _controller;
        private readonly ISessionManager _sessionManager;
        private readonly IAckActionRequired _ackActionRequired;
        /// <summary>
        /// Stays null until RegisterForInternalEvent is called, and a later registration replaces
        /// the earlier one.
        /// </summary>
        private ISupportAssistPluginType _plugin;

        /// <summary>
        /// Delegate and event declaration for event arg
        /// </summary>
        public event EventHandler<BaseModel> OnMessageReceived;

        /// <summary>
        /// Delegate and event declaration for event arg
        /// </summary>
        public event EventHandler<bool> OnClientConnectionStateChanged;

        /// <summary>
        /// Constructs an instance of <see cref="MessageRouterManager"/> class
        /// </summary>
        /// <param name="controller"></param>
        /// <param name="sessionManager"></param>
        /// <param name="ackActionRequired"></param>
        public MessageRouterManager(
            IQueueController<QueueItem> controller,
            ISessionManager sessionManager,
            IAckActionRequired ackActionRequired,
            IWorkerThread consumerWorkerThread)
        {
            this._controller = controller;
            this._sessionManager = sessionManager;
            this._ackActionRequired = ackActionRequired;
            // RetrieveWorkItem loops forever. Running it on a pool task lets the constructor
            // return, and without that the constructor would never complete.
            Task.Run(() =>
            {
                consumerWorkerThread.RetrieveWorkItem();
            });
        }

        /// <summary>
        /// Process the request from external client and pass it to internal handlers
        /// </summary>
        /// <param name="externalRequest">The external request.</param>
        [ExcludeFromCodeCoverage]
        public void ProcessExternalRequest(BaseModel externalRequest)
        {
            try
            {
                Logger.Debug("Processing external message");
                if (externalRequest is null)
                {
                    Logger.Info("Process external request object is null");
                    return;
                }
                // This check must come before the session check, because IsValidMessage is what
                // ensures MetaData and MessageHeader are present for the lines after it.
                if (IsValidMessage(externalRequest) is false)
                {
                    Logger.Error("Invalid external message, execution skipped");
                    return;
                }
                // A signature that does not validate refreshes that source's session and drops the
                // message.
                if (_sessionManager.ValidateSession(externalRequest.MetaData.Source, externalRequest.MetaData.SessionSignature)
                    is false)
                {
                    Logger.Error($"Invalid signature for client: {externalRequest.MetaData.Source}");
                    _sessionManager.RefreshSession(externalRequest.MetaData.Source);
                    return;
                }
                // Only Response messages are filtered by the ack table; requests and notifications
                // pass straight on. A Response for CleanFiles/Fix is queued, but a Response for
                // HeartBeat/Check is not, because that pair is not in the table.
                if (externalRequest.MetaData.MessageType == EMessageType.Response
                    && this._ackActionRequired is not null)
                {
                    if (this._ackActionRequired.CheckForActionNeeded(externalRequest) is false)
                    {
                        return;
                    }
                }
                // Logging is skipped only when both values match. A HeartBeat with any other
                // command is still logged.
                if (externalRequest.MessageHeader.MessageID.Equals("HeartBeat") is false
                    || externalRequest.MessageHeader.Command.Equals("Check") is false)
                {
                    Logger.Debug("ProcessExternalRequest: " + SerializeForLog(externalRequest));
                }

                // UpdatedTime and JobDetailsInProgress keep their defaults for external items.
                QueueItem queueItem = new QueueItem();
                queueItem.Message = externalRequest;
                // Connection type may not be correct, Hence using client type for time being
                // Need this queue item to categorize source types.
                queueItem.Source = externalRequest.MetaData.Source;
                // The Source copied from MetaData decides the branch in ResolveHandler. Any value
                // other than INTERNAL or INTERNAL_RESPONSE takes the "{MessageID}{Command}Handler"
                // path.
                _controller.Enqueue(queueItem);
            }
            catch (Exception ex)
            {
                Logger.Error("Exception occurred during process external request :  " + ex.Message);
            }
        }

        /// <summary>
        /// Process the request from internal client and pass it to internal handlers
        /// </summary>
        /// <param name="internalRequest">The internal request.</param>
        public void ProcessInternalRequest(BaseCommand internalRequest)
        {
            // Apart from this null check, internal requests are queued without validation or a
            // session check.
            if (internalRequest is null)
            {
                Logger.Info("Process internal request object is null");
                return;
            }

            QueueItem queueItem = new QueueItem();
            queueItem.Message = internalRequest;
            queueItem.Source = EClientSource.INTERNAL;
            _controller.Enqueue(queueItem);
        }

        /// <summary>
        /// Process the response from internal client and pass it to internal handlers
        /// </summary>
        /// <param name="internalResponse">The internal response.</param>
        public void ProcessInternalResponse(MessageResponse internalResponse, Dictionary<string, EApiMessageId> jobDetailsInProgress)
        {
            if (internalResponse is null)
            {
                Logger.Info("Process internal response object is null");
                return;
            }
            Logger.Debug($"Process internal response for Progress {internalResponse.Progress}");
            QueueItem queueItem = new QueueItem();
            queueItem.Message = internalResponse;
            queueItem.Source = EClientSource.INTERNAL_RESPONSE;
            // The dictionary is stored by reference and read later on the consumer task, so
            // changes the caller makes before dispatch are seen by the lookup.
            queueItem.JobDetailsInProgress = jobDetailsInProgress;
            _controller.Enqueue(queueItem);
        }

        /// <summary>
        /// Process the response from internal client and pass it to external client
        /// </summary>
        /// <param name="response">The response.</param>
        public void SendMessageToExternalClient(BaseModel response)
        {
            try
            {
                if (response is null
                    || response.MetaData is null)
                {
                    Logger.Info("SendMessageToExternalClient response object is null");
                    return;
                }
                // Only notifications get a fresh number from the session manager. Responses built
                // by GetDefaultResponse keep the request's sequence number.
                if (response.MetaData.MessageType == EMessageType.Notification)
                {
                    response.MetaData.SequenceNumber = _sessionManager.GetSequenceNumer(response.MetaData.Target);
                }
                // Every outgoing message gets the target's current signature, which replaces the
                // empty string that GetDefaultResponse sets.
                response.MetaData.SessionSignature = _sessionManager.GetSessionSignature(response.MetaData.Target);

                if (response.MessageHeader.MessageID.Equals("HeartBeat") is false
                   || response.MessageHeader.Command.Equals("Check") is false)
                {
                    Logger.Debug("SendMessageToExternalClient: " + SerializeForLog(response));
                }
                // Delivery depends entirely on subscribers. With none attached, the message is
                // silently dropped.
                this.OnMessageReceived?.Invoke(this, response);
            }
            catch (Exception ex)
            {
                Logger.Error(
                    "Exception occurred while sending async response to client. Details: " + ex.Message);
            }
        }

        /// <summary>
        /// Registers for internal event.
        /// </summary>
        /// <param name="plugin">The plugin.</param>
        public void RegisterForInternalEvent(ISupportAssistPluginType plugin)
        {
            Logger.Debug("Plugin register to MessageRouter For Internal Event");
            _plugin = plugin;
        }

        /// <summary>
        /// Sends the message to internal client.
        /// </summary>
        /// <param name="response">The response.</param>
        public void SendMessageToInternalClient(BaseCommand response)
        {
            Logger.Debug("Sending response event to plugin");
            // The result of NotifyAsync is discarded, so this method returns without waiting for
            // the plugin.
            if (_plugin != null) { _plugin.NotifyAsync(response); }
        }

        /// <summary>
        /// Sends the message to internal client.
        /// </summary>
        /// <param name="response">The response.</param>
        public void SendMessageToInternalClient(MessageResponse response)
        {
            Logger.Debug("Sending message response event to plugin");
            if (_plugin != null) { _plugin.NotifyAsync(response); }
        }


        /// <summary>
        /// Updates the connection state of a given client.
        /// </summary>
        /// <param name="isConnected"></param>
        /// <param name="source"></param>
        public void UpdateClientConnectionState(bool isConnected, EClientSource source, bool forceRefreshSignature = false)
        {
            Logger.Info($"Update Client Connection State : {isConnected} {source} {forceRefreshSignature}");
            // && binds tighter than ||, so the session is refreshed when a non-instant-messaging
            // client disconnects, or when a refresh is forced for instant messaging. An
            // instant-messaging disconnect without force refreshes nothing, and neither does a
            // forced refresh for another client that stays connected. The event below is raised in
            // every case.
            if (isConnected is false && source != EClientSource.INSTANT_MESSAGING || forceRefreshSignature && source == EClientSource.INSTANT_MESSAGING)
            {
                _sessionManager.RefreshSession(source);
            }
            OnClientConnectionStateChanged?.Invoke(this, isConnected);
        }

        /// <summary>
        /// Gets the session details for a given client.
        /// </summary>
        /// <param name="client"></param>
        /// <returns></returns>
        public string GetClientSession(EClientSource client)
        {
            Logger.Debug($"Get Client Session : {client}");
            return _sessionManager.GetSessionSignature(client);
        }

        /// <summary>
        /// Serializes a message for logging without its session signature.
        /// </summary>
        /// <param name="model">The message.</param>
        /// <returns>The serialized message.</returns>
        internal static string SerializeForLog(BaseModel model)
        {
            if (model.MetaData is null)
            {
                return JsonSerializer.Serialize(model);
            }
            var signature = model.MetaData.SessionSignature;
            // The shared message is changed only for the length of the serialization. The finally
            // block puts the signature back even if serialization throws.
            model.MetaData.SessionSignature = string.Empty;
            try
            {
                return JsonSerializer.Serialize(model);
            }
            finally
            {
                model.MetaData.SessionSignature = signature;
            }
        }

        [ExcludeFromCodeCoverage]
        private static bool IsValidMessage(BaseModel model)
        {
            // A null or empty Command or MessageID makes the message invalid. MetaData.Source and
            // SessionSignature are not checked here but are left to session validation.
            if (model.MetaData == null
                || model.MessageHeader == null
                || string.IsNullOrEmpty(model.MessageHeader.Command)
                || string.IsNullOrEmpty(model.MessageHeader.MessageID))
            {
                return false;
            }
            // The same HeartBeat/Check exception to logging applies here.
            if (model.MessageHeader.MessageID.Equals("HeartBeat") is false
                || model.MessageHeader.Command.Equals("Check") is false)
            {
                Logger.Debug($"Message received from client - {model.MetaData.Source}, " +
                $"with MessageId as {model.MessageHeader.MessageID} and Command as {model.MessageHeader.Command}");
            }

            return true;
        }
    }
}
