using System;

namespace ControlPanel
{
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

        public static void WriteLine(string format, params object[] args)
        {
            cdf.TraceMsg(format, args);
        }

        public static void WriteLine(string message)
        {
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
