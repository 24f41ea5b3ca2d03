/*
 * Keeps one session per client source in a concurrent dictionary, which the constructor fills once
 * with a fresh GUID signature for each client. Callers read a source's signature and sequence
 * number, and check incoming signatures with ValidateSession. RefreshSession replaces a signature
 * with a new GUID and resets its sequence counter, so the old signature stops validating. Only
 * sources passed to the constructor have sessions. The getters throw for any other source,
 * ValidateSession returns false, and RefreshSession does nothing.
 */
using Torritix.SupportAssist.Client.DomainModel;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.Versioning;
using System.Text;
using LogManager = Torritix.SupportAssist.Client.Logger.LogManager;

namespace Torritix.SupportAssist.Client.MessageRouter.ClientSession
{
    [SupportedOSPlatform("windows")]
    public class SessionManager : ISessionManager
    {
        #region Private variables

        /// <summary>
        /// Concurrency level 100, and initial capacity equal to the number of EClientSource values,
        /// so every source can fit without a resize.
        /// </summary>
        private readonly ConcurrentDictionary<EClientSource, SessionInfo> Sessions = new ConcurrentDictionary<EClientSource, SessionInfo>(100, Enum.GetValues(typeof(EClientSource)).Length);
        private static readonly Logger.ILogger Logger = LogManager.GetLogger(typeof(SessionManager));
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes the <see cref="SessionManager"/> class.
        /// </summary>
        public SessionManager(IEnumerable<EClientSource> clientList)
        {
            // The sessions created here are the only ones that ever exist, because no method adds
            // a source later.
            CreateSession(clientList);
        }

        #endregion
            
        #region Methods
       

        /// <summary>
        /// Get the sequence number.
        /// </summary>
        /// <param name="source">Message source</param>
        /// <returns>sequence number</returns>
        public int GetSequenceNumer(EClientSource source)
        {
            // The indexer throws KeyNotFoundException for a source that was not in the
            // constructor's client list, and nothing here catches it.
            return Sessions[source].NextSequenceNumber;
        }

        /// <summary>
        /// Get the session signature number.
        /// </summary>
        /// <param name="source">Message source</param>
        /// <returns>signature</returns>
        public string GetSessionSignature(EClientSource source)
        {
            return Sessions[source].SessionSignature;
        }

        /// <summary>
        /// Validate the current session.
        /// </summary>
        /// <param name="source">Message source</param>
        /// <param name="sessionSignature">signature</param>
        /// <returns>Status of the clinet session validation result</returns>
        public bool ValidateSession(EClientSource source, string sessionSignature)
        {
            try
            {
                // Ordinal string equality against the stored GUID text, so a null or stale
                // signature returns false.
                if (Sessions[source].SessionSignature == sessionSignature)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // A source with no session reaches this point through the indexer's exception, so
                // it is logged and reported as invalid.
                Logger.Error("Exception occurred at ValidateSession : " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Refresh the session.
        /// </summary>
        /// <param name="source">Message source</param>
        public void RefreshSession(EClientSource source)
        {
            // An unknown source is skipped silently, with no log entry and no exception.
            if (Sessions.TryGetValue(source, out SessionInfo currentSession))
            {
                Logger.Debug($"Refreshing session for {source}");
                // From now on, any caller still holding the previous signature fails
                // ValidateSession.
                currentSession.SessionSignature = Guid.NewGuid().ToString();
                currentSession.ResetSequenceNo();
            }
        }

        /// <summary>
        /// Create session for the clients
        /// </summary>
        private void CreateSession(IEnumerable<EClientSource> clientList)
        {
            try
            {
                // For a duplicate source in clientList, TryAdd keeps the first session and
                // discards the second one's GUID.
                Sessions.Clear();
                StringBuilder sbSessions = new StringBuilder();
                foreach (EClientSource client in clientList)
                {
                    SessionInfo session = new SessionInfo()
                    {
                        SessionSignature = Guid.NewGuid().ToString(),
                        Source = client
                    };

                    Sessions.TryAdd(session.Source, session);
                    sbSessions.Append($"{Sessions[session.Source].Source}-{Sessions[session.Source].SessionSignature}, ");
                }
            }
            catch (Exception ex)
            {
                // If enumerating clientList throws, the sessions added before the failure remain,
                // and the constructor still completes without rethrowing.
                Logger.Error("Error occurred while initializing session for clients. Details:" + ex.Message + ".");
            }
        }
        #endregion

        
    }
}
