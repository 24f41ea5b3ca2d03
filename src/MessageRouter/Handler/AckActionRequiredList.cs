/*
 * Holds a fixed table of MessageID/Command pairs and answers whether a message's header matches
 * one of them exactly. MessageRouterContainer registers it as the singleton IAckActionRequired.
 * MessageRouterManager asks it only about incoming messages whose MessageType is Response: a
 * listed pair lets the response go on to the queue, and any other pair is dropped before it is
 * queued. A new acknowledged action therefore needs its pair added to the constructor here, or its
 * responses never reach a handler.
 */
using Torritix.SupportAssist.Client.DomainModel;

namespace Torritix.SupportAssist.Client.MessageRouter.Handler
{
    /// <summary>
    /// The table is filled once in the constructor and only read afterwards, so one instance can
    /// serve every caller.
    /// </summary>
    internal class AckActionRequiredList: IAckActionRequired
    {
        /// <summary>
        /// Holds the action required list.
        /// </summary>
        private readonly List<CommandMapping> ackActionRequired = [];

        /// <summary>
        /// Construct for ActionRequired
        /// </summary>
        public AckActionRequiredList()
        {
            // Order does not matter because the lookup scans the whole list. One MessageID may
            // appear with several commands, for example CleanFiles with both Scan and Fix. Both
            // values are later compared with string ==, which is ordinal and case-sensitive, so
            // the spelling and case here must match the incoming header exactly.
            this.ackActionRequired.Add(new CommandMapping { MessageID = "Terminate", Command = "ShutDownSRE" });
            this.ackActionRequired.Add(new CommandMapping { MessageID = "PrepStep", Command = "Scan" });
            this.ackActionRequired.Add(new CommandMapping { MessageID = "CleanFiles", Command = "Scan" });
            this.ackActionRequired.Add(new CommandMapping { MessageID = "CleanFiles", Command = "Fix" });
            this.ackActionRequired.Add(new CommandMapping { MessageID = "OptimizeNetwork", Command = "Scan" });
            this.ackActionRequired.Add(new CommandMapping { MessageID = "OptimizeNetwork", Command = "Fix" });
            this.ackActionRequired.Add(new CommandMapping { MessageID = "TunePerformance", Command = "Scan" });
            this.ackActionRequired.Add(new CommandMapping { MessageID = "TunePerformance", Command = "Fix" });
            this.ackActionRequired.Add(new CommandMapping { MessageID = "Security", Command = "Scan" });
            this.ackActionRequired.Add(new CommandMapping { MessageID = "Security", Command = "Fix" });
            this.ackActionRequired.Add(new CommandMapping { MessageID = "SoftwareScan", Command = "StopSRE" });
            this.ackActionRequired.Add(new CommandMapping { MessageID = "DIY1", Command = "Troubleshoot" });
            this.ackActionRequired.Add(new CommandMapping { MessageID = "DIY1", Command = "TroubleshootWired" });
            this.ackActionRequired.Add(new CommandMapping { MessageID = "DIY1", Command = "TroubleshootWireless" });
            this.ackActionRequired.Add(new CommandMapping { MessageID = "DIY1", Command = "Recheck" });
            this.ackActionRequired.Add(new CommandMapping { MessageID = "DIY15", Command = "Troubleshoot" });
            this.ackActionRequired.Add(new CommandMapping { MessageID = "DIY3", Command = "Troubleshoot" });
            this.ackActionRequired.Add(new CommandMapping { MessageID = "DIY4", Command = "Troubleshoot" });
            this.ackActionRequired.Add(new CommandMapping { MessageID = "DIY5", Command = "Troubleshoot" });
            this.ackActionRequired.Add(new CommandMapping { MessageID = "DIY6", Command = "Troubleshoot" });
            this.ackActionRequired.Add(new CommandMapping { MessageID = "DIY13", Command = "Troubleshoot" });
            this.ackActionRequired.Add(new CommandMapping { MessageID = "UIHomePage", Command = "InitExtension" });
            this.ackActionRequired.Add(new CommandMapping { MessageID = "Notifications", Command = "Get" });
            this.ackActionRequired.Add(new CommandMapping { MessageID = "Notifications", Command = "Complete" });
            this.ackActionRequired.Add(new CommandMapping { MessageID = "BSOD", Command = "Analyze" });
            this.ackActionRequired.Add(new CommandMapping { MessageID = "JobStatus", Command = "Get" });
            this.ackActionRequired.Add(new CommandMapping { MessageID = "Migration", Command = "Start" });
            this.ackActionRequired.Add(new CommandMapping { MessageID = "MigrationInfo", Command = "SetDriveMapping" });
            this.ackActionRequired.Add(new CommandMapping { MessageID = "Migration", Command = "Stop" });
            this.ackActionRequired.Add(new CommandMapping { MessageID = "CDMJobStatus", Command = "Get" });
            this.ackActionRequired.Add(new CommandMapping { MessageID = "Migration", Command = "Cancel" });
        }

        /// <summary>
        /// Checks for the Action required for ack.
        /// </summary>
        /// <param name="message">The message To be processed for AckRequired.</param>
        /// <returns>returns true if the AckrRequired else false.</returns>
        bool IAckActionRequired.CheckForActionNeeded(BaseModel message)
        {
            // This is a linear scan that needs both fields to match. A header of CleanFiles/Fix
            // matches the fourth entry and gives true. CleanFiles/Get matches no entry and gives
            // false. MessageHeader is dereferenced without a check, so the caller must already
            // have rejected messages without a header, as IsValidMessage does in
            // MessageRouterManager.
            if (ackActionRequired.FirstOrDefault(item => item.MessageID == message.MessageHeader.MessageID && item.Command == message.MessageHeader.Command) is null)
            {
                // An unlisted pair returns false, and ProcessExternalRequest then discards the
                // response without logging it.
                return false;
            }
            return true;
        }
    }
}
