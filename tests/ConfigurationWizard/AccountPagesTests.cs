/*
 * Drives the configuration wizard's account pages end to end through WizardSession. Each test
 * writes a stores text, starts the form, types an address on the Start page and follows the pages
 * the wizard reaches after discovery. Results are checked on the pages themselves and in what the
 * wizard leaves behind: accounts.txt and notifications.txt in the session folder, and, for
 * updates, a RunOnce registry value and a shutdown log. The stores texts list stores, each
 * followed by lines such as company, updater and account that the tests treat as belonging to it.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ConfigurationWizard;
using Microsoft.Win32;
using Xunit;

namespace Obrotro.Tests.ConfigurationWizard
{
    public class AccountPagesTests
    {
        /// <summary>
        /// Two plugin identifiers in one semicolon-separated value. With them the first store of
        /// TwoAccounts gets the VPN and file-sharing details checked on its confirmation page, and
        /// a secondary account there goes through an update.
        /// </summary>
        const string Plugins = "b9852000-041d-11ff-25ff-0800400c9a66;73cf72ab-2528-4836-8b69-062a92da02bb";
        /// <summary>
        /// Account lines read id:name:description. This store offers two accounts, so discovery
        /// ends on the account list instead of going straight to Confirmation.
        /// </summary>
        const string TwoAccounts = "store: https://desk.example.test/store\ncompany: Desk Co\nplugins: " + Plugins + "\n" +
            "account: desk:Desktops:Your office desktop\naccount: apps:Apps:Office apps\n";
        /// <summary>
        /// Four stores come ahead of the two from TwoAccounts. The first has a merchandisingServer
        /// updater and a reboot, the second an obrotro updater with updater-error, the third a
        /// plain obrotro updater that tests use as an existing primary, and the last no updater at
        /// all.
        /// </summary>
        const string Updater = "store: https://update.example.test/store\ncompany: Update Inc\nupdater: merchandisingServer\nreboot: yes\naccount: main:Main apps:Apps\n" +
            "store: https://broken.example.test/store\ncompany: Broken Ltd\nupdater: obrotro\nupdater-error: yes\naccount: b:Broken:Apps\n" +
            "store: https://main.example.test/store\ncompany: Main Co\nupdater: obrotro\naccount: m:Main:Apps\n" +
            "store: https://plain.example.test/store\ncompany: Plain Co\naccount: p:Plain:Apps\n" + TwoAccounts;

        /// <summary>
        /// Returns an empty string when the file was never written, so a cancelled run can be
        /// compared with "" instead of failing on a missing file.
        /// </summary>
        static string Accounts(WizardSession session)
        {
            string path = Path.Combine(session.Folder, "accounts.txt");
            return File.Exists(path) ? File.ReadAllText(path) : "";
        }

        /// <summary>Submits the address and, through the account list if it comes, confirms the account.</summary>
        static void Add(WizardSession session, string address, int account = 0)
        {
            session.Submit(address);
            // A store with one account skips the list and lands on Confirmation directly, so the
            // wait accepts either page.
            session.Until(() => session.Page == WizardPageType.AccountInfo || session.Page == WizardPageType.Confirmation);
            if (session.Page == WizardPageType.AccountInfo)
            {
                // On the list, the chosen index is selected and Next moves on to Confirmation. The
                // Next below then confirms from Confirmation in both cases, and callers check
                // which page follows.
                session.PageControl<ListBox>("AccountsListBox").SelectedIndex = account;
                session.Control<Button>("NextButton").PerformClick();
            }
            session.Control<Button>("NextButton").PerformClick();
        }

        [Fact]
        public void SeveralAccountsAreListedAndTheOneChosenIsConfirmedOrDeclined()
        {
            using (WizardSession session = new WizardSession(TwoAccounts))
            {
                session.Start();
                // The address matches the TwoAccounts store, so the wizard has to stop on the
                // account list rather than on Confirmation.
                session.Submit("desk.example.test");
                session.Until(() => session.Page == WizardPageType.AccountInfo);
                Assert.Equal(2, session.PageControl<ListBox>("AccountsListBox").Items.Count);
                session.PageControl<ListBox>("AccountsListBox").SelectedIndex = 1;
                session.Control<Button>("NextButton").PerformClick();

                Assert.Equal(WizardPageType.Confirmation, session.Page);
                // The second entry, id apps, is now selected. The confirmation texts are filled
                // with its name Apps and with the company name in lower case, and the plugin
                // details appear because the store lists plugins.
                Assert.Equal("apps", session.Form.selectedAccount.id);
                Assert.Equal(string.Format(WizardSession.Text("ConfirmAccountDescription"), "Apps"), session.PageControl<Label>("ConfirmationDescription").Text);
                string details = session.PageControl<Label>("DetailDes").Text;
                Assert.Contains(string.Format(WizardSession.Text("VPNMainText"), "desk co"), details);
                Assert.Contains(string.Format(WizardSession.Text("SharefileMainText"), "desk co"), details);
                Assert.Contains(WizardSession.Text("VPNDetail"), session.PageControl<Label>("DetailSecText").Text);

                // Back from Confirmation returns to the list with the earlier choice still
                // selected, and Next brings Confirmation back.
                Assert.True(session.Control<Button>("BackButton").Visible);
                session.Control<Button>("BackButton").PerformClick();
                Assert.Equal(WizardPageType.AccountInfo, session.Page);
                Assert.Equal(1, session.PageControl<ListBox>("AccountsListBox").SelectedIndex);
                session.Control<Button>("NextButton").PerformClick();

                // Cancelling on Confirmation hides the form without saving, so accounts.txt is
                // absent or empty.
                session.Control<Button>("Cancelbutton").PerformClick();
                Assert.False(session.Form.Visible);
                Assert.Equal("", Accounts(session));
            }
        }

        [Fact]
        public void OneAccountSkipsTheListAndTrustingItMakesItThePrimary()
        {
            using (WizardSession session = new WizardSession(WizardSession.OneStore))
            {
                session.Start();
                // OneStore has a single account, so Add goes Start, Confirmation, Finish. The
                // saved line is the store URL, a space and the account's id:name:description.
                Add(session, "me@example.test");
                Assert.Equal(WizardPageType.Finish, session.Page);
                Assert.Equal("https://apps.example.test/store main:Example apps:Apps for everyone\n", Accounts(session));
                Assert.Equal(WizardSession.Text("FinishMessage"), session.PageControl<Label>("FinishMessage").Text);
                // Finish hides Next, leaving Cancel to close the wizard. After closing,
                // notifications.txt exists in the state folder.
                Assert.False(session.Control<Button>("NextButton").Visible);

                session.Control<Button>("Cancelbutton").PerformClick();
                Assert.False(session.Form.Visible);
                Assert.True(File.Exists(Path.Combine(session.Folder, "notifications.txt")));
            }
        }

        [Fact]
        public void AnUpdateShowsItsProgressThenTheRestartOrTheError()
        {
            // A log path unique to this run. The shutdown program placed first on PATH below is
            // expected to write its command line into the file named by OBROTRO_SHUTDOWN_LOG.
            string log = Path.Combine(Path.GetTempPath(), "shutdown-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("OBROTRO_SHUTDOWN_LOG", log);
            // The folder is four levels up from the test assembly. It is put ahead of the existing
            // PATH so its shutdown program is found before any other.
            Environment.SetEnvironmentVariable("PATH", Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(AccountPagesTests).Assembly.Location), "../../../../stubs/shutdown")) + ":" + Environment.GetEnvironmentVariable("PATH"));
            // The wizard is expected to read Launcher and write it, with -showAppPicker added, to
            // the current user's RunOnce key.
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\Software\Obrotro\Dazzle", "Launcher", "/opt/SelfService");
            try
            {
                using (WizardSession session = new WizardSession(Updater))
                {
                    session.Start();
                    Add(session, "update.example.test");
                    // The merchandisingServer store needs an update, so confirming leads to
                    // Progress with Back hidden. The wait needs a value strictly between 0 and 100
                    // to catch the bar mid-update.
                    Assert.Equal(WizardPageType.Progress, session.Page);
                    Assert.False(session.Control<Button>("BackButton").Visible);
                    ProgressBar bar = session.PageControl<ProgressBar>("UpdaterProgressBar");
                    session.Until(() => bar.Value > 0 && bar.Value < 100);

                    session.Until(() => session.Page == WizardPageType.Finish);
                    // With reboot: yes, Finish asks for a restart and relabels Next. Pressing it
                    // hides the form, sets RunOnce to the launcher with -showAppPicker and runs
                    // shutdown with -r -t 00, which the log records.
                    Assert.Equal(WizardSession.Text("RestartRequiredText"), session.PageControl<Label>("warningDes").Text);
                    Assert.Equal(WizardSession.Text("RestartButtonText"), session.Control<Button>("NextButton").Text);
                    session.Control<Button>("NextButton").PerformClick();
                    Assert.False(session.Form.Visible);
                    Assert.Equal("/opt/SelfService -showAppPicker", Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\RunOnce", "SelfService.exe", null));
                    session.Until(() => File.Exists(log));
                    Assert.Equal("shutdown.exe -r -t 00\n", File.ReadAllText(log));
                }
                using (WizardSession session = new WizardSession(Updater))
                {
                    // Started as from SSP, on the store marked updater-error. The update fails, so
                    // Finish shows the add-account warning and no Next button.
                    session.Start("StartedBySSP");
                    Add(session, "broken.example.test");
                    session.Until(() => session.Page == WizardPageType.Finish);
                    Assert.Equal(WizardSession.Text("FinishWarningMainForAddAccount"), session.PageControl<Label>("FinishMessage").Text);
                    Assert.False(session.Control<Button>("NextButton").Visible);
                }
            }
            finally
            {
                // Runs even when an assertion failed. The RunOnce value is deleted with
                // throwOnMissingValue false because a failed run may never have written it.
                File.Delete(log);
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\Obrotro\Dazzle", true))
                {
                    key.DeleteValue("Launcher");
                }
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\RunOnce", true))
                {
                    key.DeleteValue("SelfService.exe", false);
                }
            }
        }

        [Fact]
        public void ASecondaryAccountIsUpdatedOnlyWithPluginsUnderAnObrotroPrimary()
        {
            using (WizardSession session = new WizardSession(Updater))
            {
                // An existing primary on the plain obrotro store. Adding the second TwoAccounts
                // account, from a store with plugins, is expected to go through Progress before
                // Finish.
                File.WriteAllText(Path.Combine(session.Folder, "accounts.txt"), "https://main.example.test/store m:Main:Apps\n");
                session.Start();
                Add(session, "desk.example.test", 1);
                Assert.Equal(WizardPageType.Progress, session.Page);
                session.Until(() => session.Page == WizardPageType.Finish);
            }
            using (WizardSession session = new WizardSession(Updater))
            {
                File.WriteAllText(Path.Combine(session.Folder, "accounts.txt"), "https://main.example.test/store m:Main:Apps\n");
                session.Start();
                // The plain store has no plugins, so under the same primary there is no update and
                // Finish follows confirmation directly. Its line is appended after the primary's.
                Add(session, "plain.example.test");
                Assert.Equal(WizardPageType.Finish, session.Page);
                Assert.EndsWith("https://plain.example.test/store p:Plain:Apps\n", Accounts(session));
            }
        }

        [Fact]
        public void TheReceiversMessagesCloseTheWizardRegisterItAgainOrFinish()
        {
            using (WizardSession session = new WizardSession(WizardSession.OneStore))
            {
                session.Start();
                // Killing the Receiver process while the wizard is open is expected to close the
                // wizard.
                session.StopReceiver();
                session.Until(() => !session.Form.Visible);
            }
            using (WizardSession session = new WizardSession(WizardSession.OneStore))
            {
                session.Start();
                // An empty file named exit in the state folder closes the wizard as well.
                File.WriteAllText(Path.Combine(session.Folder, "exit"), "");
                session.Until(() => !session.Form.Visible);
            }
            using (WizardSession session = new WizardSession(WizardSession.OneStore))
            {
                // The Receiver is stopped before Start, so the wizard cannot register at startup.
                session.StopReceiver();
                session.Start();
                Assert.False(global::ConfigurationWizard.Receiver.IsRegistered());
                // Next with no Receiver running still hands the address on and waits
                session.Submit("apps.example.test");
                // Input stays locked until the Receiver is started again and the wizard's
                // registration completes.
                Assert.False(session.PageControl<TextBox>("email_textBox").Enabled);
                session.StartReceiver();
                session.Until(() => global::ConfigurationWizard.Receiver.IsRegistered());
            }

            // trusted: yes is appended to OneStore. Started by the Receiver, the wizard still ends
            // on Finish. Started normally, it saves the account and closes on its own, leaving
            // notifications.txt.
            const string trusted = WizardSession.OneStore + "trusted: yes\n";
            using (WizardSession session = new WizardSession(trusted))
            {
                session.Start("StartedByReceiver");
                session.Submit("apps.example.test");
                session.Until(() => session.Page == WizardPageType.Finish);
            }
            using (WizardSession session = new WizardSession(trusted))
            {
                session.Start();
                session.Submit("apps.example.test");
                session.Until(() => !session.Form.Visible);
                Assert.True(File.Exists(Path.Combine(session.Folder, "notifications.txt")));
                Assert.NotEqual("", Accounts(session));
            }
        }
    }
}
