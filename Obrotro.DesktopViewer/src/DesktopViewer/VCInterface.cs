using System;
using System.IO;
using System.IO.Pipes;
using Obrotro.DesktopViewer.ClientControls;

namespace Obrotro.DesktopViewer
{
    /// <summary>
    /// Base of a managed virtual channel. The channel is carried over a local named pipe that Go
    /// serves on its own thread: the engine is asked to connect its end of the channel, each
    /// message that arrives goes to ProcessData, TransmitData sends one, and PipeStateChange tells
    /// when the other end comes and goes. A message crosses the pipe as its length (4 bytes, the
    /// machine's order) followed by its bytes.
    /// </summary>
    public abstract class VCInterface : IDisposable
    {
        private readonly IcaControl ico;
        private readonly string channelName;
        private readonly string pipeName;
        private readonly NamedPipeServerStream pipe;
        private readonly object sendLock = new object();

        protected VCInterface(IcaControl ico, string channelName)
        {
            this.ico = ico;
            this.channelName = channelName;
            this.pipeName = channelName + "-" + Guid.NewGuid().ToString("N");
            this.pipe = new NamedPipeServerStream(pipeName, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
        }

        /// <summary>
        /// Raised by PipeStateChange unless a channel handles the change itself.
        /// </summary>
        public event EventHandler IsActiveChanged;

        /// <summary>
        /// Serves the channel until the other end leaves or Stop closes the pipe.
        /// </summary>
        public void Go()
        {
            try
            {
                ico.ConnectVirtualChannel(channelName, pipeName);
                pipe.WaitForConnection();
                PipeStateChange(true);
                for (byte[] data = Receive(); data != null; data = Receive())
                {
                    ProcessData(data);
                }
            }
            catch (IOException)
            {
                // the other end broke off
            }
            catch (ObjectDisposedException)
            {
                // Stop closed the pipe
            }
            PipeStateChange(false);
        }

        public virtual void Stop()
        {
            pipe.Close();
        }

        public void Dispose()
        {
            pipe.Dispose();
        }

        protected abstract void ProcessData(byte[] data);

        protected virtual void PipeStateChange(bool newActiveState)
        {
            if (IsActiveChanged != null) IsActiveChanged(this, EventArgs.Empty);
        }

        protected void TransmitData(byte[] data)
        {
            lock (sendLock)
            {
                pipe.Write(BitConverter.GetBytes(data.Length), 0, 4);
                pipe.Write(data, 0, data.Length);
                pipe.Flush();
            }
        }

        private byte[] Receive()
        {
            byte[] length = ReadExactly(4);
            return length == null ? null : ReadExactly(BitConverter.ToInt32(length, 0));
        }

        private byte[] ReadExactly(int count)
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
