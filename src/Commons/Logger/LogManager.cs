namespace Torritix.SupportAssist.Client.Logger
{
    /// <summary>
    /// Hands out loggers.
    /// </summary>
    public static class LogManager
    {
        /// <summary>
        /// Gets a logger for a type.
        /// </summary>
        /// <param name="type">The type that logs.</param>
        /// <returns>A logger that names the type.</returns>
        public static ILogger GetLogger(Type type)
        {
            // Each call makes a new logger; Type.Name has no namespace, so a generic type shows as
            // QueueController`1.
            return new StandardErrorLogger(type.Name);
        }
    }
}
