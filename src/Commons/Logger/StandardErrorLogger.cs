namespace Torritix.SupportAssist.Client.Logger
{
    /// <summary>
    /// Writes one line a call to standard error: time, level, the type's name, the message.
    /// </summary>
    internal class StandardErrorLogger : ILogger
    {
        private readonly string _name;

        /// <summary>
        /// Initializes a new instance of the <see cref="StandardErrorLogger"/> class.
        /// </summary>
        /// <param name="name">The name of the type that logs.</param>
        public StandardErrorLogger(string name)
        {
            this._name = name;
        }

        /// <inheritdoc/>
        public void Debug(string message) => this.Write("DEBUG", message);

        /// <inheritdoc/>
        public void Info(string message) => this.Write("INFO", message);

        /// <inheritdoc/>
        public void Error(string message) => this.Write("ERROR", message);

        private void Write(string level, string message)
        {
            // Console.Error is read on every write rather than kept, so a later Console.SetError
            // still captures these lines. The time is local, to the millisecond.
            Console.Error.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {level} {this._name}: {message}");
        }
    }
}
