namespace Torritix.SupportAssist.Client.DomainModel
{
    /// <summary>
    /// The clients that messages come from and go to.
    /// </summary>
    public enum EClientSource
    {
        /// <summary>
        /// An internal command.
        /// </summary>
        INTERNAL,

        /// <summary>
        /// A response to an internal command.
        /// </summary>
        INTERNAL_RESPONSE,

        /// <summary>
        /// The instant messaging client.
        /// </summary>
        INSTANT_MESSAGING
    }
}
