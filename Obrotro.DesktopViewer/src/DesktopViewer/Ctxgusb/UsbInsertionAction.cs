namespace Obrotro.DesktopViewer.Ctxgusb
{
    /// <summary>
    /// Indicates action to take upon insertion of a previously known USB device
    /// </summary>
    public enum UsbInsertionAction
    {
        /// <summary>
        /// Do not do anything locally
        /// </summary>
        Ignore = 0,

        /// <summary>
        /// Automatically attach this device
        /// </summary>
        Always,

        /// <summary>
        /// Ask the user whether they would like the device attached
        /// </summary>
        Ask
    }
}
