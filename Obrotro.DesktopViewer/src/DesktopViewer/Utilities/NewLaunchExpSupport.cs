/*
 * Reports a launch error to a native receiver through a shim library, and picks which feature flag
 * governs the new launch experience. SendErrorToAppR checks that the receiver is installed,
 * registers a monitor, sends the error, then unregisters, in that order. Any exception from the
 * native calls, including a missing library, is traced and swallowed.
 */
using Obrotro.Diagnostics.Tracing;
using Obrotro.FeatureFlagsWrapper;
using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace Obrotro.DesktopViewer.Utilities
{
    public static class NewLaunchExpSupport
    {
        [DllImport("AppRLibShim.dll",
        EntryPoint = "NotifyLaunchErrorToAppR",
        CallingConvention = CallingConvention.StdCall)]
        private static extern void NotifyLaunchErrorToAppR([MarshalAs(UnmanagedType.LPWStr)] string transactionId, [MarshalAs(UnmanagedType.LPWStr)] string errorMessage, [MarshalAs(UnmanagedType.LPWStr)] string resourceTitle);

        [DllImport("AppRLibShim.dll")]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern bool IsAppReceiverInstalled();

        [DllImport("AppRLibShim.dll")]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool RegisterAppMonitor(IntPtr handle, IntPtr onentry, IntPtr onexit,
            [MarshalAs(UnmanagedType.LPWStr)] string processName);

        [DllImport("AppRLibShim.dll")]
        internal static extern void UnRegisterAppMonitor();

        public static void SendErrorToAppR(IntPtr handle, string tid, string err, string resourceTitle)
        {
            try
            {
                if (IsAppReceiverInstalled())
                {
                    // Registration under this process name comes before the notify call and is
                    // undone right after it, so no monitor stays registered; the zero pointers
                    // pass no window or callbacks.
                    RegisterAppMonitor(IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, "CDViewer");
                    NotifyLaunchErrorToAppR(tid, err, resourceTitle);
                    UnRegisterAppMonitor();
                }
            }
            catch (Exception ex)
            {
                TraceModule<AOLCdfModule>.TraceError("NewLaunchExpSupport::SendErrorToAppR : Exception occurred {0}", ex.Message);
            }
        }

        // Feature flag to check the alternate launch.
        public static bool IsNewLaunchExpEnabled(string isCloudStore)
        {
            // Any value other than a case-insensitive "true", including null, selects the SF flag,
            // while "TRUE" selects the general flag.
            if (String.Compare(isCloudStore, "true", StringComparison.OrdinalIgnoreCase) != 0)
                return FeatureFlagHelper.isNewLaunchExperienceForSFEnabled();

            return FeatureFlagHelper.isNewLaunchExpEnabled();
        }
    }
}
