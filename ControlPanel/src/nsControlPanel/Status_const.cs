/*
 * Holds uint status codes as public constants, grouped into blocks: general results, plugin states
 * and replies, VPN and network events, and a base value above all of them. Because they are const,
 * each value is copied into callers when they are built, so changing a number means rebuilding
 * every user. Some values repeat across groups, so a code has meaning only together with the block
 * it belongs to.
 */
namespace nsControlPanel
{
	public class Status_const
	{
		// General status codes

		public const uint AR_STATUS_SUCCESS = 0;

		/// <summary>
		/// Values 1 to 4 sit below the 16 that opens the next block, which leaves 5 to 15 free.
		/// </summary>
		public const uint AR_STATUS_SUCCESS_WITH_PARAMETER = 1;

		public const uint AR_STATUS_FAILURE_WITH_PARAMETER = 2;

		public const uint AR_STATUS_UNKNOWN_FAILURE = 3;

		public const uint AR_STATUS_BAD_PARAMETER = 4;


		/// <summary>
		/// From here on, each block starts at a multiple of 16 (16, 32, 48, 64, 112, 128, 144).
		/// Dividing a code by 16 gives its block: for example, 20 / 16 = 1, which is the block
		/// starting at 16.
		/// </summary>
		public const uint AR_STATUS_NOT_RUNNING = 16;
        public const uint AR_STATUS_ALREADY_REGISTERED = 17;
        public const uint AR_STATUS_CLIENT_NOT_REGISTERED = 18;
        public const uint AR_STATUS_NOT_IMPLEMENTED = 19;
        public const uint AR_STATUS_AR_EXITING = 20;
        public const uint AR_STATUS_BAD_ERRORLOG = 21;
        public const uint AR_STATUS_CANCELLED = 22;

		// Status codes for the Plugin

		public const uint AR_STATUS_PLUGIN_RUNNING = 32;
		/// <summary>
		/// These sub-states restart at 1 and overlap the general codes 1 to 4, so they are read
		/// alongside AR_STATUS_PLUGIN_RUNNING (32) and not matched on their own.
		/// </summary>
		public const uint AR_STATUS_PLUGIN_RUNNING_NO_SESSIONS_ACTIVE = 1;
		public const uint AR_STATUS_PLUGIN_RUNNING_SESSIONS_ACTIVE = 2;
        
        public const uint AR_STATUS_PLUGIN_SECURE_CONNECTION_ESTABLISHED = 3;
        public const uint AR_STATUS_PLUGIN_CONNECTION_INTERRUPTED = 4;
        public const uint AR_STATUS_PLUGIN_DISABLED = 5;
        public const uint AR_STATUS_PLUGIN_SECURE_CONNECTION_UNESTABLISHED = 6;
        public const uint AR_STATUS_PLUGIN_RUNNING_INITIALIZING = 7;

		public const uint AR_STATUS_PLUGIN_STOPPED = 33;
		public const uint AR_STATUS_PLUGIN_BUSY = 34;
		public const uint AR_STATUS_PLUGIN_ERROR = 35;
		public const uint AR_STATUS_PLUGIN_STATUS_NOT_AVAILABLE = 36;
		public const uint AR_STATUS_PLUGIN_OFFLINE = 37;
		public const uint AR_STATUS_PLUGIN_CONNECTING = 38;
		public const uint AR_STATUS_PLUGIN_PAUSED = 39;
		public const uint AR_STATUS_PLUGIN_REMOTE_FROM_SERVER = 40;
		public const uint AR_STATUS_PLUGIN_ACCESS_DENIED = 41;
		/// <summary>
		/// These error details restart at 0, so they equal AR_STATUS_SUCCESS and
		/// AR_STATUS_SUCCESS_WITH_PARAMETER by value.
		/// </summary>
		public const uint AR_STATUS_PLUGIN_ERROR_UNKNOWN = 0;
		public const uint AR_STATUS_PLUGIN_ERROR_SERVER_UNCONTACTABLE = 1;
		public const uint AR_STATUS_PLUGIN_UPGRADED = 41;
				
        public const uint AR_STATUS_PLUGIN_REPLY_TRY_AGAIN = 48;
		public const uint AR_STATUS_PLUGIN_REPLY_COULD_NOT_RESOLVE = 49;

        public const uint AR_STATUS_PLUGIN_SET_STATE = 64;
		/// <summary>
		/// Holds 2, the same number as AR_STATUS_PLUGIN_RUNNING_SESSIONS_ACTIVE, so the value alone
		/// does not tell the two apart.
		/// </summary>
		public const uint AR_STATUS_PLUGIN_STATE_CRIT_TASK_SUCCESS = 2;
 
	
		// Status codes for VPN

        public const uint AR_STATUS_VPN_STARTED = 112;
        public const uint AR_STATUS_VPN_CONNECTED = 113;
        public const uint AR_STATUS_VPN_DISCONNECTED = 114;
        public const uint AR_STATUS_VPN_ERROR = 115;
        public const uint AR_STATUS_VPN_NOT_CONFIGURED = 116;
        public const uint AR_STATUS_VPN_NO_CREDENTIALS = 117;
        public const uint AR_STATUS_VPN_LAUNCHED = 118;
        public const uint AR_STATUS_VPN_EXITED = 119;
        /// <summary>
        /// Network codes 128 and 129 sit inside the VPN numbering, which runs from 112 to 119,
        /// resumes at 130 and continues at 144.
        /// </summary>
        public const uint AR_STATUS_NETWORK_ALIVE = 128;
		public const uint AR_STATUS_NETWORK_DEAD = 129;
        public const uint AR_STATUS_VPN_ALREADY_CONNECTED = 130;
        public const uint AR_STATUS_VPN_ERROR_INVALID_INPUT = 131;
        public const uint AR_STATUS_VPN_ERROR_NOT_INSTALLED = 132;
        public const uint AR_STATUS_VPN_ERROR_NOT_LAUNCHED = 133;
        public const uint AR_STATUS_VPN_ERROR_PORT_NOT_DETECTED = 134;
        public const uint AR_STATUS_VPN_ERROR_LOGIN_FAILED = 135;
        public const uint AR_STATUS_VPN_ERROR_LOGIN_REPLY_INVALID = 136;
        public const uint AR_STATUS_VPN_ERROR_MEMORY_ERROR = 137;
        /// <summary>
        /// Numbering jumps from 137 to 144, the next multiple of 16, which leaves 138 to 143
        /// unused.
        /// </summary>
        public const uint AR_STATUS_VPN_ERROR_PROXY_AUTH_FAILED = 144;
        public const uint AR_STATUS_VPN_ERROR_CREDENTIALS_INVALID = 145;
        public const uint AR_STATUS_VPN_ERROR_UNKNOWN = 146;
        public const uint AR_STATUS_VPN_CLIENTLESS_SUCCESS = 147;
        public const uint AR_STATUS_VPN_CLIENTLESS_ERROR = 148;

		/// <summary>
		/// At 4096, this value lies well above 148, the highest other code in the class.
		/// </summary>
		public const uint AR_STATUS_PRIVATE_BASE = 4096;
	}
}
