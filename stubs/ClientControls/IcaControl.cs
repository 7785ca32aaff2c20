// STAND-IN for the ICA engine's session control (IcaControl), which runs the remote session whose
// virtual channels the desktop viewer serves. Not the real engine: it has only what the viewer's
// code calls. ConnectVirtualChannel plays the engine's end of a channel over the local pipe that
// the viewer serves; each message crosses the pipe as its length (4 bytes, the machine's order)
// and its bytes. For "CTXFLS2" (Flash) it reports the driver ready, answers
// <FlashRetrieveSettings> with the Flash settings it holds in EngineStore ("CTXFLS2.FeatureState":
// On, Off or Prompt, default Prompt; "CTXFLS2.ReadOnly": true or false; "CTXFLS2.DownloadURL":
// where to get the missing plug-in, empty when it is installed; "CTXFLS2.LearnMoreURL", sent only
// when set) and keeps the FeatureState that <FlashStoreSettings> sends.
namespace Obrotro.DesktopViewer.ClientControls
{
    using System;
    using System.IO;
    using System.IO.Pipes;
    using System.Security;
    using System.Text;
    using System.Threading;
    using System.Xml.Linq;

    public class IcaControl
    {
        public void ConnectVirtualChannel(string channelName, string pipeName)
        {
            if (channelName == "CTXFLS2")
            {
                Thread channel = new Thread(() => ServeFlash(pipeName));
                channel.IsBackground = true;
                channel.Start();
            }
        }

        static void ServeFlash(string pipeName)
        {
            try
            {
                using (NamedPipeClientStream pipe = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut))
                {
                    pipe.Connect(10000);
                    Send(pipe, "<FlashDriverStatus>Ready</FlashDriverStatus>");
                    for (byte[] message = Receive(pipe); message != null; message = Receive(pipe))
                    {
                        XElement request = XElement.Parse(Encoding.UTF8.GetString(message));
                        if (request.Name == "FlashRetrieveSettings")
                        {
                            string learnMore = EngineStore.Get("CTXFLS2.LearnMoreURL", "");
                            Send(pipe, "<FlashRetrieveSettings>"
                                + "<FeatureState ReadOnly=\"" + EngineStore.Get("CTXFLS2.ReadOnly", "false") + "\">" + EngineStore.Get("CTXFLS2.FeatureState", "Prompt") + "</FeatureState>"
                                + "<DownloadURL>" + SecurityElement.Escape(EngineStore.Get("CTXFLS2.DownloadURL", "")) + "</DownloadURL>"
                                + (learnMore.Length > 0 ? "<LearnMoreURL>" + SecurityElement.Escape(learnMore) + "</LearnMoreURL>" : "")
                                + "</FlashRetrieveSettings>");
                        }
                        else if (request.Name == "FlashStoreSettings")
                        {
                            EngineStore.Set("CTXFLS2.FeatureState", (string)request.Element("FeatureState"));
                        }
                    }
                }
            }
            catch (IOException)
            {
                // the viewer closed the channel
            }
            catch (ObjectDisposedException)
            {
            }
        }

        static void Send(Stream pipe, string message)
        {
            byte[] data = Encoding.UTF8.GetBytes(message);
            pipe.Write(BitConverter.GetBytes(data.Length), 0, 4);
            pipe.Write(data, 0, data.Length);
            pipe.Flush();
        }

        static byte[] Receive(Stream pipe)
        {
            byte[] length = ReadExactly(pipe, 4);
            return length == null ? null : ReadExactly(pipe, BitConverter.ToInt32(length, 0));
        }

        static byte[] ReadExactly(Stream pipe, int count)
        {
            byte[] buffer = new byte[count];
            for (int read = 0, n; read < count; read += n)
            {
                if ((n = pipe.Read(buffer, read, count - read)) == 0)
                {
                    return null;
                }
            }
            return buffer;
        }
    }
}
