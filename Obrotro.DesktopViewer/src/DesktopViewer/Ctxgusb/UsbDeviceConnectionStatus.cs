namespace Obrotro.DesktopViewer.Ctxgusb
{
    /// <summary>
    /// Indicates the status of a USB device in terms of whether it is available on this client and
    /// if so, whether it is already connected to a specific session.
    /// </summary>
    public enum UsbDeviceConnectionStatus
    {
        /// <summary>
        /// Unknown is 0 and the default. The rest take 1 to 4 in declaration order, so reordering
        /// changes their numeric values.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Device is plugged into this client and not connected to a session
        /// </summary>
        Local,

        /// <summary>
        /// Device is plugged in locally and is controlled by something on this machine other than Ctxgusb.
        /// </summary>
        Busy,

        /// <summary>
        /// Device is connected remotely for this session
        /// </summary>
        ThisSession,

        /// <summary>
        /// Device is connected remotely for another session
        /// </summary>
        OtherSession
    }
}
