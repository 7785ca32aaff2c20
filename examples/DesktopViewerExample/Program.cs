// Plays the desktop viewer's part for its screens: creates them, hands them the stand-in
// ICA engine (stubs/ClientControls, which keeps its settings in OBROTRO_ICA_ENGINE_STORE) and
// shows them. The argument names the screen:
//   preferences   the preferences dialog with its Flash and microphone/webcam pages
//   security      the security settings page; OK saves it
//   usb NAME:STATUS ...   the USB device dialog for the devices named (STATUS: Local, Busy,
//                 ThisSession, OtherSession); prints each device with its choice
//   spinner [overlay]     the logon spinner page, the spinner inline or in the overlay window,
//                 which a key press hides again
//   toolbar       toolbar buttons; "More" opens the overflow window with the buttons that don't
//                 fit; prints each click
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Obrotro.DesktopViewer.ClientControls;
using Obrotro.DesktopViewer.Ctxfls2;
using Obrotro.DesktopViewer.Ctxgusb;
using Obrotro.DesktopViewer.PreferencesUI;
using Obrotro.DesktopViewer.Properties;
using Obrotro.DesktopViewer.SettingsUI;

namespace Obrotro.DesktopViewer.Example
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            Trace.Listeners.Add(new ConsoleTraceListener(true));
            // an error in a screen's handler is reported and the screen stays
            Application.ThreadException += (sender, e) => Console.Error.WriteLine(e.Exception.Message);
            IcaControl ico = new IcaControl();
            ClientControl clientControl = new ClientControl();
            switch (args.Length > 0 ? args[0] : "")
            {
                case "preferences":
                    using (PreferencesDialog dialog = new PreferencesDialog())
                    {
                        // the session's Flash channel, served as the viewer serves it
                        FlashManager flashManager = new FlashManager(ico, dialog);
                        Thread flashThread = new Thread(flashManager.Go);
                        flashThread.Start();
                        for (int waited = 0; !flashManager.IsActive && waited < 10000; waited += 50)
                        {
                            Thread.Sleep(50);
                        }
                        dialog.AddPage(Resources._000_FileAccess_h32bit_32, "Flash", new FlashPage(flashManager));
                        dialog.AddPage(Resources._000_FileAccess_h32bit_32, "Microphone", new MicWebcamPage(clientControl));
                        Console.WriteLine("preferences: " + dialog.ShowDialog());
                        flashManager.Stop();
                        flashThread.Join();
                        flashManager.Dispose();
                    }
                    return 0;
                case "security":
                    SecurityPage securityPage = new SecurityPage { clientControl = clientControl };
                    Console.WriteLine("security: " + Host(securityPage, true, securityPage.SaveSettings).ShowDialog());
                    return 0;
                case "usb":
                    Queue<UsbDeviceData> devices = new Queue<UsbDeviceData>();
                    for (int i = 1; i < args.Length; i++)
                    {
                        string[] device = args[i].Split(':');
                        devices.Enqueue(new UsbDeviceData(device[0], "USB" + i, UsbDeviceData.FromString(device.Length > 1 ? device[1] : "")));
                    }
                    foreach (UsbDeviceData device in new UsbInsertDialog().ShowInsertDialog(devices, null))
                    {
                        Console.WriteLine(device.DisplayName + " (" + device.ConnectionStatus + "): " + (device.Attach ? "connect" : "leave"));
                    }
                    return 0;
                case "spinner":
                    SpinnerPage spinnerPage = new SpinnerPage { Dock = DockStyle.Fill };
                    Form spinnerHost = Host(spinnerPage, false, null);
                    spinnerHost.KeyPreview = true;
                    spinnerHost.KeyDown += delegate { spinnerPage.HideOverlaySpinner(); };
                    spinnerHost.Shown += delegate { spinnerPage.OverlaySpinner(args.Length > 1 && args[1] == "overlay"); };
                    Application.Run(spinnerHost);
                    return 0;
                case "toolbar":
                    FlowLayoutPanel toolbar = new FlowLayoutPanel { Dock = DockStyle.Fill, BackColor = Color.FromArgb(32, 32, 32) };
                    List<ToolBarButton> overflow = new List<ToolBarButton>();
                    foreach (string name in new[] { "Home", "Keyboard", "Preferences", "Devices", "Disconnect" })
                    {
                        ToolBarButton button = new ToolBarButton { Text = name, ImageHover = Resources.BigButtonHover, Enabled = name != "Devices" };
                        button.Click += delegate { Console.WriteLine("clicked: " + button.Text); };
                        if (toolbar.Controls.Count < 2) toolbar.Controls.Add(button); else overflow.Add(button);
                    }
                    ToolBarButton more = new ToolBarButton { Text = "More" };
                    more.Click += delegate
                    {
                        ToolBarOverflowWindow window = new ToolBarOverflowWindow(overflow) { StartPosition = FormStartPosition.Manual };
                        window.Location = more.PointToScreen(new Point(0, more.Height));
                        window.Show(more.FindForm());
                    };
                    toolbar.Controls.Add(more);
                    Form toolbarHost = Host(toolbar, false, null);
                    toolbarHost.ClientSize = new Size(240, 70);
                    Application.Run(toolbarHost);
                    return 0;
                default:
                    Console.Error.WriteLine("usage: Obrotro.DesktopViewer.Example.exe preferences|security|usb NAME:STATUS...|spinner [overlay]|toolbar");
                    return 2;
            }
        }

        // a window of the viewer showing a screen, with OK and Cancel when the screen keeps settings
        static Form Host(Control screen, bool okCancel, Action save)
        {
            Form host = new Form { Text = "Desktop viewer", StartPosition = FormStartPosition.CenterScreen, ClientSize = screen.Size };
            host.Controls.Add(screen);
            if (okCancel)
            {
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(screen.Width - 176, screen.Height + 8) };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(screen.Width - 88, screen.Height + 8) };
                ok.Click += delegate { save(); };
                host.Controls.Add(ok);
                host.Controls.Add(cancel);
                host.AcceptButton = ok;
                host.CancelButton = cancel;
                host.ClientSize = new Size(screen.Width, screen.Height + 40);
            }
            return host;
        }
    }
}
