using Obrotro.Diagnostics;
using System.ComponentModel;

namespace Obrotro.DesktopViewer
{
    /// <summary>
    /// Logging module for AOL internal use
    /// </summary>
    [TracingModule("AOL_IcaClient_DesktopViewer", "BE18AFE0-6D78-4098-8D64-FC6FD91625C1")]
    [RunInstaller(true)]
    public class AOLCdfModule : TraceModule
    {
    }
}
