/*
 * Gives each test a new temporary directory for the engine store and points the engine at it
 * through an environment variable. On dispose it removes that directory and the policy registry
 * subtree. It also provides helpers to seed and read the store, lock the policy, read fields by
 * name, call protected mouse handlers, and poll a condition while pumping messages.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Obrotro.DesktopViewer.ClientControls;
using Xunit;

namespace Obrotro.Tests.DesktopViewer
{
    /// <summary>
    /// A fresh store for the stand-in engine, and what the viewer's tests reach by name.
    /// </summary>
    public abstract class ViewerFixture : IDisposable
    {
        const string PolicyKey = @"SOFTWARE\Obrotro\ICA Client\Client Selective Trust\oidPredefinedSecurityPolicySettings\InstantiatedSecurityPolicyEditable";
        /// <summary>
        /// A GUID in "N" format makes the directory name unique for each fixture instance.
        /// </summary>
        readonly string store = Path.Combine(Path.GetTempPath(), "engine-" + Guid.NewGuid().ToString("N"));

        protected ViewerFixture()
        {
            Directory.CreateDirectory(store);
            // The variable is process-wide, so it always names the store of the fixture
            // constructed most recently.
            Environment.SetEnvironmentVariable("OBROTRO_ICA_ENGINE_STORE", store);
        }

        public virtual void Dispose()
        {
            // Passing false means a missing subtree throws nothing, so tests that never lock the
            // policy still dispose cleanly.
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Obrotro\ICA Client\Client Selective Trust", false);
            Directory.Delete(store, true);
        }

        protected static void Seed(params string[] lines)
        {
            File.WriteAllLines(EngineStore.StorePath, lines);
        }

        protected static string Held(string name)
        {
            return EngineStore.Get(name, null);
        }

        protected static void LockPolicy()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(PolicyKey))
            {
                // A null name sets the key's default value, here the string "false".
                key.SetValue(null, "false");
            }
        }

        protected static T Get<T>(object owner, string field)
        {
            // Finds the field whether it is public or not. An unknown name gives a null field, and
            // the call then throws.
            return (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        protected static void Raise(Control control, string onEvent, EventArgs e)
        {
            // The method is looked up on Control, so the protected handler is found and the call
            // still runs any override.
            typeof(Control).GetMethod(onEvent, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
        }

        protected static void WaitFor(Func<bool> condition)
        {
            // Polls every 20 ms while pumping messages, and fails once 10000 ms have been waited,
            // which is 500 rounds.
            for (int waited = 0; !condition(); waited += 20)
            {
                Assert.True(waited < 10000, "timed out");
                Thread.Sleep(20);
                Application.DoEvents();
            }
        }
    }
}
