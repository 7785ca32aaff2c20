/*
 * Sets each wizard up in a fresh folder that environment variables point at. A Receiver process
 * runs from that folder and EnableFTU is set in the registry. Tests then drive and inspect the
 * form, reading controls from non-public fields on the form or its current page. Everything runs
 * on the test thread: Until polls a condition and calls Application.DoEvents, and that pumping
 * lets the 50 ms timer find open message boxes, record their text and close them with Answer.
 * Dispose undoes the setup: timer, form, Receiver, registry value, folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using ConfigurationWizard;
using Microsoft.Win32;
using Xunit;

namespace Obrotro.Tests.ConfigurationWizard
{
    /// <summary>
    /// The wizard as Main builds it, on a store file of its own, with a process named Receiver running
    /// (a copy of sleep) and its message boxes answered and recorded.
    /// </summary>
    sealed class WizardSession : IDisposable
    {
        /// <summary>
        /// The smallest stores text: one store with one account, so the wizard skips the account
        /// list.
        /// </summary>
        public const string OneStore = "store: https://apps.example.test/store\ndomain: example.test\ncompany: Example Ltd\naccount: main:Example apps:Apps for everyone\n";

        public readonly string Folder = Path.Combine(Path.GetTempPath(), "wizard-" + Guid.NewGuid().ToString("N"));
        public readonly List<string> Messages = new List<string>();
        /// <summary>
        /// Read at each tick, so a test sets it before the action that opens the message box.
        /// </summary>
        public DialogResult Answer = DialogResult.OK;
        public ConfigurationWizBase Form;
        Process receiver;
        /// <summary>
        /// A WinForms timer ticks on the UI thread whenever messages are pumped, including inside a
        /// modal dialog's own loop. So message boxes opened from PerformClick are answered while
        /// the click is still blocked in them.
        /// </summary>
        readonly System.Windows.Forms.Timer answering = new System.Windows.Forms.Timer { Interval = 50 };

        public WizardSession(string stores, int enableFtu = 0)
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Path.Combine(Folder, "stores.txt"), stores);
            Environment.SetEnvironmentVariable("OBROTRO_RECEIVER_STATE", Folder);
            Environment.SetEnvironmentVariable("OBROTRO_RECEIVER_STORE", Path.Combine(Folder, "stores.txt"));
            Registry.SetValue(@"HKEY_CURRENT_USER\Software\Obrotro\Receiver", "EnableFTU", enableFtu);
            StartReceiver();
            answering.Tick += delegate
            {
                // OpenForms is copied first because setting DialogResult closes a modal form,
                // which changes the collection during the loop. Only forms with a msgbox_text
                // field count, and DialogResult None skips boxes already answered.
                foreach (Form open in new List<Form>(Application.OpenForms.Cast<Form>()))
                {
                    FieldInfo text = open.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    if (text != null && open.DialogResult == DialogResult.None)
                    {
                        Messages.Add((string)text.GetValue(open));
                        open.DialogResult = Answer;
                    }
                }
            };
            answering.Start();
        }

        /// <summary>As Program.Main: the form, then the title or the first-time flag the argument asks for.</summary>
        public ConfigurationWizBase Start(string argument = "")
        {
            Form = new ConfigurationWizBase();
            // Only these two argument values change anything; any other string opens a plain
            // wizard.
            if (argument == "StartedBySSP")
                Form.setSSPTitle();
            if (argument == "StartedByReceiver")
                Form.GetType().GetMethod("SetFirstTime", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Form, null);
            Form.Show();
            // The first page may only appear once events are pumped, so this waits until the page
            // chain has a current page before tests read Page.
            Until(() => Form.PageChain.GetCurrentPage() != null);
            return Form;
        }

        public void StartReceiver()
        {
            string program = Path.Combine(Folder, "Receiver");
            // Copied under the name Receiver so the running process carries that name. Overwriting
            // lets StartReceiver run again after StopReceiver, and the argument 600 keeps the
            // process alive for ten minutes.
            File.Copy("/bin/sleep", program, true);
            receiver = Process.Start(program, "600");
        }

        public void StopReceiver()
        {
            // The HasExited check lets this run again after a test has already stopped the
            // Receiver. WaitForExit returns only once the process has ended, so the next check
            // sees it gone.
            if (!receiver.HasExited)
                receiver.Kill();
            receiver.WaitForExit();
        }

        /// <summary>A text of the wizard's FTUResource.</summary>
        public static string Text(string name)
        {
            return new ResourceManager("ConfigurationWizard.Resource.FTUResource", typeof(ConfigurationWizBase).Assembly).GetString(name);
        }

        public WizardPageType Page
        {
            get { return Form.PageChain.GetCurrentPage().pageType; }
        }

        public T Control<T>(object owner, string name)
        {
            // GetField returns null for a wrong name, so a misspelt field fails here with a
            // NullReferenceException.
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        public T Control<T>(string name)
        {
            return Control<T>(Form, name);
        }

        public T PageControl<T>(string name)
        {
            // Reads from whichever page is current at the time of the call, so call it only after
            // the wizard has reached the page wanted.
            return Control<T>(Form.PageChain.GetCurrentPage(), name);
        }

        /// <summary>Types into the Start page and presses Next.</summary>
        public void Submit(string text)
        {
            PageControl<TextBox>("email_textBox").Text = text;
            Control<Button>("NextButton").PerformClick();
        }

        /// <summary>
        /// Polls every 20 ms with DoEvents in between and fails with "timed out" once the limit
        /// passes. A condition that is already true returns without pumping at all.
        /// </summary>
        public void Until(Func<bool> condition, int milliseconds = 10000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < milliseconds, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>Lets the messages already posted arrive.</summary>
        public void Pump(int milliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // A time-only condition, so messages are pumped for the given time. The extra second
            // keeps the timeout from firing first.
            Until(() => watch.ElapsedMilliseconds >= milliseconds, milliseconds + 1000);
        }

        public void Dispose()
        {
            answering.Dispose();
            // Form is null when Start was never called and already disposed when the wizard closed
            // itself.
            if (Form != null && !Form.IsDisposed)
            {
                Form.Close();
                Form.Dispose();
            }
            StopReceiver();
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Obrotro\Receiver", true))
            {
                key.DeleteValue("EnableFTU", false);
            }
            Directory.Delete(Folder, true);
        }
    }
}
