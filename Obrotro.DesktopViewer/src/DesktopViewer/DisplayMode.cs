namespace Obrotro.DesktopViewer
{
    /// <summary>
    /// MAX is one past the last real mode (4 values counting Unknown), so new modes go before it
    /// and MAX rises with them.
    /// </summary>
    public enum DisplayMode
    {
        /// <summary>
        /// Zero is the default of an unset DisplayMode.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Scale the desktop so that it is fully visible inside the window 
        /// without changing the aspect ratio
        /// </summary>
        ScaleToFit = 1,
        
        /// <summary>
        /// Do not scale the desktop - clip it if the desktop is bigger than the window
        /// </summary>
        ActualSize = 2,

        /// <summary>
        /// A transition between display modes or resizing state
        /// </summary>
        ChangingResolution = 3,

        // insert new values above

        // marker value - always add new values above
        MAX = 4
    }
}
