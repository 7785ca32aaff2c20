using System;
using System.Diagnostics;

namespace ControlPanel
{
    /// <summary>
    /// The product's trace for one module: each message goes to System.Diagnostics.Trace under the
    /// module's name, tagged with the GUID that identifies the module's messages to a capture.
    /// </summary>
    public class CdfTrace
    {
        private readonly string category;

        public CdfTrace(Guid module, string moduleName)
        {
            category = moduleName + " {" + module + "}";
        }

        public void TraceMsg(string format, params object[] args)
        {
            Trace.WriteLine(String.Format(format, args), category);
        }

        public void TraceMsg(string message)
        {
            Trace.WriteLine(message, category);
        }
    }
}
