using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Panel = ControlPanel.ControlPanel;

namespace Obrotro.Tests.ControlPanelPart
{
    /// <summary>
    /// Opens the control panel as Main builds it, on a fresh settings store (the Configuration.dll
    /// stand-in's folder), with the panel's process-wide caches emptied as in a new process.
    /// </summary>
    public sealed class PanelSession : IDisposable
    {
        public readonly string Store = Path.Combine(Path.GetTempPath(), "cp-" + Guid.NewGuid().ToString("N"));
        public Panel Form;

        public PanelSession()
        {
            Directory.CreateDirectory(Store);
            Environment.SetEnvironmentVariable("OBROTRO_CONFIG_STORE", Store);
            foreach (string cache in new[] { "c_BoolDictionary", "c_StringDictionary", "c_UintDictionary" })
            {
                ((IDictionary)Static(cache).GetValue(null)).Clear();
            }
            Static("c_TabChanged").SetValue(null, false);
            Static("c_NetworkTabData").SetValue(null, false);
        }

        static FieldInfo Static(string name)
        {
            return typeof(Panel).GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
        }

        /// <summary>Adds lines "Name=Value" to the machine (local) or user part of the store.</summary>
        public void Seed(bool local, params string[] lines)
        {
            File.AppendAllLines(Path.Combine(Store, local ? "machine.txt" : "user.txt"), lines);
        }

        public string Part(bool local)
        {
            string path = Path.Combine(Store, local ? "machine.txt" : "user.txt");
            return File.Exists(path) ? File.ReadAllText(path) : "";
        }

        public string HostLog()
        {
            string path = Path.Combine(Store, "host.log");
            return File.Exists(path) ? File.ReadAllText(path) : "";
        }

        public Panel Open(string tabName = "")
        {
            Form = new Panel(IntPtr.Zero, "test module", tabName);
            Form.Show();
            Until(() => Form.Controls.ContainsKey("mainPane") && Form.Controls["mainPane"].Controls.Count > 0);
            return Form;
        }

        public Control Pane { get { return Form.Controls["mainPane"]; } }

        public Control Button(string name) { return Form.Controls["buttonPanel"].Controls[name]; }

        /// <summary>Switches panes the way a click on a sidebar entry does.</summary>
        public void Switch(string entry)
        {
            Form.SetTab(entry);
            Application.DoEvents();
        }

        /// <summary>Runs the message loop until the condition holds (at most 10 s).</summary>
        public static void Until(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < 10000, "timed out");
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        public void Dispose()
        {
            if (Form != null && !Form.IsDisposed)
            {
                Form.Close();
                Form.Dispose();
            }
            Application.DoEvents();
            Directory.Delete(Store, true);
        }
    }
}
