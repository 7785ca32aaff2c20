namespace ControlPanel
{
    /// <summary>
    /// Tracer provides write methods to log trace messages.
    /// </summary>
    public static class Tracer
    {
        static CdfTrace cdf;
        static readonly System.Guid PrefPanelGuid = new System.Guid("94BA1431-769B-4821-B8F8-F08A56B004C7");
        /// <summary>
        /// Runs once before the first WriteLine; if the CdfTrace constructor throws, every later
        /// Tracer call throws TypeInitializationException.
        /// </summary>
        static Tracer()
        {
            cdf = new CdfTrace(PrefPanelGuid, "Receiver_ControlPanel");
        }

        /// <summary>
        /// Write to log with arguments.
        /// </summary>
        /// <param name="format">The string with formatting directives.</param>
        /// <param name="args">Arguments to be placed in the formatted string.</param>
        public static void WriteLine(string format, params object[] args)
        {
            cdf.TraceMsg(format, args);
        }

        /// <summary>
        /// Write to log.
        /// </summary>
        /// <param name="message">The string to log.</param>
        public static void WriteLine(string message)
        {
            // A call with only one string binds to this overload, not the params one.
            cdf.TraceMsg(message);
        }
    }
}
