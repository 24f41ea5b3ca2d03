/*
 * Test plug-in that appends each command or response it is notified of to Notified, in the order
 * the calls arrive. It returns a completed task at once, so InternalMessageTests can compare the
 * exact sequence.
 */
using Torritix.SupportAssist.Client.AgentContracts;
using Torritix.SupportAssist.Client.DomainModel;

namespace Torritix.SupportAssist.Client.MessageRouter.Tests
{
    /// <summary>
    /// A caller's plug-in that records what it is notified of.
    /// </summary>
    public class RecordingPlugin : ISupportAssistPluginType
    {
        public List<object> Notified { get; } = new List<object>();

        public Task NotifyAsync(BaseCommand command)
        {
            this.Notified.Add(command);
            return Task.CompletedTask;
        }

        public Task NotifyAsync(MessageResponse response)
        {
            this.Notified.Add(response);
            return Task.CompletedTask;
        }
    }
}
