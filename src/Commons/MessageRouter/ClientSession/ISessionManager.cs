using Torritix.SupportAssist.Client.DomainModel;

namespace Torritix.SupportAssist.Client.MessageRouter.ClientSession
{
    /// <summary>
    /// Manages the sessions of the known clients.
    /// </summary>
    public interface ISessionManager
    {
        /// <summary>
        /// Get the sequence number.
        /// </summary>
        int GetSequenceNumer(EClientSource source);

        /// <summary>
        /// Get the session signature.
        /// </summary>
        string GetSessionSignature(EClientSource source);

        /// <summary>
        /// Validate the current session.
        /// </summary>
        bool ValidateSession(EClientSource source, string sessionSignature);

        /// <summary>
        /// Refresh the session.
        /// </summary>
        void RefreshSession(EClientSource source);
    }
}
