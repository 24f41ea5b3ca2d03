namespace Torritix.SupportAssist.Client.MessageRouter.Tests
{
    /// <summary>
    /// Captures what the router logs to standard error while it lives.
    /// </summary>
    public sealed class LogCapture : IDisposable
    {
        /// <summary>
        /// Kept so Dispose can put back whatever standard error was when the capture began.
        /// </summary>
        private readonly TextWriter _original = Console.Error;
        private readonly StringWriter _writer = new StringWriter();
        private readonly TextWriter _synchronized;

        public LogCapture()
        {
            // Text locks this same wrapper, so a read cannot interleave with a write from another
            // thread.
            this._synchronized = TextWriter.Synchronized(this._writer);
            Console.SetError(this._synchronized);
        }

        public string Text
        {
            get
            {
                lock (this._synchronized)
                {
                    return this._writer.ToString();
                }
            }
        }

        /// <summary>
        /// Waits a few seconds at most for the log to hold the text.
        /// </summary>
        public bool WaitFor(string text)
        {
            return SpinWait.SpinUntil(() => this.Text.Contains(text), TimeSpan.FromSeconds(5));
        }

        public void Dispose()
        {
            Console.SetError(this._original);
        }
    }
}
