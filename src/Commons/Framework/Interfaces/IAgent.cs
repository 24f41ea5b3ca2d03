namespace Torritix.Client.Framework.Interfaces
{
    /// <summary>
    /// The agent that hosts the router.
    /// </summary>
    public interface IAgent
    {
    }
}
