/*
 * Covers how the wizard starts and what its Start page does with an address. It checks which page
 * and title it opens with and that only one copy runs. It then covers discovery from an email or
 * store address, the message shown for each failed lookup, the certificate and plain-HTTP
 * warnings, and what Cancel undoes. Most tests run in-process through WizardSession. They read
 * message box texts from session.Messages and compare them with the wizard's own resource strings.
 * Non-public code is reached by reflection, and one test starts the wizard as two separate
 * processes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ConfigurationWizard;
using Microsoft.Win32;
using Xunit;

namespace Obrotro.Tests.ConfigurationWizard
{
    public class StartPageTests
    {
        /// <summary>
        /// OneStore plus a store with a certificate line, which brings up the certificate warning,
        /// and a store with no account line, which yields NoAccountAvailable.
        /// </summary>
        const string Stores = WizardSession.OneStore +
            "store: https://old.example.test/store\ncertificate: old.example.test\naccount: old:Old apps:Apps\n" +
            "store: https://empty.example.test\n";

        [Fact]
        public void OpensOnTheStartPageOrTheInstallerPageWithItsTitle()
        {
            using (WizardSession session = new WizardSession(Stores))
            {
                // A default start opens on Start with the tittle resource as the window title.
                session.Start();
                Assert.Equal(WizardPageType.Start, session.Page);
                Assert.Equal(WizardSession.Text("tittle"), session.Form.Text);
            }
            using (WizardSession session = new WizardSession(Stores))
            {
                // StartedBySSP keeps the Start page but titles the window with Add_Account.
                session.Start("StartedBySSP");
                Assert.Equal(WizardPageType.Start, session.Page);
                Assert.Equal(WizardSession.Text("Add_Account"), session.Form.Text);
            }
            // EnableFTU set to 1 puts the Installer page first, and its Next leads to Start.
            using (WizardSession session = new WizardSession(Stores, enableFtu: 1))
            {
                session.Start();
                Assert.Equal(WizardPageType.Installer, session.Page);
                session.Control<Button>("NextButton").PerformClick();
                Assert.Equal(WizardPageType.Start, session.Page);
            }
            using (WizardSession session = new WizardSession(Stores))
            {
                // As started twice: the second finds the first's mutex and exits without a window.
                ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + typeof(ConfigurationWizBase).Assembly.Location + "\"") { UseShellExecute = false };
                // TMPDIR redirects the temporary folder into the session folder, where the
                // wizard's log ConfigurationWizard.txt is then looked for.
                start.EnvironmentVariables["TMPDIR"] = session.Folder;
                string log = Path.Combine(session.Folder, "ConfigurationWizard.txt");
                using (Process first = Process.Start(start))
                {
                    try
                    {
                        // The second process starts only after the first has logged Register. It
                        // has 20 seconds to exit on its own, the first must still be running, and
                        // Register must appear exactly once.
                        session.Until(() => File.Exists(log) && File.ReadAllText(log).Contains("Register"), 20000);
                        using (Process second = Process.Start(start))
                        {
                            Assert.True(second.WaitForExit(20000));
                        }
                        Assert.False(first.HasExited);
                        Assert.Single(File.ReadAllLines(log), line => line.Contains("Register"));
                    }
                    finally
                    {
                        // Runs whatever the assertions did, so no wizard process outlives the
                        // test.
                        first.Kill();
                        first.WaitForExit();
                    }
                }
            }
        }

        [Fact]
        public void StartedByTheReceiverItWaitsUntilTheInstallerHasFinished()
        {
            // IsInstallationFinished is a private static method of Program. The string false gives
            // false, true gives true, and once the value is deleted it also returns true.
            MethodInfo isFinished = typeof(ConfigurationWizBase).Assembly.GetType("ConfigurationWizard.Program")
                .GetMethod("IsInstallationFinished", BindingFlags.Static | BindingFlags.NonPublic);
            try
            {
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\Obrotro\Installer", "IsFinished", "false");
                Assert.False((bool)isFinished.Invoke(null, null));
                Registry.SetValue(@"HKEY_CURRENT_USER\Software\Obrotro\Installer", "IsFinished", "true");
                Assert.True((bool)isFinished.Invoke(null, null));
            }
            finally
            {
                // The value is removed in finally so the registry is restored even when an
                // assertion fails, and the call after it checks the missing case.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Obrotro\Installer", true))
                {
                    key.DeleteValue("IsFinished");
                }
            }
            Assert.True((bool)isFinished.Invoke(null, null));
        }

        [Fact]
        public void AnEmailGoesToDiscoveryAndTheWizardWaitsForTheAnswer()
        {
            using (WizardSession session = new WizardSession(Stores))
            {
                session.Start();
                // Submit returns while discovery runs. Next and the text box are disabled at once
                // and come back when Confirmation shows the account and company from OneStore,
                // with no message box on the way.
                session.Submit("someone@example.test");
                Assert.False(session.Control<Button>("NextButton").Enabled);
                Assert.False(session.PageControl<TextBox>("email_textBox").Enabled);

                session.Until(() => session.Page == WizardPageType.Confirmation);
                Assert.Equal("main", session.Form.selectedAccount.id);
                Assert.Equal("Example Ltd", session.Form.GalretiaCompanyName);
                Assert.True(session.Control<Button>("NextButton").Enabled);
                Assert.Empty(session.Messages);
            }
        }

        [Fact]
        public void EachErrorOfTheReceiverIsShownAndTheUserCanRetry()
        {
            using (WizardSession session = new WizardSession(Stores))
            {
                session.Start();
                // Inputs and expected messages pair by index: an unreachable URL, an email whose
                // discovery fails, a store without accounts, and a host containing a space, whose
                // message includes the input.
                string[] inputs = { "https://nowhere.example.test", "someone@nowhere.test", "empty.example.test", "bad host" };
                string[] messages = { WizardSession.Text("UnreachableURL"), WizardSession.Text("EmaildiscoveryFailure"), WizardSession.Text("NoAccountAvailable"), string.Format(WizardSession.Text("UrlInvalid"), "bad host") };
                for (int i = 0; i < inputs.Length; i++)
                {
                    session.Submit(inputs[i]);
                    // The count expected is one more than the index. After each error the page
                    // stays Start with the text box enabled again, so the next input can be tried.
                    session.Until(() => session.Messages.Count == i + 1);
                    Assert.Equal(messages[i], session.Messages[i]);
                    Assert.True(session.PageControl<TextBox>("email_textBox").Enabled);
                    Assert.Equal(WizardPageType.Start, session.Page);
                }

                // An ftp address is refused before Submit returns, so its message is already the
                // fifth one without any wait, and Next stays enabled.
                session.Submit("ftp://apps.example.test");
                Assert.Equal(WizardSession.Text("InValidInput"), session.Messages[4]);
                Assert.True(session.Control<Button>("NextButton").Enabled);
            }
        }

        [Fact]
        public void TheCertificateWarningLetsTheUserContinueWithoutValidation()
        {
            using (WizardSession session = new WizardSession(Stores))
            {
                session.Start();
                // Cancel declines the certificate warning, which names the host, and the wizard
                // stays on Start. With OK the same address goes on without validation to
                // Confirmation for the old account.
                session.Answer = DialogResult.Cancel;
                session.Submit("https://old.example.test/store");
                session.Until(() => session.Messages.Count == 1);
                Assert.Equal(string.Format(WizardSession.Text("CertValidationWarning"), "old.example.test"), session.Messages[0]);
                Assert.Equal(WizardPageType.Start, session.Page);

                session.Answer = DialogResult.OK;
                session.Submit("https://old.example.test/store");
                session.Until(() => session.Page == WizardPageType.Confirmation);
                Assert.Equal("old", session.Form.selectedAccount.id);
            }
        }

        [Fact]
        public void AnHttpAddressIsRefusedOrWarnedAboutAsTheSettingsAllow()
        {
            const string dazzle = @"HKEY_LOCAL_MACHINE\Software\Obrotro\Dazzle";
            try
            {
                using (WizardSession session = new WizardSession(Stores))
                {
                    // With InstallScope set to 0, an http address is refused with InValidInputUrl
                    // and the warning label stays hidden.
                    Registry.SetValue(dazzle, "InstallScope", "0");
                    session.Start();
                    session.Submit("http://apps.example.test/store");
                    Assert.False(session.PageControl<Label>("HttpWarningText").Visible);
                    Assert.Equal(new[] { WizardSession.Text("InValidInputUrl") }, session.Messages);

                    // With AllowAddStore A, the warning label appears for http. The text is set to
                    // https first because the box already holds the http address, and setting the
                    // same Text again would raise no TextChanged.
                    Registry.SetValue(dazzle, "AllowAddStore", "A");
                    session.PageControl<TextBox>("email_textBox").Text = "https://apps.example.test/store";
                    session.PageControl<TextBox>("email_textBox").Text = "http://apps.example.test/store";
                    Assert.True(session.PageControl<Label>("HttpWarningText").Visible);
                    session.Control<Button>("NextButton").PerformClick();
                    session.Until(() => session.Page == WizardPageType.Confirmation);
                }
            }
            finally
            {
                // DeleteValue with false tolerates a value the failed test never set.
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\Obrotro\Dazzle", true))
                {
                    key.DeleteValue("InstallScope", false);
                    key.DeleteValue("AllowAddStore", false);
                }
            }
        }

        [Fact]
        public void CancelStopsTheConfigurationUnregistersAndEndsTheFirstUse()
        {
            using (WizardSession session = new WizardSession(Stores, enableFtu: 1))
            {
                // Next leaves the Installer page, discovery starts, and Cancel comes before its
                // answer. The form goes away, the wizard unregisters, EnableFTU becomes 0, and no
                // message box appears during the 1.5 seconds of pumping that follow.
                session.Start();
                session.Control<Button>("NextButton").PerformClick();
                session.Submit("someone@example.test");
                session.Control<Button>("Cancelbutton").PerformClick();
                Assert.True(session.Form.IsDisposed || !session.Form.Visible);
                Assert.False(global::ConfigurationWizard.Receiver.IsRegistered());
                Assert.Equal(0, Registry.GetValue(@"HKEY_CURRENT_USER\Software\Obrotro\Receiver", "EnableFTU", 1));
                session.Pump(1500);
                Assert.Empty(session.Messages);
            }
            using (WizardSession session = new WizardSession(Stores, enableFtu: 1))
            {
                session.Start();
                // Closing the form directly has the same effect as Cancel on registration and on
                // EnableFTU.
                session.Form.Close();
                Assert.False(global::ConfigurationWizard.Receiver.IsRegistered());
                Assert.Equal(0, Registry.GetValue(@"HKEY_CURRENT_USER\Software\Obrotro\Receiver", "EnableFTU", 1));
            }
        }
    }
}
