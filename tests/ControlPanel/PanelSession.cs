using System;
using System.Collections;
using System.Collections.Generic;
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

        /// <summary>The tests' build folder, tests/bin/&lt;configuration&gt;/net48.</summary>
        public static readonly DirectoryInfo Bin = new DirectoryInfo(Path.GetDirectoryName(typeof(PanelSession).Assembly.Location));

        /// <summary>The checkout's root folder.</summary>
        public static readonly string Root = Bin.Parent.Parent.Parent.Parent.FullName;

        public PanelSession()
        {
            Directory.CreateDirectory(Store);
            // As the README's start command: the stand-ins on PATH, Mono's polling file watcher.
            Environment.SetEnvironmentVariable("OBROTRO_CONFIG_STORE", Store);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Store);
            Environment.SetEnvironmentVariable("MONO_MANAGED_WATCHER", "1");
            if (!Environment.GetEnvironmentVariable("PATH").StartsWith(Path.Combine(Root, "stubs") + ":"))
            {
                Environment.SetEnvironmentVariable("PATH", Path.Combine(Root, "stubs") + ":" + Environment.GetEnvironmentVariable("PATH"));
            }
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

        /// <summary>Finds a control by name anywhere on the form.</summary>
        public Control Find(string name)
        {
            return Form.Controls.Find(name, true)[0];
        }

        /// <summary>Clicks a button, or follows a link as a click on it does.</summary>
        public void Click(string name)
        {
            Control c = Find(name);
            LinkLabel link = c as LinkLabel;
            if (link != null)
            {
                typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
            }
            else
            {
                ((Button)c).PerformClick();
            }
            Application.DoEvents();
        }

        /// <summary>Calls a protected method of a control, as the window system's event would.</summary>
        public static void Raise(Control c, string method, params object[] args)
        {
            c.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, args);
        }

        /// <summary>
        /// Runs action, which shows a message box; answers it (and any other one that follows)
        /// with the given result and returns the first one's text.
        /// </summary>
        public static string Answer(DialogResult answer, Action action)
        {
            string text = null;
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form box in Application.OpenForms)
                {
                    if (box.GetType().Name == "MessageBoxForm" && box.DialogResult == DialogResult.None)
                    {
                        text = text ?? (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                        box.DialogResult = answer;
                        break;
                    }
                }
            };
            timer.Start();
            action();
            timer.Dispose();
            return text;
        }

        /// <summary>
        /// Runs action, which pops up a context menu; clicks the item with the given text (or
        /// none), closes the menu and returns the texts of its items. Mono tracks a context menu
        /// in a loop of its own that runs no timers, so the menu is looked for from another thread
        /// and handled through the menu window's message queue.
        /// </summary>
        public static string[] FromMenu(string choice, Action action)
        {
            List<string> items = new List<string>();
            bool handled = false;
            System.Threading.Thread watcher = new System.Threading.Thread(() =>
            {
                Stopwatch watch = Stopwatch.StartNew();
                while (!handled && watch.ElapsedMilliseconds < 10000)
                {
                    System.Threading.Thread.Sleep(50);
                    Hashtable windows = (Hashtable)typeof(Form).Assembly.GetType("System.Windows.Forms.Hwnd").GetField("windows", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                    ArrayList handles;
                    lock (windows)
                    {
                        handles = new ArrayList(windows.Keys);
                    }
                    foreach (object handle in handles)
                    {
                        Control popup = Control.FromHandle((IntPtr)handle);
                        if (popup != null && popup.GetType().Name == "PopUpWindow" && popup.Visible)
                        {
                            handled = true;
                            popup.BeginInvoke((MethodInvoker)delegate
                            {
                                Menu menu = (Menu)popup.GetType().GetField("menu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(popup);
                                foreach (MenuItem item in menu.MenuItems)
                                {
                                    items.Add(item.Text + (item.Enabled ? "" : " (disabled)"));
                                    if (item.Text == choice)
                                    {
                                        item.PerformClick();
                                    }
                                }
                                popup.Hide();
                            });
                            break;
                        }
                    }
                }
            });
            watcher.Start();
            action();
            Until(() => items.Count > 0);
            watcher.Join();
            return items.ToArray();
        }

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
            Control.CheckForIllegalCrossThreadCalls = false;
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
            Directory.Delete(Store, true);
        }
    }
}
