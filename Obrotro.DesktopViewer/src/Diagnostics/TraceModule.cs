using System;
using System.Diagnostics;

namespace Obrotro.Diagnostics
{
    /// <summary>
    /// Names a trace module: the name its messages are written under, and its GUID.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TracingModuleAttribute : Attribute
    {
        public TracingModuleAttribute(string name, string guid)
        {
            Name = name;
            Guid = new Guid(guid);
        }

        public string Name { get; private set; }

        public Guid Guid { get; private set; }
    }

    /// <summary>
    /// Base of a trace module; the module's TracingModule attribute names it.
    /// </summary>
    public class TraceModule
    {
    }
}

namespace Obrotro.Diagnostics.Tracing
{
    /// <summary>
    /// Writes to System.Diagnostics.Trace under the name of the module T.
    /// </summary>
    public static class TraceModule<T> where T : TraceModule
    {
        private static readonly string moduleName = ((TracingModuleAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(TracingModuleAttribute))).Name;

        public static void TraceError(string format, params object[] args)
        {
            Trace.TraceError(moduleName + ": " + String.Format(format, args));
        }
    }
}
