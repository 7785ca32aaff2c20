/*
 * Declares distinct unsigned integer codes as compile-time constants, grouped by name prefix into
 * system-tray icon events and control-panel requests.
 */
namespace nsControlPanel
{
    public class InternalUEM_const
    {
        /// <summary>
        /// These are const fields, so the compiler copies each value into any code that uses it,
        /// and changing a value means rebuilding that code too.
        /// </summary>
        public const uint APPR_SYSTRAY_ICON_LEFT_CLICK = 1;
        public const uint APPR_SYSTRAY_ICON_RIGHT_CLICK = 2;
        public const uint APPR_SYSTRAY_ICON_DOUBLE_CLICK = 3;
        public const uint APPR_SYSTRAY_ICON_ITEM_SELECTED = 4;
        public const uint APPR_SYSTRAY_ICON_EXIT_SELECTED = 5;
        public const uint APPR_SYSTRAY_ICON_MENU_CANCELLED = 6;
        public const uint APPR_SYSTRAY_ICON_UPDATE_SELECTED = 7;
        /// <summary>
        /// The numbering skips 8, so a new code should take an unused value to keep every name
        /// distinct.
        /// </summary>
        public const uint APPR_SYSTRAY_ICON_INSTALL_SELECTED_PENDING_UPDATES = 9;
        public const uint APPR_SYSTRAY_ICON_LOGON_SELECTED = 10;
        public const uint APPR_SYSTRAY_ICON_LOGOFF_SELECTED = 11;
        public const uint APPR_CONTROL_PANEL_CLIENT_MENUS_REQUESTED = 12;
        public const uint APPR_CONTROL_PANEL_DISMISS_ERROR_FROM_LOG = 13;
        public const uint APPR_CONTROL_PANEL_RELOAD_CONFIG = 14;
        public const uint APPR_CONTROL_PANEL_TEST_SERVER_CONNECTION = 15;
        /// <summary>
        /// Numbered in the same sequence as its neighbours despite the different prefix.
        /// </summary>
        public const uint APPR_ACTIVE_APPS_NOTIFY_CLIENTS_LOGOFF = 16;
        public const uint APPR_CONTROL_PANEL_PERIODIC_UPDATES_SETTING_REFRESH = 17;
        public const uint APPR_SYSTRAY_ICON_CANCEL_SELECTED = 18;
        public const uint APPR_SYSTRAY_ICON_MOUSE_ENTER = 19;
        public const uint APPR_SYSTRAY_ICON_MOUSE_LEAVE = 20;
        public const uint APPR_CONTROL_PANEL_IS_USER_ADMIN = 21;
        public const uint APPR_CONTROL_PANEL_REFRESH_PROXY_SETTINGS = 22;
        public const uint APPR_CONTROL_PANEL_START_PLUGIN = 23;
        public const uint APPR_SYSTRAY_UPDATER_RUNNING = 24;
        /// <summary>
        /// The highest value in use is 25.
        /// </summary>
        public const uint APPR_GET_MENU_LOGON_STATE = 25;
    }
}
