// Plays the desktop viewer's part for its screens (004): creates them, hands them the stand-in
// ICA engine (stubs/ClientControls, which keeps its settings in OBROTRO_ICA_ENGINE_STORE) and
// shows them. The argument names the screen:
//   preferences   the preferences dialog with its Flash and microphone/webcam pages
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Obrotro.DesktopViewer.ClientControls;
using Obrotro.DesktopViewer.Ctxfls2;
using Obrotro.DesktopViewer.PreferencesUI;
using Obrotro.DesktopViewer.Properties;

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
                default:
                    Console.Error.WriteLine("usage: Obrotro.DesktopViewer.Example.exe preferences");
                    return 2;
            }
        }
    }
}
