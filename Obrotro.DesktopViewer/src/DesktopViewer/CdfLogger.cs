using System.Diagnostics;

namespace Obrotro.DesktopViewer
{
    /// <summary>
    /// The viewer's diagnostic log, written to System.Diagnostics.Trace.
    /// </summary>
    internal static class CdfLogger
    {
        public static void TraceMessage(string message)
        {
            Trace.WriteLine(message, "DesktopViewer");
        }
    }
}
