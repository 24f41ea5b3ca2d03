using Torritix.SupportAssist.Client.AgentContracts;
using Torritix.SupportAssist.Client.DomainModel;
using System;
using System.Collections.Generic;

namespace Torritix.SupportAssist.Client.MessageRouter
{
    /// <summary>
    /// Interface for the external clients to send messages to this assembly.
    /// </summary>
    public interface IMessageRouterManager
    {
        /// <summary>
        /// Event will notified external done processing the external request
        /// </summary>
        event EventHandler<BaseModel> OnMessageReceived;

        /// <summary>
        /// Event will be notified when client connection state changed
        /// </summary>
        event EventHandler<bool> OnClientConnectionStateChanged;

        /// <summary>
        /// External requests arrive as BaseModel; internal ones use BaseCommand or MessageResponse.
        /// </summary>
        void ProcessExternalRequest(BaseModel externalRequest);

        void ProcessInternalRequest(BaseCommand internalRequest);

        /// <summary>
        /// jobDetailsInProgress maps a string key to the API message id of a job still running.
        /// </summary>
        void ProcessInternalResponse(MessageResponse internalResponse, Dictionary<string, EApiMessageId> jobDetailsInProgress);

        void SendMessageToExternalClient(BaseModel response);

        void SendMessageToInternalClient(BaseCommand response);

        void SendMessageToInternalClient(MessageResponse response);

        /// <summary>
        /// Passing true for forceRefreshSignature asks for a new session signature along with the
        /// state change.
        /// </summary>
        void UpdateClientConnectionState(bool isConnected, EClientSource source, bool forceRefreshSignature = false);

        string GetClientSession(EClientSource client);

        void RegisterForInternalEvent(ISupportAssistPluginType plugin);
    }
}
