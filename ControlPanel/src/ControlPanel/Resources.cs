/*
 * Fetches the product name from a native ResourceKeeper.dll export and returns it as a managed
 * string.
 */
using System;
using System.Runtime.InteropServices;

namespace ControlPanel
{
    class Resources
    {
        [DllImport("ResourceKeeper.dll", CharSet = CharSet.Unicode, EntryPoint = "GetProductNameW")]
        private static extern IntPtr GetProductNameW();

        public static string ObrotroProductName
        {
            get
            {
                // The native call runs on every read, and a null pointer comes back as a null
                // string.
                return Marshal.PtrToStringUni(GetProductNameW());
            }
        }
    }
}
