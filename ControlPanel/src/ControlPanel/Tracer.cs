using System;

namespace ControlPanel
{
    /// <summary>
    /// Tracer provides write methods to log trace messages.
    /// </summary>
    public static class Tracer
    {
        /// <summary>
        /// The static constructor runs once, before the first WriteLine. If CdfTrace throws here,
        /// every later call fails with TypeInitializationException.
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

        #region Data
        static CdfTrace cdf;

        /// <summary>
        /// This fixed GUID identifies these messages to the trace session, so changing it separates
        /// them from earlier captures.
        /// </summary>
        static readonly Guid PrefPanelGuid
            = new Guid("94BA1431-769B-4821-B8F8-F08A56B004C7");

        #endregion
    }
}
