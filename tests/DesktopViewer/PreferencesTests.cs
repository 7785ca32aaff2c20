/*
 * Tests the preferences dialog as the viewer assembles it, with a Flash page and a Microphone
 * page. OpenDialog starts a FlashManager loop on its own thread and waits until it reports active
 * before adding the pages, then shows the dialog. Each test seeds settings, changes radio buttons
 * and check boxes, and presses OK. It then checks the stored values through Held. Dispose stops
 * the manager and joins its thread, so every test must leave flashManager and flashThread set,
 * either through OpenDialog or by starting them itself.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Obrotro.DesktopViewer.ClientControls;
using Obrotro.DesktopViewer.Ctxfls2;
using Obrotro.DesktopViewer.PreferencesUI;
using Xunit;

namespace Obrotro.Tests.DesktopViewer
{
    [Collection("DesktopViewer")]
    public class PreferencesTests : ViewerFixture
    {
        /// <summary>
        /// Set either by OpenDialog or directly by the unknown-state test; Dispose dereferences it
        /// unconditionally, so it must be non-null by the end of every test.
        /// </summary>
        FlashManager flashManager;
        Thread flashThread;

        // The dialog as the viewer builds it: the Flash channel served, then a page for each.
        PreferencesDialog OpenDialog()
        {
            PreferencesDialog dialog = new PreferencesDialog();
            flashManager = new FlashManager(new IcaControl(), dialog);
            flashThread = new Thread(flashManager.Go);
            flashThread.Start();
            // The pages are built only after the manager reports active, so the Flash page is
            // created against a channel that is already running.
            WaitFor(() => flashManager.IsActive);
            // The order of these pages fixes the indices Page<T> uses: 0 is Flash and 1 is
            // Microphone.
            dialog.AddPage(new Bitmap(32, 32), "Flash", new FlashPage(flashManager));
            dialog.AddPage(new Bitmap(32, 32), "Microphone", new MicWebcamPage(new ClientControl()));
            dialog.Show();
            Application.DoEvents();
            return dialog;
        }

        /// <summary>
        /// Stop comes before Join so that Go can return and the join can finish; the manager is
        /// disposed only once its thread has ended, and base cleanup runs last.
        /// </summary>
        public override void Dispose()
        {
            flashManager.Stop();
            flashThread.Join();
            flashManager.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Reads the page object a sidebar button holds in its private preferencesPage field.
        /// </summary>
        static T Page<T>(PreferencesDialog dialog, int index)
        {
            return Get<T>(dialog.buttons[index], "preferencesPage");
        }

        static void Ok(PreferencesDialog dialog)
        {
            // The DoEvents call lets the click's queued handlers finish before the test reads any
            // stored value.
            Get<Button>(dialog, "okButton").PerformClick();
            Application.DoEvents();
        }

        [Fact]
        public void ButtonsSwitchPagesAndOkSavesEveryPage()
        {
            using (PreferencesDialog dialog = OpenDialog())
            {
                FlashPage flash = Page<FlashPage>(dialog, 0);
                MicWebcamPage mic = Page<MicWebcamPage>(dialog, 1);
                Assert.True(flash.Visible);
                Assert.False(mic.Visible);

                // Hover is simulated through the protected mouse handlers; entering highlights the
                // button and leaving makes it transparent again.
                Raise(dialog.buttons[1], "OnMouseEnter", EventArgs.Empty);
                Assert.Equal(SystemColors.Highlight, dialog.buttons[1].BackColor);
                Raise(dialog.buttons[1], "OnMouseLeave", EventArgs.Empty);
                Assert.Equal(Color.Transparent, dialog.buttons[1].BackColor);

                // Clicking a button's large inner button switches pages; the old button turns
                // transparent and the selected one gets ControlLightLight.
                Get<Button>(dialog.buttons[1], "largeButton").PerformClick();
                Assert.False(flash.Visible);
                Assert.True(mic.Visible);
                Assert.Equal(Color.Transparent, dialog.buttons[0].BackColor);
                Assert.Equal(SystemColors.ControlLightLight, dialog.buttons[1].BackColor);

                Get<RadioButton>(mic, "buttonOff").Checked = true;
                Get<RadioButton>(flash, "buttonUse").Checked = true;
                Ok(dialog);
            }
            // Off on the microphone page is stored as "None"; the Flash state is waited for rather
            // than asserted, because it is stored through the running channel.
            Assert.Equal("None", Held("AudioIn.Setting"));
            WaitFor(() => Held("CTXFLS2.FeatureState") == "On");
        }

        [Fact]
        public void FlashPageShowsTheMissingPluginAndKeepsAReadOnlySetting()
        {
            // Even with Off seeded, the page shows the missing-plugin panel, has Prompt checked
            // and Use disabled, and saving stores "Prompt".
            Seed("CTXFLS2.FeatureState=Off", "CTXFLS2.DownloadURL=https://example.com/get");
            using (PreferencesDialog dialog = OpenDialog())
            {
                FlashPage flash = Page<FlashPage>(dialog, 0);
                Panel missing = Get<Panel>(flash, "missingFlashPanel");
                Assert.True(missing.Visible);
                Assert.True(Get<RadioButton>(flash, "buttonPrompt").Checked);
                Assert.False(Get<RadioButton>(flash, "buttonUse").Enabled);
                // Switching to the other page and back must leave the Prompt button's position
                // unchanged.
                int promptTop = Get<RadioButton>(flash, "buttonPrompt").Top;
                Get<Button>(dialog.buttons[1], "largeButton").PerformClick();
                Get<Button>(dialog.buttons[0], "largeButton").PerformClick();
                Assert.Equal(promptTop, Get<RadioButton>(flash, "buttonPrompt").Top);

                // the link opens the address through the desktop's opener (its stand-in logs it)
                string stubs = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(PreferencesTests).Assembly.Location), "../../../../stubs"));
                // The stubs folder sits four levels above the build folder and goes first on PATH,
                // so its opener is the one that runs.
                Environment.SetEnvironmentVariable("PATH", stubs + ":" + Environment.GetEnvironmentVariable("PATH"));
                // Points the store variable at the engine store's folder, so host.log is written
                // where the next lines read it.
                Environment.SetEnvironmentVariable("OBROTRO_CONFIG_STORE", Path.GetDirectoryName(EngineStore.StorePath));
                // The link handler is called directly with a null sender and null event arguments.
                typeof(FlashPage).GetMethod("pluginLabel_LinkClicked", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(flash, new object[] { null, null });
                string log = Path.Combine(Path.GetDirectoryName(EngineStore.StorePath), "host.log");
                WaitFor(() => File.Exists(log) && File.ReadAllText(log).Contains("xdg-open https://example.com/get"));
                Ok(dialog);
            }
            WaitFor(() => Held("CTXFLS2.FeatureState") == "Prompt");
        }

        [Fact]
        public void AnUnknownFlashStateFromTheEngineIsAnsweredAsPrompt()
        {
            Seed("CTXFLS2.FeatureState=Sometimes");
            // A null dialog is enough here, because only the channel round trip is being tested.
            flashManager = new FlashManager(new IcaControl(), null);
            flashThread = new Thread(flashManager.Go);
            flashThread.Start();
            WaitFor(() => flashManager.IsActive);
            FlashSettings settings = null;
            // The background thread and the 10 s join make a hung RetrieveSettings fail the test
            // instead of blocking the run.
            Thread asking = new Thread(() => settings = flashManager.RetrieveSettings()) { IsBackground = true };
            asking.Start();
            Assert.True(asking.Join(10000));
            Assert.Equal(FlashFeatureState.Prompt, settings.FeatureState);
        }

        [Fact]
        public void ReadOnlyFlashSettingIsLockedAndNotSent()
        {
            Seed("CTXFLS2.FeatureState=On", "CTXFLS2.ReadOnly=true");
            using (PreferencesDialog dialog = OpenDialog())
            {
                FlashPage flash = Page<FlashPage>(dialog, 0);
                Assert.False(Get<Panel>(flash, "missingFlashPanel").Visible);
                Assert.True(Get<RadioButton>(flash, "buttonUse").Checked);
                Assert.False(Get<RadioButton>(flash, "buttonOff").Enabled);
                // Checked can still be set in code on a disabled button; the round trip below
                // shows that OK does not send this change.
                Get<RadioButton>(flash, "buttonOff").Checked = true;
                Ok(dialog);
                // a later round trip on the channel shows that nothing was stored
                Assert.Equal(FlashFeatureState.On, flashManager.RetrieveSettings().FeatureState);
            }
            Assert.Equal("On", Held("CTXFLS2.FeatureState"));
        }

        [Fact]
        public void MicrophonePromptForcesRememberAndSavesTheChoice()
        {
            using (PreferencesDialog dialog = OpenDialog())
            {
                MicWebcamPage mic = Page<MicWebcamPage>(dialog, 1);
                CheckBox remember = Get<CheckBox>(mic, "rememberCheckBox");
                // By default Prompt is selected, and the remember box is forced checked and
                // disabled.
                Assert.True(Get<RadioButton>(mic, "buttonPrompt").Checked);
                Assert.True(remember.Checked);
                Assert.False(remember.Enabled);

                // Choosing Use enables the remember box and clears it, so the user has to check it
                // again.
                Get<RadioButton>(mic, "buttonUse").Checked = true;
                Assert.True(remember.Enabled);
                Assert.False(remember.Checked);
                remember.Checked = true;
                Ok(dialog);
            }
            // Use is stored as "Read", and the remember choice is stored as "true".
            Assert.Equal("Read", Held("AudioIn.Setting"));
            Assert.Equal("true", Held("AudioIn.Remember"));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void MicrophonePolicyLocksThePageAllowPersistTheRememberBoxAndNothingUnchangedIsSaved(bool policyLocked)
        {
            // Because AllowPersist is false, the remember box stays disabled and checked, even
            // after Use is chosen.
            Seed("AudioIn.Setting=None", "AudioIn.Remember=true", "AudioIn.AllowPersist=false");
            if (policyLocked)
                LockPolicy();
            using (PreferencesDialog dialog = OpenDialog())
            {
                MicWebcamPage mic = Page<MicWebcamPage>(dialog, 1);
                CheckBox remember = Get<CheckBox>(mic, "rememberCheckBox");
                Assert.True(Get<RadioButton>(mic, "buttonOff").Checked);
                Assert.Equal(!policyLocked, Get<RadioButton>(mic, "buttonOff").Enabled);
                Assert.Equal(!policyLocked, Get<RadioButton>(mic, "buttonUse").Enabled);
                Assert.False(remember.Enabled);
                Assert.True(remember.Checked);
                if (!policyLocked)
                {
                    Get<RadioButton>(mic, "buttonUse").Checked = true;
                    Assert.False(remember.Enabled);
                    Assert.True(remember.Checked);
                }
                Ok(dialog);
            }
            // With the policy locked, the radio buttons are disabled, the seeded "None" stays and
            // no Enabled value is written; without the lock, Use is stored as "Read" and Enabled
            // as "true".
            Assert.Equal(policyLocked ? "None" : "Read", Held("AudioIn.Setting"));
            Assert.Equal("true", Held("AudioIn.Remember"));
            Assert.Equal(policyLocked ? null : "true", Held("AudioIn.Enabled"));
        }
    }
}
