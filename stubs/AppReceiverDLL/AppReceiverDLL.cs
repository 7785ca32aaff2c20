// STAND-IN for AppReceiverDLL, the Receiver's shim that the configuration wizard calls. Not the
// real shim: it holds only the members the wizard's Receiver wrapper calls, and does the Receiver's work
// itself, inside the wizard's process, on the stores a person describes in a text file. It answers as
// the Receiver does: later, on another thread, with the window messages WM_USER+200..209 posted to the
// registered window (through Mono's XplatUI.PostMessage).
//
// OBROTRO_RECEIVER_STORE names the store file (default: stores.txt in the state folder): blocks of
// "key: value" lines, each block starting with "store:", "#" starting a comment:
//   store        the store's address (https://host/path)     domain   the e-mail domain it serves
//   company      the company's name                          account  id:name:description, one a line
//   certificate  name of its certificate, not trusted here (the wizard must continue without validation)
//   plugins      plug-in ids joined by ';'                   updater  none, obrotro or merchandisingServer
//   reboot       yes: its update needs a restart             updater-error  yes: its update fails
//   trusted      yes: the Receiver adds its accounts itself, without asking (status 11)
// OBROTRO_RECEIVER_STATE names the folder of what the Receiver keeps (default:
// <LocalApplicationData>/ObrotroReceiver): accounts.txt, the accounts added, "<store> id:name:description"
// a line, the first one the primary; notifications.txt, a line each time the clients were notified;
// exit, written by the stand-in Receiver when it is told to exit.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

public static class AppReceiverDLL
{
    const int WM_USER = 1024;
    // The wizard's messages, by the names its Receiver class gives them.
    const int WM_AppReceiverExited = WM_USER + 200, WM_AppReceiverStarted = WM_USER + 201, WM_ExitApp = WM_USER + 202,
        WM_ConfigCRStatus = WM_USER + 203, WM_UpdaterProgress = WM_USER + 204, WM_AccountInfo = WM_USER + 205,
        WM_RebootRequired = WM_USER + 206, WM_CompanyName = WM_USER + 207, WM_UpdaterError = WM_USER + 208,
        WM_CertCommonName = WM_USER + 209;
    const int ConfigSuccess = 0, EmailDiscoveryFailure = 4, NoAccountAvailable = 5, UnknownError = 7, UrlNotReachable = 9,
        StoreAlreadyExists = 10, StoreUrlSuccess = 11, UrlInvalid = 13, ShowCertWarning = 14;
    static readonly string[] s_updaterTypes = { "none", "obrotro", "merchandisingServer" };

    static readonly object s_lock = new object();
    static IntPtr s_window;
    static bool s_watching, s_receiverRunning;
    static int s_configuration;
    static Store s_configured;

    class Store
    {
        public string Address = "", Domain = "", Company = "", Certificate = "", Plugins = "", Updater = "none";
        public bool Reboot, UpdaterError, Trusted;
        public List<string> Accounts = new List<string>();
    }

    public static string StateFolder
    {
        get
        {
            string folder = Environment.GetEnvironmentVariable("OBROTRO_RECEIVER_STATE");
            if (string.IsNullOrEmpty(folder))
            {
                folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ObrotroReceiver");
            }
            Directory.CreateDirectory(folder);
            return folder;
        }
    }

    static string AccountsPath { get { return Path.Combine(StateFolder, "accounts.txt"); } }

    public static void Noop()
    {
    }

    /// <summary>1 while the Receiver runs, else 0.</summary>
    public static int RJH_GetStatus()
    {
        return ReceiverRunning() ? 1 : 0;
    }

    /// <summary>
    /// Messages go to this window from now on; it is told when the Receiver exits (WM_AppReceiverExited),
    /// starts (WM_AppReceiverStarted) or asks it to exit (WM_ExitApp). True when the Receiver runs.
    /// </summary>
    public static bool RegisterAppMonitor(IntPtr window)
    {
        lock (s_lock)
        {
            s_window = window;
            s_receiverRunning = ReceiverRunning();
            if (!s_watching)
            {
                s_watching = true;
                new Thread(Watch) { IsBackground = true }.Start();
            }
            return s_receiverRunning;
        }
    }

    public static void UnRegisterAppMonitor()
    {
        lock (s_lock)
        {
            s_window = IntPtr.Zero;
        }
    }

    /// <summary>
    /// Option 1 looks the store up by the e-mail's domain, 2 by its address, 4 as 2 without checking the
    /// certificate (the wizard sends 4 again with what was typed, e-mail or address). The answer comes
    /// later: company (WM_CompanyName), accounts (WM_AccountInfo) and status 0, or the status of what
    /// failed (WM_ConfigCRStatus).
    /// </summary>
    public static void ConfigureCR(string address, uint option)
    {
        int configuration;
        lock (s_lock)
        {
            configuration = ++s_configuration;
        }
        new Thread(() => Configure(configuration, address, option)) { IsBackground = true }.Start();
    }

    /// <summary>The configuration under way answers nothing.</summary>
    public static void CancelConfigureCR()
    {
        lock (s_lock)
        {
            s_configuration++;
        }
    }

    /// <summary>
    /// Accepting adds the account, from the store just configured, to the accounts kept; the first one
    /// added is the primary. Then the primary's updater, if it has one, runs.
    /// </summary>
    public static void TrustAccount(string accountId, bool accept)
    {
        Store store;
        lock (s_lock)
        {
            store = s_configured;
        }
        string account = store == null ? null : store.Accounts.Find(a => a.Split(':')[0] == accountId);
        if (!accept || account == null)
            return;

        File.AppendAllText(AccountsPath, store.Address + " " + account + Environment.NewLine);
        Store primary = FindStore(s => s.Address == GetPrimaryStore());
        if (primary != null && primary.Updater != "none")
        {
            new Thread(() => Update(primary)) { IsBackground = true }.Start();
        }
    }

    public static string GetPluginsForAccount(string accountId)
    {
        return FindStoreOfAccount(accountId).Plugins;
    }

    public static int GetUpdaterServiceTypeForAccount(string accountId)
    {
        return Math.Max(0, Array.IndexOf(s_updaterTypes, FindStoreOfAccount(accountId).Updater));
    }

    public static int GetUpdaterServiceTypeForPrimaryAccount()
    {
        return Math.Max(0, Array.IndexOf(s_updaterTypes, FindStore(s => s.Address == GetPrimaryStore()).Updater));
    }

    /// <summary>The primary account's store, "" when no account was added.</summary>
    public static string GetPrimaryStore()
    {
        string[] primary = PrimaryAccount();
        return primary == null ? "" : primary[0];
    }

    public static string GetPrimaryAccountId()
    {
        string[] primary = PrimaryAccount();
        return primary == null ? "" : primary[1].Split(':')[0];
    }

    /// <summary>Tells the registered window how far the update is (WM_UpdaterProgress).</summary>
    public static void SetUpdaterProgress(int status)
    {
        Post(WM_UpdaterProgress, new IntPtr(status));
    }

    /// <summary>Tells the Receiver's clients that the accounts changed.</summary>
    public static void SendNotificationToClients()
    {
        File.AppendAllText(Path.Combine(StateFolder, "notifications.txt"), DateTime.Now.ToString("s") + " accounts changed" + Environment.NewLine);
    }

    static void Configure(int configuration, string address, uint option)
    {
        // The Receiver takes a moment to reach the store.
        Thread.Sleep(1000);
        Store store = null;
        int status;
        try
        {
            status = Find(address, option, out store);
        }
        catch (Exception e)
        {
            Trace.WriteLine(e, "AppReceiverDLL stand-in: reading the stores");
            status = UnknownError;
        }

        lock (s_lock)
        {
            if (configuration != s_configuration)
                return;

            s_configured = store;
            if (status == ShowCertWarning)
            {
                PostText(WM_CertCommonName, store.Certificate);
            }
            if (status == ConfigSuccess || status == StoreUrlSuccess)
            {
                PostText(WM_CompanyName, store.Company);
            }
            if (status == ConfigSuccess)
            {
                PostText(WM_AccountInfo, string.Join(";", store.Accounts));
            }
            if (status == StoreUrlSuccess)
            {
                foreach (string account in store.Accounts)
                {
                    File.AppendAllText(AccountsPath, store.Address + " " + account + Environment.NewLine);
                }
            }
            Post(WM_ConfigCRStatus, new IntPtr(status));
        }
    }

    static int Find(string address, uint option, out Store store)
    {
        List<Store> stores = ReadStores();
        if (address.Contains("@") && !address.Contains("://"))
        {
            string domain = address.Substring(address.LastIndexOf('@') + 1);
            store = stores.Find(s => string.Equals(s.Domain, domain, StringComparison.OrdinalIgnoreCase));
            if (store == null)
                return EmailDiscoveryFailure;
        }
        else
        {
            Uri uri;
            if (!Uri.TryCreate(address.Contains("://") ? address : "https://" + address, UriKind.Absolute, out uri))
            {
                store = null;
                return UrlInvalid;
            }
            store = stores.Find(s => IsStoreAt(s, uri));
            if (store == null)
                return UrlNotReachable;
        }

        string storeAddress = store.Address;
        if (File.Exists(AccountsPath) && Array.Exists(File.ReadAllLines(AccountsPath), line => line.StartsWith(storeAddress + " ")))
            return StoreAlreadyExists;
        if (store.Certificate != "" && option != 4)
            return ShowCertWarning;
        if (store.Accounts.Count == 0)
            return NoAccountAvailable;
        return store.Trusted ? StoreUrlSuccess : ConfigSuccess;
    }

    /// <summary>The same host, and the same path unless only the host was given.</summary>
    static bool IsStoreAt(Store store, Uri uri)
    {
        Uri storeUri = new Uri(store.Address);
        return string.Equals(storeUri.Host, uri.Host, StringComparison.OrdinalIgnoreCase) &&
            (uri.AbsolutePath == "/" || string.Equals(storeUri.AbsolutePath.TrimEnd('/'), uri.AbsolutePath.TrimEnd('/'), StringComparison.OrdinalIgnoreCase));
    }

    static List<Store> ReadStores()
    {
        string path = Environment.GetEnvironmentVariable("OBROTRO_RECEIVER_STORE");
        List<Store> stores = new List<Store>();
        foreach (string line in File.ReadAllLines(string.IsNullOrEmpty(path) ? Path.Combine(StateFolder, "stores.txt") : path))
        {
            int colon = line.IndexOf(':');
            if (line.TrimStart().StartsWith("#") || colon < 0)
                continue;
            string key = line.Substring(0, colon).Trim(), value = line.Substring(colon + 1).Trim();
            if (key == "store")
            {
                stores.Add(new Store { Address = value });
            }
            if (stores.Count == 0 || key == "store")
                continue;
            Store store = stores[stores.Count - 1];
            switch (key)
            {
                case "domain": store.Domain = value; break;
                case "company": store.Company = value; break;
                case "account": store.Accounts.Add(value); break;
                case "certificate": store.Certificate = value; break;
                case "plugins": store.Plugins = value; break;
                case "updater": store.Updater = value; break;
                case "reboot": store.Reboot = value == "yes"; break;
                case "updater-error": store.UpdaterError = value == "yes"; break;
                case "trusted": store.Trusted = value == "yes"; break;
            }
        }
        return stores;
    }

    static Store FindStore(Predicate<Store> match)
    {
        return ReadStores().Find(match);
    }

    /// <summary>The store being configured when it holds the account, else the store it was added from.</summary>
    static Store FindStoreOfAccount(string accountId)
    {
        Predicate<string> isAccount = a => a.Split(':')[0] == accountId;
        Store configured;
        lock (s_lock)
        {
            configured = s_configured;
        }
        if (configured != null && configured.Accounts.Exists(isAccount))
            return configured;
        string added = File.Exists(AccountsPath) ? Array.Find(File.ReadAllLines(AccountsPath), line => line.Contains(" ") && isAccount(line.Split(new[] { ' ' }, 2)[1])) : null;
        return FindStore(s => added == null ? s.Accounts.Exists(isAccount) : s.Address == added.Split(' ')[0]);
    }

    static string[] PrimaryAccount()
    {
        if (!File.Exists(AccountsPath))
            return null;
        foreach (string line in File.ReadAllLines(AccountsPath))
        {
            if (line.Contains(" "))
                return line.Split(new[] { ' ' }, 2);
        }
        return null;
    }

    /// <summary>
    /// The update of the primary account's store, told to the window registered when it began:
    /// progress steps, then done (100) or failed (WM_UpdaterError).
    /// </summary>
    static void Update(Store store)
    {
        IntPtr window = s_window;
        for (int progress = 20; progress <= 100; progress += 20)
        {
            Thread.Sleep(500);
            if (s_window != window)
                return;
            if (progress < 100)
                SetUpdaterProgress(progress);
        }
        if (store.Reboot)
        {
            Post(WM_RebootRequired, new IntPtr(1));
        }
        if (store.UpdaterError)
        {
            Post(WM_UpdaterError, new IntPtr(1));
        }
        else
        {
            SetUpdaterProgress(100);
        }
    }

    static void Watch()
    {
        while (true)
        {
            Thread.Sleep(500);
            lock (s_lock)
            {
                if (s_window == IntPtr.Zero)
                {
                    s_watching = false;
                    return;
                }
            }
            try
            {
                Watched();
            }
            catch (Exception e)
            {
                Trace.WriteLine(e, "AppReceiverDLL stand-in: watching the Receiver");
            }
        }
    }

    /// <summary>Tells the window what changed since the last look.</summary>
    static void Watched()
    {
        string exit = Path.Combine(StateFolder, "exit");
        if (File.Exists(exit))
        {
            File.Delete(exit);
            Post(WM_ExitApp, IntPtr.Zero);
        }
        bool running = ReceiverRunning();
        if (running != s_receiverRunning)
        {
            s_receiverRunning = running;
            Post(running ? WM_AppReceiverStarted : WM_AppReceiverExited, IntPtr.Zero);
        }
    }

    static bool ReceiverRunning()
    {
        return Process.GetProcessesByName("Receiver").Length > 0;
    }

    /// <summary>The text stays allocated: the window reads it when the message arrives.</summary>
    static void PostText(int message, string text)
    {
        Post(message, Marshal.StringToHGlobalUni(text));
    }

    static void Post(int message, IntPtr lParam)
    {
        IntPtr window = s_window;
        if (window == IntPtr.Zero)
            return;
        Assembly forms = typeof(Form).Assembly;
        Type msg = forms.GetType("System.Windows.Forms.Msg");
        MethodInfo postMessage = forms.GetType("System.Windows.Forms.XplatUI").GetMethod("PostMessage", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic,
            null, new[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null);
        try
        {
            postMessage.Invoke(null, new object[] { window, Enum.ToObject(msg, message), IntPtr.Zero, lParam });
        }
        catch (TargetInvocationException e)
        {
            Trace.WriteLine(e, "AppReceiverDLL stand-in: posting to a window gone");
        }
    }
}
