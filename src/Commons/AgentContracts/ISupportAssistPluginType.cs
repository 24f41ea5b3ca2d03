using Torritix.SupportAssist.Client.DomainModel;

namespace Torritix.SupportAssist.Client.AgentContracts
{
    /// <summary>
    /// A plug-in that receives internal messages from the router.
    /// </summary>
    public interface ISupportAssistPluginType
    {
        /// <summary>
        /// Notifies the plug-in of an internal command.
        /// </summary>
        Task NotifyAsync(BaseCommand command);

        /// <summary>
        /// Notifies the plug-in of an internal response.
        /// </summary>
        Task NotifyAsync(MessageResponse response);
    }
}
