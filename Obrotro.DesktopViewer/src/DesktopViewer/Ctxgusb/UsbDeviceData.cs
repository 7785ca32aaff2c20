namespace Obrotro.DesktopViewer.Ctxgusb
{
    /// <summary>
    /// Device data for exchange between the Virtual Channel and the UI
    /// </summary>
    public class UsbDeviceData
    {
        /// <summary>
        /// Id, name and status are fixed at construction. Only Attach can change.
        /// </summary>
        private readonly string deviceID;
        private readonly string displayName;
        private readonly UsbDeviceConnectionStatus connectionStatus;

        /// <summary>
        /// Initializes a new instance of the UsbDeviceData class.
        /// </summary>
        /// <param name="dName">
        /// Device name.
        /// </param>
        /// <param name="id">
        /// Device ID.
        /// </param>
        public UsbDeviceData(string dName, string id)
        {
            // Attach starts false whatever the connection status.
            this.Attach = false;
            this.deviceID = id;
            this.displayName = dName;
            this.connectionStatus = UsbDeviceConnectionStatus.Unknown;
        }

        public UsbDeviceData(string dName, string id, UsbDeviceConnectionStatus status)
        {
            this.Attach = false;
            this.deviceID = id;
            this.displayName = dName;
            this.connectionStatus = status;
        }

        /// <summary>
        /// String identifying the device - we log USB events by device ID
        /// </summary>
        public string DeviceId
        {
            get
            {
                return this.deviceID;
            }
        }

        /// <summary>
        /// User presented name of the device - not required to be unique
        /// </summary>
        public string DisplayName
        {
            get
            {
                return this.displayName;
            }
        }

        /// <summary>
        /// Status of the device in question
        /// </summary>
        public UsbDeviceConnectionStatus ConnectionStatus
        {
            get
            {
                return this.connectionStatus;
            }
        }

        /// <summary>
        /// The master UI checkbox only wants to selectively show checks for insertWithChanges=Always
        /// So we need a mutable boolean for the check controller.
        /// </summary>
        public bool Attach { get; set; }

        /// <summary>
        /// Converts from a string to a device connection status.
        /// </summary>
        /// <param name="value">
        /// String to convert.
        /// </param>
        /// <returns>
        /// Equivalent device connection status corresponding to the given string.
        /// </returns>
        public static UsbDeviceConnectionStatus FromString(string value)
        {
            // Matching is exact and case-sensitive. Null, empty, "local" or any other text,
            // including "Unknown", fall to the default and give Unknown.
            switch (value)
            {
                case "Local":
                    return UsbDeviceConnectionStatus.Local;
                case "Busy":
                    return UsbDeviceConnectionStatus.Busy;
                case "ThisSession":
                    return UsbDeviceConnectionStatus.ThisSession;
                case "OtherSession":
                    return UsbDeviceConnectionStatus.OtherSession;
                default:
                    break;
            }

            return UsbDeviceConnectionStatus.Unknown;
        }
    }
}
