/*
 * Entry point of the configuration wizard: it sets up a log file, allows one running instance per
 * session, and shows ConfigurationWizBase. When launched with StartedByReceiver, it first polls
 * the installer's per-user registry flag until installation is reported finished, then marks the
 * form as a first-time run. StartedBySSP changes the form title instead. Only the first
 * command-line argument is examined.
 */
namespace ConfigurationWizard
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Threading;
    using System.Globalization;
    using System.Windows.Forms;
    using Microsoft.Win32;
    static class Program
    {
        /// <summary>
        /// Replaces all trace listeners with one file listener in the temp folder named after the
        /// executable: a friendly name of Wizard.exe gives %TEMP%\Wizard.txt. AutoFlush writes each
        /// line at once, so the log survives an abrupt exit such as a restart.
        /// </summary>
        private static void initializeTrace()
        {
            Trace.Listeners.Clear();
            string logFile = Path.Combine(Path.GetTempPath(), AppDomain.CurrentDomain.FriendlyName);
            logFile = logFile.Replace(".exe", ".txt");
            Trace.WriteLine("logFile = " + logFile);
            TextWriterTraceListener listener = new TextWriterTraceListener(logFile);
            listener.Name = "Logger";
            listener.TraceOutputOptions = TraceOptions.DateTime | TraceOptions.ThreadId;
            Trace.Listeners.Add(listener);
            Trace.AutoFlush = true;
        }

        /// <summary>
        /// Returns true only when IsFinished is exactly the string "true" (case-sensitive). A
        /// missing key or value throws and is logged, and the result is then true, so the wait loop
        /// in Main cannot spin forever on an absent flag.
        /// </summary>
        private static bool IsInstallationFinished()
        {
            bool isFinished = false;

            try
            {
                var customActionDataKeyName = @"Software\Obrotro\Installer";
                RegistryKey customActionDataKey= Registry.CurrentUser;
                RegistryKey regKey = customActionDataKey.OpenSubKey(customActionDataKeyName);
                string keyValue = (string)regKey.GetValue("IsFinished");
                regKey.Close();
                if (keyValue.Equals("true"))
                {
                    isFinished = true;
                }
            }
            catch(Exception e)
            {
                Trace.WriteLine(e, "IsInstallationFinished throws exception");
                isFinished = true;
            }

            return isFinished;
        }
        
        [STAThread]
        static void Main(string [] args)
        {
            initializeTrace();
            bool single_instance;
	        // The Local\ prefix scopes the mutex to the current session; a second instance gets
	        // single_instance false and exits without showing anything.
	        Mutex single = new Mutex(true, @"Local\FTUSingleInstMutex", out single_instance);
            if(single_instance)
            {
                // When the UI culture has this LCID, it is replaced with zh-TW so that culture's
                // resources are used.
                if (Thread.CurrentThread.CurrentUICulture.LCID == 0x0c04)
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(@"zh-TW");
                }

                if (args.Length != 0 && args[0] == @"StartedByReceiver")
                {
                    // Polls once per second; the wizard form is not created until the installer
                    // reports completion.
                    while (false == IsInstallationFinished())
                    {
                        Thread.Sleep(1000);
                    }
                }
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                ConfigurationWizBase m_form = new ConfigurationWizBase();
                if (args.Length != 0 && args[0] == @"StartedBySSP")
                {
                    m_form.setSSPTitle();
                }

                if (args.Length != 0 && args[0] == @"StartedByReceiver")
                {
                    m_form.SetFirstTime();
                }
                
                m_form.Focus();
                Application.Run(m_form);
            }
            // Keeps the mutex reachable until Application.Run returns, so it is not collected and
            // released while the wizard is open.
            GC.KeepAlive(single);
        }
    }
}
