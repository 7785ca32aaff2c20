/*
 * Drives the viewer's screens the way a user would: the security settings page, the USB insert
 * dialog, the spinner page and the toolbar button with its overflow window. Private controls are
 * reached by field name, and protected mouse handlers are called through the fixture's reflection
 * helpers. The security tests first write name=value lines into the engine store. They then build
 * a SecurityPage, check what it shows, change values, save and read the store back. The other
 * tests check where controls end up and what the dialogs return.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Obrotro.DesktopViewer;
using Obrotro.DesktopViewer.ClientControls;
using Obrotro.DesktopViewer.Ctxgusb;
using Obrotro.DesktopViewer.SettingsUI;
using Xunit;
using ToolBarButton = Obrotro.DesktopViewer.ToolBarButton;

namespace Obrotro.Tests.DesktopViewer
{
    [Collection("DesktopViewer")]
    public class ScreenTests : ViewerFixture
    {
        [Fact]
        public void SecurityPageShowsTheEngineAndSavesOnlyWhatChanged()
        {
            // The page shows "Read" as ReadOnly, "Read_Write" as Enabled and "None" as Disabled.
            // AudioIn.AllowPersist=false disables the microphone remember box, yet
            // AudioIn.Remember=true still reads as persisted.
            Seed("CDM.Setting=Read", "CDM.Remember=true", "Flash.Setting=Read_Write", "Flash.Remember=false", "AudioIn.Setting=None", "AudioIn.AllowPersist=false", "AudioIn.Remember=true");
            SecurityPage page = new SecurityPage { clientControl = new ClientControl() };
            Assert.Equal(SecuritySetting.ReadOnly, page.FileAccessSecurity);
            Assert.Equal(SecuritySetting.Enabled, page.FlashSecurity);
            Assert.Equal(SecuritySetting.Disabled, page.MicrophoneSecurity);
            Assert.True(page.FileAccessSecurityPersist);
            Assert.False(page.FlashSecurityPersist);
            Assert.False(Get<CheckBox>(page, "microphoneRememberSelectionCheckBox").Enabled);
            Assert.True(page.MicrophoneSecurityPersist);

            // Choosing Prompt turns off the file-access remember box, so a prompt setting cannot
            // be remembered.
            page.FileAccessSecurity = SecuritySetting.Prompt;
            Assert.False(Get<CheckBox>(page, "fileAccessRememberSelectionCheckBox").Enabled);
            // The microphone accepts no ReadOnly value, and setting it throws before anything is
            // saved.
            Assert.Throws<ArgumentOutOfRangeException>(() => page.MicrophoneSecurity = SecuritySetting.ReadOnly);
            page.SaveSettings();

            Assert.Equal("Prompt", Held("CDM.Setting"));
            Assert.Equal("Read", Held("Flash.Setting"));
            // Saving writes no AudioIn.Enabled key, because the microphone was left unchanged.
            Assert.Null(Held("AudioIn.Enabled"));
        }

        [Fact]
        public void SecurityPolicyLocksFilesAndMicrophoneNotFlash()
        {
            Seed("CDM.Setting=Read", "CDM.Remember=true", "AudioIn.Setting=Read");
            // With the policy value set to "false", the file-access and microphone combo boxes
            // load disabled, while the Flash combo box stays enabled.
            LockPolicy();
            SecurityPage page = new SecurityPage { clientControl = new ClientControl() };
            Assert.False(Get<ComboBox>(page, "fileAccessOptionsComboBox").Enabled);
            Assert.False(Get<ComboBox>(page, "microphoneOptionsComboBox").Enabled);
            Assert.True(Get<ComboBox>(page, "flashAccelerationOptionsComboBox").Enabled);

            // the locked remember boxes stay locked, also when the user changes Flash
            page.FlashSecurity = SecuritySetting.Disabled;
            Assert.False(Get<CheckBox>(page, "fileAccessRememberSelectionCheckBox").Enabled);
            Assert.True(Get<CheckBox>(page, "fileAccessRememberSelectionCheckBox").Checked);
            Assert.False(Get<CheckBox>(page, "microphoneRememberSelectionCheckBox").Enabled);
            page.SaveSettings();
            // Disabled is written as "None", the same text that the first test reads back as
            // Disabled.
            Assert.Equal("None", Held("Flash.Setting"));
            // Locked settings add no Enabled keys to the store when the page saves.
            Assert.Null(Held("CDM.Enabled"));
            Assert.Null(Held("AudioIn.Enabled"));
        }

        /// <summary>
        /// Each status string becomes one device, named "Device" plus its index with id "USB" plus
        /// its index, so "Local", "Busy" gives Device0/USB0 and Device1/USB1.
        /// </summary>
        static Queue<UsbDeviceData> Devices(params string[] statuses)
        {
            return new Queue<UsbDeviceData>(statuses.Select((status, i) => new UsbDeviceData("Device" + i, "USB" + i, UsbDeviceData.FromString(status))));
        }

        /// <summary>
        /// Runs the dialog and hands it to the choose action from its Shown event. The clicks
        /// therefore happen while the dialog is on screen, and the returned devices are collected
        /// afterwards.
        /// </summary>
        static List<UsbDeviceData> Choose(Queue<UsbDeviceData> devices, Action<UsbInsertDialog> choose)
        {
            UsbInsertDialog dialog = new UsbInsertDialog();
            // The handler is attached before the show call, so it fires on the dialog's first
            // Shown event.
            dialog.Shown += delegate { choose(dialog); };
            return dialog.ShowInsertDialog(devices, null).ToList();
        }

        [Fact]
        public void UsbDialogReturnsTheChoiceOnConnectAndNoneOnCancel()
        {
            List<UsbDeviceData> chosen = Choose(Devices("Local", "Busy", "ThisSession", "OtherSession"), dialog =>
            {
                CheckBox all = Get<CheckBox>(dialog, "selectAll");
                Assert.True(all.Visible);
                all.Checked = true;
                // Select-all checks all four devices, and then index 1 ("Busy") is unchecked,
                // giving true, false, true, true.
                Get<CheckedListBox>(dialog, "deviceList").SetItemChecked(1, false);
                Button more = Get<Button>(dialog, "extraInfoButton");
                // The extra-info button toggles its panel: two clicks show it and then hide it,
                // and the height returns to the value recorded here.
                int height = dialog.Height;
                more.PerformClick();
                Assert.True(Get<Panel>(dialog, "extraInfoPanel").Visible);
                more.PerformClick();
                Assert.Equal(height, dialog.Height);
                Get<Button>(dialog, "buttonConnect").PerformClick();
            });
            Assert.Equal(new[] { true, false, true, true }, chosen.Select(device => device.Attach));
            // The result keeps the input order and each device's status, so index 3 is still the
            // OtherSession device.
            Assert.Equal(UsbDeviceConnectionStatus.OtherSession, chosen[3].ConnectionStatus);

            // With only two Local devices the select-all box is hidden. Cancel returns every
            // device unattached, even one that was checked.
            chosen = Choose(Devices("Local", "Local"), dialog =>
            {
                Assert.False(Get<CheckBox>(dialog, "selectAll").Visible);
                Get<CheckedListBox>(dialog, "deviceList").SetItemChecked(0, true);
                Get<Button>(dialog, "buttonCancel").PerformClick();
            });
            Assert.Equal(new[] { false, false }, chosen.Select(device => device.Attach));
        }

        [Fact]
        public void SpinnerMovesToTheOverlayWindowAndHides()
        {
            // The form is shown and messages are pumped so the page has handles and a layout
            // before the pane's parent is checked.
            using (Form host = new Form { ClientSize = new Size(800, 500) })
            {
                SpinnerPage page = new SpinnerPage { Dock = DockStyle.Fill, PageType = SpinnerPageType.Reconnecting };
                host.Controls.Add(page);
                host.Show();
                Application.DoEvents();
                Panel logOn = Get<Panel>(page, "logOnPanel");
                SpinnerPane pane = Get<SpinnerPane>(page, "spinnerPane");
                Assert.Same(logOn, pane.Parent);
                Assert.Equal(SpinnerPageType.Reconnecting, pane.PageType);

                // Turning the overlay on moves the pane out of logOnPanel into a separate form.
                // That form is placed at the screen point of logOnPanel's location, taken in the
                // page's coordinates.
                page.OverlaySpinner(true);
                Form overlay = Get<Form>(page, "spinnerOverlay");
                Assert.True(overlay.Visible);
                Assert.Same(overlay, pane.Parent);
                Assert.Empty(logOn.Controls);
                Assert.Equal(page.PointToScreen(logOn.Location), overlay.Location);

                // Hiding makes the overlay form invisible without disposing it, which is why the
                // later steps can find the same form again.
                page.HideOverlaySpinner();
                Assert.False(overlay.Visible);

                // off and on again: the pane goes back to the reused overlay
                page.OverlaySpinner(false);
                Assert.Same(logOn, pane.Parent);
                page.OverlaySpinner(true);
                Assert.Same(overlay, pane.Parent);
                Assert.True(overlay.Visible);
            }
        }

        [Fact]
        public void ToolBarButtonFollowsThePointerAndTheOverflowPassesClicksOn()
        {
            ToolBarButton button = new ToolBarButton { Text = "Home" };
            BitmapButton bitmap = Get<BitmapButton>(button, "bitmapButton1");
            Label label = Get<Label>(button, "label1");
            // The label is Silver at rest and turns White while the pointer hovers.
            Assert.Equal(Color.Silver, label.ForeColor);
            // Raise calls the protected mouse handlers directly, so the state changes run without
            // a real pointer. The sequence is enter to Hover, down to Pressed, up back to Hover
            // and leave to Normal.
            Raise(bitmap, "OnMouseEnter", EventArgs.Empty);
            Assert.Equal(BitmapButtonDisplayState.Hover, bitmap.ButtonDisplayState);
            Assert.Equal(Color.White, label.ForeColor);
            Raise(bitmap, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            Assert.Equal(BitmapButtonDisplayState.Pressed, bitmap.ButtonDisplayState);
            Raise(bitmap, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            Assert.Equal(BitmapButtonDisplayState.Hover, bitmap.ButtonDisplayState);
            Raise(bitmap, "OnMouseLeave", EventArgs.Empty);
            Assert.Equal(BitmapButtonDisplayState.Normal, bitmap.ButtonDisplayState);
            bitmap.Enabled = false;
            Assert.Equal(BitmapButtonDisplayState.Disabled, bitmap.ButtonDisplayState);

            List<string> clicked = new List<string>();
            ToolBarButton wide = new ToolBarButton { Text = "Wide", ImageNormal = new Bitmap(60, 30) };
            ToolBarButton tall = new ToolBarButton { Text = "Tall", ImageNormal = new Bitmap(40, 50) };
            wide.Click += delegate { clicked.Add(wide.Text); };
            tall.Click += delegate { clicked.Add(tall.Text); };
            using (ToolBarOverflowWindow window = new ToolBarOverflowWindow(new[] { wide, tall }))
            {
                window.Show();
                // The window is as wide as the widest image and as tall as the images stacked:
                // max(60, 40) = 60 by 30 + 50 = 80.
                Assert.Equal(new Size(60, 80), window.ClientSize);
                // The window holds its own BitmapButtons, found by Text. Clicking one raises the
                // matching toolbar button's Click and hides the window.
                BitmapButton proxy = window.Controls.OfType<BitmapButton>().Single(b => b.Text == "Tall");
                proxy.PerformClick();
                Assert.Equal(new[] { "Tall" }, clicked);
                Assert.False(window.Visible);
            }
        }
    }
}
