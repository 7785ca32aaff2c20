using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace Analytics
{
    /// <summary>
    /// Interface to Analytics Lib
    /// </summary>
    public interface ICtxAnalytics
    {
        /// <summary>
        /// Sets Application Global Properites
        /// </summary>
        /// <param name="analyticsProp"></param>
        /// <param name="arrayLength"></param>
        void SetProperty (AnalyticsProperty[] analyticsProp, int arrayLength);

        /// <summary>
        /// Sets Application Custom Dimensions
        /// </summary>
        /// <param name="CustomDimensionName"></param>
        /// <param name="CustomDimensionValue"></param>
        void SetCustomDimension (String CustomDimensionName, String CustomDimensionValue);

        /// <summary>
        /// Logs an analytics event
        /// </summary>
        /// <param name="category"></param>
        /// <param name="action"></param>
        /// <param name="label"></param>
        /// <param name="value"></param>
        int LogEvent (String category, String action, String label, int value);


        /// <summary>
        /// Logs an analytics event Syncronouslly
        /// </summary>
        /// <param name="category"></param>
        /// <param name="action"></param>
        /// <param name="label"></param>
        /// <param name="value"></param>
        int LogEventSynchronous (String category, String action, String label, int value);

        /// <summary>
        /// Logs an analytics event with event props
        /// </summary>
        /// <param name="category"></param>
        /// <param name="action"></param>
        /// <param name="label"></param>
        /// <param name="value"></param>
        /// <param name="propertyArray"></param>
        /// <param name="arrayLength"></param>
        /// <param name="is_event_async"></param>
        int LogEventWithProperties(String category, String action, String label, int value,
            AnalyticsProperty[] propertyArray, int arrayLength, bool is_event_async);


        /// <summary>
        /// Sends the Analytics Event
        /// </summary>
        /// <param name="eventName"></param>
        /// <param name="eventType"></param>
        /// <param name="propertyArray"></param>
        /// <param name="arrayLength"></param>
        /// <param name="is_event_async"></param>
        /// <param name="sampling_rate"></param>
        int LogEventWithPropertiesV2 (String eventName, AnalyticsEventType eventType, AnalyticsProperty[] propertyArray,
            int arrayLength, bool is_event_async, int sampling_rate);

        /// <summary>
        /// Initialize analytics Lib. Needs to be called before any other method
        /// </summary>
        /// <param name="path"></param>
        bool Init (string path);

    }


    /// <summary>
    /// Ctx Analytics Properties
    /// </summary>
    public struct AnalyticsProperty
    {
        /// <summary>
        /// Marshalled as a null-terminated ANSI string, so characters outside the current code page
        /// are not carried through to the native side unchanged.
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr)]
        public string propertyName;

        [MarshalAs(UnmanagedType.LPStr)]
        public string propertyValue;
    }


    /// <summary>
    /// Ctx Config Analytics Params
    /// </summary>
    public struct ConfigParams
    {
        [MarshalAs(UnmanagedType.LPStr)]
        public string applicationID;

        [MarshalAs(UnmanagedType.LPStr)]
        public string platform;

        [MarshalAs(UnmanagedType.LPStr)]
        public string instanceID;

        [MarshalAs(UnmanagedType.LPStr)]
        public string secretKey;

        [MarshalAs(UnmanagedType.LPStr)]  
        public string discoveryResponseFilePath;

        [MarshalAs(UnmanagedType.LPStr)]
        public string discoveryEndPoint;

        [MarshalAs(UnmanagedType.LPStr)]
        public string productName;

        [MarshalAs(UnmanagedType.LPStr)]
        public string clientVersion;

        [MarshalAs(UnmanagedType.LPStr)]
        public string url;

        public int platforms;

        [MarshalAs(UnmanagedType.LPStr)]
        public string logDumpLocation;

        /// <summary>
        /// Pointer to unmanaged memory holding the user properties; it is not marshalled from a
        /// managed array, so the caller must allocate and fill it and keep it alive while the
        /// native side reads it.
        /// </summary>
        public IntPtr user_property;

        /// <summary>
        /// Count of entries behind user_property; it must match what that memory actually holds,
        /// because native code cannot learn the length from the pointer.
        /// </summary>
        public int properties_length;

        //If IntPtr is being used ,we need to use Marshal.StructToPtr and Marshal.AllocHGlobal C# function to convert structs to Intptr
        public IntPtr appConfigManager;      
    }

    /// <summary>
    /// The order sets the values that cross into native code (action = 0, metadata = 1), so members
    /// should not be reordered.
    /// </summary>
    public enum AnalyticsEventType
    {
        UsageAnalyticsAction,
        UsageAnalyticsMetadata
    };

    public struct AnalyticsEvent
    {
        [MarshalAs(UnmanagedType.LPStr)]
        public String eventName;
        /// <summary>
        /// Held as a plain int rather than AnalyticsEventType, so the native side sees the enum's
        /// underlying value: 0 for an action, 1 for metadata.
        /// </summary>
        public int type;
        /// <summary>
        /// Unmanaged pointer to a block of AnalyticsProperty entries, built by the caller in the
        /// same way as ConfigParams.user_property.
        /// </summary>
        public IntPtr analyticsProperty;
        /// <summary>
        /// Number of entries behind analyticsProperty; zero goes with an empty property block.
        /// </summary>
        public int propertiesLength;
    }

}

namespace Obrotro.DesktopViewer
{
    /// <summary>
    /// Uses int coordinates, unlike the Win32 POINTS type of the same name, which holds shorts; it
    /// cannot be used where that 16-bit layout is expected.
    /// </summary>
    public struct POINTS
    {
        public int x;
        public int y;
    }

    /// <summary>
    /// Underlying type is uint so values match unsigned message parameters without a sign
    /// conversion.
    /// </summary>
    public enum WM_CTXIME_TYPE : uint
    {
        WINDOWPOSCHANGED = 0x004,
        INPUTLANGCHANGE = 0x0005
    }

    public delegate double EasingFunction(double val);

    /// <summary>
    /// Only sequential layout applies here, so field order and sizes set the native layout;
    /// cgpSessionReliabilityVersion and cgpSessionReliabilityUIFlags are signed 16-bit, while the
    /// later fields are unsigned.
    /// </summary>
    public struct RECONNECTCONFIG
    {
        public int cgp_ttl;
        public int cgp_warntime;
        public short cgpSessionReliabilityVersion;
        public short cgpSessionReliabilityUIFlags;
        public ushort cgpSessionReliabilityUIDimmingPercentage;
        public ushort usAcrTimeout;
        public ushort usACRUIFlags;
        public ushort usACRUIDimmingPercentage;
        public ushort usACREstimatedTCPTimeout;
    }

    /// <summary>
    /// Unknown is -1 so that 0 to 3 stay free for the real edges, in the order Up, Left, Down,
    /// Right.
    /// </summary>
    public enum EdgeDirection
    {
        Unknown = -1,
        Up = 0,
        Left = 1,
        Down = 2,
        Right = 3
    }

    /// <summary>
    /// Two stable states followed by two transitional ones. The minimized states record which
    /// stable state to return to when the window is restored.
    /// </summary>
    public enum InternalWindowStates : int
    {
        /// <summary>
        /// Stable state - window is maximized
        /// </summary>
        Maximized = 0,
        /// <summary>
        /// Stable state - window is not maximized.
        /// </summary>
        Windowed,
        /// <summary>
        /// Window is being minimized from a maximized state.
        /// </summary>
        MinimizedFromMaximized,
        /// <summary>
        /// Window is being minimized, but it was initiated in the windowed state,
        /// not a maximized state.
        /// </summary>
        MinimizedFromWindowed
    }
}

namespace Obrotro.DesktopViewer.Native
{
    /// <summary>
    /// StdCall must match the convention the native caller uses. A delegate passed as this callback
    /// has to stay referenced for as long as native code may call it, or the garbage collector can
    /// collect it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate void CCMConnectionStrengthIndicatorMetricsEventCallbackFP(
    IntPtr context,
    uint clSessionId,
    ref CCM_CONNECTION_STRENGTH_METRICS notification);

    /// <summary>
    /// Same calling-convention and lifetime rules as the metrics callback.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    internal delegate void CCMConnectionStrengthIndicatorNotificationEventCallbackFP(
    IntPtr context,
    uint clSessionId,
    ref CCM_CONNECTION_STRENGTH_NOTIFICATION notification);

    /// <summary>
    /// Field order and the 8-byte packing must match the native report layout exactly, since the
    /// callback copies it field by field; adding, removing or reordering fields shifts every field
    /// after the change.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct CCM_CONNECTION_STRENGTH_METRICS_REPORT
    {
        /// <summary>
        /// The time at which the metrics snapshot was taken. The value of this
        /// field can be converted into a System.DateTime structure via a call
        /// to System.DateTime.FromFileTime().
        /// </summary>
        public Int64 timePoint;

        /// <summary>
        /// The approximate number of pixels in the current session
        /// </summary>
        public UInt64 sessionSizeInPixels;

        /// <summary>
        /// The benchmarked connection strength score.
        /// </summary>
        public ConnectionStrengthScore score;

        /// <summary>
        /// Metrics ultilized in the assessment of the connection strength score.
        /// </summary>
        public ConnectionStrengthMetric metricsContributingToCalculation;

        /// <summary>
        /// Metrics that negatively contibuted towards the lowering of the
        /// connection strength score.
        /// </summary>
        public ConnectionStrengthMetric metricsContributingToScore;

        /// <summary>
        /// The measured round trip time in millseconds between the client
        /// machine and the Virtual Desktop.
        /// </summary>
        public UInt64 roundTripTime;

        /// <summary>
        /// Connectoin score derived from round trip time:
        /// 
        ///    RTT >= 150 msec                    : POOR
        ///    150 msec > RTT >= 75 msec          : FAIR
        ///    75 msec  > RTT >= 25 msec          : GOOD
        ///    25 msec  > RTT                     : EXCELLENT
        /// </summary>
        public ConnectionStrengthScore roundTripTimeScore;

        /// <summary>
        /// The measured network bandwidth of the session.
        /// </summary>
        public UInt64 bandwidth;

        /// <summary>
        /// Connectoin score derived from network bandwidth:
        /// 
        ///    Bandwidth >= 2 MBps                : EXCELLENT
        ///    2 MBps > Bandwidth >= 0.5 MBps     : GOOD
        ///    0.5 MBps > Bandwidth >= 0.25 MBps  : FAIR
        ///    0.25 MBps > Bandwidth              : POOR
        /// </summary>
        public ConnectionStrengthScore bandwidthScore;

        /// <summary>
        /// The percentage of dropped packets in the session since logon.
        /// </summary>
        public byte packetLoss;

        /// <summary>
        /// Connectoin score derived from packet loss
        /// 
        ///    Packet loss >= 10%                 : POOR
        ///    Packet loss >= 3%                  : FAIR
        ///    Packet loss >= 1%                  : GOOD
        ///    Packet loss < 1%                   : EXCELLENT
        /// </summary>
        public ConnectionStrengthScore packetLossScore;

        /// <summary>
        /// Wi-Fi signal strenth in dbm. If not available, ERROR_NONE_MAPPED is
        /// returned in the field. To be one of the metrics contributing to the
        /// connection strength score, the wi-fi signal strength must be
        /// collected and be one of the metrics in metricsContributingToCalculation.
        /// </summary>
        public sbyte wifiSignalStrength;

        /// <summary>
        /// Connectoin score derived from wi-fi signal strength
        /// 
        ///    WI-FI strength >= -50 dbm          : EXCELLENT
        ///    -50 dbm > Wi-Fi strength >= -70    : GOOD
        ///    -70 dbm > Wi-Fi strength >= -90    : FAIR
        ///    Wi-Fi strength <= -90 dbm          : POOR
        /// </summary>
        public ConnectionStrengthScore wifiSignalStrengthScore;

        /// <summary>
        /// The CPU utilization of the session in percentage.
        /// </summary>
        public byte cpuUtilization;

        /// <summary>
        /// The memory utilization of the session in percentage.
        /// </summary>
        public byte memoryUtilization;

        /// <summary>
        /// The disk utilization of the session in percentage.
        /// </summary>
        public byte diskUtilization;

        /// <summary>
        /// Indicates whether the session is in disconnect.
        /// </summary>
        public byte isDisconnected;
    }

    /// <summary>
    /// Uses the default sequential layout, so fields are read in the order declared; the order must
    /// match the native notification.
    /// </summary>
    internal struct CCM_CONNECTION_STRENGTH_NOTIFICATION
    {
        /// <summary>
        /// The old score before notification. Note that it may be
        /// CSI_SCORE_INTERRUPTED, which indicates before notification,
        /// session may be in disconnection.
        /// </summary>
        public ConnectionStrengthScore oldScore;

        /// <summary>
        /// The new score after notification. Note that it may be
        /// CSI_SCORE_INTERRUPTED, which indicates session may be
        /// in disconnection after notification.
        /// </summary>
        public ConnectionStrengthScore newScore;

        /// <summary>
        /// The metric that contributes to the notification. Note
        /// that the value is one of the following four metrics:
        /// CSITM_ROUND_TRIP_TIME, CSITM_NETWORK_BANDWIDTH
        /// CSITM_PACKET_LOSS, CSITM_WIFI
        /// </summary>

        public uint contributingMetric;//ConnectionStrengthMetric 
    }

    /// <summary>
    /// Flag values can be combined with a bitwise OR.
    /// </summary>
    internal enum PrintWindowFlags : uint
    {
        PW_CLIENTONLY = 1,
        PW_RENDERFULLCONTENT = 0x00000002
    }

    /// <summary>
    /// Values start at 1, so a zero in a marshalled field is not a valid score. INTERRUPTED is the
    /// highest value but means a disconnection, not a better score than EXCELLENT, so comparing
    /// scores numerically must treat it separately.
    /// </summary>
    internal enum ConnectionStrengthScore
    {
        CONNECTION_STRENGTH_INDICATOR_SCORE_POOR = 1,
        CONNECTION_STRENGTH_INDICATOR_SCORE_FAIR,
        CONNECTION_STRENGTH_INDICATOR_SCORE_GOOD,
        CONNECTION_STRENGTH_INDICATOR_SCORE_EXCELLENT,
        CONNECTION_STRENGTH_INDICATOR_SCORE_INTERRUPTED
    };

    /// <summary>
    /// Starts at 1 like ConnectionStrengthScore, but adds NO_DATA and uses DISCONNECTED where the
    /// score enum uses INTERRUPTED, so the two enums cannot be cast into each other for those
    /// members.
    /// </summary>
    internal enum ConnectionStrengthMostFrequentStatus
    {
        CSI_MOST_FREQUENT_STATUS_POOR = 1,
        CSI_MOST_FREQUENT_STATUS_FAIR,
        CSI_MOST_FREQUENT_STATUS_GOOD,
        CSI_MOST_FREQUENT_STATUS_EXCELLENT,
        CSI_MOST_FREQUENT_STATUS_DISCONNECTED,
        CSI_MOST_FREQUENT_STATUS_NO_DATA
    };

    /// <summary>
    /// The metrics a connection strength score is worked out from. The metric fields of a report
    /// hold several of them ORed together; a notification names one.
    /// </summary>
    [Flags]
    internal enum ConnectionStrengthMetric : uint
    {
        CSITM_ROUND_TRIP_TIME = 0x1,
        CSITM_NETWORK_BANDWIDTH = 0x2,
        CSITM_PACKET_LOSS = 0x4,
        CSITM_WIFI = 0x8
    }

    /// <summary>
    /// What the metrics callback is handed: the report of the latest snapshot.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    internal struct CCM_CONNECTION_STRENGTH_METRICS
    {
        public CCM_CONNECTION_STRENGTH_METRICS_REPORT report;
    }

    // Token information class member of the TOKEN_INFORMATION_CLASS enumerated type.
    internal enum TOKEN_ELEVATION_TYPE
    {
        /// <summary>
        /// Starts at 1 to match the native enumeration, so zero is not a valid elevation type.
        /// </summary>
        TokenElevationTypeDefault = 1,
        TokenElevationTypeFull,
        TokenElevationTypeLimited,
    }

}

namespace Obrotro.DesktopViewer.Utilities
{
    /// <summary>
    /// Only additions and removals are reported; there is no member for a change or reset.
    /// </summary>
    public enum ListChangedEventAction
    {
        /// <summary>
        /// Item added
        /// </summary>
        Added,

        /// <summary>
        /// Item removed
        /// </summary>
        Removed
    }
}
