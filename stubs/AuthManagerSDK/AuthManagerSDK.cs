// STAND-IN for the native auth-manager SDK (ObrotroAuthManagerSDK), the client of the sign-in
// service that keeps the user's saved credentials. Not the real SDK: it holds only what the auth-manager
// library calls. Credentials are kept one per line in "credentials.txt" in the folder named by the
// environment variable OBROTRO_AUTHMANAGER_STORE (default: <LocalApplicationData>/ObrotroAuthManager),
// so a person or a test can fill and inspect them. Failures are the codes of ConnectionResult.
namespace ObrotroAuthManagerSDK
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;

    public static unsafe class AuthManagerSDK
    {
        public const int Ok = 0, IPCFailure = 65528, BadParameter = 65531, NotInitialised = 65533, AlreadyInitialised = 65534;

        static readonly object s_lock = new object();
        static bool s_initialised;
        static readonly List<IntPtr> s_callbacks = new List<IntPtr>();

        public static string StorePath
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("OBROTRO_AUTHMANAGER_STORE");
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ObrotroAuthManager");
                }
                return Path.Combine(folder, "credentials.txt");
            }
        }

        public static int Initialize()
        {
            lock (s_lock)
            {
                if (s_initialised) return AlreadyInitialised;
                s_initialised = true;
                return Ok;
            }
        }

        public static int Uninitialize()
        {
            lock (s_lock)
            {
                if (!s_initialised) return NotInitialised;
                s_initialised = false;
                return Ok;
            }
        }

        public static int CreateConnection(string clientName, IStatusChangeCallback* callback, IConnection** connection)
        {
            lock (s_lock)
            {
                if (!s_initialised) return NotInitialised;
                if (string.IsNullOrEmpty(clientName) || connection == null) return BadParameter;
                IConnection* created = (IConnection*)Marshal.AllocHGlobal(sizeof(IConnection));
                created->m_callback = callback;
                if (callback != null) s_callbacks.Add((IntPtr)callback);
                *connection = created;
                return Ok;
            }
        }

        /// <summary>The sign-in window was shown (1) or hidden (2): every connection's callback hears it.</summary>
        public static void ReportWindowStatus(uint status, int windowHandle)
        {
            IntPtr[] callbacks;
            lock (s_lock) callbacks = s_callbacks.ToArray();
            foreach (IntPtr callback in callbacks)
            {
                ((IStatusChangeCallback*)callback)->StatusChanged(status, windowHandle);
            }
        }

        internal static int ClearCredentials()
        {
            lock (s_lock)
            {
                if (!s_initialised) return NotInitialised;
                try
                {
                    if (File.Exists(StorePath)) File.WriteAllText(StorePath, string.Empty);
                    return Ok;
                }
                catch (IOException) { return IPCFailure; }
                catch (UnauthorizedAccessException) { return IPCFailure; }
            }
        }

        internal static void Forget(IStatusChangeCallback* callback)
        {
            lock (s_lock) s_callbacks.Remove((IntPtr)callback);
        }
    }

    /// <summary>The native callback object: a function pointer the SDK calls on a status change.</summary>
    public unsafe struct IStatusChangeCallback
    {
        IntPtr m_function;

        public static IStatusChangeCallback* Create(IntPtr function)
        {
            IStatusChangeCallback* callback = (IStatusChangeCallback*)Marshal.AllocHGlobal(sizeof(IStatusChangeCallback));
            callback->m_function = function;
            return callback;
        }

        public void StatusChanged(uint status, int windowHandle)
        {
            ((delegate* unmanaged[Stdcall]<uint, int, void>)m_function)(status, windowHandle);
        }

        public static void Release(IStatusChangeCallback* callback)
        {
            AuthManagerSDK.Forget(callback);
            Marshal.FreeHGlobal((IntPtr)callback);
        }
    }

    public unsafe struct IConnection
    {
        internal IStatusChangeCallback* m_callback;

        public int ClearAllCredentials()
        {
            return AuthManagerSDK.ClearCredentials();
        }

        public static void Release(IConnection* connection)
        {
            if (connection->m_callback != null) AuthManagerSDK.Forget(connection->m_callback);
            Marshal.FreeHGlobal((IntPtr)connection);
        }
    }

    public unsafe struct IRequestContext
    {
        public static void Release(IRequestContext* context)
        {
            Marshal.FreeHGlobal((IntPtr)context);
        }
    }

    public unsafe struct NativeString
    {
        char* m_text;

        public char* c_str()
        {
            return m_text;
        }
    }

    public struct AMServerInfo
    {
        public uint serverType;
        public uint authType;
        public uint edition;
        public NativeString friendlyName;
        public NativeString url;
    }
}
