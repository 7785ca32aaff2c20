/*
 * Runs a fixed-size settings dialog with three parts: a painted sidebar of menu entries on the
 * left, a main pane on the right that is cleared and rebuilt each time an entry is activated, and
 * a button panel along the bottom. Settings are read through the native Cfg* functions and cached
 * by value name in static dictionaries. The control handlers edit only that cache, and
 * ApplyTabChanges writes it back to the store when Apply or OK is pressed. Each built-in pane
 * builder first saves any proxy text still on screen, then calls CreateMainPane (which runs the
 * outgoing pane's cleanup and clears it), adds its controls, rebuilds the buttons with
 * FormatSettingsPane and marks its entry active. The plug-ins pane adds a polling thread and a
 * file watcher that update it from other threads through Invoke, and further panes come from DLLs
 * in the program folder that expose a class whose name starts with CRCTL. Main lets only one
 * instance run per session and otherwise raises the existing window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

using Obrotro.DeliveryServices.Clients.AuthManager;
using Obrotro.WinFormsControls;
using nsControlPanel;

namespace ControlPanel
{
    /// <summary>
    /// Nearly all state is static, and most handlers are static too. A handler reaches the form by
    /// walking the sender's Parent chain (for example radio button, group panel, main pane, form)
    /// and finds controls by their Name. Renaming a control or changing how it is nested breaks
    /// those lookups silently. c_Form holds the single instance for AdjustForDpi and GetMainPane.
    /// </summary>
    public class ControlPanel : Form
    {
        /// <summary>
        /// Name of the entry that ControlPanel_Shown activates. It must equal an entry's Name,
        /// which is "menu:" plus the pane key, or clickLabel receives null. SetTab overwrites it
        /// before the form is shown, and so do the constructor branches that add no General entry.
        /// </summary>
        private string m_InitialTab = "menu:General.pane";
        private string m_UniqueName = "";
        /// <summary>
        /// While false, PasswordsAvailable and Personalize_clearPasswords_Click initialise
        /// ConnectionManager themselves and uninitialise it afterwards. SetAuthManFlag(true) tells
        /// them it is already initialised and must be left alone.
        /// </summary>
        private static bool c_AuthManInitialised = false;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Static so the static sizing code and CreateMainPane can reach it. It is added to the
        /// form before any MenuEntry, so it sits above them in z-order. The entries carry focus,
        /// mnemonics and bounds, while sidebar_Paint draws their text and sidebar_MouseClick
        /// hit-tests their bounds.
        /// </summary>
        private static DoubleBufferedPanel c_Sidebar;
        /// <summary>
        /// Counts entries created with non-empty text, so that only the first starts as a tab stop;
        /// SetActiveMenu moves the tab stop afterwards.
        /// </summary>
        private int m_nMenuItems;

        #region WindowsImports
        /// <summary>
        /// Used by Main and ConnectionCenterClick to bring forward a window that FindWindow located
        /// by title or class name.
        /// </summary>
        [DllImport("user32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Used only by ConnectionCenterClick, on a window that was already running when starting
        /// the program itself did not succeed.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "PostMessage", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern IntPtr PostMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern IntPtr FindWindow(
            [MarshalAs(UnmanagedType.LPTStr)] string lpClassName,
            [MarshalAs(UnmanagedType.LPTStr)] string pWindowName);
        #endregion

        #region PluginsPaneImports
        /// <summary>
        /// Writes the display text for a plug-in status code and sub-code into the caller's buffer;
        /// GetMessageFromStatus passes a 256-character buffer.
        /// </summary>
        [DllImport("ResourceKeeper.dll", CharSet = CharSet.Unicode)]
        static extern int MessageFromStatusW(int code, int subCode, StringBuilder lpBuffer, int nBufferMax);
        #endregion

        #region ConfigurationImports
        /// <summary>
        /// The Cfg* functions read and write named values in the configuration store. The first
        /// argument selects one of two stores, and callers choose it value by value. String and
        /// enumeration calls take an in/out size, which is why every caller resets the size before
        /// reusing a buffer. The boolean result reports success.
        /// </summary>
        [DllImport("Configuration.dll", CharSet = CharSet.Auto)]
        static extern bool CfgGetString
        (
            bool Local,
            [MarshalAs(UnmanagedType.LPTStr)]string ValueName,
            [MarshalAs(UnmanagedType.LPTStr)]string Default,
            [MarshalAs(UnmanagedType.LPTStr)]StringBuilder Value,
            ref UInt32 cbValue
        );

        /// <summary>
        /// The setters are called only from the Apply routines, which is the one place where cached
        /// edits reach the store.
        /// </summary>
        [DllImport("Configuration.dll", CharSet = CharSet.Auto)]
        static extern bool CfgSetString
        (
            bool Local,
            [MarshalAs(UnmanagedType.LPTStr)]string ValueName,
            [MarshalAs(UnmanagedType.LPTStr)]string Value
        );

        /// <summary>
        /// Writes the name of the container at uIndex under RootContainer. Callers walk the index
        /// up from 0 and stop at the first call that returns false.
        /// </summary>
        [DllImport("Configuration.dll", CharSet = CharSet.Auto)]
        static extern bool CfgEnumContainers
        (
            bool Local,
            [MarshalAs(UnmanagedType.LPTStr)]string RootContainer,
            UInt32 uIndex,
            [MarshalAs(UnmanagedType.LPTStr)] StringBuilder ContainerName,
            ref UInt32 cbContainerName
        );

        /// <summary>
        /// updateMonitorThread uses this function's return value to decide which of the two stores
        /// holds a plug-in's status.
        /// </summary>
        [DllImport("Configuration.dll", CharSet = CharSet.Auto)]
        static extern bool CfgGetUInt
        (
            bool Local,
            [MarshalAs(UnmanagedType.LPTStr)] string ValueName,
            UInt32 uDefault,
            ref UInt32 uValue
        );

        /// <summary>
        /// Callers preset the ref value to the same default they pass in, and most of them ignore
        /// the result.
        /// </summary>
        [DllImport("Configuration.dll", CharSet = CharSet.Auto)]
        static extern bool CfgGetBoolean
        (
            bool Local,
            [MarshalAs(UnmanagedType.LPTStr)]string ValueName,
            bool bDefault,
            ref bool bValue
        );

        [DllImport("Configuration.dll", CharSet = CharSet.Auto)]
        static extern bool CfgSetBoolean
        (
            bool Local,
            [MarshalAs(UnmanagedType.LPTStr)]string ValueName,
            bool bValue
        );

        [DllImport("Configuration.dll", CharSet = CharSet.Auto)]
        static extern bool CfgSetUInt
        (
            bool Local,
            [MarshalAs(UnmanagedType.LPTStr)] string ValueName,
            UInt32 uValue
        );
        #endregion

        #region PluginImports
        /// <summary>
        /// Entry points in the plug-in library. Every call in this class passes IntPtr.Zero as the
        /// context. ReceiverRegister in the constructor is paired with ReceiverUnregister in
        /// ControlPanel_FormClosed.
        /// </summary>
        [DllImport("ControlPanelPlugin.dll", CharSet = CharSet.Auto)]
        static extern void ReceiverRegister(IntPtr pContext);

        [DllImport("ControlPanelPlugin.dll", CharSet = CharSet.Auto)]
        static extern void ReceiverUnregister(IntPtr pContext);

        [DllImport("ControlPanelPlugin.dll", CharSet = CharSet.Auto)]
        static extern void RequestCheckForUpdates(IntPtr pContext);

        /// <summary>
        /// Called from ApplyUserTabChanges, so the icon setting takes effect as soon as it is
        /// applied, not only after restart.
        /// </summary>
        [DllImport("ControlPanelPlugin.dll", CharSet = CharSet.Auto)]
        static extern void SetIconVisibility(bool show);

        /// <summary>
        /// StartPlugin, IconItemSelected and ClientMenusRequested take their text as a
        /// StringBuilder. Callers pass either a braced GUID cut from a store key or a menu item's
        /// Name.
        /// </summary>
        [DllImport("ControlPanelPlugin.dll", CharSet = CharSet.Auto)]
        static extern void StartPlugin([MarshalAs(UnmanagedType.LPTStr)]StringBuilder guid);

        [DllImport("ControlPanelPlugin.dll", CharSet = CharSet.Auto)]
        static extern void IconItemSelected([MarshalAs(UnmanagedType.LPTStr)] StringBuilder message);

        [DllImport("ControlPanelPlugin.dll", CharSet = CharSet.Auto)]
        static extern void ClientMenusRequested([MarshalAs(UnmanagedType.LPTStr)] StringBuilder guidClient);

        /// <summary>
        /// Queried many times for each pane. Its answer decides which sections are built, which
        /// store the proxy values come from, and whether the Help entry exists.
        /// </summary>
        [DllImport("ControlPanelPlugin.dll", CharSet = CharSet.Auto)]
        static extern bool IsReceiverInside();

        /// <summary>
        /// Called once, in the constructor, right after ReceiverRegister.
        /// </summary>
        [DllImport("ControlPanelPlugin.dll", CharSet = CharSet.Auto)]
        static extern void RegisterReceiverExit(IntPtr handler);
        #endregion

        #region ConnectionCenterImports
        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// The SDK DLL is located by name at the first call, so ConnectionCenterEnabled first
        /// appends the DLL's folder to PATH. Each use of the SDK is bracketed by CCMInitialize and
        /// CCMUninitialize.
        /// </summary>
        [DllImport("ccmsdk.dll", CharSet = CharSet.Auto)]
        static extern Int64 CCMInitialize([MarshalAs(UnmanagedType.LPTStr)] string Name);

        [DllImport("ccmsdk.dll", CharSet = CharSet.Auto)]
        static extern Int64 CCMGetActiveSessionCount(ref Int64 pCount);

        [DllImport("ccmsdk.dll", CharSet = CharSet.Auto)]
        static extern Int64 CCMUninitialize();
        #endregion

        /// <summary>
        /// Layout values in 96-DPI pixels. The constructor passes SIDEBAR_WIDTH, SIDEBAR_TAB_HEIGHT
        /// and BUTTON_PANEL_HEIGHT through AdjustForDpi. Everywhere else these values and
        /// MAIN_PANE_X/Y are used as plain pixel counts, and MAIN_PANE_X also serves as the gap on
        /// each side of a HorizontalDivider.
        /// </summary>
        private const int MAIN_PANE_X = 15;
        private const int MAIN_PANE_Y = 16;
        private const int BUTTON_PANEL_HEIGHT = 43;
        private const int SIDEBAR_WIDTH = 200;
        private const int SIDEBAR_TAB_HEIGHT = 40;

        /// <summary>
        /// Handled by the form's WndProc, which recolours the form and rebuilds the active pane.
        /// </summary>
        private const int WM_THEMECHANGED = 0x031A;
        /// <summary>
        /// Watched by DoubleBufferedDataGridView.WndProc to turn the Apps key into a context menu.
        /// </summary>
        private const int WM_KEYUP = 0x0101;

        #region Custom data types
        /// <summary>
        /// Called with the form as argument to decide whether an entry or pane element is enabled.
        /// Callbacks on main entries run again on every sidebar repaint.
        /// </summary>
        public delegate bool EnableElementCallback(object sender);
        /// <summary>
        /// Registered on the main pane with SetCleanupFn. CreateMainPane runs it before the pane is
        /// reused, and DoubleBufferedPanel.Dispose runs it when the pane is destroyed.
        /// </summary>
        public delegate void CleanupPane();

        /// <summary>
        /// Bit flags stored in the registry as a decimal string. The two reconnect check boxes map
        /// onto these bits: one to OnWindowsLogin alone, the other to OnLaunch together with
        /// OnRefresh. OnReceiverOpen is carried through unchanged.
        /// </summary>
        [Flags]
        public enum WhenToReconnectEnum
        {
            None = 0,
            OnLaunch = 1,
            OnRefresh = 2,
            OnReceiverOpen = 4,
            OnWindowsLogin = 8,
            /// <summary>
            /// Value 3, used when no mode is found in the registry.
            /// </summary>
            Default = OnLaunch | OnRefresh
        }

        /// <summary>
        /// Describes one clickable element of a pane built by CreatePaneFromElements: icon, title,
        /// subtitle link, click handler, enable callback and an optional timer callback. Because it
        /// is a struct, CreatePaneFromElements updates it through array indexing, so the new labels
        /// and timer are stored in the array itself rather than in a copy.
        /// </summary>
        public struct paneElement
        {
            public Bitmap Icon;
            public FontProvider.AntiAliasLabel labelTitle, labelSubTitle;
            public MouseEventHandler onClick;
            public Control TitleBits;
            public EnableElementCallback Enable;
            public string Tag;
            public System.Threading.Timer UpdateTimer;
            public TimerCallback TimerProc;
            /// <summary>
            /// Only the title and subtitle text survive from the labels created here, because
            /// CreatePaneFromElements replaces both labels every time it runs.
            /// </summary>
            public paneElement(Bitmap icon, string title, string subtitle, ControlPanel.EnableElementCallback ee, MouseEventHandler e)
            {
                Icon = icon;
                labelTitle = new FontProvider.AntiAliasLabel();
                labelSubTitle = new FontProvider.AntiAliasLabel();
                labelTitle.Text = title;
                labelSubTitle.Text = subtitle;
                onClick = e;
                TitleBits = null;
                UpdateTimer = null;
                // Without a callback the element is disabled, because defaultDisableElement
                // returns false.
                if (ee != null)
                {
                    Enable = ee;
                }
                else
                {
                    Enable = new EnableElementCallback(defaultDisableElement);
                }
                TimerProc = null;
                Tag = "";
            }
        }
        #endregion

        /// <summary>
        /// Known &amp; Supported Supported Locales
        /// </summary>
        static string[] szSupportedLocales = new string[] { "de", "ko", "ja", "fr", "ru", "es", "zh" };
        /// <summary>
        /// Two-letter language codes for which globalizeUrl rewrites "/en/" in a help URL. The
        /// lower-cased current culture name is looked up in this list.
        /// </summary>
        static List<string> CRLocale = new List<string>(szSupportedLocales);

        #region Fonts & Colours
        // Define other fonts, colours & textures
        public static Color PluginHighlightHigh
        {
            // Every colour and font property in this region returns a system colour or the default
            // font when high contrast is on, and a fixed value otherwise. They are evaluated on
            // each use, so controls built after a theme change get the new values.
            get
            {
                if (Accessibility.IsHighContrastModeOn)
                {
                    return SystemColors.MenuHighlight;
                }
                else
                {
                    return Color.FromArgb(213, 239, 252);
                }
            }
        }

        public static Color PluginHighlightLow
        {
            get
            {
                if (Accessibility.IsHighContrastModeOn)
                {
                    return SystemColors.Highlight;
                }
                else
                {
                    return Color.FromArgb(241, 248, 253);
                }
            }
        }

        public static Font SideBarText
        {
            get
            {
                if (Accessibility.IsHighContrastModeOn)
                {
                    return DefaultFont;
                }
                else
                {
                    return FontProvider.GetTextFont(9);
                }
            }
        }

        public static Color LinkCol
        {
            get
            {
                if (Accessibility.IsHighContrastModeOn)
                {
                    return SystemColors.HotTrack;
                }
                else
                {
                    return Color.FromArgb(0, 140, 191);
                }
            }
        }

        /// <summary>
        /// Shared text font for every Formatted* control and for the grids. WndProc replaces it on
        /// a theme change before the pane is rebuilt; controls that already exist keep the old
        /// instance.
        /// </summary>
        private static Font c_GenericTextFont = FontProvider.GetTextFont(8.25f);
        public static Color GenericTextHighlight
        {
            get
            {
                if (Accessibility.IsHighContrastModeOn)
                {
                    return SystemColors.HighlightText;
                }
                else
                {
                    return Color.FromArgb(0, 0, 0);
                }
            }
        }
        public static Color GenericTextCol
        {
            get
            {
                if (Accessibility.IsHighContrastModeOn)
                {
                    return SystemColors.WindowText;
                }
                else
                {
                    return Color.FromArgb(0, 0, 0);
                }
            }
        }
        /// <summary>
        /// Title counterpart of c_GenericTextFont, replaced by WndProc at the same time.
        /// </summary>
        private static Font c_GenericTitleFont = FontProvider.GetTitleFont(12.25f);
        public static Color GenericTitleCol
        {
            get
            {
                if (Accessibility.IsHighContrastModeOn)
                {
                    return SystemColors.WindowText;
                }
                else
                {
                    return Color.FromArgb(11, 74, 138);
                }
            }
        }

        public static Color PanelBackCol
        {
            get
            {
                if (Accessibility.IsHighContrastModeOn)
                {
                    return SystemColors.Window;
                }
                else
                {
                    return Color.FromArgb(255, 255, 255);
                }
            }
        }

        /// <summary>
        /// A disabled entry is light grey in every mode. Under high contrast the active entry uses
        /// the highlight-text colour so it shows against the highlight fill painted behind it.
        /// </summary>
        public static Color SideBarTextCol(bool enabled, bool highlighted)
        {
            if (!enabled)
            {
                return Color.LightGray;
            }
            else
            {
                if (Accessibility.IsHighContrastModeOn)
                {
                    if (highlighted)
                    {
                        return SystemColors.HighlightText;
                    }
                    else
                    {
                        return SystemColors.WindowText;
                    }
                }
                else
                {
                    return FontProvider.TextCol;
                }
            }
        }
        /// <summary>
        /// Colour of the one-pixel borders drawn around the sidebar and the button panel.
        /// </summary>
        private static Color c_BorderColour = Color.FromArgb(165, 171, 177);
        
        #endregion

        /// <summary>
        /// Every MenuEntry in creation order, main entries and sub-entries alike. sidebar_Paint
        /// lays out rows in this order, and the hit-testing and SetActiveMenu loops cast each
        /// element to MenuEntry.
        /// </summary>
        private List<Control> mainMenuItems = new List<Control>();
        /// <summary>
        /// Status polling thread of the plug-ins pane; CleanupPluginsPane aborts it and clears the
        /// slot.
        /// </summary>
        private static Thread c_UpdateMonitor = null;
        /// <summary>
        /// Watches ErrorLog.xml while the plug-ins pane is shown; CleanupPluginsPane disposes it.
        /// </summary>
        private static FileSystemWatcher c_FileWatcher = null;
        /// <summary>
        /// The form instance. The constructor sets it first, because AdjustForDpi draws on it and
        /// GetMainPane finds the pane through it.
        /// </summary>
        private static Form c_Form = null;

        /// <summary>
        /// True while the network pane's proxy text boxes exist and their contents have not yet
        /// been read. SaveTabDataLocally and ApplyNetworkTabChanges read the boxes only while it is
        /// set; otherwise they use cached values.
        /// </summary>
        private static bool c_NetworkTabData = false;
        // Pane DLLs are taken from the program's own folder.
        private static readonly string PaneFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        /// <summary>
        /// Pending-change flag. FormatSettingsPane enables Apply from it, so edits survive moving
        /// between panes. Builders capture it on entry and restore it after filling their controls,
        /// because handlers that fire while controls are being filled can set it.
        /// </summary>
        private static bool c_TabChanged = false;

        /// <summary>
        /// Value caches keyed by name only. The first Get for a name reads the store and caches the
        /// result, and later Gets return the cached value whatever store flag they pass. SetLocal*
        /// changes only the cache; nothing reaches the store until an Apply routine calls a Cfg
        /// setter.
        /// </summary>
        private static Dictionary<string, bool> c_BoolDictionary = new Dictionary<string, bool>();
        private static Dictionary<string, string> c_StringDictionary = new Dictionary<string, string>();
        private static Dictionary<string, uint> c_UintDictionary = new Dictionary<string, uint>();

        /// <summary>
        /// Distinct gateway names gathered from all stores. InitSRGatewaysList fills it once, in
        /// the constructor; SRHasGateways and the network pane read it.
        /// </summary>
        static List<string> _srGatewaysNames;
        /// <summary>
        /// Gateway chosen in the combo box when no AG client is present; ApplyNetworkTabChanges
        /// writes it back to the store.
        /// </summary>
        static string _selectedSRGatewayName;

        /// <summary>
        /// Set when Alt is pressed and never cleared, after which sidebar_Paint always shows
        /// mnemonic underlines.
        /// </summary>
        private static bool c_ShowKeyboardCues = false;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides applying the designer resources, it hooks Shown, which is where the first pane
        /// gets built. The constructor adds everything else in code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlPanel));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ForeColor = SystemColors.MenuText;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "ControlPanel";
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.Shown += new EventHandler(this.ControlPanel_Shown);
            this.ResumeLayout(false);
        }

        #region PublicMethods
        /// <summary>
        /// Lets the host say that ConnectionManager is already initialised, so the password code
        /// neither initialises nor uninitialises it.
        /// </summary>
        public static void SetAuthManFlag(bool state)
        {
            c_AuthManInitialised = state;
        }

        public string GetUniqueName() { return m_UniqueName; }

        /// <summary>
        /// Enable callback passed for every built-in entry and pane element.
        /// </summary>
        public static bool defaultEnableElement(object sender)
        {
            return true;
        }

        /// <summary>
        /// Used by paneElement when no enable callback is given.
        /// </summary>
        public static bool defaultDisableElement(object sender)
        {
            return false;
        }
        #endregion

        #region UtilityMethods
        /// <summary>
        /// Click handler for the CheckForUpdates link. A control with that name asks the plug-in
        /// library for an update check. Any other control runs the EventHandler stored in its Tag,
        /// and nothing happens if its Tag holds none.
        /// </summary>
        private static void control_Clicked(object sender, EventArgs e)
        {
            Control c = sender as Control;
            EventHandler eh = null;

            if ("CheckForUpdates" == c.Name)
            {
                RequestCheckForUpdates(IntPtr.Zero);
            }
            else
            {
                eh = (c.Tag as EventHandler);
            }
            if (eh != null)
            {
                eh(sender, e);
            }
        }

        /// <summary>
        /// Draws a 2-pixel sunken line, made from a Label, from x to the container's right edge at
        /// height y.
        /// </summary>
        private static void HorizontalDivider(Control c, int x, int y)
        {
            Label divider = new Label();
            divider.AutoSize = false;
            divider.Size = new Size(c.Width - x, 2);
            divider.Location = new Point(x, y);
            divider.BorderStyle = BorderStyle.Fixed3D;
            c.Controls.Add(divider);
        }

        // gets the location below the control passed in without the divider
        private static int HorizontalDivider(Control c, int x, Control controlImmediatelyAbove)
        {
            // Places the line MAIN_PANE_X (15) pixels below the given control and returns a y 15
            // pixels further down. Example: a control at Y 40 that is 30 high gives a line at 85
            // and returns 100 for the next section.
            int y = controlImmediatelyAbove.Location.Y + controlImmediatelyAbove.Height + MAIN_PANE_X;
            HorizontalDivider(c, x, y);
            return y + MAIN_PANE_X;
        }

        // adjust our sizes to the current DPI value
        private static int AdjustForDpi(int pixelVal)
        {
            // Scales a 96-DPI pixel count to the form's horizontal DPI and truncates the result:
            // 200 becomes 300 at 144 DPI, and 13 becomes 16 at 120 DPI. It needs c_Form to be set,
            // and it creates and disposes a Graphics on every call.
            int adjusted = pixelVal;
            Graphics g = c_Form.CreateGraphics();
            adjusted = (int)((pixelVal / 96.0f) * g.DpiX);
            g.Dispose();
            return adjusted;
        }

        /// <summary>
        /// Rebuilds the bottom button panel for the current pane. Buttons are placed right to left
        /// from an inset at the bottom-right corner: Apply first, then Cancel, then OK, with 2
        /// DPI-scaled pixels between them. A null handler leaves out its button. Tab order runs OK,
        /// Cancel, Apply, and when the panel's parent is the form, OK and Cancel become its Enter
        /// and Escape buttons.
        /// </summary>
        private static void FormatSettingsPane(Panel pane, EventHandler applyClick, EventHandler cancelClick, EventHandler okClick)
        {
            pane.Controls.Clear();
            int x;
            int y;
            int spacing = 2;

            // Inset 13 by 10 pixels at 96 DPI from the panel's bottom-right corner; each button's
            // bottom edge sits on y.
            x = pane.Width - AdjustForDpi(13);
            y = pane.Height - AdjustForDpi(10);

            Button applyBtn = null, cancelBtn = null, okBtn = null;

            if (null != applyClick)
            {
                applyBtn = new Button();
                // Kept hidden while it is sized and positioned, then shown.
                applyBtn.Visible = false;
                pane.Controls.Add(applyBtn);
                applyBtn.AutoSize = true;
                applyBtn.Name = "btApply";
                applyBtn.Text = global::ControlPanel.Properties.Resources.btn_apply;
                applyBtn.Font = c_GenericTextFont;
                // Starts enabled only if changes are pending, so Apply stays lit when the user
                // leaves a pane and comes back.
                applyBtn.Enabled = c_TabChanged;
                // Gen_ok_Click reads this Tag after clicking Apply, and ApplyNetworkTabChanges
                // sets it to "error" to keep the dialog open.
                applyBtn.Tag = "ok";
                applyBtn.UseVisualStyleBackColor = true;
                applyBtn.UseCompatibleTextRendering = false;
                applyBtn.Click += new EventHandler(applyClick);
                // AutoSize has already sized the button from its text, so x moves left by the
                // button's actual width.
                x -= applyBtn.Width;
                applyBtn.Location = new Point(x, y - applyBtn.Height);
                applyBtn.Visible = true;
                x -= AdjustForDpi(spacing);
            }
            if (null != cancelClick)
            {
                cancelBtn = new Button();
                pane.Controls.Add(cancelBtn);
                cancelBtn.AutoSize = true;
                cancelBtn.Name = "btCancel";
                cancelBtn.Text = global::ControlPanel.Properties.Resources.btn_cancel;
                cancelBtn.Font = c_GenericTextFont;
                cancelBtn.UseVisualStyleBackColor = true;
                cancelBtn.UseCompatibleTextRendering = false;
                cancelBtn.Click += new EventHandler(cancelClick);
                x -= cancelBtn.Width;
                cancelBtn.Location = new Point(x, y - cancelBtn.Height);
                x -= AdjustForDpi(spacing);
            }
            if (null != okClick)
            {
                okBtn = new Button();
                pane.Controls.Add(okBtn);
                okBtn.AutoSize = true;
                okBtn.Name = "btOk";
                okBtn.Text = global::ControlPanel.Properties.Resources.btn_ok;
                okBtn.Font = c_GenericTextFont;
                okBtn.UseVisualStyleBackColor = true;
                okBtn.UseCompatibleTextRendering = false;
                okBtn.Click += new EventHandler(okClick);
                x -= okBtn.Width;
                okBtn.Location = new Point(x, y - okBtn.Height);
            }

            // Tab indexes are assigned after placement, so the tab order differs from the
            // right-to-left layout order.
            int tabIndex = 0;
            Form form = pane.Parent as Form;

            if (null != okBtn)
            {
                okBtn.TabIndex = tabIndex++;
                if (null != form)
                {
                    form.AcceptButton = okBtn;
                }
            }
            if (null != cancelBtn)
            {
                cancelBtn.TabIndex = tabIndex++;
                if (null != form)
                {
                    form.CancelButton = cancelBtn;
                }
            }
            if (null != applyBtn)
            {
                applyBtn.TabIndex = tabIndex;
            }
        }

        /// <summary>
        /// Marks a placeholder such as "not set up" as unavailable, using italic grey text and
        /// disabling it.
        /// </summary>
        private static void DisableControl(Control l)
        {
            l.Font = new Font(l.Font, System.Drawing.FontStyle.Italic);
            l.ForeColor = Color.Gray;
            l.Enabled = false;
        }

        private static void nullClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Exactly one button of the pair ends up checked: first for true, second for false.
        /// Setting Checked fires both buttons' CheckedChanged handlers.
        /// </summary>
        public static void SetRadioTuple(bool value, RadioButton first, RadioButton second)
        {
            if (value)
            {
                first.Checked = true;
                second.Checked = false;
            }
            else
            {
                first.Checked = false;
                second.Checked = true;
            }
        }

        /// <summary>
        /// Adds the icon 4 pixels below y and returns the point 4 pixels right of the icon, level
        /// with its bottom. For example, a 32-pixel icon at (0, 0) returns (36, 36).
        /// </summary>
        private static Point AddIcon(Panel pane, Bitmap icon, int x, int y)
        {
            Point nextPos = new Point();
            PictureBox iconPBx = new PictureBox();
            iconPBx.Image = icon;
            iconPBx.Location = new Point(x, y + 4);
            iconPBx.SizeMode = PictureBoxSizeMode.AutoSize;

            nextPos.X = iconPBx.Location.X + iconPBx.Width + 4;
            nextPos.Y = iconPBx.Location.Y + iconPBx.Height;

            pane.Controls.Add(iconPBx);
            return nextPos;
        }
        #endregion

        #region Configuration Library calls
        /// <summary>
        /// Changes only the cache; ApplyTabChanges persists the value later.
        /// </summary>
        private static void SetLocalBoolValue(string name, bool value)
        {
            c_BoolDictionary[name] = value;
        }

        /// <summary>
        /// Returns the cached value if there is one. Otherwise it reads the store once and caches
        /// the result, so the local flag matters only on the first read of each name.
        /// </summary>
        private static bool GetBoolValue(bool local, string name, bool defaultValue)
        {
            bool result;

            if (c_BoolDictionary.ContainsKey(name))
            {
                c_BoolDictionary.TryGetValue(name, out result);
                return result;
            }

            result = defaultValue;
            // result is preset to the default and passed by ref, and the return value is ignored,
            // so the cache holds whatever the call leaves in result.
            CfgGetBoolean(local, name, defaultValue, ref result);
            c_BoolDictionary[name] = result;
            return result;
        }

        private static void SetLocalUintValue(string name, uint value)
        {
            c_UintDictionary[name] = value;
        }

        /// <summary>
        /// Same caching scheme as GetBoolValue, for unsigned values.
        /// </summary>
        private static uint GetUintValue(bool local, string name, uint defaultValue)
        {
            uint result;

            if (c_UintDictionary.ContainsKey(name))
            {
                c_UintDictionary.TryGetValue(name, out result);
                return result;
            }


            result = defaultValue;
            CfgGetUInt(local, name, defaultValue, ref result);
            c_UintDictionary[name] = result;
            return result;
        }

        private static void SetLocalStringValue(string name, string value)
        {
            c_StringDictionary[name] = value;
        }

        /// <summary>
        /// Same caching scheme, for strings. The value is read into a 4096-character buffer, and
        /// defaultValue is handed to the native call.
        /// </summary>
        private static string GetStringValue(bool local, string name, string defaultValue)
        {
            string result;

            if (c_StringDictionary.ContainsKey(name))
            {
                c_StringDictionary.TryGetValue(name, out result);
                return result;
            }
            UInt32 size = 4096;
            StringBuilder sb = new StringBuilder((int)size);
            CfgGetString(local, name, defaultValue, sb, ref size);
            result = sb.ToString();
            c_StringDictionary[name] = result;
            return result;
        }


        private static void SaveTabDataLocally(object sender)
        {
            // To protect against loss of user configuration data
            // For cases where the save button isn't part of the pane
            // Save whatever values the controls are currently presenting if the network config is changing (ie: also save the UI values)
            Control c = sender as Control;
            // The sender is the MenuEntry being activated, whose parent is the form. For any other
            // sender mainForm is null and nothing happens.
            ControlPanel mainForm = c.Parent as ControlPanel;
            if (mainForm != null && c_NetworkTabData)
            {
                try
                {
                    bool isLocal = IsReceiverInside();
                    // Uses the cached override flag, which the proxy check boxes keep up to date.
                    bool useProxy = GetBoolValue(isLocal, "Inventory\\ProxyOverrideDefault", false);
                    if (useProxy)
                    {
                        string proxy = mainForm.Controls["mainPane"].Controls["proxyGroupBox"].Controls["tbProxy"].Text;
                        bool validProxy = true;
                        if (String.IsNullOrEmpty(proxy))
                        {
                            validProxy = false;
                        }
                        else
                        {
                            IPAddress address;
                            if (!IPAddress.TryParse(proxy, out address))
                            {
                                string lowerCaseProxy = proxy.ToLower();
                                if (!lowerCaseProxy.StartsWith("http:") && !lowerCaseProxy.StartsWith("https:"))
                                {
                                    proxy = "http://" + proxy; // try http
                                }
                                try
                                {
                                    UriBuilder uriBuilder = new UriBuilder(proxy);
                                }
                                catch (UriFormatException)
                                {
                                    validProxy = false;
                                }
                            }
                        }
                        if (validProxy)
                        {
                            SetLocalStringValue("Inventory\\ProxyAddress", proxy);
                        }
                        UInt16 port = 0;
                        UInt16.TryParse(mainForm.Controls["mainPane"].Controls["proxyGroupBox"].Controls["tbProxyPort"].Text, out port);
                        SetLocalUintValue("Inventory\\ProxyPort", (UInt32)(port));
                    }
                    // Cleared after copying because the text boxes are about to disappear; Apply
                    // then writes the cached values instead of reading the screen.
                    c_NetworkTabData = false;
                }
                catch // Just in case
                {
                    // A missing control or any other failure skips the copy but still clears the
                    // flag.
                    c_NetworkTabData = false;
                }
            }
        }
        #endregion

        #region AccessGatewayTab
        /// <summary>
        /// True only when VPNInstalled is set and either VPNIsFB is set or a VPN address is known.
        /// Each call makes two native reads. The address comes through the cache, so an address
        /// chosen in the combo box counts here before it is applied.
        /// </summary>
        public static bool AGClientPresent()
        {
            bool agViaSF = false;
            bool agViaFB = false;
            CfgGetBoolean(true, "VPNInstalled", false, ref agViaSF);
            CfgGetBoolean(true, "VPNIsFB", false, ref agViaFB);
            if (agViaSF)
                agViaSF = agViaFB || (false == String.IsNullOrEmpty(GetStringValue(false, "Inventory\\VPNAddress", "")));
            return agViaSF;
        }
        #endregion

        #region Storefront gateway list handling

        /// <summary>
        /// Collects every non-empty gateway container name under each store's Gateways container,
        /// skipping names already seen, so the same gateway in two stores yields one entry. It also
        /// resets the selected name, and it runs once, in the constructor, before any SRHasGateways
        /// call.
        /// </summary>
        static private void InitSRGatewaysList()
        {
            _srGatewaysNames = new List<string>();
            _selectedSRGatewayName = "";

            // Get list of configured stores
            StringBuilder sbStore = new StringBuilder(256);
            UInt32 cbName = 256;
            // The enumeration stops at the first index for which the call fails.
            for (uint i = 0; CfgEnumContainers(true, @"SR\Store", i, sbStore, ref cbName); ++i)
            {
                // Get configured gateways for each store
                StringBuilder sbGw = new StringBuilder(256);
                UInt32 cbGw = 256;
                // sbStore holds the current store name, and the concatenation uses its text.
                String gwParentName = @"SR\Store\" + sbStore + @"\Gateways";
                for (uint j = 0; CfgEnumContainers(true, gwParentName, j, sbGw, ref cbGw); ++j)
                {
                    if ((0 != sbGw.Length) && !_srGatewaysNames.Contains(sbGw.ToString()))
                    {
                        _srGatewaysNames.Add(sbGw.ToString());
                    }
                    // The enumeration updates the size, so it is reset before the next index.
                    cbGw = 256;
                }
                cbName = 256;
            }
        }

        /// <summary>
        /// Requires InitSRGatewaysList to have run, because the list is null until then.
        /// </summary>
        static private bool SRHasGateways()
        {
            return _srGatewaysNames.Count > 0;
        }
        #endregion

        #region UpdatesTab
        /// <summary>
        /// Update preferences are available unless RunningWithoutBroadcaster is set in the first
        /// store.
        /// </summary>
        static public bool UpdatesPrefEnabled()
        {
            bool brws = false;
            CfgGetBoolean(true, "RunningWithoutBroadcaster", false, ref brws);
            return !brws;
        }

        /// <summary>
        /// Defaults to true and is read uncached on every call.
        /// </summary>
        static public bool IsEnabledUpdatesUI()
        {
            bool uiEnabled = true;
            CfgGetBoolean(false, "Inventory\\EnabledUpdatesUI", true, ref uiEnabled);
            return uiEnabled;
        }

        /// <summary>
        /// Ties the two update radio buttons to the check box and lights Apply. The check box must
        /// sit directly in mainPane with groupBox2 beside it. This handler does not set
        /// c_TabChanged.
        /// </summary>
        static private void cbUpdatesEnabled_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            ControlPanel mainForm = cb.Parent.Parent as ControlPanel;

            mainForm.Controls["mainPane"].Controls["groupBox2"].Controls["rbAutoInstall"].Enabled = cb.Checked;
            mainForm.Controls["mainPane"].Controls["groupBox2"].Controls["rbAskPermission"].Enabled = cb.Checked;

            if (mainForm.Controls["buttonPanel"].Controls.ContainsKey("btApply"))
            {
                mainForm.Controls["buttonPanel"].Controls["btApply"].Enabled = true;
            }
        }
        #endregion

        #region GeneralTab
        /// <summary>
        /// Attached to CheckedChanged, so it runs for the button being cleared as well as the one
        /// being checked. That is why it reads the whole group instead of the sender's own state.
        /// The sender sits in a group panel inside mainPane inside the form.
        /// </summary>
        static private void Gen_radioButton_Click(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            ControlPanel mainForm = rb.Parent.Parent.Parent as ControlPanel;

            if (rb.Name.Equals("rbAutoConnect") || rb.Name.Equals("rbRequestConnect"))
            {
                // Caches true when rbAutoConnect is checked and false when rbRequestConnect is.
                SetLocalBoolValue("AutoSecureConnection", (mainForm.Controls["mainPane"].Controls["groupBox1"].Controls["rbAutoConnect"] as RadioButton).Checked);
            }

            if (!IsReceiverInside())
            {
                // The updates group exists only when IsReceiverInside is false, matching the
                // builder.
                if (rb.Name.Equals("rbAutoInstall") || rb.Name.Equals("rbNoUpdates") || rb.Name.Equals("rbAskPermission"))
                {
                    // Checking rbNoUpdates caches AutoUpdatesEnabled as false and leaves
                    // AutoUpdate unchanged. Either other button enables updates, with AutoUpdate
                    // true only for rbAutoInstall.
                    if (!(mainForm.Controls["mainPane"].Controls["groupBox2"].Controls["rbNoUpdates"] as RadioButton).Checked)
                    {
                        SetLocalBoolValue("AutoUpdatesEnabled", true);
                        SetLocalBoolValue("AutoUpdate", (mainForm.Controls["mainPane"].Controls["groupBox2"].Controls["rbAutoInstall"] as RadioButton).Checked);
                    }
                    else
                    {
                        SetLocalBoolValue("AutoUpdatesEnabled", false);
                    }
                }
            }

            // c_TabChanged is set only when an Apply button exists to show it.
            if (mainForm.Controls["buttonPanel"].Controls.ContainsKey("btApply"))
            {
                mainForm.Controls["buttonPanel"].Controls["btApply"].Enabled = true;
                c_TabChanged = true;
            }
        }

        /// <summary>
        /// If Apply is lit, clicking it runs ApplyTabChanges. A Tag of "error" afterwards, set by
        /// ApplyNetworkTabChanges for a bad proxy address, keeps the dialog open. Otherwise any
        /// changes still pending are applied with the OK button as sender, and the form closes.
        /// </summary>
        static private void Gen_ok_Click(object sender, EventArgs e)
        {
            bool applyOk = true;
            Button okBtn = sender as Button;
            ControlPanel mainForm = okBtn.Parent.Parent as ControlPanel;
            if (mainForm.Controls["buttonPanel"].Controls.ContainsKey("btApply"))
            {
                Button applyBtn = mainForm.Controls["buttonPanel"].Controls["btApply"] as Button;
                if (applyBtn.Enabled)
                {
                    applyBtn.PerformClick();
                    applyOk = !applyBtn.Tag.ToString().Equals("error");
                }
            }

            if (applyOk)
            {
                if (c_TabChanged)
                {
                    ApplyTabChanges(sender, e);
                }
                mainForm.Close();
            }
        }

        /// <summary>
        /// Closes without writing anything, so values held only in the cache never reach the store.
        /// </summary>
        static private void Gen_cancel_Click(object sender, EventArgs e)
        {
            Button cancelBtn = sender as Button;
            ControlPanel mainForm = cancelBtn.Parent.Parent as ControlPanel;
            mainForm.Close();
        }

        /// <summary>
        /// Writes the cached or freshly read values back to the store. The defaults match the ones
        /// the General pane shows.
        /// </summary>
        private static void ApplyGeneralTabChanges()
        {
            bool setting = GetBoolValue(true, "AutoSecureConnection", true);
            CfgSetBoolean(true, "AutoSecureConnection", setting);

            if (!IsReceiverInside())
            {
                setting = GetBoolValue(true, "AutoUpdatesEnabled", true);
                CfgSetBoolean(true, "AutoUpdatesEnabled", setting);
                setting = GetBoolValue(true, "AutoUpdate", false);
                CfgSetBoolean(true, "AutoUpdate", setting);
            }
        }

        /// <summary>
        /// Applies all three groups whatever pane is showing, because edits from every pane live in
        /// the shared cache. When proxy text was still on screen, ApplyNetworkTabChanges itself
        /// decides whether Apply stays lit, so the final reset is skipped.
        /// </summary>
        private static void ApplyTabChanges(object sender, EventArgs e)
        {
            // The sender may be Apply or OK; whichever it is gets disabled.
            Button applyBtn = sender as Button;
            ApplyGeneralTabChanges();
            ApplyNetworkTabChanges(sender);
            ApplyUserTabChanges();
            if (!c_NetworkTabData)
            {
                applyBtn.Enabled = false;
                c_TabChanged = false;
            }
        }

        /// <summary>
        /// Opens the General help address from resources on a new thread, through HelpLinkThread.
        /// </summary>
        static private void Gen_help_click(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Thread thread = new Thread(new ParameterizedThreadStart(HelpLinkThread));
            thread.Start(global::ControlPanel.Properties.Resources.gen_help_link);
        }

        /// <summary>
        /// Builds the General pane. It contains a connection group with two radio buttons, an
        /// updates group with three when IsReceiverInside is false, dividers between the sections,
        /// and a help link at the end.
        /// </summary>
        static private void GenPreferencesClick(object sender, MouseEventArgs e)
        {
            // Filling the radio buttons below fires Gen_radioButton_Click, which can set
            // c_TabChanged; the value captured here is restored before the buttons are rebuilt.
            bool entryTabChanged = c_TabChanged;

            // Must run before CreateMainPane, which clears the controls it reads.
            SaveTabDataLocally(sender);
            Control c = sender as Control;
            ControlPanel mainForm = c.Parent as ControlPanel;
            DoubleBufferedPanel mainPane = mainForm.CreateMainPane();

            Point nextPos = new Point(0, 0);

            // Connection preferences
            mainPane.Controls.Add(new FormattedTitle("prefchange", global::ControlPanel.Properties.Resources.con_prefchange, nextPos.X, 0));

            Panel connectGroupBox = new Panel();
            connectGroupBox.AccessibleRole = AccessibleRole.Pane;
            connectGroupBox.AccessibleName = global::ControlPanel.Properties.Resources.con_prefchange;
            connectGroupBox.Name = "groupBox1";
            // Each group panel sits 10 pixels below its title and is sized down to the bottom of
            // its last button.
            connectGroupBox.Location = new Point(nextPos.X, mainPane.Controls["prefchange"].Location.Y + mainPane.Controls["prefchange"].Height + 10);
            connectGroupBox.Controls.Add(new FormattedRadioButton("rbAutoConnect", global::ControlPanel.Properties.Resources.con_autoconnect, 4, 0, new EventHandler(Gen_radioButton_Click)));
            connectGroupBox.Controls.Add(new FormattedRadioButton("rbRequestConnect", global::ControlPanel.Properties.Resources.con_requestconnect, 4, connectGroupBox.Controls["rbAutoConnect"].Location.Y + connectGroupBox.Controls["rbAutoConnect"].Height, new EventHandler(Gen_radioButton_Click)));
            connectGroupBox.Size = new Size(mainPane.Width - nextPos.X, connectGroupBox.Controls["rbRequestConnect"].Location.Y + connectGroupBox.Controls["rbRequestConnect"].Height);
            mainPane.Controls.Add(connectGroupBox);

            // Defaults to automatic connection when nothing is stored.
            bool setting = GetBoolValue(true, "AutoSecureConnection", true);
            SetRadioTuple(setting, mainPane.Controls["groupBox1"].Controls["rbAutoConnect"] as RadioButton, mainPane.Controls["groupBox1"].Controls["rbRequestConnect"] as RadioButton);

            // The divider goes below the connection group, and y becomes the top of the next
            // section.
            int y = HorizontalDivider(mainPane, nextPos.X, mainPane.Controls["groupBox1"]);
            Point updatesPos = new Point(0, y);

            if (!IsReceiverInside())
            {
                // Update preferences
                mainPane.Controls.Add(new FormattedTitle("updchange", global::ControlPanel.Properties.Resources.upd_prefchange, updatesPos.X, y));

                Panel updatesGroupBox = new Panel();
                updatesGroupBox.Name = "groupBox2";
                updatesGroupBox.AccessibleRole = AccessibleRole.Pane;
                updatesGroupBox.AccessibleName = global::ControlPanel.Properties.Resources.upd_prefchange;
                updatesGroupBox.Location = new Point(updatesPos.X, mainPane.Controls["updchange"].Location.Y + mainPane.Controls["updchange"].Height + 10);
                updatesGroupBox.Controls.Add(new FormattedRadioButton("rbAutoInstall", global::ControlPanel.Properties.Resources.upd_autoinstall, 4, 0, new EventHandler(Gen_radioButton_Click)));
                updatesGroupBox.Controls.Add(new FormattedRadioButton("rbAskPermission", global::ControlPanel.Properties.Resources.upd_askperm, 4, updatesGroupBox.Controls["rbAutoInstall"].Location.Y + updatesGroupBox.Controls["rbAutoInstall"].Height, new EventHandler(Gen_radioButton_Click)));
                updatesGroupBox.Controls.Add(new FormattedRadioButton("rbNoUpdates", global::ControlPanel.Properties.Resources.upd_automanage, 4, updatesGroupBox.Controls["rbAskPermission"].Location.Y + updatesGroupBox.Controls["rbAskPermission"].Height, new EventHandler(Gen_radioButton_Click)));
                updatesGroupBox.Size = new Size(mainPane.Width - updatesPos.X, updatesGroupBox.Controls["rbNoUpdates"].Location.Y + updatesGroupBox.Controls["rbNoUpdates"].Height);
                mainPane.Controls.Add(updatesGroupBox);

                // If updates are disabled, only rbNoUpdates is checked; otherwise AutoUpdate
                // chooses between install and ask.
                setting = GetBoolValue(true, "AutoUpdatesEnabled", true);
                if (!setting)
                {
                    (mainPane.Controls["groupBox2"].Controls["rbNoUpdates"] as RadioButton).Checked = true;
                }
                else
                {
                    setting = GetBoolValue(true, "AutoUpdate", false);
                    SetRadioTuple(setting, mainPane.Controls["groupBox2"].Controls["rbAutoInstall"] as RadioButton, mainPane.Controls["groupBox2"].Controls["rbAskPermission"] as RadioButton);
                }

                bool updatesDisabled = false;
                // The default and the result share one variable, so an unread value stays false.
                CfgGetBoolean(true, "RunningWithoutBroadcaster", updatesDisabled, ref updatesDisabled);
                // The group and its title are greyed when RunningWithoutBroadcaster is set or the
                // updates UI is turned off.
                if (updatesDisabled || !IsEnabledUpdatesUI())
                {
                    updatesGroupBox.Enabled = false;
                    mainPane.Controls["updchange"].Enabled = false;
                }

                y = HorizontalDivider(mainPane, nextPos.X, mainPane.Controls["groupBox2"]);
            }

            c_TabChanged = entryTabChanged;

            // The help link goes below the last divider, whichever layout was built.
            mainPane.Controls.Add(new FormattedLink("generalhelplink", global::ControlPanel.Properties.Resources.gen_help_text, nextPos.X, y, new LinkLabelLinkClickedEventHandler(Gen_help_click)));

            FormatSettingsPane(mainForm.Controls["buttonPanel"] as Panel, new EventHandler(ApplyTabChanges), new EventHandler(Gen_cancel_Click), new EventHandler(Gen_ok_Click));

            // Marks the entry that was activated as selected and repaints the sidebar.
            mainForm.SetActiveMenu(c.Name);
        }
        #endregion

        #region NetworkTab
        /// <summary>
        /// Handles the gateway combo box. With an AG client present, any item other than
        /// "(Default)" caches that a template is selected and, if that template has an address,
        /// caches it as the VPN address. Without an AG client but with SR gateways, the item text
        /// is kept for Apply. Apply is lit in every case.
        /// </summary>
        static private void NetworkSettingsClick_AccessGatewayCheckedChanged(object sender, EventArgs e)
        {
            Control c = sender as Control;
            // The combo box sits directly in mainPane, so two Parent steps reach the form.
            ControlPanel mainForm = c.Parent.Parent as ControlPanel;

            if (c.Name.Equals("comboAG"))
            {
                String vpnTemplateName = (mainForm.Controls["mainPane"].Controls["comboAG"] as ComboBox).SelectedItem.ToString();
                // The comparison ignores case, so "(default)" also counts as no template.
                Boolean vpnTemplateSelected = 0 != String.Compare(vpnTemplateName, "(Default)", true);
                if (AGClientPresent())
                {
                    SetLocalBoolValue("Inventory\\VPNTemplateSelected", vpnTemplateSelected);
                    if (vpnTemplateSelected)
                    {
                        // An empty stored Address leaves the cached VPN address unchanged.
                        String vpnAddressStr = GetStringValue(false, "Inventory\\VPNLocations\\" + vpnTemplateName + "\\Address", "");
                        if (vpnAddressStr.Length > 0)
                        {
                            SetLocalStringValue("Inventory\\VPNAddress", vpnAddressStr);
                        }
                    }
                }
                else if (SRHasGateways())
                {
                    // The default entry's text is kept too when it is chosen.
                    _selectedSRGatewayName = vpnTemplateName;
                }
            }

            if (mainForm.Controls["buttonPanel"].Controls.ContainsKey("btApply"))
            {
                mainForm.Controls["buttonPanel"].Controls["btApply"].Enabled = true;
                c_TabChanged = true;
            }
        }

        /// <summary>
        /// Shared by both proxy check boxes and, through TextChanged, by both text boxes; the
        /// sender is three levels below the form. Override counts only when the proxy is enabled.
        /// With the enabled box unchecked, override is cached as false and the address and port
        /// boxes are disabled, even if the override box is still checked.
        /// </summary>
        static private void NetworkSettingsClick_ProxyCheckedChanged(object sender, EventArgs e)
        {
            Control c = sender as Control;
            ControlPanel mainForm = c.Parent.Parent.Parent as ControlPanel;

            Control proxyGroupBox = mainForm.Controls["mainPane"].Controls["proxyGroupBox"];
            if (proxyGroupBox.Controls.ContainsKey("cbProxyEnabled"))
            {
                bool enableProxyCheckBox = (proxyGroupBox.Controls["cbProxyEnabled"] as CheckBox).Checked;
                // The override box is enabled only while the proxy box is checked.
                proxyGroupBox.Controls["cbOverideProxy"].Enabled = enableProxyCheckBox;
                SetLocalBoolValue("Inventory\\ProxyEnabled", enableProxyCheckBox); // enable or disable the proxy
                bool overrideProxy = enableProxyCheckBox && (proxyGroupBox.Controls["cbOverideProxy"] as CheckBox).Checked;
                SetLocalBoolValue("Inventory\\ProxyOverrideDefault", overrideProxy);
                proxyGroupBox.Controls["tbProxy"].Enabled = overrideProxy;
                proxyGroupBox.Controls["tbProxyPort"].Enabled = overrideProxy;
            }

            if (mainForm.Controls["buttonPanel"].Controls.ContainsKey("btApply"))
            {
                mainForm.Controls["buttonPanel"].Controls["btApply"].Enabled = true;
                c_TabChanged = true;
            }
        }
        /// <summary>
        /// Opens the network help address from resources on its own thread.
        /// </summary>
        static private void NetworkSettings_help_click(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Thread thread = new Thread(new ParameterizedThreadStart(HelpLinkThread));
            thread.Start(global::ControlPanel.Properties.Resources.con_help_link);
        }

        /// <summary>
        /// Strips mnemonic markers for titles and accessible names. A bracketed "(&amp;X)" group is
        /// removed whole and any other ampersand is dropped, so "&amp;Network" becomes "Network"
        /// and "Settings(&amp;N)" becomes "Settings".
        /// </summary>
        static private String Remove_ShortCut(String s)
        {
            var mnemonicMarkers = new Regex(@"\(&[A-Z]\)|&", RegexOptions.IgnoreCase);
            return mnemonicMarkers.Replace(s, "");
        }

        /// <summary>
        /// Builds the network pane. A gateway combo box lists VPN locations when an AG client is
        /// present, or SR gateways otherwise. The proxy group and a help link follow, but only with
        /// an AG client present.
        /// </summary>
        static private void NetworkSettingsClick(object sender, MouseEventArgs e)
        {
            bool entryTabChanged = c_TabChanged;

            SaveTabDataLocally(sender);
            // The outgoing pane's proxy text has just been saved; the flag is set again only once
            // new proxy boxes exist.
            c_NetworkTabData = false;
            Control c = sender as Control;
            ControlPanel mainForm = c.Parent as ControlPanel;
            DoubleBufferedPanel mainPane = mainForm.CreateMainPane();

            UInt32 cbMaxName = 256;
            uint i = 0, j = 1;
            StringBuilder sbName = new StringBuilder((int)cbMaxName);

            // One slot for the default entry, up to 100 locations, and one null that stops
            // FormattedComboBox's copy loop: 1 + 100 + 1 = 102.
            String[] names = new String[102];   // be careful if the maxNames constant is changed.
            String[] addresses = new String[102];

            // Index 0 holds the default entry in both arrays. Real entries start at 1, and j
            // always points at the next free slot.
            names[0] = global::ControlPanel.Properties.Resources.network_settings_list_default;
            addresses[0] = global::ControlPanel.Properties.Resources.network_settings_list_default;

            if (AGClientPresent())
            {
                // The call runs before the i < 100 test, so indexes 0 to 99 are examined.
                // Locations without an address are skipped, which leaves j behind i.
                while (CfgEnumContainers(false, @"Inventory\VPNLocations", i, sbName, ref cbMaxName) && i < 100)
                {
                    String addressString = GetStringValue(false, "Inventory\\VPNLocations\\" + sbName + "\\Address", "");
                    if (addressString.Length > 0)
                    {
                        names[j] = sbName.ToString();
                        addresses[j++] = addressString;
                    }
                    i++;
                    // The call updates cbMaxName, so it is reset to the buffer capacity before the
                    // next index.
                    cbMaxName = (UInt32)sbName.Capacity;
                }
            }
            else if (SRHasGateways())
            {
                // Only names are filled here, so with SR gateways the addresses past index 0 stay
                // null.
                for (int idx = 0; idx < _srGatewaysNames.Count; ++idx)
                {
                    names[idx + 1] = _srGatewaysNames[idx];
                }
            }

            Point nextPos = new Point(0, 0);

            {
                // General Title

                String paneTitle = Remove_ShortCut(global::ControlPanel.Properties.Resources.adv_networksettings);
                mainPane.Controls.Add(new FormattedTitle("networkSettings", paneTitle, nextPos.X, 0));
            }

            {
                // Access Gateway
                mainPane.Controls.Add(new FormattedLabel("ag", global::ControlPanel.Properties.Resources.con_ag, nextPos.X, mainPane.Controls["networkSettings"].Location.Y + mainPane.Controls["networkSettings"].Height + 10));

                // The empty label text places the combo box at x with no label offset; its width
                // is 210.
                FormattedComboBox cb = new FormattedComboBox(mainPane, "comboAG", "", names, nextPos.X, mainPane.Controls["ag"].Location.Y + mainPane.Controls["ag"].Height + 10, new EventHandler(NetworkSettingsClick_AccessGatewayCheckedChanged), 210);
                cb.AccessibleName = global::ControlPanel.Properties.Resources.con_ag;
                cb.DropDownStyle = ComboBoxStyle.DropDownList;
                mainPane.Controls.Add(cb);

                // From here on, i is the index to select. Assigning it to the combo box at the end
                // fires NetworkSettingsClick_AccessGatewayCheckedChanged, which caches the
                // selection as if the user had chosen it.
                i = 0;
                // j above 1 means at least one location with an address was listed.
                if ((1 < j) && AGClientPresent())
                {
                    // Without a template flag, cached or stored, the default entry is selected.
                    bool vpnTemplateSelected = GetBoolValue(false, "Inventory\\VPNTemplateSelected", false);
                    if (vpnTemplateSelected)
                    {
                        // Try to match file templates config file value against vpn.cfg file values
                        String vpnAddressStr = GetStringValue(false, "Inventory\\VPNAddress", "");
                        if (vpnAddressStr.Length > 0)
                        {
                            i = 0;
                            // Scans up to the null after the last address, comparing
                            // case-insensitively and including the default entry at index 0. With
                            // addresses [default, a, b, null] and a cached address "B", i ends at
                            // 2. With no match, i reaches j and falls back to 0.
                            while (addresses[i] != null)
                            {
                                if (addresses[i].ToLower() == vpnAddressStr.ToLower())
                                {
                                    // Match found so set selection accordingly
                                    break;
                                }
                                i++;
                            }
                            if (i >= j)
                            {
                                // No match found -> Fall back to "Default" selection
                                i = 0;
                            }
                        }
                        else // use default
                        {
                            i = 0;
                        }
                    }
                    else // use default
                    {
                        i = 0;
                    }
                }
                else if (!AGClientPresent() && SRHasGateways())
                {
                    // Reads the saved gateway straight from the store, bypassing the cache. With
                    // names [gw1, gw2] and a saved "gw2", i becomes 2, because item 0 is the
                    // default entry.
                    UInt32 cbGWName = 4096;
                    StringBuilder sbGWName = new StringBuilder((int)cbGWName);
                    CfgGetString(true, "SR\\UserSelectedGatewayName", "", sbGWName, ref cbGWName);

                    // Try to match the user selected gateway against the configured gateways
                    for (int idx = 0; idx < _srGatewaysNames.Count; ++idx)
                    {
                        i = 0;
                        if (sbGWName.ToString() == _srGatewaysNames[idx])
                        {
                            i = (uint)(idx + 1);
                            break;
                        }
                    }
                }
                else
                {
                    (mainPane.Controls["comboAG"] as ComboBox).Enabled = false;
                }

                (mainPane.Controls["comboAG"] as ComboBox).SelectedIndex = (int)i;
            }

            // The proxy section exists only when an AG client is present.
            if (AGClientPresent())
            {
                {
                    // Proxy
                    int y = HorizontalDivider(mainPane, nextPos.X, mainPane.Controls["comboAG"]);
                    nextPos = new Point(0, y);
                    mainPane.Controls.Add(new FormattedLabel("proxy", global::ControlPanel.Properties.Resources.con_proxy, nextPos.X, y));

                    Control proxyGroupBox = new Panel();
                    proxyGroupBox.Name = "proxyGroupBox";
                    proxyGroupBox.AccessibleRole = AccessibleRole.Pane;
                    proxyGroupBox.AccessibleName = global::ControlPanel.Properties.Resources.con_proxy;
                    proxyGroupBox.Location = new Point(mainPane.Controls["proxy"].Location.X, mainPane.Controls["proxy"].Location.Y + mainPane.Controls["proxy"].Height + 10);

                    // Chooses the store for every proxy value read below; ApplyNetworkTabChanges
                    // makes the same choice when writing.
                    bool isReceiverInside = IsReceiverInside();
                    bool proxyEnabled = GetBoolValue(isReceiverInside, "Inventory\\ProxyEnabled", false);
                    // The proxy check box is indented MAIN_PANE_Y / 4 = 4 pixels.
                    proxyGroupBox.Controls.Add(new FormattedCheckBox("cbProxyEnabled", global::ControlPanel.Properties.Resources.con_proxyenabled, MAIN_PANE_Y / 4 + nextPos.X, mainPane.Width, 0, new EventHandler(NetworkSettingsClick_ProxyCheckedChanged), proxyEnabled));
                    bool overrideProxy = GetBoolValue(isReceiverInside, "Inventory\\ProxyOverrideDefault", false);
                    // The override box is indented 20 pixels and starts enabled only when the
                    // proxy is enabled, matching what the change handler maintains.
                    proxyGroupBox.Controls.Add(new FormattedCheckBox("cbOverideProxy", global::ControlPanel.Properties.Resources.con_proxyoverride, 20 + nextPos.X, mainPane.Width, proxyGroupBox.Controls["cbProxyEnabled"].Location.Y + proxyGroupBox.Controls["cbProxyEnabled"].Height + MAIN_PANE_Y / 4, new EventHandler(NetworkSettingsClick_ProxyCheckedChanged), overrideProxy));
                    (proxyGroupBox.Controls["cbOverideProxy"] as CheckBox).Enabled = proxyEnabled;
                    bool enableProxySettings = proxyEnabled && overrideProxy;

                    String proxyAddress = GetStringValue(isReceiverInside, "Inventory\\ProxyAddress", "");
                    proxyGroupBox.Controls.Add(new FormattedTextBox(proxyGroupBox, "tbProxy", global::ControlPanel.Properties.Resources.con_proxyaddress, proxyAddress, 20 + nextPos.X, proxyGroupBox.Controls["cbOverideProxy"].Location.Y + proxyGroupBox.Controls["cbOverideProxy"].Height + MAIN_PANE_Y / 4, new EventHandler(NetworkSettingsClick_ProxyCheckedChanged), 210));
                    proxyGroupBox.Size = new Size(mainPane.Width, proxyGroupBox.Controls["tbProxy"].Location.Y + proxyGroupBox.Controls["tbProxy"].Height);
                    mainPane.Controls.Add(proxyGroupBox);

                    // Port 80 is assumed when none is stored.
                    UInt32 port = GetUintValue(isReceiverInside, "Inventory\\ProxyPort", 80);
                    // The port box sits 20 pixels right of the address box, on the same row.
                    proxyGroupBox.Controls.Add(new FormattedTextBox(proxyGroupBox, "tbProxyPort", global::ControlPanel.Properties.Resources.con_proxyport, port.ToString(), proxyGroupBox.Controls["tbProxy"].Location.X + proxyGroupBox.Controls["tbProxy"].Width + 20, proxyGroupBox.Controls["cbOverideProxy"].Location.Y + proxyGroupBox.Controls["cbOverideProxy"].Height + MAIN_PANE_Y / 4, new EventHandler(NetworkSettingsClick_ProxyCheckedChanged), 40));
                    proxyGroupBox.Controls["tbProxy"].Enabled = enableProxySettings;
                    proxyGroupBox.Controls["tbProxyPort"].Enabled = enableProxySettings;
                    // Restricts typing to digits and validates when focus leaves the box; both
                    // handlers are instance methods, hence mainForm.
                    proxyGroupBox.Controls["tbProxyPort"].KeyPress += new KeyPressEventHandler(mainForm.PortNumberKeyPressed);
                    proxyGroupBox.Controls["tbProxyPort"].Validating += new System.ComponentModel.CancelEventHandler(mainForm.ValidatePortNumber);
                    // Tells the save and apply code that the proxy boxes now exist and must be
                    // read from the screen.
                    c_NetworkTabData = true;
                    c_TabChanged = entryTabChanged;
                    
                    y = HorizontalDivider(mainPane, nextPos.X, proxyGroupBox);

                    mainPane.Controls.Add(new FormattedLink("networksettingshelplink", global::ControlPanel.Properties.Resources.con_help_text, nextPos.X, y, NetworkSettings_help_click));
                }
            }

            {
                // Settings Pane Buttons
                FormatSettingsPane(mainForm.Controls["buttonPanel"] as Panel, new EventHandler(ApplyTabChanges), new EventHandler(Gen_cancel_Click), new EventHandler(Gen_ok_Click));
            }

            mainForm.SetActiveMenu(c.Name);
        }

        /// <summary>
        /// Refuses to let focus leave the port box while its text is not a number from 0 to 65535.
        /// For example, "70000" shows the range message and focus stays put. Empty text is let
        /// through, and Apply then stores port 0.
        /// </summary>
        private void ValidatePortNumber(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Control tb = sender as Control;
            if(tb == null)
            {
                return;
            }
            // Empty text is accepted here.
            if(string.IsNullOrEmpty(tb.Text))
            {
                return;
            }
            UInt16 port;
            if(UInt16.TryParse(tb.Text, out port))
            {
                return;
            }
            // The message shows the range, 0 to 65535, taken from UInt16.
            string invalidPortMessage = String.Format(global::ControlPanel.Properties.Resources.InvalidPortNumber, UInt16.MinValue, UInt16.MaxValue);
            MessageBox.Show(invalidPortMessage, Resources.ObrotroProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            // Cancelling the event keeps focus in the box.
            e.Cancel = true;
        }

        /// <summary>
        /// Lets control characters such as Backspace through, lets digits through, and beeps at
        /// anything else. Pasted text is not filtered here; ValidatePortNumber checks it when focus
        /// leaves.
        /// </summary>
        private void PortNumberKeyPressed(object sender, KeyPressEventArgs e)
        {
            if(Char.IsControl(e.KeyChar))
            {
                e.Handled = false;
                return;
            }
            if (Char.IsDigit(e.KeyChar))
            {
                e.Handled = false;
                return;
            }
            System.Console.Beep();
            e.Handled = true;
        }

        /// <summary>
        /// Persists the network settings. With an AG client it writes, in order: the template flag;
        /// either the cached VPN address or the address of the first location marked
        /// DefaultLocation; the proxy flags; and finally the address and port, read from the screen
        /// if the boxes exist or from the cache if not. Without an AG client but with SR gateways,
        /// only the chosen gateway name is written.
        /// </summary>
        private static void ApplyNetworkTabChanges(object sender)
        {
            if (AGClientPresent())
            {
                // Save Access Gateway changes if any
                bool istemplateSelected = GetBoolValue(false, "Inventory\\VPNTemplateSelected", false);
                // Written from the cache, or false when it was never read.
                CfgSetBoolean(false, "Inventory\\VPNTemplateSelected", istemplateSelected);
                if (istemplateSelected)
                {
                    // A template has been elected in the list
                    // Save the address of the selected template into vpn.cfg
                    String vpnAddressStr = GetStringValue(false, "Inventory\\VPNAddress", "");
                    if (vpnAddressStr.Length > 0)
                    {
                        CfgSetString(false, "Inventory\\VPNAddress", vpnAddressStr);
                    }
                }
                else
                {
                    // Use Default: save the address of the default location
                    UInt32 cbMaxName = 256;
                    uint i = 0;
                    StringBuilder sbName = new StringBuilder((int)cbMaxName);
                    // Stops at the first default location that has an address. If none has one,
                    // the stored VPN address is left as it was.
                    while (CfgEnumContainers(false, @"Inventory\VPNLocations", i, sbName, ref cbMaxName))
                    {
                        bool defaultLocation = GetBoolValue(false, "Inventory\\VPNLocations\\" + sbName + "\\DefaultLocation", false);
                        if (defaultLocation)
                        {
                            String vpnAddressStr = GetStringValue(false, "Inventory\\VPNLocations\\" + sbName + "\\Address", "");
                            if (vpnAddressStr.Length > 0)
                            {
                                CfgSetString(false, "Inventory\\VPNAddress", vpnAddressStr);
                                break;
                            }
                        }
                        i++;
                        // The enumeration call updates cbMaxName, so it is reset before the next
                        // index.
                        cbMaxName = (UInt32)sbName.Capacity;
                    }
                }

                // Save Proxy settings
                bool isLocal = IsReceiverInside();
                // The proxy flags are written whether or not the network pane was ever opened.
                bool proxyEnabled = GetBoolValue(isLocal, "Inventory\\ProxyEnabled", false);
                CfgSetBoolean(isLocal, "Inventory\\ProxyEnabled", proxyEnabled);
                bool overrideProxy = GetBoolValue(isLocal, "Inventory\\ProxyOverrideDefault", false);
                CfgSetBoolean(isLocal, "Inventory\\ProxyOverrideDefault", overrideProxy);
                if (c_NetworkTabData)
                {
                    try
                    {
                        bool skipRefreshData = false;
                        Button applyBtn = sender as Button;
                        // Reset first so that an error from an earlier Apply does not linger.
                        applyBtn.Tag = "ok";
                        // The sender is a button in buttonPanel, which sits directly on the form.
                        ControlPanel mainForm = applyBtn.Parent.Parent as ControlPanel;
                        if (overrideProxy)
                        {
                            String proxy = mainForm.Controls["mainPane"].Controls["proxyGroupBox"].Controls["tbProxy"].Text;
                            bool validProxy = true;
                            if (String.IsNullOrEmpty(proxy))
                            {
                                validProxy = false;
                            }
                            else
                            {
                                IPAddress address;
                                if (!IPAddress.TryParse(proxy, out address))
                                {
                                    string lowerCaseProxy = proxy.ToLower();
                                    if(!lowerCaseProxy.StartsWith("http:") && !lowerCaseProxy.StartsWith("https:"))
                                    {
                                        proxy = "http://" + proxy; // try http
                                    }
                                    try
                                    {
                                        UriBuilder uriBuilder = new UriBuilder(proxy);
                                    }
                                    catch (UriFormatException)
                                    {
                                        validProxy = false;
                                    }
                                }
                            }
                            // An invalid address is not written. If the proxy is enabled, the user
                            // is told, and Apply stays lit with Tag "error", which stops
                            // Gen_ok_Click from closing the dialog.
                            if (validProxy)
                            {
                                CfgSetString(isLocal, "Inventory\\ProxyAddress", proxy);
                            }
                            else
                            {
                                if (proxyEnabled)
                                {
                                    MessageBox.Show(global::ControlPanel.Properties.Resources.invalid_proxy_address, global::ControlPanel.Properties.Resources.receiver_text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    skipRefreshData = true;
                                }
                            }

                            // The port is written even when the address was rejected; text that is
                            // not a 16-bit number stores 0.
                            UInt16 port = 0;
                            UInt16.TryParse(mainForm.Controls["mainPane"].Controls["proxyGroupBox"].Controls["tbProxyPort"].Text, out port);
                            CfgSetUInt(isLocal, "Inventory\\ProxyPort", port);
                        }
                        if (!skipRefreshData)
                        {
                            applyBtn.Enabled = false;
                            c_TabChanged = false;
                        }
                        else
                        {
                            applyBtn.Tag = "error";
                        }
                    }
                    catch (Exception)
                    {
                        // Just in case
                        c_NetworkTabData = false;
                        // On any failure, the cached address and port are written in place of the
                        // on-screen ones.
                        if (overrideProxy)
                        {
                            string proxy = GetStringValue(isLocal, "Inventory\\ProxyAddress", "");
                            CfgSetString(isLocal, "Inventory\\ProxyAddress", proxy);
                            CfgSetUInt(isLocal, "Inventory\\ProxyPort", GetUintValue(false, "Inventory\\ProxyPort", 80));
                        }
                    }
                }
                else
                {
                    // No refresh as there wasn't user modified data that need to be refresh
                    if (overrideProxy)
                    {
                        // No proxy boxes are on screen, so the cached values are written;
                        // SaveTabDataLocally may have filled them from the last visit.
                        string proxy = GetStringValue(isLocal, "Inventory\\ProxyAddress", "");
                        CfgSetString(isLocal, "Inventory\\ProxyAddress", proxy);
                        CfgSetUInt(isLocal, "Inventory\\ProxyPort", GetUintValue(false, "Inventory\\ProxyPort", 80));
                    }
                }
            }
            else if (SRHasGateways())
            {
                // Save user selected gateway
                CfgSetString(true, "SR\\UserSelectedGatewayName", _selectedSRGatewayName);
            }
        }
        #endregion

        #region PersonalizeReceiverTab
        /// <summary>
        /// Writes the personalisation values from the cache. The icon setting exists only when
        /// IsReceiverInside is false, and it takes effect at once through SetIconVisibility.
        /// </summary>
        private static void ApplyUserTabChanges()
        {
            CfgSetBoolean(true, "EnableAdvancedControls", GetBoolValue(true, "EnableAdvancedControls", false));
            CfgSetBoolean(true, "ShowActiveApps", GetBoolValue(true, "ShowActiveApps", true));

            if (!IsReceiverInside())
            {
                bool showIcon = GetBoolValue(true, "ShowIcon", true);
                CfgSetBoolean(true, "ShowIcon", showIcon);
                SetIconVisibility(showIcon);
            }

            // Reconnect modes come last, because applying them can start an external refresh
            // process.
            ApplyAppReconnectChanges();
        }

        /// <summary>
        /// Caches the state of whichever personalisation check box changed and lights Apply. The
        /// check boxes sit directly in mainPane.
        /// </summary>
        static private void PersonalizeReceiverClick_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            ControlPanel mainForm = cb.Parent.Parent as ControlPanel;

            if (cb.Name.Equals("cbAdvancedControls"))
            {
                SetLocalBoolValue("EnableAdvancedControls", (mainForm.Controls["mainPane"].Controls["cbAdvancedControls"] as CheckBox).Checked);
            }

            if (!IsReceiverInside())
            {
                if (cb.Name.Equals("cbShowIcon"))
                {
                    bool iconvis = (mainForm.Controls["mainPane"].Controls["cbShowIcon"] as CheckBox).Checked;
                    SetLocalBoolValue("ShowIcon", iconvis);
                }
            }

            if (cb.Name.Equals("cbShowActiveApps"))
            {
                SetLocalBoolValue("ShowActiveApps", (mainForm.Controls["mainPane"].Controls["cbShowActiveApps"] as CheckBox).Checked);
            }

            if (mainForm.Controls["buttonPanel"].Controls.ContainsKey("btApply"))
            {
                mainForm.Controls["buttonPanel"].Controls["btApply"].Enabled = true;
                c_TabChanged = true;
            }
        }

        /// <summary>
        /// True when ConnectionManager is already initialised or a trial Initialize and
        /// Uninitialize both succeed; any exception gives false. The result decides whether the
        /// clear-passwords button is enabled when the pane is built.
        /// </summary>
        private static bool PasswordsAvailable()
        {
            bool pwdsAvailable = false;
            try
            {
                if(!c_AuthManInitialised)
                {
                    ConnectionManager.Initialize();
                    ConnectionManager.Uninitialize();
                }
                pwdsAvailable = true;
            }
            catch { }
            return pwdsAvailable;
        }

        /// <summary>
        /// After the user answers Yes to the warning, it creates a connection and clears all stored
        /// credentials. ConnectionManager is initialised around the call only when the host has not
        /// already done so. A ConnectionException is swallowed; other exceptions are not caught
        /// here.
        /// </summary>
        private static void Personalize_clearPasswords_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show(global::ControlPanel.Properties.Resources.password_clear_warn, global::ControlPanel.Properties.Resources.receiver_text, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);

            if (result == DialogResult.Yes)
            {
                try
                {
                    if(!c_AuthManInitialised)
                    {
                        ConnectionManager.Initialize();
                    }
                    Connection authConnection = ConnectionManager.CreateConnection("Receiver.ControlPanel");
                    authConnection.ClearAllCredentials();
                    // Released, so the auth manager keeps no call back into it once it is collected.
                    authConnection.Dispose();
                    if (!c_AuthManInitialised)
                    {
                        ConnectionManager.Uninitialize();
                    }
                }
                catch (ConnectionException)
                {
                }
            }
        }

        static private void PersonalizeReceiver_help_click(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Thread thread = new Thread(new ParameterizedThreadStart(HelpLinkThread));
            thread.Start(global::ControlPanel.Properties.Resources.ui_help_link);
        }

        /// <summary>
        /// Builds the personalisation pane. It contains the option check boxes, the two reconnect
        /// check boxes when the reconnect feature allows user changes, then the password section
        /// and a help link.
        /// </summary>
        static private void PersonalizeReceiverClick(object sender, MouseEventArgs e)
        {
            bool entryTabChanged = c_TabChanged;

            SaveTabDataLocally(sender);

            bool uiControlState = false;
            Control c = sender as Control;
            ControlPanel mainForm = c.Parent as ControlPanel;
            DoubleBufferedPanel mainPane = mainForm.CreateMainPane();

            Point nextPos = new Point(0, 0);
            int iNextY;

            {
                // General Title
                String paneTitle = Remove_ShortCut(global::ControlPanel.Properties.Resources.ui_prefchange);
                mainPane.Controls.Add(new FormattedTitle("uiprefs", paneTitle, nextPos.X, 0));
            }

            {
                // Cached or stored value, defaulting to off.
                uiControlState = GetBoolValue(true, "EnableAdvancedControls", false);
                mainPane.Controls.Add(new FormattedCheckBox("cbAdvancedControls", global::ControlPanel.Properties.Resources.ui_showadvancedoptions, MAIN_PANE_Y / 4 + nextPos.X, mainPane.Width, mainPane.Controls["uiprefs"].Location.Y + mainPane.Controls["uiprefs"].Height + 10, new EventHandler(PersonalizeReceiverClick_CheckedChanged), uiControlState));

                if (!IsReceiverInside())
                {
                    mainPane.Controls.Add(new FormattedCheckBox("cbShowIcon", global::ControlPanel.Properties.Resources.ui_showicon, MAIN_PANE_Y / 4 + nextPos.X, mainPane.Width, mainPane.Controls["cbAdvancedControls"].Bottom, new EventHandler(PersonalizeReceiverClick_CheckedChanged), GetBoolValue(true, "ShowIcon", true)));
                    mainPane.Controls.Add(new FormattedCheckBox("cbShowActiveApps", global::ControlPanel.Properties.Resources.ui_showactiveapps, MAIN_PANE_Y / 4 + nextPos.X, mainPane.Width, mainPane.Controls["cbShowIcon"].Bottom, new EventHandler(PersonalizeReceiverClick_CheckedChanged), GetBoolValue(true, "ShowActiveApps", true)));
                    iNextY = mainPane.Controls["cbShowActiveApps"].Bottom;
                }
                else
                {
                    // In this layout the icon box is absent and the active-apps box is 30 pixels
                    // narrower.
                    mainPane.Controls.Add(new FormattedCheckBox("cbShowActiveApps", global::ControlPanel.Properties.Resources.ui_showactiveapps, MAIN_PANE_Y/4 + nextPos.X, mainPane.Width - 30, mainPane.Controls["cbAdvancedControls"].Bottom, new EventHandler(PersonalizeReceiverClick_CheckedChanged), GetBoolValue(true, "ShowActiveApps", true)));
                    iNextY = mainPane.Controls["cbShowActiveApps"].Bottom;
                }

                // Current mode from the registry, used only for a box that has no cached choice.
                WhenToReconnectEnum reconnectMode = GetWorkspaceControlReconnectMode();

                // check to see if the reconnect mode is OnWindowsLogin or OnLaunchOrRefresh
                bool reconnectOnLogin = false;
                // A cached choice wins over the registry, so an edit survives leaving the pane and
                // coming back.
                if (c_BoolDictionary.ContainsKey("AppReconnectWindowsLogonEnabled"))
                {
                    c_BoolDictionary.TryGetValue("AppReconnectWindowsLogonEnabled", out reconnectOnLogin);
                }
                else if ((reconnectMode & WhenToReconnectEnum.OnWindowsLogin) == WhenToReconnectEnum.OnWindowsLogin)
                {
                    reconnectOnLogin = true;
                }

                // Shown only when IsSelfServiceInstalled holds and the machine policy allows user
                // changes.
                if (IsSelfServiceInstalled() && WorkspaceControlAllowUserConfigChanges())
                {
                    mainPane.Controls.Add(new FormattedCheckBox("cbWindowsLogon", global::ControlPanel.Properties.Resources.reconnect_apps_windows_logon, MAIN_PANE_Y / 4 + nextPos.X, mainPane.Width, iNextY, new EventHandler(AppReconnect_CheckedChanged), reconnectOnLogin));


                    // The start/refresh box needs both the OnLaunch and OnRefresh bits. Mode 3
                    // checks start/refresh and leaves logon unchecked; mode 8 does the reverse;
                    // mode 1 leaves both unchecked.
                    bool reconnectStartRefresh = false;
                    if (c_BoolDictionary.ContainsKey("AppReconnectStartRefreshEnabled"))
                    {
                        c_BoolDictionary.TryGetValue("AppReconnectStartRefreshEnabled", out reconnectStartRefresh);
                    }
                    else if ((reconnectMode & WhenToReconnectEnum.OnLaunch) == WhenToReconnectEnum.OnLaunch &&
                             (reconnectMode & WhenToReconnectEnum.OnRefresh) == WhenToReconnectEnum.OnRefresh)
                    {
                        reconnectStartRefresh = true;
                    }

                    iNextY = mainPane.Controls["cbWindowsLogon"].Bottom;
                    mainPane.Controls.Add(new FormattedCheckBox("cbStartRefresh", global::ControlPanel.Properties.Resources.reconnect_apps_start_refresh, MAIN_PANE_Y / 4 + nextPos.X, mainPane.Width, iNextY, new EventHandler(AppReconnect_CheckedChanged), reconnectStartRefresh));

                    iNextY = HorizontalDivider(mainPane, nextPos.X, mainPane.Controls["cbStartRefresh"]);
                }
                else
                {
                    iNextY = HorizontalDivider(mainPane, nextPos.X, mainPane.Controls["cbShowActiveApps"]);
                }
            }

            {
                // Passwords
                nextPos = new Point(0, iNextY);
                mainPane.Controls.Add(new FormattedTitle("passwords", global::ControlPanel.Properties.Resources.passwords_title, nextPos.X, iNextY));

                Panel clearSavedPasswordsGroupBox = new Panel();
                clearSavedPasswordsGroupBox.Name = "clearSavedPasswordsGroupBox";
                clearSavedPasswordsGroupBox.AccessibleRole = AccessibleRole.Pane;
                clearSavedPasswordsGroupBox.AccessibleName = global::ControlPanel.Properties.Resources.passwords_title;
                clearSavedPasswordsGroupBox.Location = new Point(nextPos.X, mainPane.Controls["passwords"].Location.Y + mainPane.Controls["passwords"].Height + 10);
                clearSavedPasswordsGroupBox.TabStop = false;

                // The explanation text wraps at the pane width less 30.
                clearSavedPasswordsGroupBox.Controls.Add(new FormattedLabelAssist("password_text", global::ControlPanel.Properties.Resources.passwords_text, 0, 0, mainPane.Width - 30, mainPane.Height));
                Point formattedPoint = clearSavedPasswordsGroupBox.Controls["password_text"].Location;
                iNextY = formattedPoint.Y + clearSavedPasswordsGroupBox.Controls["password_text"].Height + 10;

                // Enabled from PasswordsAvailable, which may initialise and release
                // ConnectionManager every time the pane is built.
                clearSavedPasswordsGroupBox.Controls.Add(new FormattedButton("clearpasswords", global::ControlPanel.Properties.Resources.passwords_clear, nextPos.X, iNextY, PasswordsAvailable(), new EventHandler(Personalize_clearPasswords_Click)));

                clearSavedPasswordsGroupBox.Size = new Size(mainPane.Width, clearSavedPasswordsGroupBox.Controls["clearpasswords"].Location.Y + clearSavedPasswordsGroupBox.Controls["clearpasswords"].Height);
                mainPane.Controls.Add(clearSavedPasswordsGroupBox);

                iNextY = HorizontalDivider(mainPane, nextPos.X, clearSavedPasswordsGroupBox);

                // Restored before the buttons are rebuilt, for the same reason as in the General
                // pane.
                c_TabChanged = entryTabChanged;

                mainPane.Controls.Add(new FormattedLink("uihelplink", global::ControlPanel.Properties.Resources.ui_help_text, nextPos.X, iNextY, PersonalizeReceiver_help_click));

                FormatSettingsPane(mainForm.Controls["buttonPanel"] as Panel, new EventHandler(ApplyTabChanges), new EventHandler(Gen_cancel_Click), new EventHandler(Gen_ok_Click));

                mainForm.SetActiveMenu(c.Name);
            }
        }

        /// <summary>
        /// Caches the reconnect box that changed; ApplyAppReconnectChanges later turns the cached
        /// values into mode bits. The check boxes sit directly in mainPane.
        /// </summary>
        static private void AppReconnect_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            ControlPanel mainForm = cb.Parent.Parent as ControlPanel;

            if (cb.Name.Equals("cbWindowsLogon"))
            {
                bool reconnect = cb.Checked;
                SetLocalBoolValue("AppReconnectWindowsLogonEnabled", reconnect);
            }

            if (cb.Name.Equals("cbStartRefresh"))
            {
                bool refresh = cb.Checked;
                SetLocalBoolValue("AppReconnectStartRefreshEnabled", refresh);
            }

            if (mainForm.Controls["buttonPanel"].Controls.ContainsKey("btApply"))
            {
                mainForm.Controls["buttonPanel"].Controls["btApply"].Enabled = true;
                c_TabChanged = true;
            }
        }

        /// <summary>
        /// Starts from the mode in the registry, changes only the bits whose box has a cached
        /// value, and writes the user mode only if something changed. Example: mode 3 with logon
        /// cached true and start/refresh cached false gives 3 | 8 = 11, then 11 with bits 1 and 2
        /// cleared = 8. Past the early return, the refresh process is started whenever InstallDir
        /// is found, whether or not anything changed.
        /// </summary>
        private static void ApplyAppReconnectChanges()
        {
            if (!IsSelfServiceInstalled())
            {
                return;
            }

            bool reconnectModeChanged = false;

            WhenToReconnectEnum reconnectMode = GetWorkspaceControlReconnectMode();

            bool reconnectAtLogon;
            if (c_BoolDictionary.ContainsKey("AppReconnectWindowsLogonEnabled"))
            {
                c_BoolDictionary.TryGetValue("AppReconnectWindowsLogonEnabled", out reconnectAtLogon);
                if (reconnectAtLogon)
                {
                    reconnectMode |= WhenToReconnectEnum.OnWindowsLogin;
                }
                else
                {
                    reconnectMode &= ~WhenToReconnectEnum.OnWindowsLogin;
                }
                reconnectModeChanged = true;
            }

            bool reconnectStartRefresh;
            if (c_BoolDictionary.ContainsKey("AppReconnectStartRefreshEnabled"))
            {
                c_BoolDictionary.TryGetValue("AppReconnectStartRefreshEnabled", out reconnectStartRefresh);
                if (reconnectStartRefresh)
                {
                    reconnectMode |= (WhenToReconnectEnum.OnRefresh | WhenToReconnectEnum.OnLaunch);
                }
                else
                {
                    reconnectMode &= ~(WhenToReconnectEnum.OnRefresh | WhenToReconnectEnum.OnLaunch);
                }
                reconnectModeChanged = true;
            }

            // Write reconnectMode to registry if changed
            if (reconnectModeChanged)
            {
                SetWorkspaceControlReconnectMode(reconnectMode);
            }

            string selfServiceInstallDir = null;
            object regVal = null;
            // InstallDir is looked up in HKCU first, then HKLM.
            regVal = GetSelfServiceRegistryValue("InstallDir", null);
            if (regVal != null)
            {
                selfServiceInstallDir = (string)regVal;

                // Start up a SelfService.exe with refreshConfig
                string selfServicePath = selfServiceInstallDir + @"SelfService.exe";
                try
                {
                    // InstallDir is joined to the file name with no separator, so the stored value
                    // must end in a backslash.
                    System.Diagnostics.Process.Start(selfServicePath, "-refreshConfig");
                }
                catch
                {
                    // A failure to start is only traced.
                    Tracer.WriteLine("Failed to run: " + selfServicePath + " -refreshConfig");
                }
            }
        }

        /// <summary>
        /// Writes the mode as a decimal string, 11 becoming "11", to the user value, and only if
        /// the key already exists. Errors are traced and ignored.
        /// </summary>
        private static void SetWorkspaceControlReconnectMode(WhenToReconnectEnum reconnectMode)
        {
            try
            {
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Obrotro\Dazzle", true))
                {
                    if (key != null)
                    {
                        // Cast from enum to int, to string, before writing to registry
                        string val = ((int)reconnectMode).ToString();
                        key.SetValue("WSCReconnectModeUser", val);
                    }
                }
            }
            catch (Exception)
            {
                Tracer.WriteLine("Exception writting WSCReconnectMode");
                // do nothing
            }
        }

        /// <summary>
        /// Looks in HKCU, then in HKLM if HKCU gave nothing. A non-null defaultValue would be
        /// returned from HKCU whenever the key exists, so HKLM would never be consulted; both
        /// callers pass null.
        /// </summary>
        private static object GetSelfServiceRegistryValue(string value, object defaultValue)
        {
            object returnVal = null;
            Tracer.WriteLine("Trying to get Self Service value (" + value + ") from HKCU\\Software\\Obrotro\\Dazzle");
            try
            {
                using (Microsoft.Win32.RegistryKey subKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Obrotro\Dazzle", false))
                {
                    if (subKey != null)
                    {
                        returnVal = subKey.GetValue(value, defaultValue);
                    }
                }
            }
            catch
            {
                Tracer.WriteLine("GetSelfServiceRegistryValue: Unable to access HKCU\\Software\\Obrotro\\Dazzle");
            }

            if (returnVal == null)
            {
                try
                {
                    Tracer.WriteLine("Trying to get Self Service value (" + value + ") from HKLM\\Software\\Obrotro\\Dazzle");

                    using (Microsoft.Win32.RegistryKey subKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Obrotro\Dazzle", false))
                    {
                        if (subKey != null)
                        {
                            returnVal = subKey.GetValue(value, defaultValue);
                        }
                    }
                }
                catch
                {
                    Tracer.WriteLine("GetSelfServiceRegistryValue: Unable to access HKLM\\Software\\Obrotro\\Dazzle");
                }

            }

            return returnVal;
        }


        /// <summary>
        /// True only when the Version value parses and is strictly later than the hard-coded
        /// required version. An equal version, a missing value or an unparseable string gives
        /// false.
        /// </summary>
        private static bool IsSelfServiceInstalled()
        {
            bool ssInstalled = false;
            try
            {
                object versionRegVal = null;

                versionRegVal = GetSelfServiceRegistryValue("Version", null);

                if (versionRegVal != null)
                {
                    string ssVersion = (string)versionRegVal;
                    Tracer.WriteLine("Self Service version is " + ssVersion);
                    Version installedSSVersion = new Version(ssVersion);
                    Version requiredSSVersion = new Version("2.1.0.32645");
                    // If the installed version is later than the required version
                    if (installedSSVersion.CompareTo(requiredSSVersion) > 0)
                    {
                        Tracer.WriteLine("Installed SelfService later than required (2.1)");
                        ssInstalled = true;
                    }
                    else
                    {
                        Tracer.WriteLine("Installed SelfService earlier than required (2.1)");
                    }
                }
                else
                {
                    Tracer.WriteLine("Unable to get SelfService version from registry");
                }
            }
            catch (Exception)
            {
                Tracer.WriteLine("Exception getting SelfService version from registry");
                // do nothing
            }
            return ssInstalled;
        }

        /// <summary>
        /// Lookup order is the user value in HKCU, then WSCReconnectMode in HKCU, then
        /// WSCReconnectMode in HKLM; the first one found wins, and Default (3) is used when none
        /// is. The conversion runs outside the try, so a value Convert.ToInt32 cannot parse throws
        /// to the caller.
        /// </summary>
        private static WhenToReconnectEnum GetWorkspaceControlReconnectMode()
        {
            WhenToReconnectEnum reconnectMode = WhenToReconnectEnum.Default;
            object reconnectModeRegVal = null;
            try
            {
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Obrotro\Dazzle", false))
                {
                    // Look for the user-specified reconnect mode first (WSCReconnectModeUser)
                    // If that's not there, look for "WSCReconnectMode"
                    if (key != null)
                    {
                        string regDefValName = "WSCReconnectModeUser";
                        reconnectModeRegVal = key.GetValue(regDefValName, null);
                        if (reconnectModeRegVal == null)
                        {
                            regDefValName = "WSCReconnectMode";
                            reconnectModeRegVal = key.GetValue(regDefValName, null);
                        }
                    }
                }

                // If we didn't find it under HKCU, look under HKLM
                if (reconnectModeRegVal == null)
                {
                    using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Obrotro\Dazzle", false))
                    {
                        if (key != null)
                        {
                            reconnectModeRegVal = key.GetValue("WSCReconnectMode", null);
                        }
                    }
                }
            }
            catch (Exception)
            {
                Tracer.WriteLine("Exception getting SelfService registry reconnect mode");
            }

            // if reconnectModeRegVal has been set in either HKCU or HKLM, convert it
            // from string val to reconnectMode enum type
            if (reconnectModeRegVal != null)
            {
                // A stored "11", for example, becomes OnLaunch | OnRefresh | OnWindowsLogin.
                reconnectMode = (WhenToReconnectEnum)Convert.ToInt32(reconnectModeRegVal);
                Tracer.WriteLine("SelfService ReconnectMode from registry = " + reconnectMode.ToString());
            }

            // If we have not gotten it from the registry, default values will be used
            return reconnectMode;
        }

        /// <summary>
        /// Reads HKLM only. Only a string equal to "False", ignoring case, turns user changes off.
        /// A missing key, a missing value or any other text allows them, and a non-string value
        /// throws on the cast and is caught, leaving true.
        /// </summary>
        private static bool WorkspaceControlAllowUserConfigChanges()
        {
            // By default, allow changes if there is no WSCAllowSettingsChanges value
            bool fAllowChanges = true;
            try
            {
                // The admin may turn off the user's ability to change
                // workspace control reconnect modes.
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Obrotro\Dazzle", false))
                {
                    if (key != null)
                    {
                        object regVal = null;
                        regVal = key.GetValue("WSCAllowSettingsChanges", null);
                        if (regVal != null)
                        {
                            string strVal = (string)regVal;
                            if (String.Equals(strVal, "False", StringComparison.OrdinalIgnoreCase))
                            {
                                fAllowChanges = false;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                Tracer.WriteLine("Exception getting SelfService registry reconnect mode");
                // do nothing
            }
            Tracer.WriteLine("AllowReconnectChanges = " + fAllowChanges);

            return fAllowChanges;
        }
        #endregion

        #region PluginsPane
        /// <summary>
        /// Status text longer than the 256-character buffer is cut off.
        /// </summary>
        private static string GetMessageFromStatus(int code, int subCode)
        {
            StringBuilder statusMessage = new StringBuilder(256);
            MessageFromStatusW(code, subCode, statusMessage, 256);
            return statusMessage.ToString();
        }

        /// <summary>
        /// Adds one row for a plug-in container; the store is extended with the container name so
        /// later reads fall under that container. The row is skipped when AppReceiverComponent is
        /// set, when Visible is false (rechecked in the other store for user-store entries), or
        /// when no name is found. The name comes from the InstallDetect key in HKLM, then HKCU,
        /// then the configured Name. Both cells keep the extended store in their Tag for the status
        /// thread and the context menu.
        /// </summary>
        private static void AddPluginToList(DataGridView dgList, bool localInventory, string pluginStore, string guid)
        {
            bool hidden = false;
            pluginStore = pluginStore + guid + @"\";
            CfgGetBoolean(localInventory, pluginStore + "AppReceiverComponent", hidden, ref hidden);
            // only the latest cfg entries have the Visible key; others will have to rely on the AppReceiverComponent key
            bool visible = true;
            CfgGetBoolean(localInventory, pluginStore + "Visible", visible, ref visible);
            if (localInventory == false)
            {
                if (visible == true)
                {
                    // just to be safe we will read it from HKCU
                    CfgGetBoolean(true, pluginStore + "Visible", visible, ref visible);
                }
            }
            if (hidden == false)
            {
                // only show if it's admin pref visible
                if (visible == true)
                {
                    DataGridViewRow dgListRow = new DataGridViewRow();
                    StringBuilder sbName = new StringBuilder(256);
                    UInt32 uStrSize = 256;
                    CfgGetString(localInventory, pluginStore + "Name", "", sbName, ref uStrSize);
                    string pluginName = sbName.ToString();
                    // change if someone has installed under this key
                    string displayName = string.Empty;
                    Microsoft.Win32.RegistryKey regDispNameSrc = null;
                    try
                    {
                        regDispNameSrc = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Obrotro\InstallDetect\" + guid, false);
                        // A missing key makes OpenSubKey return null. GetValue then throws, and
                        // the catch leaves displayName empty, so the next source is tried.
                        displayName = (string)regDispNameSrc.GetValue("DisplayName", pluginName);
                        regDispNameSrc.Close();
                    }
                    catch
                    {
                    }
                    // test HKCU as well
                    if (String.IsNullOrEmpty(displayName))
                    {
                        try
                        {
                            regDispNameSrc = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Obrotro\InstallDetect\" + guid, false);
                            displayName = (string)regDispNameSrc.GetValue("DisplayName", pluginName);
                            regDispNameSrc.Close();
                        }
                        catch
                        {
                        }
                    }
                    if (!String.IsNullOrEmpty(displayName))
                    {
                        pluginName = displayName;
                    }
                    if (pluginName.Length > 0)
                    {
                        StringBuilder sbPluginVersion = new StringBuilder(64);
                        UInt32 oStrSize = (UInt32)sbPluginVersion.Capacity;
                        CfgGetString(localInventory, pluginStore + "Version", "", sbPluginVersion, ref oStrSize);
                        DataGridViewTextBoxCell gridCell = new DataGridViewTextBoxCell();
                        gridCell.Value = pluginName;
                        gridCell.Tag = pluginStore;

                        if (sbPluginVersion.Length > 0)
                        {
                            // For example, name "Name" with version "1.2" shows as "Name (1.2)".
                            gridCell.Value = gridCell.Value + " (" + sbPluginVersion.ToString() + ")";
                        }
                        dgListRow.Cells.Add(gridCell);
                        DataGridViewTextBoxCell statusCell = new DataGridViewTextBoxCell();
                        statusCell.Tag = pluginStore;
                        dgListRow.Cells.Add(statusCell);
                        dgListRow.MinimumHeight = 30;
                        dgList.Rows.Add(dgListRow);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the context menu for a row and shows it at pos, in form client coordinates. The
        /// GUID is cut from the row's store key. If the plug-in's StatusCode is anything other than
        /// not-available, the plug-in is asked to publish its menu, which is then read from the
        /// store and built by RecurseMenu. Otherwise a Start item is offered when a start command
        /// can be found. An empty menu gets one disabled placeholder item.
        /// </summary>
        private static void HandleRightClick(DataGridView dgList, int RowIndex, System.Drawing.Point pos)
        {
            dgList.Rows[RowIndex].Cells[0].Selected = true;
            Control c = dgList;
            // The grid sits in mainPane on the form.
            ControlPanel mainForm = c.Parent.Parent as ControlPanel;
            ContextMenu rcMenu = new ContextMenu();
            rcMenu.Tag = mainForm;

            string pluginStoreKey = (string)dgList.Rows[RowIndex].Cells[0].Tag;
            string guid = "";
            // The GUID is taken only when the braces span exactly 38 characters, the length of the
            // braced pattern in sampleGuid. Without braces both indexes are -1, the span is 1, and
            // guid stays "".
            int iBracket = pluginStoreKey.IndexOf('{');
            int iCloseBracket = pluginStoreKey.IndexOf('}');
            string sampleGuid = "{11111111-1111-1111-1111-111111111111}";

            if (iCloseBracket - iBracket + 1 == sampleGuid.Length)
            {
                guid = pluginStoreKey.Substring(iBracket, sampleGuid.Length);
            }

            UInt32 plugStatus = Status_const.AR_STATUS_PLUGIN_STATUS_NOT_AVAILABLE;
            // Status not available doubles as the default when StatusCode is absent. Any other
            // status takes the plug-in menu path.
            CfgGetUInt(true, pluginStoreKey + "StatusCode", Status_const.AR_STATUS_PLUGIN_STATUS_NOT_AVAILABLE, ref plugStatus);
            if (plugStatus != Status_const.AR_STATUS_PLUGIN_STATUS_NOT_AVAILABLE)
            {
                // The plug-in is asked to publish its menu before the Menu value is read.
                ClientMenusRequested(new StringBuilder(guid));
                UInt32 uStrSize = 4096;
                StringBuilder sbMenu = new StringBuilder((int)uStrSize);
                if (CfgGetString(true, pluginStoreKey + "Menu", "", sbMenu, ref uStrSize) && sbMenu.Length > 0)
                {
                    // One command per line, in the format RecurseMenu parses.
                    string[] menuCmds = sbMenu.ToString().Split('\n');
                    RecurseMenu(rcMenu, menuCmds, guid, 0);
                }
            }
            else
            {
                Tracer.WriteLine("Looking for StartCommand");
                StringBuilder startCommand = new StringBuilder(4096);
                UInt32 uStrSize = 4096;
                // The start command is looked for in the configuration store first, then in two
                // InstallDetect registry keys named by the GUID.
                CfgGetString(false, pluginStoreKey + "StartCommand", "", startCommand, ref uStrSize);

                // if nothing, try the HKCU install detect entry
                if (startCommand.Length <= 0)
                {
                    Tracer.WriteLine(@"Looking for StartCommand in HKCU\Software\Obrotro\Receiver\InstallDetect");
                    Microsoft.Win32.RegistryKey regInstallDetectEntryCU = null;
                    try
                    {
                        regInstallDetectEntryCU = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Obrotro\Receiver\InstallDetect\" + guid, false);
                        if (regInstallDetectEntryCU != null)
                        {
                            // Inserting at 0 into the empty builder fills it with the registry
                            // text.
                            startCommand.Insert(0, (string)regInstallDetectEntryCU.GetValue("StartCommand", ""));
                            regInstallDetectEntryCU.Close();
                        }
                    }
                    catch
                    {
                    }
                }
                if (startCommand.Length <= 0)
                {
                    Tracer.WriteLine(@"Looking for StartCommand in HKCU\Software\Obrotro\InstallDetect");

                    // if still nothing, try the machine install detect entry keyed by guid
                    Microsoft.Win32.RegistryKey regInstallDetectEntry = null;
                    try
                    {
                        regInstallDetectEntry = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Obrotro\InstallDetect\" + guid, false);
                        if (regInstallDetectEntry != null)
                        {
                            startCommand.Insert(0, (string)regInstallDetectEntry.GetValue("StartCommand", ""));
                            regInstallDetectEntry.Close();
                        }
                    }
                    catch
                    {
                    }
                }
                Tracer.WriteLine("StartCommand=" + startCommand.ToString());

                if (startCommand.Length > 0)
                {
                    MenuItem newMenuItem = new MenuItem(global::ControlPanel.Properties.Resources.plugins_start);
                    newMenuItem.Name = pluginStoreKey;
                    // The form rides along in Tag, although startPlugin_Click uses only the Name.
                    newMenuItem.Tag = mainForm;
                    newMenuItem.Click += new EventHandler(startPlugin_Click);
                    rcMenu.MenuItems.Add(newMenuItem);
                }
            }
            if (rcMenu.MenuItems.Count == 0)
            {
                MenuItem newMenuItem = new MenuItem(global::ControlPanel.Properties.Resources.plugins_no_items);
                newMenuItem.Enabled = false;
                rcMenu.MenuItems.Add(newMenuItem);
            }
            rcMenu.Show(mainForm, pos);
        }


        /// <summary>
        /// Ignores clicks on the header row (index -1). The grid is invalidated so the selection
        /// painting follows the click, and a right click opens the menu at the cursor, converted to
        /// form coordinates.
        /// </summary>
        private static void pluginList_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                DataGridView dgList = sender as DataGridView;
                dgList.Invalidate();

                if (e.Button == MouseButtons.Right)
                {
                    Control c = dgList;
                    ControlPanel mainForm = c.Parent.Parent as ControlPanel;
                    HandleRightClick(dgList, e.RowIndex, mainForm.PointToClient(Cursor.Position));
                }
            }
        }

        /// <summary>
        /// The menu item's Name is the row's store key. A braced span of exactly 38 characters is
        /// taken as the GUID and the plug-in is started; anything else does nothing.
        /// </summary>
        private static void startPlugin_Click(object sender, EventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            string itemKey = menuItem.Name;

            int iBracket = itemKey.IndexOf('{');
            int iCloseBracket = itemKey.IndexOf('}');
            int length = iCloseBracket - iBracket + 1;

            if (38 == length)
            {
                string guid = itemKey.Substring(iBracket, length);
                StartPlugin(new StringBuilder(guid));
            }
        }

        private static void pluginList_RowEnter(object sender, DataGridViewCellEventArgs e)
        {

        }

        /// <summary>
        /// Repaints the row being left so its focus rectangle is erased.
        /// </summary>
        private static void pluginList_RowLeave(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dl = sender as DataGridView;
            dl.InvalidateRow(e.RowIndex);
        }

        /// <summary>
        /// Draws the focus rectangle only on the current row, and only while the grid has focus.
        /// </summary>
        private static void pluginList_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView dgList = sender as DataGridView;
            Rectangle rowBounds = e.RowBounds;

            if (dgList.Focused)
            {
                if (dgList.CurrentCellAddress.Y == e.RowIndex)
                {
                    e.DrawFocus(rowBounds, true);
                }
            }
        }

        /// <summary>
        /// Shift+F10 and Space open the current row's context menu as a right click would, placed
        /// 30 pixels into the main pane at the current cell's height.
        /// </summary>
        private static void pluginList_KeyUp(object sender, KeyEventArgs e)
        {
            if ((e.Shift && e.KeyCode == Keys.F10) || (e.KeyCode == Keys.Space))
            {
                DataGridView dgList = sender as DataGridView;

                if (dgList.CurrentRow.Index >= 0)
                {
                    Control c = dgList;
                    ControlPanel mainForm = c.Parent.Parent as ControlPanel;
                    int currentIndex = dgList.CurrentCellAddress.Y;
                    Rectangle r = dgList.GetCellDisplayRectangle(0, currentIndex, true);
                    Point p = r.Location;

                    Point mainPaneLoc = (mainForm.Controls["mainPane"] as DoubleBufferedPanel).Location;
                    Point dgListLoc = (mainForm.Controls["mainPane"].Controls["pluginList"] as DataGridView).Location;
                    // The grid and cell positions are relative to their parents, so mainPane's
                    // offset and the grid's offset are added to reach form coordinates.
                    Point pos = new Point(mainPaneLoc.X + 30, mainPaneLoc.Y + dgListLoc.Y + p.Y);

                    HandleRightClick(dgList, dgList.CurrentRow.Index, pos);
                }
            }
        }

        /// <summary>
        /// Paints data cells itself. A selected row gets a vertical gradient, an outline and the
        /// highlight text colour; other rows get the normal background. The text is then drawn
        /// vertically centred. Header cells and cells without a value fall through to default
        /// painting.
        /// </summary>
        public static void pluginList_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            Color fontCol = GenericTextCol;
            if (e.Value != null)
            {
                if (e.RowIndex >= 0)
                {
                    DataGridView dgList = sender as DataGridView;
                    bool rowIsSelected = false;
                    foreach (DataGridViewTextBoxCell gridCell in dgList.Rows[e.RowIndex].Cells)
                    {
                        // One selected cell marks the whole row, so both columns paint the same
                        // way.
                        rowIsSelected |= gridCell.Selected;
                    }

                    if (rowIsSelected)
                    {
                        LinearGradientBrush b = new LinearGradientBrush(e.CellBounds, PluginHighlightLow, PluginHighlightHigh, LinearGradientMode.Vertical);
                        fontCol = GenericTextHighlight;
                        // Paint highlight background
                        e.Graphics.FillRectangle(b, e.CellBounds);
                        b.Dispose();
                        // Paint glowing edge for rollover
                        Pen p = new Pen(PluginHighlightHigh);
                        e.Graphics.DrawRectangle(p, e.CellBounds);
                        p.Dispose();
                    }
                    else
                    {
                        e.Paint(e.CellBounds, DataGridViewPaintParts.Background);
                    }

                    string buttonText = e.Value.ToString();

                    {
                        int x = e.CellBounds.Left;
                        int width = e.CellBounds.Width;
                        SolidBrush buttonBrush = new SolidBrush(fontCol);
                        Font thisFont = c_GenericTextFont;
                        SizeF size = e.Graphics.MeasureString(buttonText, thisFont, width);
                        // Vertical centring: in a 30-pixel cell, 13-pixel text starts 8.5 pixels
                        // below the top.
                        RectangleF textLoc = new RectangleF(x, e.CellBounds.Y + ((e.CellBounds.Height / 2) - (size.Height / 2)), size.Width, size.Height);
                        // Draw string
                        e.Graphics.DrawString(buttonText, thisFont, buttonBrush, textLoc);
                        e.Handled = true;
                        return;
                    }
                }
                e.Handled = false;
            }
        }

        /// <summary>
        /// Hover tint. The background painted by pluginList_CellPainting for unselected rows picks
        /// up this cell style colour.
        /// </summary>
        private static void pluginList_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                DataGridView editGrid = sender as DataGridView;
                foreach (DataGridViewTextBoxCell gridCell in editGrid.Rows[e.RowIndex].Cells)
                {
                    if (Accessibility.IsHighContrastModeOn)
                    {
                        gridCell.Style.BackColor = SystemColors.Window;
                    }
                    else
                    {
                        gridCell.Style.BackColor = PluginHighlightLow;
                    }
                }
            }
        }

        /// <summary>
        /// Restores the grid background colour set by the builder.
        /// </summary>
        private static void pluginList_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                DataGridView editGrid = sender as DataGridView;
                foreach (DataGridViewTextBoxCell gridCell in editGrid.Rows[e.RowIndex].Cells)
                {
                    gridCell.Style.BackColor = editGrid.BackgroundColor;
                }
            }
        }
        #endregion

        #region ManagePluginsTab
        /// <summary>
        /// Fields taken from one Error record of ErrorLog.xml.
        /// </summary>
        private struct LogError
        {
            public uint Id;
            public uint Code;
            public string Text;
            public string TimeStamp;
            public string Message;
            public string Parameter;
            public uint Flags;
        }

        // Delegate to create the Update check pane
        private delegate void delegateCreateUpdateCheckPane(Panel pane, int x, int y);

        /// <summary>
        /// Read the next error reported in the Inventory
        /// </summary>
        /// <param name="Reader">XML Document reader for the Log file</param>
        /// <param name="err">the information we're interested in concerning the retrieved error</param>
        /// <returns></returns>
        private static bool ReadNextError(XmlTextReader Reader, ref LogError err)
        {
            // Advances the reader to the next Error element and takes Flags, Id and Code from its
            // attributes. It then reads up to the element's end tag, storing the last text seen
            // before each Text, TimeStamp, Message and Parameter end tag. It returns false at end
            // of file or on any exception, such as a missing file or a non-numeric attribute.
            // Flags, Id and Code are assigned only when present, so a missing attribute keeps the
            // previous record's value.
            bool errorFound = false;
            try
            {
                // look for the next error
                while (Reader.Read())
                {
                    if ((Reader.NodeType == XmlNodeType.Element) && (Reader.Name == "Error"))
                    {
                        errorFound = true;
                        break;
                    }
                }
                //
                if (!errorFound) return false;
                // Read Attributes
                while (true)
                {
                    // The first pass runs while the reader is still on the element itself, whose
                    // name matches none of the three.
                    if (Reader.Name == "Flags") err.Flags = UInt32.Parse(Reader.Value);
                    if (Reader.Name == "Id") err.Id = UInt32.Parse(Reader.Value);
                    if (Reader.Name == "Code") err.Code = UInt32.Parse(Reader.Value);

                    if (!Reader.MoveToNextAttribute()) break;
                }
                // Read Elements
                string attributeValue = "";
                bool readElement = true;
                err.Text = err.TimeStamp = err.Message = err.Parameter = "";
                while (readElement && Reader.Read())
                {
                    if (Reader.NodeType == XmlNodeType.Text)
                    {
                        attributeValue = Reader.Value;
                    }

                    if (Reader.NodeType == XmlNodeType.EndElement)
                    {
                        switch (Reader.Name)
                        {
                            case "Error": readElement = false; break;
                            case "Text": err.Text = attributeValue; break;
                            case "TimeStamp": err.TimeStamp = attributeValue; break;
                            case "Message": err.Message = attributeValue; break;
                            case "Parameter": err.Parameter = attributeValue; break;

                            default: break;
                        }
                        // Cleared so that an end tag with no text of its own records "".
                        attributeValue = "";
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same focus rule as the plug-in grid, drawn in white and black.
        /// </summary>
        private static void errorList_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView dgList = sender as DataGridView;
            Rectangle rowBounds = e.RowBounds;

            if (dgList.Focused)
            {
                if (dgList.CurrentCellAddress.Y == e.RowIndex)
                {
                    ControlPaint.DrawFocusRectangle(e.Graphics, rowBounds, Color.White, Color.Black);
                }
            }
        }

        /// <summary>
        /// Draws "1.", "2." and so on at the left of each error, with the wrapped text 20 pixels
        /// in. Header rows and null values are left to default painting.
        /// </summary>
        public static void errorList_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.Value != null)
            {
                Color fontCol = GenericTextCol;

                if (e.RowIndex >= 0)
                {
                    DataGridView dgList = sender as DataGridView;
                    DataGridViewTextBoxCell cell = dgList.Rows[e.RowIndex].Cells[e.ColumnIndex] as DataGridViewTextBoxCell;
                    if (cell.Selected == true)
                    {
                        LinearGradientBrush b = new LinearGradientBrush(e.CellBounds, PluginHighlightLow, PluginHighlightHigh, LinearGradientMode.Vertical);
                        fontCol = GenericTextHighlight;

                        // Paint highlight background
                        e.Graphics.FillRectangle(b, e.CellBounds);
                        b.Dispose();

                        // Paint glowing edge for rollover
                        Pen p = new Pen(PluginHighlightHigh);
                        e.Graphics.DrawRectangle(p, e.CellBounds);
                        p.Dispose();
                    }
                    else
                    {
                        e.Paint(e.CellBounds, DataGridViewPaintParts.Background);
                    }

                    string buttonText = (string)cell.Value;
                    Size proposed = new Size(e.CellBounds.Width - 20, e.CellBounds.Height);
                    Size size = TextRenderer.MeasureText(e.Graphics, buttonText, c_GenericTextFont, proposed, TextFormatFlags.WordBreak);

                    // Just figure out the Y, since the X is fixed.
                    Rectangle       textLoc = new Rectangle(e.CellBounds.Left + 20, e.CellBounds.Y, size.Width, size.Height);

                    TextRenderer.DrawText(e.Graphics, (e.RowIndex + 1) + ".", c_GenericTextFont, new Point(e.CellBounds.X, e.CellBounds.Y), fontCol, Color.Transparent);
                    TextRenderer.DrawText(e.Graphics, buttonText, c_GenericTextFont, textLoc, fontCol, Color.Transparent, TextFormatFlags.NoPrefix | TextFormatFlags.WordBreak);
                    e.Handled = true;
                    return;
                }
                e.Handled = false;
            }
        }

        /// <summary>
        /// Returns the installation folder from HKLM, or from HKCU when HKLM fails or is absent,
        /// but only if the SDK DLL exists in that folder; otherwise it returns "". The folder is
        /// used as a prefix, so it is expected to end with a separator.
        /// </summary>
        private static string GetCCMSDKLocation()
        {
            Microsoft.Win32.RegistryKey RegInstallFolder = null;
            try
            {
                RegInstallFolder = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Obrotro\Install\ICA Client", false);
            }
            catch
            {
                // If opening HKLM throws, HKCU is tried here; if HKLM simply returns null, HKCU is
                // tried below.
                try
                {
                    RegInstallFolder =
                    Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Obrotro\Install\ICA Client", false);
                }
                catch
                {
                }
            }

            if (RegInstallFolder == null)
            {
                try
                {
                    RegInstallFolder = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Obrotro\Install\ICA Client", false);
                }
                catch
                {
                }
            }

            if (RegInstallFolder != null)
            {
                string path = RegInstallFolder.GetValue("InstallFolder").ToString();
                RegInstallFolder.Close();

                if (System.IO.File.Exists(path + "ccmsdk.dll"))
                {
                    return path;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Enabled only when the SDK folder is found, can be put on PATH, and at least one session
        /// is active. PATH is searched case-insensitively and is extended, for this process only,
        /// when the folder is missing from it.
        /// </summary>
        public static bool ConnectionCenterEnabled(object sender)
        {
            string path = GetCCMSDKLocation();
            bool canEnable = !String.IsNullOrEmpty(path);
            if (canEnable)
            {
                canEnable = false;
                string PATH = Environment.GetEnvironmentVariable("PATH");
                // A folder that is only part of a longer PATH entry also counts as present.
                bool inPath = PATH.ToLower().Contains(path.ToLower());
                if (!inPath)
                {
                    PATH = PATH + ";" + path;
                    try
                    {
                        Environment.SetEnvironmentVariable("path", PATH);
                        inPath = true;
                    }
                    catch { }
                }
                if (inPath)
                {
                    CCMInitialize("ReceiverControlPanel");
                    Int64 session = 0;
                    CCMGetActiveSessionCount(ref session);
                    canEnable = session > 0;
                    CCMUninitialize();
                }
            }
            return canEnable;
        }

        /// <summary>
        /// Starts the executable from the SDK folder and brings its window forward. When the folder
        /// is missing or starting fails, an already running window with that class name is brought
        /// forward and posted a message instead.
        /// </summary>
        private static void ConnectionCenterClick(object sender, LinkLabelLinkClickedEventArgs e)
        {
            bool success = false;

            if (GetCCMSDKLocation().Length > 0)
            {
                try
                {
                    System.Diagnostics.Process.Start(GetCCMSDKLocation() + "concentr.exe");
                    success = true;
                    IntPtr wnd = FindWindow("TWI Connection Center", null);
                    if (wnd != IntPtr.Zero)
                    {
                        SetForegroundWindow(wnd);
                    }
                }
                catch { }
            }
            if (!success)
            {
                IntPtr wnd = FindWindow("TWI Connection Center", null);
                if (wnd != IntPtr.Zero)
                {
                    SetForegroundWindow(wnd);
                    PostMessage(wnd, 0x111, (IntPtr)10, IntPtr.Zero);
                }
            }
        }

        /// <summary>
        /// Creates the folder when it is missing, so the watcher and the log reader always have a
        /// path to use.
        /// </summary>
        private static string ReceiverLocalAppData()
        {
            string path = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            path += @"\Obrotro\Receiver";
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }
            return path;
        }

        /// <summary>
        /// Builds the panel below the plug-in grid from ErrorLog.xml. A first pass keeps, as the
        /// error to show, the first record with one of two codes and flag bit 2 set, and stops at
        /// the first record with the success code, keeping its timestamp. The update-check and
        /// session links follow. Below them comes either that error or, when only a success was
        /// found, a grid of every flag-2 error met before the success record.
        /// </summary>
        private static DoubleBufferedPanel GenerateLastUpdateCheckPane(Panel pane, int x, int lastUpdateCheckPaneY)
        {
            DoubleBufferedPanel lastUpdateCheckPane = new DoubleBufferedPanel();
            lastUpdateCheckPane.Size = new Size(pane.Width - x, pane.Height - lastUpdateCheckPaneY);
            lastUpdateCheckPane.Location = new Point(x, lastUpdateCheckPaneY);
            lastUpdateCheckPane.Name = "lastUpdateCheckPane";
            lastUpdateCheckPane.Tag = "";

            int y = 0;
            string lastSuccessfulUpdateCheck = null;
            LogError lastError = new LogError();
            bool dialogError = false;
            try
            {
                using (XmlTextReader ErrorLogDocReader = new XmlTextReader(ReceiverLocalAppData() + @"\ErrorLog.xml"))
                {
                    LogError err = new LogError();
                    while (ReadNextError(ErrorLogDocReader, ref err))
                    {
                        // Once an error has been latched, the code test is skipped, so only the
                        // first qualifying record is kept; continue skips the success test for
                        // that record.
                        if (!dialogError) if ((err.Code == 4352) || (err.Code == 115))
                            {
                                // We've got an error code that is the result of a call being made to Update
                                if ((err.Flags & 2) == 2)
                                {
                                    // The flag for showing dialog is set, so this is the start of an Update Call
                                    lastError = err;
                                    dialogError = true;
                                    continue;
                                }
                            }
                        // At least check for a successful update
                        if (err.Code == 4358)
                        {
                            // The reader moves in file order, so this is the first success record
                            // in the file.
                            lastSuccessfulUpdateCheck = err.TimeStamp;
                            break;
                        }
                    }
                }
            }
            catch { }

            y = 0;

            if (!string.IsNullOrEmpty(lastSuccessfulUpdateCheck))
            {    // We've found a successful update timestamp, but going to display an error if found
                // The label text is the resource prefix followed by the timestamp exactly as
                // stored in the log.
                FormattedLabelAssist lastSuccessfulUpdateCheckTime = new FormattedLabelAssist("lastSuccessfulUpdateCheck", global::ControlPanel.Properties.Resources.plugins_last_successful_update_check + lastSuccessfulUpdateCheck, 0, 0);
                lastSuccessfulUpdateCheckTime.AutoSize = false;

                // calculate how big this is going to get (width is a given)
                using (Graphics g = pane.CreateGraphics())
                {
                    // The label wraps within the pane width less x; the measured height is kept,
                    // and the width is then set to that full span.
                    lastSuccessfulUpdateCheckTime.Size = g.MeasureString(lastSuccessfulUpdateCheckTime.Text, lastSuccessfulUpdateCheckTime.Font, (pane.Width) - x).ToSize();
                    lastSuccessfulUpdateCheckTime.Width = pane.Width - x;
                }
                lastUpdateCheckPane.Controls.Add(lastSuccessfulUpdateCheckTime);
                Point formattedPoint = lastUpdateCheckPane.Controls["lastSuccessfulUpdateCheck"].Location;
                y = formattedPoint.Y + lastUpdateCheckPane.Controls["lastSuccessfulUpdateCheck"].Height;
            }
            lastUpdateCheckPane.Controls.Add(new FormattedLink("CheckForUpdates", global::ControlPanel.Properties.Resources.plugins_check_for_updates, 0, y, new LinkLabelLinkClickedEventHandler(control_Clicked)));

            bool updatesDisabled = false;
            CfgGetBoolean(true, "RunningWithoutBroadcaster", updatesDisabled, ref updatesDisabled);

            bool networkAvailable = true;
            CfgGetBoolean(true, "NetworkConnectivity", networkAvailable, ref networkAvailable);

            // Update checks need network connectivity, RunningWithoutBroadcaster unset, and the
            // updates UI enabled.
            lastUpdateCheckPane.Controls["CheckForUpdates"].Enabled = networkAvailable && !updatesDisabled && IsEnabledUpdatesUI();
            lastUpdateCheckPane.Controls.Add(new FormattedLink("ConnectionCenter", global::ControlPanel.Properties.Resources.adv_concenter, (lastUpdateCheckPane.Controls["CheckForUpdates"].Location.X + lastUpdateCheckPane.Controls["CheckForUpdates"].Width + 20), y, new LinkLabelLinkClickedEventHandler(ConnectionCenterClick)));
            // The native session check runs every time the panel is rebuilt.
            lastUpdateCheckPane.Controls["ConnectionCenter"].Enabled = ConnectionCenterEnabled(pane.Parent);

            {
                Point formattedPoint = lastUpdateCheckPane.Controls["CheckForUpdates"].Location;
                y = formattedPoint.Y + lastUpdateCheckPane.Controls["CheckForUpdates"].Height + 10;

                if (dialogError)
                {
                    // The latched error gets a red heading above its timestamp, text and message.
                    lastUpdateCheckPane.Controls.Add(new FormattedLabelAssist("errorTitle", global::ControlPanel.Properties.Resources.update_check_error, 0, y));
                    lastUpdateCheckPane.Controls["errorTitle"].ForeColor = Color.Red;
                    {
                        Point loc = lastUpdateCheckPane.Controls["errorTitle"].Location;
                        y = loc.Y + lastUpdateCheckPane.Controls["errorTitle"].Height + 10;
                    }
                    
                    Panel lastErrorPane = new Panel();
                    lastErrorPane.AutoScroll = true;
                    lastErrorPane.Location = new Point(0, y);
                    // The error panel scrolls within the space left below the heading.
                    lastErrorPane.Size = new Size(lastUpdateCheckPane.Width, lastUpdateCheckPane.Height - y);
                    lastErrorPane.Controls.Add(new FormattedLabelAssist("lastUpdateCheck", lastError.TimeStamp, 0, 0));
                    FormattedLabelAssist lastErrorMessage = new FormattedLabelAssist("lastError", lastError.Text, 0, lastErrorPane.Controls["lastUpdateCheck"].Location.Y + lastErrorPane.Controls["lastUpdateCheck"].Height);
                    lastErrorMessage.AutoSize = true;
                    lastErrorPane.Controls.Add(lastErrorMessage);
                    FormattedLabelAssist lastErrorDetails = new FormattedLabelAssist("lastErrorDetails", lastError.Message, 0, lastErrorPane.Controls["lastError"].Location.Y + lastErrorPane.Controls["lastError"].Height + 10);
                    lastErrorPane.Controls.Add(lastErrorDetails);

                    lastUpdateCheckPane.Controls.Add(lastErrorPane);
                }
                else if (lastSuccessfulUpdateCheck != null)
                {
                    // check xml file for errors with flag 2 set
                    List<LogError> pluginErrors = new List<LogError>();
                    try
                    {
                        // A second pass over the same file, looking only at records before the
                        // first success.
                        using (XmlTextReader ErrorLogDocReader = new XmlTextReader(ReceiverLocalAppData() + @"\ErrorLog.xml"))
                        {
                            LogError err = new LogError();
                            while (ReadNextError(ErrorLogDocReader, ref err))
                            {
                                if (err.Code == 4358)
                                {
                                    break;
                                }
                                // Bit 2 decides: Flags 3 qualifies and Flags 1 does not.
                                if ((err.Flags & 2) == 2)
                                {
                                    pluginErrors.Add(err);
                                }
                            }
                        }
                    }
                    catch { }

                    if (pluginErrors.Count > 0)
                    {
                        Panel pluginErrorsPane = new Panel();
                        pluginErrorsPane.Location = new Point(0, y);
                        pluginErrorsPane.Size = new Size(lastUpdateCheckPane.Width, lastUpdateCheckPane.Height - y);

                        FormattedLabelAssist errorTitle = new FormattedLabelAssist("errorTitle", global::ControlPanel.Properties.Resources.plugins_update_errors, 0, 0);
                        errorTitle.ForeColor = Color.Red;
                        pluginErrorsPane.Controls.Add(errorTitle);

                        DoubleBufferedDataGridView errorList = new DoubleBufferedDataGridView();
                        errorList.Location = new Point(0, pluginErrorsPane.Controls["errorTitle"].Location.Y + pluginErrorsPane.Controls["errorTitle"].Height + 5);
                        errorList.AllowUserToAddRows = false;
                        errorList.AllowUserToDeleteRows = false;
                        errorList.AllowUserToResizeRows = false;
                        errorList.AllowUserToResizeColumns = false;
                        errorList.ColumnHeadersVisible = false;
                        errorList.RowHeadersVisible = false;
                        errorList.BackgroundColor = pane.BackColor;
                        errorList.ScrollBars = ScrollBars.Vertical;
                        errorList.BorderStyle = BorderStyle.None;
                        errorList.Name = "errorList";
                        errorList.MultiSelect = false;
                        errorList.ReadOnly = true;
                        errorList.EnableHeadersVisualStyles = false;
                        errorList.Font = c_GenericTextFont;
                        errorList.ForeColor = GenericTextCol;
                        errorList.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                        errorList.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
                        errorList.CellBorderStyle = DataGridViewCellBorderStyle.None;
                        errorList.CellPainting += new DataGridViewCellPaintingEventHandler(errorList_CellPainting);
                        errorList.RowPostPaint += new DataGridViewRowPostPaintEventHandler(errorList_RowPostPaint);

                        // The grid fills the panel below its heading.
                        errorList.Size = new System.Drawing.Size(pluginErrorsPane.Width, pluginErrorsPane.Height - errorList.Location.Y);

                        DataGridViewColumn errorInformation = new DataGridViewColumn();
                        errorInformation.Name = "errorInformation";
                        errorInformation.HeaderText = "Plug-in";
                        errorInformation.Width = errorList.Width;
                        errorList.Columns.Add(errorInformation);

                        using (Graphics g = errorList.CreateGraphics())
                        {
                            foreach (LogError pluginError in  pluginErrors)
                            {
                                DataGridViewRow rowToPlace = new DataGridViewRow();
                                DataGridViewTextBoxCell errorInfo = new DataGridViewTextBoxCell();
                                errorInfo.Value = pluginError.Text + "\n" + pluginError.Message;
                                rowToPlace.Cells.Add(errorInfo);
                                SizeF textSz = g.MeasureString(pluginError.Text, c_GenericTextFont, errorList.Width);
                                SizeF msgSz = g.MeasureString(pluginError.Message, c_GenericTextFont, errorList.Width);
                                rowToPlace.Height = textSz.ToSize().Height + msgSz.ToSize().Height + 8;      // Add 8 pixels to cope with the CRLF row separator
                                errorList.Rows.Add(rowToPlace);
                            }
                        }

                        pluginErrorsPane.Controls.Add(errorList);
                        lastUpdateCheckPane.Controls.Add(pluginErrorsPane);

                        // Starts with nothing selected, so no row paints highlighted.
                        errorList.ClearSelection();
                    }
                }
                return lastUpdateCheckPane;
            }
        }

        /// <summary>
        /// Stops the status thread and the file watcher. It runs through the main pane's cleanup
        /// callback when another pane replaces this one or the pane is disposed.
        /// </summary>
        private static void CleanupPluginsPane()
        {
            if (c_UpdateMonitor != null)
            {
                c_UpdateMonitor.Abort();
                c_UpdateMonitor = null;
            }

            if (c_FileWatcher != null)
            {
                c_FileWatcher.EnableRaisingEvents = false;
                c_FileWatcher.Dispose();
                c_FileWatcher = null;
            }
        }

        /// <summary>
        /// Builds the plug-ins pane. It holds a two-column grid of plug-ins gathered from three
        /// enumerations, and below it either the last-update panel with a watcher on ErrorLog.xml
        /// (when IsReceiverInside is false) or a single session link. A status thread refreshes the
        /// grid's second column.
        /// </summary>
        private static void ManagePluginsClick(object sender, MouseEventArgs e)
        {
            SaveTabDataLocally(sender);
            Control c = sender as Control;
            ControlPanel mainForm = c.Parent as ControlPanel;
            DoubleBufferedPanel mainPane = mainForm.CreateMainPane();

            // Plugins pane
            {
                Point nextPos = new Point(0, 0);
                String paneTitle = Remove_ShortCut(global::ControlPanel.Properties.Resources.plugins_manage);
                mainPane.Controls.Add(new FormattedTitle("plugins", paneTitle, nextPos.X, 0));

                DoubleBufferedDataGridView dgList = new DoubleBufferedDataGridView();
                dgList.Location = new Point(nextPos.X, mainPane.Controls["plugins"].Location.Y + mainPane.Controls["plugins"].Height + 10);
                dgList.AllowUserToAddRows = false;
                dgList.AllowUserToDeleteRows = false;
                dgList.AllowUserToResizeRows = false;
                dgList.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
                dgList.RowHeadersVisible = false;
                dgList.BackgroundColor = mainPane.BackColor;
                dgList.ScrollBars = ScrollBars.Vertical;
                dgList.BorderStyle = BorderStyle.None;
                dgList.Name = "pluginList";
                dgList.MultiSelect = false;
                dgList.ReadOnly = true;
                dgList.EnableHeadersVisualStyles = false;
                dgList.Font = c_GenericTextFont;
                dgList.ForeColor = GenericTextCol;
                dgList.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
                dgList.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                dgList.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
                dgList.CellBorderStyle = DataGridViewCellBorderStyle.None;
                dgList.StandardTab = true;
                dgList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                dgList.CellPainting += new DataGridViewCellPaintingEventHandler(pluginList_CellPainting);
                dgList.CellMouseClick += new DataGridViewCellMouseEventHandler(pluginList_CellMouseClick);
                dgList.CellMouseEnter += new DataGridViewCellEventHandler(pluginList_CellMouseEnter);
                dgList.CellMouseLeave += new DataGridViewCellEventHandler(pluginList_CellMouseLeave);
                dgList.RowEnter += new DataGridViewCellEventHandler(pluginList_RowEnter);
                dgList.RowLeave += new DataGridViewCellEventHandler(pluginList_RowLeave);
                dgList.RowPostPaint += new DataGridViewRowPostPaintEventHandler(pluginList_RowPostPaint);
                dgList.KeyUp += new KeyEventHandler(pluginList_KeyUp);
                dgList.EnableFakeRightClick(true);

                dgList.Width = mainPane.Width - 2 * nextPos.X;

                DataGridViewColumn pluginName = new DataGridViewColumn();
                pluginName.Name = "pluginName";
                pluginName.HeaderText = global::ControlPanel.Properties.Resources.Plug_inTile;
                // The name column takes two thirds of the width and the status column one third.
                pluginName.Width = dgList.Width * 2 / 3;
                dgList.Columns.Add(pluginName);

                DataGridViewColumn status = new DataGridViewColumn();
                status.Name = "pluginName";
                status.HeaderText = global::ControlPanel.Properties.Resources.Plug_inStatus;
                status.Width = dgList.Width / 3;
                dgList.Columns.Add(status);

                List<string> pluginStoreKeys = new List<string>();

                // Get user-installed plugins
                StringBuilder pluginStoreKey = new StringBuilder(4096);
                int i = 0;
                UInt32 cbMaxStore = 4096;
                // User inventory first; each name is recorded so that later passes skip it.
                while (CfgEnumContainers(false, @"Inventory", (uint)i, pluginStoreKey, ref cbMaxStore))
                {
                    AddPluginToList(dgList, false, @"Inventory\", pluginStoreKey.ToString());
                    pluginStoreKeys.Add(pluginStoreKey.ToString());
                    i++;
                    // The size and the buffer are reset for each index.
                    cbMaxStore = 4096;
                    pluginStoreKey = new StringBuilder(4096);
                }

                // Get preinstalled plugins
                i = 0;
                // The machine inventory adds only plug-ins that the user inventory lacked.
                while (CfgEnumContainers(true, @"Inventory", (uint)i, pluginStoreKey, ref cbMaxStore))
                {
                    if (pluginStoreKeys.Contains(pluginStoreKey.ToString()) == false)
                    {
                        AddPluginToList(dgList, true, @"Inventory\", pluginStoreKey.ToString());
                        pluginStoreKeys.Add(pluginStoreKey.ToString());
                    }
                    i++;
                    cbMaxStore = 4096;
                    pluginStoreKey = new StringBuilder(4096);
                }

                // Get service plugins
                i = 0;
                // Service entries are skipped when already listed, and they are not added to the
                // seen list themselves.
                while (CfgEnumContainers(false, @"Inventory\Services", (uint)i, pluginStoreKey, ref cbMaxStore))
                {
                    if (pluginStoreKeys.Contains(pluginStoreKey.ToString()) == false)
                    {
                        AddPluginToList(dgList, false, @"Inventory\Services\", pluginStoreKey.ToString());
                    }
                    i++;
                    cbMaxStore = 4096;
                    pluginStoreKey = new StringBuilder(4096);
                }

                // Measured before the grid is added; the grid takes half of this height and the
                // panel below it gets the rest.
                int iAvailableHeight = mainPane.Height - dgList.Location.Y;
                mainPane.Controls.Add(dgList);

                dgList.Height = iAvailableHeight / 2;

                int y = HorizontalDivider(mainPane, nextPos.X, dgList);
                if (!IsReceiverInside())
                {
                    DoubleBufferedPanel lastUpdateCheck = GenerateLastUpdateCheckPane(mainPane, nextPos.X, y);

                    mainPane.Controls.Add(lastUpdateCheck);

                    // Watches only last-write changes to ErrorLog.xml; fsw_Changed then rebuilds
                    // the panel.
                    c_FileWatcher = new FileSystemWatcher(ReceiverLocalAppData(), "ErrorLog.xml");
                    c_FileWatcher.NotifyFilter = NotifyFilters.LastWrite;
                    c_FileWatcher.Changed += new FileSystemEventHandler(fsw_Changed);
                    c_FileWatcher.EnableRaisingEvents = true;
                }
                else
                {
                    mainPane.Controls.Add(new FormattedLink("ConnectionCenter", global::ControlPanel.Properties.Resources.adv_concenter, nextPos.X,  y, new LinkLabelLinkClickedEventHandler(ConnectionCenterClick)));
                    mainPane.Controls["ConnectionCenter"].Enabled = ConnectionCenterEnabled(mainPane);
                }
                // Started for both layouts. The thread is not marked as background, so
                // CleanupPluginsPane is what stops it.
                c_UpdateMonitor = new Thread(new ParameterizedThreadStart(updateMonitorThread));
                c_UpdateMonitor.Start(mainPane);

                // Registered after the watcher and the thread exist, so the cleanup always finds
                // both.
                mainPane.SetCleanupFn(new CleanupPane(CleanupPluginsPane));

                if (dgList.RowCount > 0)
                {
                    // Row 0 starts selected when there are plug-ins.
                    dgList.Rows[0].Selected = true;
                }
                // Settings Pane Buttons
                FormatSettingsPane(mainForm.Controls["buttonPanel"] as Panel, new EventHandler(ApplyTabChanges), new EventHandler(Gen_cancel_Click), new EventHandler(Gen_ok_Click));
            }

            mainForm.SetActiveMenu(c.Name);
        }

        // This method is called when the file watcher detects a change in the .Xml log file.
        private static void CreateUpdateCheckPane(Panel pane, int x, int y)
        {
            // Get rid of old plugin pane.
            pane.Controls["lastUpdateCheckPane"].Dispose();

            // Runs on the UI thread through Invoke. Disposing the old panel also removes it from
            // the pane, and the replacement is built at the same position.
            pane.Controls.Add(GenerateLastUpdateCheckPane(pane, x, y));
        }

        // This method is called when the Last Update check file has changed.
        // The old last update check pane is destroyed and a new one is made.
        private static void fsw_Changed(object sender, FileSystemEventArgs e)
        {
            // Get main pane
            DoubleBufferedPanel pane = GetMainPane();
            // Called on a watcher thread. The pane is found through c_Form, and the rebuild is
            // marshalled to the UI thread; a null pane means none has been created yet.
            if (pane != null)
            {
                // get last update check pane point
                int x = pane.Controls["lastUpdateCheckPane"].Location.X;
                int y = pane.Controls["lastUpdateCheckPane"].Location.Y;

                // Load a new one
                pane.Invoke(new delegateCreateUpdateCheckPane(CreateUpdateCheckPane), pane, x, y);
            }
        }

        /// <summary>
        /// Every 5 seconds, reads each row's status code and sub-code and sets the status cell's
        /// text on the UI thread. The code is read from the first store, and only if that read
        /// fails are both values read from the other store. 36 is the sub-code used when none is
        /// stored.
        /// </summary>
        private static void updateMonitorThread(object o)
        {
            DoubleBufferedPanel p = o as DoubleBufferedPanel;
            while (true)
            {
                if (p.Controls.ContainsKey("pluginList"))
                {
                    DataGridView dgList = p.Controls["pluginList"] as DataGridView;
                    foreach (DataGridViewRow gridRow in dgList.Rows)
                    {
                        DataGridViewTextBoxCell statusCell = gridRow.Cells[1] as DataGridViewTextBoxCell;
                        string pluginStoreKey = statusCell.Tag as string;
                        UInt32 statusCode = Status_const.AR_STATUS_PLUGIN_STATUS_NOT_AVAILABLE;
                        UInt32 statusSubCode = 36;
                        // The return value says whether the first store had the value.
                        bool localInventory = CfgGetUInt(true, pluginStoreKey + "StatusCode", statusCode, ref statusCode);
                        if (localInventory == true)
                        {
                            CfgGetUInt(true, pluginStoreKey + "StatusSubCode", statusSubCode, ref statusSubCode);
                        }
                        else
                        {
                            CfgGetUInt(false, pluginStoreKey + "StatusCode", statusCode, ref statusCode);
                            CfgGetUInt(false, pluginStoreKey + "StatusSubCode", statusSubCode, ref statusSubCode);
                        }
                        string status = GetMessageFromStatus((int)statusCode, (int)statusSubCode);
                        // The cell belongs to the UI thread, so it is set there.
                        p.Invoke(new MethodInvoker(delegate { statusCell.Value = status; }));
                    }
                }
                Thread.Sleep(5 * 1000);    // Update every 5 seconds
            }
        }
        #endregion

        #region HelpTab

        /// <summary>
        /// Builds the help pane: an online-help link, enabled only when a user guide address is
        /// configured, and a support section of four rows whose values are links, plain text or a
        /// disabled "not set up" label. Tab indexes alternate between label and value from 2 to 10.
        /// </summary>
        static private void HelpClick(object sender, MouseEventArgs e)
        {
            SaveTabDataLocally(sender);
            Control c = sender as Control;
            ControlPanel mainForm = c.Parent as ControlPanel;
            DoubleBufferedPanel mainPane = mainForm.CreateMainPane();

            Point nextPos = new Point(0, 0);

            {
                // Online Help Section
                mainPane.Controls.Add(new FormattedTitle("help", global::ControlPanel.Properties.Resources.help_online_title, nextPos.X, 0));
                mainPane.Controls["help"].TabIndex = 0;

                Panel onlineHelpGroupBox = new Panel();
                onlineHelpGroupBox.Name = "onlineHelpGroupBox";
                onlineHelpGroupBox.AccessibleRole = AccessibleRole.Pane;
                onlineHelpGroupBox.AccessibleName = global::ControlPanel.Properties.Resources.help_online_title;
                onlineHelpGroupBox.Location = new Point(nextPos.X, mainPane.Controls["help"].Location.Y + mainPane.Controls["help"].Height + 10);

                FormattedLink helpLink = new FormattedLink("helplink", global::ControlPanel.Properties.Resources.help_online_text, nextPos.X, 0, new LinkLabelLinkClickedEventHandler(OnlineClick));
                helpLink.AccessibleName = global::ControlPanel.Properties.Resources.help_online_text;
                helpLink.AccessibleDescription = "";
                onlineHelpGroupBox.Controls.Add(helpLink);
                onlineHelpGroupBox.Size = new Size(mainPane.Width - nextPos.X, onlineHelpGroupBox.Controls["helplink"].Location.Y + onlineHelpGroupBox.Controls["helplink"].Height);

                mainPane.Controls.Add(onlineHelpGroupBox);
                mainPane.Controls["onlineHelpGroupBox"].Controls["helplink"].Enabled = OnlineLinkEnabled(sender);
                mainPane.Controls["onlineHelpGroupBox"].Controls["helplink"].TabIndex = 1;
            }

            {
                // Contact Support Section
                int y = HorizontalDivider(mainPane, nextPos.X, mainPane.Controls["onlineHelpGroupBox"]);
                nextPos = new Point(0, y);
                mainPane.Controls.Add(new FormattedTitle("support", global::ControlPanel.Properties.Resources.help_supportpane_title, nextPos.X, y));
                mainPane.Controls["support"].TabIndex = 2;

                Panel supportGroupBox = new Panel();
                supportGroupBox.Name = "supportGroupBox";
                supportGroupBox.AccessibleRole = AccessibleRole.Pane;
                supportGroupBox.AccessibleName = global::ControlPanel.Properties.Resources.help_supportpane_title;
                supportGroupBox.Location = new Point(nextPos.X, mainPane.Controls["support"].Location.Y + mainPane.Controls["support"].Height + 10);
                supportGroupBox.Controls.Add(new FormattedLabel("supportemail", global::ControlPanel.Properties.Resources.help_supportpane_email, nextPos.X, 0));
                supportGroupBox.Controls["supportemail"].TabIndex = 3;
                supportGroupBox.Controls.Add(new FormattedLabel("supportwebsite", global::ControlPanel.Properties.Resources.help_supportpane_web, nextPos.X, supportGroupBox.Controls["supportemail"].Location.Y + supportGroupBox.Controls["supportemail"].Height + 5));
                supportGroupBox.Controls["supportwebsite"].TabIndex = 5;
                supportGroupBox.Controls.Add(new FormattedLabel("supportphone", global::ControlPanel.Properties.Resources.help_supportpane_phone, nextPos.X, supportGroupBox.Controls["supportwebsite"].Location.Y + supportGroupBox.Controls["supportwebsite"].Height + 5));
                supportGroupBox.Controls["supportphone"].TabIndex = 7;
                supportGroupBox.Controls.Add(new FormattedLabel("supportgta", global::ControlPanel.Properties.Resources.help_supportpane_gta, nextPos.X, supportGroupBox.Controls["supportphone"].Location.Y + supportGroupBox.Controls["supportphone"].Height + 5));
                supportGroupBox.Controls["supportgta"].TabIndex = 9;
                supportGroupBox.Size = new Size(mainPane.Width - nextPos.X, supportGroupBox.Controls["supportgta"].Location.Y + supportGroupBox.Controls["supportgta"].Height);
                mainPane.Controls.Add(supportGroupBox);

                // Values line up 10 pixels past the widest label: label widths 60, 70, 55 and 80
                // give an indent of 90.
                int hyperlinkIndent = Math.Max(mainPane.Controls["supportGroupBox"].Controls["supportemail"].Width, Math.Max(mainPane.Controls["supportGroupBox"].Controls["supportwebsite"].Width, Math.Max(mainPane.Controls["supportGroupBox"].Controls["supportgta"].Width, mainPane.Controls["supportGroupBox"].Controls["supportphone"].Width)));
                hyperlinkIndent += 10;

                UInt32 cbMaxSupportSetting = 4096;
                StringBuilder sbSupportSetting = new StringBuilder(4096);
                CfgGetString(false, "Inventory\\SupportEmailAddr", "", sbSupportSetting, ref cbMaxSupportSetting);
                string strSupportSetting = sbSupportSetting.ToString();
                if (strSupportSetting.Length > 0)
                {
                    FormattedLink emailaddr = new FormattedLink("supportemaillink", strSupportSetting, hyperlinkIndent + nextPos.X, supportGroupBox.Controls["supportemail"].Location.Y, new LinkLabelLinkClickedEventHandler(emailAddr_LinkClicked));
                    emailaddr.AccessibleName = global::ControlPanel.Properties.Resources.help_supportpane_email;
                    emailaddr.AccessibleDescription = "";
                    emailaddr.TabIndex = 4;
                    supportGroupBox.Controls.Add(emailaddr);
                }
                else
                {
                    // Placeholders sit 3 pixels further right than links, so their text lines up
                    // with link text.
                    FormattedLabel noemailaddr = new FormattedLabel("supportemaillink", global::ControlPanel.Properties.Resources.not_set_up, hyperlinkIndent + nextPos.X + 3, supportGroupBox.Controls["supportemail"].Location.Y);
                    noemailaddr.AccessibleName = global::ControlPanel.Properties.Resources.help_supportpane_email;
                    noemailaddr.TabIndex = 4;
                    supportGroupBox.Controls.Add(noemailaddr);
                    DisableControl(supportGroupBox.Controls["supportemaillink"]);
                }

                cbMaxSupportSetting = 4096;
                sbSupportSetting = new StringBuilder(4096);
                CfgGetString(false, "Inventory\\SupportWebSite", "", sbSupportSetting, ref cbMaxSupportSetting);
                strSupportSetting = sbSupportSetting.ToString();
                if (strSupportSetting.Length > 0)
                {
                    FormattedLink wwwaddr = new FormattedLink("supportwebsitelink", strSupportSetting, hyperlinkIndent + nextPos.X, supportGroupBox.Controls["supportwebsite"].Location.Y, new LinkLabelLinkClickedEventHandler(website_LinkClicked));
                    wwwaddr.AccessibleName = global::ControlPanel.Properties.Resources.help_supportpane_web;
                    wwwaddr.TabIndex = 6;
                    supportGroupBox.Controls.Add(wwwaddr);
                }
                else
                {
                    FormattedLabel nowwwaddr = new FormattedLabel("supportwebsitelink", global::ControlPanel.Properties.Resources.not_set_up, hyperlinkIndent + nextPos.X + 3, supportGroupBox.Controls["supportwebsite"].Location.Y);
                    nowwwaddr.AccessibleName = global::ControlPanel.Properties.Resources.help_supportpane_web;
                    nowwwaddr.TabIndex = 6;
                    supportGroupBox.Controls.Add(nowwwaddr);
                    DisableControl(supportGroupBox.Controls["supportwebsitelink"]);
                }

                cbMaxSupportSetting = 4096;
                sbSupportSetting = new StringBuilder(4096);
                CfgGetString(false, "Inventory\\SupportPhoneNumber", "", sbSupportSetting, ref cbMaxSupportSetting);
                strSupportSetting = sbSupportSetting.ToString();
                if (strSupportSetting.Length > 0)
                {
                    FormattedLabelAssist phoneNumber = new FormattedLabelAssist("supportphonenumber", strSupportSetting, hyperlinkIndent + nextPos.X + 3, supportGroupBox.Controls["supportphone"].Location.Y);
                    phoneNumber.AccessibleName = global::ControlPanel.Properties.Resources.help_supportpane_phone;
                    phoneNumber.TabIndex = 8;
                    supportGroupBox.Controls.Add(phoneNumber);
                }
                else
                {
                    FormattedLabel noPhone = new FormattedLabel("supportphonenumber", global::ControlPanel.Properties.Resources.not_set_up, hyperlinkIndent + nextPos.X + 3, supportGroupBox.Controls["supportphone"].Location.Y);
                    noPhone.AccessibleName = global::ControlPanel.Properties.Resources.help_supportpane_phone;
                    noPhone.TabIndex = 8;
                    supportGroupBox.Controls.Add(noPhone);
                    DisableControl(supportGroupBox.Controls["supportphonenumber"]);
                }

                cbMaxSupportSetting = 4096;
                sbSupportSetting = new StringBuilder(4096);
                CfgGetString(false, "Inventory\\SupportGTAAddr", "", sbSupportSetting, ref cbMaxSupportSetting);
                strSupportSetting = sbSupportSetting.ToString();
                if (strSupportSetting.Length > 0)
                {
                    FormattedLink gtaaddr = new FormattedLink("supportgtaaddr", strSupportSetting, hyperlinkIndent + nextPos.X, supportGroupBox.Controls["supportgta"].Location.Y, new LinkLabelLinkClickedEventHandler(gta_LinkClicked));
                    gtaaddr.AccessibleName = global::ControlPanel.Properties.Resources.help_supportpane_gta;
                    gtaaddr.TabIndex = 10;
                    supportGroupBox.Controls.Add(gtaaddr);
                }
                else
                {
                    FormattedLabel noGtaAddr = new FormattedLabel("supportgtaaddr", global::ControlPanel.Properties.Resources.not_set_up, hyperlinkIndent + nextPos.X + 3, supportGroupBox.Controls["supportgta"].Location.Y);
                    supportGroupBox.Controls.Add(noGtaAddr);
                    noGtaAddr.AccessibleName = global::ControlPanel.Properties.Resources.help_supportpane_gta;
                    noGtaAddr.TabIndex = 10;
                    DisableControl(supportGroupBox.Controls["supportgtaaddr"]);
                }
            }

            FormatSettingsPane(mainForm.Controls["buttonPanel"] as Panel, new EventHandler(ApplyTabChanges), new EventHandler(Gen_cancel_Click), new EventHandler(Gen_ok_Click));
            mainForm.SetActiveMenu(c.Name);
        }

        /// <summary>
        /// Returns true as soon as one of the four support values is non-empty, checking email, web
        /// site, phone and GTA address in that order.
        /// </summary>
        private static bool ContactSupportEnabled(object sender)
        {
            // returns true if at least one "Support: " string is anything
            UInt32 cbMaxSupportSetting = 4096;
            StringBuilder sbSupportSetting = new StringBuilder(4096);
            CfgGetString(false, "Inventory\\SupportEmailAddr", "", sbSupportSetting, ref cbMaxSupportSetting);
            if (sbSupportSetting.Length > 0)
            {
                return true;
            }
            cbMaxSupportSetting = 4096;
            sbSupportSetting = new StringBuilder(4096);
            CfgGetString(false, "Inventory\\SupportWebSite", "", sbSupportSetting, ref cbMaxSupportSetting);
            if (sbSupportSetting.Length > 0)
            {
                return true;
            }
            cbMaxSupportSetting = 4096;
            sbSupportSetting = new StringBuilder(4096);
            CfgGetString(false, "Inventory\\SupportPhoneNumber", "", sbSupportSetting, ref cbMaxSupportSetting);
            if (sbSupportSetting.Length > 0)
            {
                return true;
            }
            cbMaxSupportSetting = 4096;
            sbSupportSetting = new StringBuilder(4096);
            CfgGetString(false, "Inventory\\SupportGTAAddr", "", sbSupportSetting, ref cbMaxSupportSetting);
            if (sbSupportSetting.Length > 0)
            {
                return true;
            }
            return false;
        }

        private static void startLinkThread(Object o)
        {
            String url = (String)o;

            // If url is non empty
            if (url.Length > 0)
            {
                // Check whether the URL is valid or not.
                if (Microsoft.IE.Manager.IsValidURL(url))
                {
                    try
                    {
                        System.Diagnostics.Process.Start("xdg-open", AsOneArgument(url));
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(global::ControlPanel.Properties.Resources.Help_link_error, Resources.ObrotroProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                else
                {
                    url = "http://" + url;
                    if (Microsoft.IE.Manager.IsValidURL(url))
                    {
                        try
                        {
                            System.Diagnostics.Process.Start("xdg-open", AsOneArgument(url));
                        }
                        catch (Exception)
                        {
                            MessageBox.Show(global::ControlPanel.Properties.Resources.Help_link_error, Resources.ObrotroProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                        }
                    }
                    else
                    {
                        MessageBox.Show(global::ControlPanel.Properties.Resources.Help_link_Invalid, Resources.ObrotroProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                    }
                }
            }
            else
            {
                MessageBox.Show(global::ControlPanel.Properties.Resources.Help_link_Invalid, Resources.ObrotroProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        // The opener takes the address as one argument, quoted whatever it holds (Mono splits the
        // arguments string at unquoted spaces, as in "mailto: " + address).
        private static string AsOneArgument(string address)
        {
            // Backslashes are doubled before quotes are escaped, so the added escapes are not
            // escaped again. The text a b becomes "a b", quotes included, and a"b becomes "a\"b".
            return "\"" + address.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }

        /*
         * A new thread is opened for each link clicked, so that launching a browser
         * (a relatively slow process) does not block the GUI thread.
         */
        private static void HelpLinkThread(Object o)
        {

            String currentUrl = (String) o;
            String URL = globalizeUrl(currentUrl);
            // If url is non empty
            if (URL.Length > 0)
            {
                // Check whether the URL is valid or not.
                if (Microsoft.IE.Manager.IsValidURL(URL))
                {
                    // URL may contain a culture name for localised URL.
                    // Check whether the URL contains the value properly or not.
                    if (!verifyG11NURL(URL))
                    {
                        URL = currentUrl;
                    }
                    try
                    {
                        System.Diagnostics.Process.Start("xdg-open", AsOneArgument(URL));
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(global::ControlPanel.Properties.Resources.Help_link_error, Resources.ObrotroProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
                else
                {
                    URL = "http://" + URL;
                    if (Microsoft.IE.Manager.IsValidURL(URL))
                    {
                        // URL may contain a culture name for localised URL.
                        // Check whether the URL contains the value properly or not.
                        if (!verifyG11NURL(URL))
                        {
                            URL = "http://" + currentUrl;
                        }
                        try
                        {
                            System.Diagnostics.Process.Start("xdg-open", AsOneArgument(URL));
                        }
                        catch (Exception)
                        {
                            MessageBox.Show(global::ControlPanel.Properties.Resources.Help_link_error, Resources.ObrotroProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                    }
                    else
                    {
                        MessageBox.Show(global::ControlPanel.Properties.Resources.Help_link_Invalid, Resources.ObrotroProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
            else
            {
                MessageBox.Show(global::ControlPanel.Properties.Resources.Help_link_Invalid, Resources.ObrotroProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// The link text is passed with "mailto: " in front, space included.
        /// </summary>
        private static void emailAddr_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Thread newLinkThread = new Thread(new ParameterizedThreadStart(startLinkThread));
            newLinkThread.Start("mailto: " + (sender as LinkLabel).Text);
        }

        private static void website_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Thread newLinkThread = new Thread(new ParameterizedThreadStart(startLinkThread));
            newLinkThread.Start((sender as LinkLabel).Text);
        }

        /// <summary>
        /// Uses the stored GTA address rather than the link text, and does nothing when that
        /// address is empty.
        /// </summary>
        private static void gta_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            StringBuilder sbGTAAddr = new StringBuilder(4096);
            UInt32 cbMaxSupportSetting = 4096;
            CfgGetString(false, "Inventory\\SupportGTAAddr", "", sbGTAAddr, ref cbMaxSupportSetting);
            if (!String.IsNullOrEmpty(sbGTAAddr.ToString()))
            {
                Thread newLinkThread = new Thread(new ParameterizedThreadStart(startLinkThread));
                newLinkThread.Start(sbGTAAddr.ToString());
            }
        }

        public static bool GTALinkEnabled()
        {
            UInt32 cbMaxSupportSetting = 4096;
            StringBuilder sbGTAAddr = new StringBuilder(4096);
            CfgGetString(false, "Inventory\\SupportGTAAddr", "", sbGTAAddr, ref cbMaxSupportSetting);
            return sbGTAAddr.Length > 0;
        }

        /// <summary>
        /// Forwards to gta_LinkClicked, which ignores its event arguments.
        /// </summary>
        private static void GTAClick(object sender, MouseEventArgs e)
        {
            gta_LinkClicked(sender, null);
        }

        /// <summary>
        /// replace current locale to a localized URL
        /// </summary>
        /// <param name="currentUrl"></param>
        /// <returns></returns>
        private static String globalizeUrl(String currentUrl)
        {
            // Rewrites the last "/en/" in the URL for supported languages; with German as the
            // current culture, "x/en/help" becomes "x/de/help". Chinese is rewritten only for
            // zh-TW and zh-CN, lower-cased. Other cultures, and a "/en/" at position 0, leave the
            // URL unchanged. CurrentCulture is read here, not the UI culture that Main may change.
            string culture = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            String URL = currentUrl;
            if (CRLocale.Contains(culture.ToLower()))
            {

                String item;
                int index = currentUrl.LastIndexOf("/en/", StringComparison.OrdinalIgnoreCase);
                if (index > 0)
                {
                    // Skips the leading slash; the two letters are then removed and the culture
                    // code is inserted at the same place.
                    index = index + 1;
                    item = currentUrl.Remove(index, 2);
                    if (culture.Equals("zh", StringComparison.OrdinalIgnoreCase))
                    {
                        String c = CultureInfo.CurrentCulture.ToString();
                        if (c.Equals("zh-tw", StringComparison.OrdinalIgnoreCase) ||
                            c.Equals("zh-cn", StringComparison.OrdinalIgnoreCase))
                        {
                            URL = item.Insert(index, c.ToLower());
                        }
                    }
                    else
                    {
                        URL = item.Insert(index, culture);
                    }
                }
            }
            return URL;
        }

        /// <summary>
        /// Enabled when a user guide address is stored.
        /// </summary>
        public static bool OnlineLinkEnabled(object sender)
        {
            UInt32 cbMaxLen = 4096;
            StringBuilder userGuide = new StringBuilder((int)cbMaxLen);
            CfgGetString(false, "Inventory\\UserGuide", "", userGuide, ref cbMaxLen);

            return userGuide.Length > 0;
        }

        /// <summary>
        /// Falls back to the built-in help address when no user guide is stored.
        /// </summary>
        private static void OnlineClick(object sender, LinkLabelLinkClickedEventArgs e)
        {
            StringBuilder userGuide = new StringBuilder(4096);
            UInt32 cbMaxLen = 4096;
            CfgGetString(false, "Inventory\\UserGuide", "", userGuide, ref cbMaxLen);

            String link = userGuide.ToString();
            if (String.IsNullOrEmpty(link))
            {
                link = global::ControlPanel.Properties.Resources.help_online_link;
            }
            Thread newLinkThread = new Thread(new ParameterizedThreadStart(HelpLinkThread));
            newLinkThread.Start(link);
        }

        private static bool verifyG11NURL(string currentUrl)
        {
            // Requests the address using the default credentials. A 404 response gives false and
            // any other response gives true. The framework raises WebException for error statuses,
            // and those give false unless the status is Success. Other exception types are not
            // caught.
            bool isValidUrl = false;
            try
            {
                // Create a HttpWebRequest object for given URL.
                WebRequest request = WebRequest.Create(currentUrl);
                request.Credentials = CredentialCache.DefaultCredentials;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    // If response status is 404, set flag to false else set it to true.
                    if (HttpStatusCode.NotFound == response.StatusCode)
                    {
                        isValidUrl = false;
                    }
                    else
                    {
                        isValidUrl = true;
                    }
                }
            }
            catch (WebException exception)
            {
                // If the failure status is anything other than Success, set flag to false else set it to true.
                if (WebExceptionStatus.Success != exception.Status)
                {
                    isValidUrl = false;
                }
                else
                {
                    isValidUrl = true;
                }
            }
            return isValidUrl;
        }

        private static void copyright_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Thread newLinkThread = new Thread(new ParameterizedThreadStart(HelpLinkThread));
            newLinkThread.Start(global::ControlPanel.Properties.Resources.copyright_link);
        }

        private static void AboutClick(object sender, MouseEventArgs e)
        {
            SaveTabDataLocally(sender);
            Control c = sender as Control;
            ControlPanel mainForm = c.Parent as ControlPanel;
            DoubleBufferedPanel mainPane = mainForm.CreateMainPane();

            // Receiver summary pane
            Point iconPoint = AddIcon(mainPane, global::ControlPanel.Properties.Resources._000_Receiver_h32bit_32, 0, 0);
            // The title sits just right of the icon.
            mainPane.Controls.Add(new FormattedTitleAssist("receiver", global::ControlPanel.Properties.Resources.receiver_text, iconPoint.X, 0));

            // Following lines align 1 pixel inside the title.
            int x = mainPane.Controls["receiver"].Location.X + 1;

            String exeFile = Process.GetCurrentProcess().MainModule.FileName;
            FileVersionInfo version = FileVersionInfo.GetVersionInfo(exeFile);
            string versionStr = "";
            // The file version parts joined with dots, for example 4.2.0.100.
            if (version != null) versionStr = version.FileMajorPart.ToString() + "." + version.FileMinorPart.ToString() + "." + version.FileBuildPart.ToString() + "." + version.FilePrivatePart.ToString();
            // The label's wording depends on IsReceiverInside.
            string showVersion = (IsReceiverInside() ? global::ControlPanel.Properties.Resources.help_aboutpane_version : global::ControlPanel.Properties.Resources.help_aboutpane_updaterversion);
            showVersion += " " + versionStr;
            mainPane.Controls.Add(new FormattedLabelAssist("version", showVersion, x + 1, mainPane.Controls["receiver"].Location.Y + mainPane.Controls["receiver"].Height));


            int y = mainPane.Controls["version"].Location.Y + mainPane.Controls["version"].Height;
            if (!IsReceiverInside())
            {
                String userfile = Process.GetCurrentProcess().MainModule.FileName;
                // The folder of the running executable, up to and including its last backslash.
                userfile = userfile.Substring(0, userfile.LastIndexOf("\\") + 1);
                userfile += "Receiver.cfg";

                bool localInventoryOnly = false;
                string pipeLoc = "";
                UInt32 cbMaxLen = 512;
                StringBuilder sbPipe = new StringBuilder((int)cbMaxLen);
                // A successful read of an empty value sets pipeLoc to null, which skips both the
                // file fallback and the server line.
                localInventoryOnly = CfgGetString(false, "MerchServerAddress", "", sbPipe, ref cbMaxLen);
                if (localInventoryOnly)
                {
                    if (sbPipe.Length == 0)
                    {
                        localInventoryOnly = false;
                        pipeLoc = null;
                    }
                    else{
                        pipeLoc = sbPipe.ToString();
                    }
                }
                else
                {
                    // The first line of the file next to the executable is used only when the
                    // store read fails.
                    FileStream fileToProcess = null;
                    try
                    {
                        fileToProcess = new FileStream(userfile, FileMode.Open, FileAccess.Read);
                    }
                    catch { }

                    if (fileToProcess != null)
                    {
                        try
                        {
                            StreamReader reader = new StreamReader(fileToProcess);
                            pipeLoc = reader.ReadLine();
                            reader.Close();
                        }
                        catch { }

                        fileToProcess.Close();
                    }
                }

                y = y + 20;
                if (pipeLoc != null && pipeLoc.Length > 0)
                {
                    // UriBuilder supplies http when the text has no scheme; only the host part is
                    // shown.
                    UriBuilder uriBuilder = new UriBuilder(pipeLoc);

                    localInventoryOnly = true;
                    StringBuilder sbMessage = new StringBuilder(512);
                    UInt32 cbStrSize = 512;
                    CfgGetString(true, "ConnectivityStatusMessage", "", sbMessage, ref cbStrSize);

                    String hostLine = global::ControlPanel.Properties.Resources.merchandizing_server + uriBuilder.Host;
                    if (sbMessage.Length > 0)
                    {
                        // The connectivity message is appended lower-cased, in brackets.
                        hostLine = hostLine + " (" + sbMessage.ToString().ToLower() + ")";
                    }
                    mainPane.Controls.Add(new FormattedLabelAssist("merchserver", hostLine, x, y));
                    {
                        Point loc = mainPane.Controls["merchserver"].Location;
                        y = loc.Y + mainPane.Controls["merchserver"].Height + MAIN_PANE_Y / 4;
                    }
                }

                StringBuilder sbWorkload = new StringBuilder(4096);
                UInt32 cbMaxWorkload = 4096;
                CfgGetString(false, "Inventory\\LastWorkloadName", "", sbWorkload, ref cbMaxWorkload);

                bool noUpdates = false;
                CfgGetBoolean(false, "Inventory\\NoPluginUpdates", noUpdates, ref noUpdates);
                // Shows either the red no-updates notice or the delivery name, using a resource
                // text when no name is stored.
                if (noUpdates)
                {
                    mainPane.Controls.Add(new FormattedLabelAssist("nopluginupdates", global::ControlPanel.Properties.Resources.nopluginupdates, x, y));
                    mainPane.Controls["nopluginupdates"].ForeColor = System.Drawing.Color.Red;
                    {
                        Point loc = mainPane.Controls["nopluginupdates"].Location;
                        y = loc.Y + mainPane.Controls["nopluginupdates"].Height + 10;
                    }
                }
                else
                {
                    String showDelivery = global::ControlPanel.Properties.Resources.help_about_deliveryname + (sbWorkload.Length > 0 ? sbWorkload.ToString() : global::ControlPanel.Properties.Resources.help_about_nodelivery);
                    mainPane.Controls.Add(new FormattedLabelAssist("deliveryname", showDelivery, x, y));
                    {
                        Point loc = mainPane.Controls["deliveryname"].Location;
                        y = loc.Y + mainPane.Controls["deliveryname"].Height + 10;
                    }
                }
            }

            {
                // Copyright
                mainPane.Controls.Add(new FormattedLabel("copyright", global::ControlPanel.Properties.Resources.help_aboutpane_copyright, x, mainPane.Width, y + 10));
                y = mainPane.Controls["copyright"].Location.Y + mainPane.Controls["copyright"].Height;

                // Additional Help Info
                mainPane.Controls.Add(new FormattedLink("copyrightlink", global::ControlPanel.Properties.Resources.help_aboutpane_additionalinfo, x - 3, y, new LinkLabelLinkClickedEventHandler(copyright_LinkClicked)));

                FormatSettingsPane(mainForm.Controls["buttonPanel"] as Panel, new EventHandler(ApplyTabChanges), new EventHandler(Gen_cancel_Click), new EventHandler(Gen_ok_Click));
                mainForm.SetActiveMenu(c.Name);
            }
        }

        /// <summary>
        /// The item Name, submenuID and item id joined by "+", tells the plug-in library which item
        /// was chosen.
        /// </summary>
        public static void onMenuItemClick(object sender, EventArgs e)
        {
            MenuItem item = sender as MenuItem;

            IconItemSelected(new StringBuilder(item.Name));
        }
        #endregion

        /// <summary>
        /// Pairs with ReceiverRegister in the constructor.
        /// </summary>
        private void ControlPanel_FormClosed(object sender, FormClosedEventArgs e)
        {
            ReceiverUnregister(IntPtr.Zero);
        }

        /// <summary>
        /// Before the form is shown, it only records the tab for ControlPanel_Shown. Afterwards it
        /// selects the entry and builds its pane. The name must be a full entry name such as
        /// "menu:UIPane.pane"; an unknown name is ignored.
        /// </summary>
        public void SetTab(string tab)
        {
            foreach (MenuEntry l in mainMenuItems)
            {
                if (l.Name == tab)
                {
                    if (!m_FormShown)
                    {
                        m_InitialTab = tab;
                        break;
                    }
                    clickLabel(SetActiveMenu(tab), null);
                    break;
                }
            }
        }

        /// <summary>
        /// Focus drives navigation. Tab, a mnemonic, or a click (which calls Select) all focus an
        /// entry, and an entry that is not yet active is activated and its pane built.
        /// </summary>
        private void sidebar_controlGotFocus(object sender, EventArgs e)
        {
            MenuEntry l = sender as MenuEntry;

            if (!IsActiveMenu(l))
            {
                this.SetActiveMenu(l);
                this.clickLabel(l, null);
            }
        }

        /**
         * AddItem
         * 
         * Add an item (menu or sub-menu) to a menu.
         
         * menu       : The current menu/sub-menu
         * menuEntry  : The text to be displayed for the menu entry (when "-" a seperator is created)
         * itemID     : A string that uniquely identifies this entry (used to derive the selected entry)
         * submenuID  : A string that uniquely identifies the sub-menu in its parent
         * 
         * returns    : The item created. 
         */
        public static System.Windows.Forms.MenuItem AddItem(System.Windows.Forms.Menu menu, String menuEntry, String itemID, String submenuID, bool disabled, String tag)
        {
            // Returns the created item, separators included, so that RecurseMenu can make it the
            // current menu. The Name joins submenuID and itemID with "+", which is what
            // onMenuItemClick reports back.
            System.Windows.Forms.MenuItem item = null;

            if (menuEntry.Equals("-")) // <- indication of a seperator
            {
                item = new System.Windows.Forms.MenuItem("-");
                menu.MenuItems.Add(item);
            }
            else
            {
                item = new System.Windows.Forms.MenuItem(menuEntry, new System.EventHandler(onMenuItemClick));
                if (disabled)
                {
                    item.Enabled = false;
                }
                item.Name = submenuID + "+" + itemID;
                item.Tag = tag;
                menu.MenuItems.Add(item);
            }
            return item;
        }

        /**
         * GetParameter
         * 
         * Find the value of a named parameter in a string
         * Assumptions:
         *     = is used to separate the parameter from the value.
         *     value is terminated by (a)    space char (b)    ] character
         */
        public static String GetParameter(String command,
                                          String Parameter)
        {
            // Finds the first occurrence of Parameter followed by "=" anywhere in the command, and
            // returns the text up to the next space or "]". For the line push id=7 state=disabled
            // "Open", "id" gives "7" and "state" gives "disabled". A value at the very end of the
            // line, with no terminator after it, gives "".
            String result = "";
            Char[] terminators = { ']', ' ' };

            Parameter += "=";
            int paramposition = command.IndexOf(Parameter);
            if (paramposition != -1)
            {
                int posofterminator = command.IndexOfAny(terminators, paramposition);
                if (posofterminator != -1)
                {
                    result = command.Substring(paramposition + Parameter.Length, posofterminator - paramposition - Parameter.Length);
                }
            }
            return result;
        }

        /**
         * RecurseMenu
         * 
         * Recursively build a Receiver style menu
         * 
         * menu        : the menu in which to create entries
         * ops         : an array of strings containing commands to build receiver style menu
         * submenuID   : a unique sub-menu ID the includes the plugins guid and potentially other information
         * i           : the position within ops of the next command to execute.
         * 
         * returns     : the index of the next unprocessed command in ops
         */
        public static int RecurseMenu(System.Windows.Forms.Menu menu, String[] ops, String submenuID, int i)
        {
            // Builds nested menus from push and pop lines and ignores any other command. A push
            // adds an item under the current menu and makes it current; a pop moves back to the
            // parent, so every leaf item needs a pop after it. The recursive call continues the
            // same walk and returns at the end of ops. Example: push A, push B, pop, pop, push C
            // gives A containing B, with C beside A.
            int index = i;
            System.Windows.Forms.Menu curMenu = menu;

            while (index != ops.Length)
            {
                bool disabled = false;
                bool start = false;
                
                String execute = ops[index++];
                // The command is the text before the first space, or the whole line if there is no
                // space.
                int pos = execute.IndexOf(' ');
                String com;
                if (pos != -1)
                {
                    com = execute.Substring(0, pos);
                }
                else
                {
                    com = execute.Substring(0);
                }

                if (com == "push")
                {
                    String state = ControlPanel.GetParameter(execute, "state");
                    // Only state=disabled greys the item out.
                    disabled = (state == "disabled");
                    String id = ControlPanel.GetParameter(execute, "id");
                    String flags = ControlPanel.GetParameter(execute, "flags");
                    start = true; // required as the grey out is implemented differently
                    // Flags containing either marker set the item's Tag to one of two words;
                    // otherwise the Tag is empty.
                    bool isDazzleMenu = !(-1 == flags.IndexOf("menu_dazzle"));
                    bool isPreferencesMenu = !(-1 == flags.IndexOf("menu_preferences"));
                    string tag = "";

                    if (isDazzleMenu)
                    {
                        tag = "dazzle";
                    }
                    else if (isPreferencesMenu)
                    {
                        tag = "preferences";
                    }

                    // name of entry is entry in first quotes
                    String name = "";
                    // The name is everything between the first quote after the command and the
                    // last quote on the line.
                    int pos1 = execute.IndexOf('"', pos);
                    int pos2 = execute.LastIndexOf('"');
                    if (pos1 != -1 && pos2 != -1)
                    {
                        name = execute.Substring(pos1 + 1, pos2 - pos1 - 1);
                    }

                    // A push without a name adds nothing and keeps the current menu, although the
                    // recursive call still runs.
                    if (name != "")
                    {
                        if (start)
                        {
                            curMenu = ControlPanel.AddItem(curMenu, name, id, submenuID, disabled, tag);
                        }
                    }
                    index = ControlPanel.RecurseMenu(curMenu, ops, submenuID, index);
                }
                else if (com == "pop")
                {
                    // At the top level the current menu is not a MenuItem, so pop does nothing
                    // there.
                    if (curMenu != null)
                    {
                        if (curMenu is MenuItem)
                        {
                            curMenu = (curMenu as MenuItem).Parent;
                        }
                    }
                }
            }
            return index;
        }

        /// <summary>
        /// The class needs a parameterless constructor and a GetName method that returns a string.
        /// For example, a native DLL in the folder fails LoadFrom and gives "", so
        /// CreateNewMenuItem adds no entry for it. Each call loads the assembly into the process
        /// again by path.
        /// </summary>
        public string GetPaneName(string file)
        {
            try
            {
                // Every DLL in the program's folder is tried. Anything that fails to load, or has
                // no class whose name starts with "CRCTL", yields "" and so stays off the menu.
                // The first matching class supplies the title.
                Assembly paneAssembly = Assembly.LoadFrom(Path.Combine(PaneFolder, file));
                foreach (Type paneType in paneAssembly.GetTypes())
                {
                    if (paneType.IsClass && paneType.Name.StartsWith("CRCTL"))
                    {
                        object pane = Activator.CreateInstance(paneType);
                        object name = paneType.InvokeMember("GetName", BindingFlags.InvokeMethod, null, pane, null);
                        return (string)name;
                    }
                }
            }
            catch
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// Creates every CRCTL class in the DLL in turn, hands each the current fonts and colours,
        /// then lets it fill the given panel. Any failure ends the loop and is swallowed, which can
        /// leave the panel partly filled.
        /// </summary>
        public void PopulatePane(string file, Panel input)
        {
            try
            {
                Assembly paneAssembly = Assembly.LoadFrom(Path.Combine(PaneFolder, file));
                foreach (Type paneType in paneAssembly.GetTypes())
                {
                    if (paneType.IsClass && paneType.Name.StartsWith("CRCTL"))
                    {
                        object pane = Activator.CreateInstance(paneType);
                        paneType.InvokeMember("SetGenericTextFont", BindingFlags.InvokeMethod, null, pane, new object[] { c_GenericTextFont, GenericTextCol });
                        paneType.InvokeMember("SetGenericTitleFont", BindingFlags.InvokeMethod, null, pane, new object[] { c_GenericTitleFont, GenericTitleCol });
                        paneType.InvokeMember("PopulatePane", BindingFlags.InvokeMethod, null, pane, new object[] { input });
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Adds a sidebar entry named "menu:" plus Name, but only when Text is non-empty; an empty
        /// title, which GetPaneName returns for unusable DLLs, adds nothing. Setting Parent puts
        /// the entry on the form. Sub-entry names are built so clickLabel can parse them: "sub" +
        /// "menu:X" + ":0" reads "submenu:X:0".
        /// </summary>
        public void CreateNewMenuItem(string Name, string Text, EnableElementCallback EnableCheck, paneElement[] subMenus, bool isExternallyProvidedPane)
        {
            if (Text.Length > 0)
            {
                m_nMenuItems++;
                MenuEntry menuEntry = new MenuEntry();
                menuEntry.Name = "menu:" + Name;
                menuEntry.Parent = this;
                menuEntry.Font = c_GenericTextFont;
                menuEntry.ForeColor = GenericTitleCol;
                menuEntry.Text = Text;
                menuEntry.Location = new Point(40, 0);
                menuEntry.Visible = true;
                // Main entries keep their enable callback here, and sidebar_Paint calls it on each
                // repaint; sub-entries keep their paneElement instead.
                menuEntry.Tag2 = EnableCheck;
                Graphics g = this.CreateGraphics();
                // Sized from the measured text, so the sidebar's hit test covers the visible
                // label.
                menuEntry.Size = g.MeasureString(menuEntry.Text, menuEntry.Font).ToSize();
                menuEntry.AccessibleDescription = Remove_ShortCut(Text);
                if (m_nMenuItems == 1)
                {
                    menuEntry.TabStop = true;
                }
                else
                {
                    menuEntry.TabStop = false;
                }
                menuEntry.GotFocus += new EventHandler(sidebar_controlGotFocus);
                mainMenuItems.Add(menuEntry);

                if (subMenus != null)
                {
                    for (int i = 0; i < subMenus.Length; i++)
                    {
                        MenuEntry subEntry = new MenuEntry();
                        subEntry.Parent = menuEntry;
                        subEntry.Name = "sub" + menuEntry.Name + ":" + i.ToString();
                        subEntry.Text = subMenus[i].labelTitle.Text;
                        subEntry.ForeColor = menuEntry.ForeColor;
                        subEntry.Font = c_GenericTextFont;
                        subEntry.Visible = false;
                        subEntry.Location = menuEntry.Location;
                        subEntry.Size = g.MeasureString(subEntry.Text, subEntry.Font).ToSize();
                        // Sub-entries are enabled once, when they are created.
                        subEntry.Enabled = subMenus[i].Enable(this);
                        subEntry.Tag2 = subMenus[i];
                        mainMenuItems.Add(subEntry);
                    }
                }
                g.Dispose();
            }
        }

        /// <summary>
        /// Paints the sidebar: the background and right-edge shadow, then one row per entry in
        /// mainMenuItems, then the logo at the bottom. The first row is 53 pixels tall and the rest
        /// 40, so rows span 0–53, 53–93, 93–133. Each main entry's text is centred in its row, and
        /// updating its Location is what keeps the mouse hit tests aligned with the drawing.
        /// </summary>
        private void sidebar_Paint(object sender, PaintEventArgs e)
        {
            if (!Accessibility.IsHighContrastModeOn)
            {
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            }
            Panel sidebar = sender as Panel;
            FontProvider.PaintBackground(sidebar.ClientRectangle, e, 80, -10);

            int width = sidebar.ClientRectangle.Width;

            // Shadow along the right edge
            Rectangle shadowRect = new Rectangle(0, 3, 8, sidebar.ClientRectangle.Height);
            // An 8-pixel gradient brush fills a 4-pixel strip 5 pixels in from the right edge.
            LinearGradientBrush shadowBrush = new LinearGradientBrush(shadowRect, FontProvider.RadialInnerCol, FontProvider.RadialOuterCol, LinearGradientMode.Horizontal);
            e.Graphics.FillRectangle(shadowBrush, width - 5, 3, 4, sidebar.ClientRectangle.Height);
            shadowBrush.Dispose();

            ControlPaint.DrawBorder(e.Graphics, sidebar.DisplayRectangle, c_BorderColour, ButtonBorderStyle.Solid);

            Pen linePen = new Pen(FontProvider.RadialOuterCol);
            Brush selectedBrush;
            if (Accessibility.IsHighContrastModeOn)
            {
                selectedBrush = new SolidBrush(SystemColors.Highlight);
            }
            else
            {
                selectedBrush = new SolidBrush(sidebar.BackColor);
            }

            int[] tabHeights = new int[mainMenuItems.Count + 1];
            // tabHeights[i] is the height of row i, so only row 0 uses 53.
            tabHeights[0] = 53;
            int y = 0;
            for (int i = 0; i < mainMenuItems.Count; i++)
            {
                tabHeights[i + 1] = SIDEBAR_TAB_HEIGHT;
                int lineInset = 5;
                MenuEntry menuEntry = mainMenuItems[i] as MenuEntry;
                bool isMainMenu = menuEntry.Name.StartsWith("menu:");
                Rectangle tabRect = new Rectangle(0, y, width, tabHeights[i]);
                if (Accessibility.IsHighContrastModeOn)
                {
                    tabRect.Width = tabRect.Width - 1;
                }
                int textY = y + (tabRect.Height - menuEntry.Height) / 2;

                if (isMainMenu)
                {
                    Font font = SideBarText;
                    menuEntry.Location = new Point(menuEntry.Location.X, textY);
                    // The enabled state is re-evaluated on every paint from the entry's callback.
                    menuEntry.Enabled = ((EnableElementCallback)menuEntry.Tag2)(this);
                    SolidBrush textBrush = new SolidBrush(SideBarTextCol(menuEntry.Enabled, IsActiveMenu(menuEntry)));

                    // The active row is filled over the background and gets a top line, a bullet
                    // at x 20 and bold text. Its bottom line runs the full width, while the other
                    // rows' lines stop 5 pixels short.
                    if ((string)menuEntry.Tag == "selected")
                    {
                        e.Graphics.FillRectangle(selectedBrush, tabRect);
                        if (!Accessibility.IsHighContrastModeOn)
                        {
                            e.Graphics.DrawLine(linePen, 0, y, width, y);
                        }
                        e.Graphics.DrawImage(global::ControlPanel.Properties.Resources.bullet, new Point(20, textY + 3));
                        lineInset = 0;
                        font = new Font(font, FontStyle.Bold);
                    }

                    StringFormat format = new StringFormat();
                    // Mnemonic underlines appear once Alt has been pressed, or when the system
                    // prefers keyboard use.
                    if (c_ShowKeyboardCues || SystemInformation.IsKeyboardPreferred)
                    {
                        format.HotkeyPrefix = HotkeyPrefix.Show;
                    }
                    else
                    {
                        format.HotkeyPrefix = HotkeyPrefix.Hide;
                    }
                    e.Graphics.DrawString(menuEntry.Text, font, textBrush, menuEntry.Location, format);

                    if (menuEntry.Focused)
                    {
                        Rectangle focusRect = new Rectangle(sidebar.ClientRectangle.X + 3, tabRect.Y, tabRect.Width - 3, tabRect.Height);
                        // The top row's focus rectangle moves down 2 pixels to stay inside the
                        // border.
                        if (tabRect.Y == 0)
                        {
                            focusRect.Y = focusRect.Y + 2;
                            focusRect.Height = focusRect.Height - 2;
                        }
                        ControlPaint.DrawFocusRectangle(e.Graphics, focusRect, Color.White, Color.Black);
                    }
                    textBrush.Dispose();
                }

                // Sub-entries also add their row height, although only main entries draw text.
                y += tabHeights[i];
                if (!Accessibility.IsHighContrastModeOn)
                {
                    e.Graphics.DrawLine(linePen, 0, y, width - lineInset, y);
                }
            }

            Image logo = global::ControlPanel.Properties.Resources._000_ObrotroLogo_79x30;
            Rectangle logoRect = new Rectangle(20, sidebar.Height - logo.Height - MAIN_PANE_X, logo.Width, logo.Height);
            e.Graphics.DrawImage(logo, logoRect);

            selectedBrush.Dispose();
            linePen.Dispose();
        }

        /// <summary>
        /// Shows the hand cursor over a visible, enabled entry; the bounds include the right and
        /// bottom edges.
        /// </summary>
        private void sidebar_MouseMove(object sender, MouseEventArgs e)
        {
            bool overEntry = false;
            foreach (MenuEntry l in mainMenuItems)
            {
                if (l.Visible && l.Enabled)
                {
                    if (e.X >= l.Location.X && e.Y >= l.Location.Y &&
                        e.X <= l.Width + l.Location.X && e.Y <= l.Height + l.Location.Y)
                    {
                        overEntry = true;
                        break;
                    }
                }
            }
            if (overEntry)
            {
                this.Cursor = Cursors.Hand;
            }
            else
            {
                this.Cursor = Cursors.Arrow;
            }
        }

        private void sidebar_MouseLeave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Selecting the entry fires its GotFocus, and sidebar_controlGotFocus then builds the
        /// pane.
        /// </summary>
        private void sidebar_MouseClick(object sender, MouseEventArgs e)
        {
            foreach (MenuEntry l in mainMenuItems)
            {
                if (l.Visible && l.Enabled)
                {
                    if (e.X >= l.Location.X && e.Y >= l.Location.Y &&
                        e.X <= l.Width + l.Location.X && e.Y <= l.Height + l.Location.Y)
                    {
                        l.Select();
                        break;
                    }
                }
            }
        }

        private void buttonPanel_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            Panel p = sender as Panel;
            ControlPaint.DrawBorder(e.Graphics, p.DisplayRectangle, c_BorderColour, ButtonBorderStyle.Solid);
        }

        /// <summary>
        /// Alt, after masking down to the modifier keys, turns on mnemonic cues until the program
        /// exits and repaints the form.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            keyData &= Keys.Modifiers;
            if (keyData == Keys.Alt)
            {
                c_ShowKeyboardCues = true;
                this.Refresh();
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Set after the first pane is built. Until then, SetTab only records a tab and a theme
        /// change does not rebuild anything.
        /// </summary>
        private bool m_FormShown = false;

        // Details of General tab Settings pane
        private paneElement[] GeneralPane = new paneElement[] {
            new paneElement(global::ControlPanel.Properties.Resources._000_UISettings_h32bit_32,
                            "",
                            "",
                            new EnableElementCallback(defaultEnableElement),
                            new MouseEventHandler(GenPreferencesClick))
        };

        // Details of Network tab Settings pane
        private paneElement[] NetworkPane = new paneElement[] {
            new paneElement( global::ControlPanel.Properties.Resources._015_NetworkServices_h32bit_32,
                            global::ControlPanel.Properties.Resources.adv_networksettings,
                            global::ControlPanel.Properties.Resources.adv_networksettings_desc,
                            new EnableElementCallback(defaultEnableElement),
                            new MouseEventHandler(NetworkSettingsClick))
        };

        // Details of Ui tab Settings pane
        private paneElement[] UIPane = new paneElement[] {
            new paneElement( global::ControlPanel.Properties.Resources._000_UISettings_h32bit_32,
                            global::ControlPanel.Properties.Resources.ui_prefchange,
                            global::ControlPanel.Properties.Resources.ui_advancedcontrols,
                            new EnableElementCallback(defaultEnableElement),
                            new MouseEventHandler(PersonalizeReceiverClick)),
        };

        // Details of Plugins Pane panel options
        private paneElement[] PluginPane = new paneElement[] {
            new paneElement( global::ControlPanel.Properties.Resources._000_AppStatus_h32bit_32,
                            global::ControlPanel.Properties.Resources.plugins_manage,
                            global::ControlPanel.Properties.Resources.plugins_manage_desc,
                            new EnableElementCallback(defaultEnableElement),
                            new MouseEventHandler(ManagePluginsClick))
        };

        // Details of Help Pane panel options
        paneElement[] HelpPane = new paneElement[] {
            new paneElement( global::ControlPanel.Properties.Resources._005_help_h32bit_32,
                            global::ControlPanel.Properties.Resources.help_online_title,
                            global::ControlPanel.Properties.Resources.help_online_text,
                            new EnableElementCallback(defaultEnableElement),
                            new MouseEventHandler(HelpClick))
        };

        // Details of About Pane panel options
        paneElement[] AboutPane = new paneElement[] { 
            new paneElement(global::ControlPanel.Properties.Resources._000_UISettings_h32bit_32,
                "",
                "",
                new EnableElementCallback(defaultEnableElement),
                new MouseEventHandler(AboutClick))
        };

        // Association between pane description and content
        private Hashtable paneMapping = new Hashtable();

        /// <summary>
        /// Sets up the sidebar and the button panel, registers with the plug-in library and loads
        /// the gateway list. It then adds entries in a fixed order: General and Network when
        /// IsReceiverInside is false or an AG client is present, or otherwise Network only when SR
        /// gateways exist; then UI, Plug-ins, one per pane DLL, Help when not inside, and About.
        /// paneMapping links each ".pane" key to its paneElement array, and that array's first
        /// click handler builds the pane.
        /// </summary>
        public ControlPanel(IntPtr pfn, String module, String tabName)
        {
            InitializeComponent();

            this.Icon = global::ControlPanel.Properties.Resources._000_Receiver_Combo_Vista;

            // Set before AdjustForDpi is first called below, since that method draws on it.
            ControlPanel.c_Form = this;
            this.Text = global::ControlPanel.Properties.Resources.main_title;

            this.DoubleBuffered = true;
            this.FormClosed += new FormClosedEventHandler(this.ControlPanel_FormClosed);

            this.BackColor = ControlPanel.PanelBackCol;

            ControlPanel.c_Sidebar = new ControlPanel.DoubleBufferedPanel();
            ControlPanel.c_Sidebar.Location = new Point(-3, -2);
            // At 96 DPI the sidebar is 200 wide and 40 pixels shorter than the client area: a
            // 500-pixel-high client gives 460.
            ControlPanel.c_Sidebar.Size = new Size(ControlPanel.AdjustForDpi(ControlPanel.SIDEBAR_WIDTH), this.ClientRectangle.Height - (ControlPanel.AdjustForDpi(ControlPanel.SIDEBAR_TAB_HEIGHT)));
            ControlPanel.c_Sidebar.Name = "sidebar";
            ControlPanel.c_Sidebar.Paint += new PaintEventHandler(this.sidebar_Paint);
            ControlPanel.c_Sidebar.MouseMove += new MouseEventHandler(this.sidebar_MouseMove);
            ControlPanel.c_Sidebar.MouseClick += new MouseEventHandler(this.sidebar_MouseClick);
            ControlPanel.c_Sidebar.MouseLeave += new EventHandler(this.sidebar_MouseLeave);

            this.Controls.Add(ControlPanel.c_Sidebar);

            ControlPanel.DoubleBufferedPanel p = new ControlPanel.DoubleBufferedPanel();
            p.Name = "buttonPanel";
            // Runs along the bottom, 43 pixels high at 96 DPI and 3 pixels wider than the client
            // area on each side.
            p.Location = new Point(-3, this.ClientRectangle.Height - ControlPanel.AdjustForDpi(ControlPanel.BUTTON_PANEL_HEIGHT));
            p.Size = new Size(this.ClientRectangle.Width + 6, ControlPanel.AdjustForDpi(ControlPanel.BUTTON_PANEL_HEIGHT));
            p.BackColor = FontProvider.PanelBackCol;
            p.Paint += new PaintEventHandler(this.buttonPanel_Paint);
            p.BringToFront();
            this.Controls.Add(p);

            ReceiverRegister(IntPtr.Zero);
            RegisterReceiverExit(IntPtr.Zero);	// Register a callback for when the plug-in is inside Receiver

            // Must precede every SRHasGateways call, both below and later.
            InitSRGatewaysList();

            // Add GUIs that don't vary

            // General Tab
            if (!IsReceiverInside() || (IsReceiverInside() && AGClientPresent()))
            {
                // The condition is equivalent to !IsReceiverInside() || AGClientPresent(); the
                // same test picks the Network branch below.
                CreateNewMenuItem("General.pane",
                                  global::ControlPanel.Properties.Resources.pane_general,
                                  defaultEnableElement,
                                  null, false);
                paneMapping.Add("General.pane", GeneralPane);
            }

            // Connection Tab (Network Settings pane)
            if (!IsReceiverInside() || (IsReceiverInside() && AGClientPresent()))
            {
                CreateNewMenuItem("NetworkPane.pane",
                                global::ControlPanel.Properties.Resources.adv_networksettings,
                                defaultEnableElement,
                                null, false);
                paneMapping.Add("NetworkPane.pane", NetworkPane);
            }
            else
            {
                if (SRHasGateways())
                {
                    CreateNewMenuItem("NetworkPane.pane",
                                    global::ControlPanel.Properties.Resources.adv_networksettings,
                                    defaultEnableElement,
                                    null, false);
                    paneMapping.Add("NetworkPane.pane", NetworkPane);

                    m_InitialTab = "menu:UIPane.pane"; // G11N: Initial tab is UIPane for Receiver Inside when there isn't any general tab
                }
                else
                { 
                    m_InitialTab = "menu:UIPane.pane"; // G11N: Initial tab is UIPane for Receiver Inside when there isn't any network settings tab
                }
            }
            
            // UI Settings Tab
            CreateNewMenuItem("UIPane.pane",
                              global::ControlPanel.Properties.Resources.ui_prefchange, 
                              defaultEnableElement,
                              null, false);
            paneMapping.Add("UIPane.pane", UIPane);

            // Plugins Pane
            CreateNewMenuItem("PluginPane.pane",
                              global::ControlPanel.Properties.Resources.plugins_manage,
                              defaultEnableElement,
                              null, false);
            paneMapping.Add("PluginPane.pane", PluginPane);

            // Pane DLLs come from the program's own folder, never the current directory; GetPaneName
            // and PopulatePane load the bare names passed to them from that folder too.
            DirectoryInfo dir = new DirectoryInfo(PaneFolder);
            // One entry is attempted per DLL, in the order GetFiles returns them; titles come from
            // GetPaneName.
            FileInfo[] dlls = dir.GetFiles("*.dll");

            foreach (FileInfo file in dlls)
            {
                // The key is the bare file name; clickLabel sees ".dll" in it and calls
                // PopulatePane.
                CreateNewMenuItem(file.Name,
                                  GetPaneName(file.Name),
                                  defaultEnableElement,
                                  null,
                                  true);
				
            }

            // Help Tab
            if (!IsReceiverInside())
            {
                CreateNewMenuItem("Help.pane", 
                                  global::ControlPanel.Properties.Resources.pane_help,
                                  defaultEnableElement,
                                  null, false);
                paneMapping.Add("Help.pane", HelpPane);
            }

            // About Tab
            CreateNewMenuItem("About.pane",
                              global::ControlPanel.Properties.Resources.pane_about, 
                              defaultEnableElement,
                              null, false);
            paneMapping.Add("About.pane", AboutPane);

            // This runs before the form is shown, so SetTab only records the tab.
            if (tabName.Length != 0)
            {
                SetTab(tabName);
            }

            this.AccessibleRole = AccessibleRole.Dialog;
            this.AccessibleName = Resources.ObrotroProductName;
            this.AccessibleDescription = this.Text;
        }

        // Cope with colour theme change: refresh the colours and fonts and
        // re-create the currently selected pane.
        protected override void WndProc(ref Message message)
        {
            // On a theme change, the form and the button panel are recoloured. Once the form has
            // been shown, the fonts are also recreated before the active pane is rebuilt, so its
            // new controls use them.
            if (message.Msg == WM_THEMECHANGED)
            {
                this.BackColor = ControlPanel.PanelBackCol;
                this.Controls["buttonPanel"].BackColor = FontProvider.PanelBackCol;

                foreach (MenuEntry l in mainMenuItems)
                {
                    if (l.Tag.Equals("selected"))
                    {
                        if (!m_FormShown)
                        {
                            break;
                        }
                        ControlPanel.c_GenericTitleFont = FontProvider.GetTitleFont(12.25f);
                        ControlPanel.c_GenericTextFont = FontProvider.GetTextFont(8.25f);
                        clickLabel(l, null);
                        break;
                    }
                }
            }
            base.WndProc(ref message);
        }

        /// <summary>
        /// Builds the first pane. m_InitialTab must name an existing entry; the constructor
        /// switches it to the UI entry in the layouts that lack General.
        /// </summary>
        private void ControlPanel_Shown(object sender, EventArgs e)
        {
            clickLabel(SetActiveMenu(m_InitialTab), null);
            m_FormShown = true;
        }

        /// <summary>
        /// Static access to the main pane for the file watcher; returns null before the first pane
        /// is built.
        /// </summary>
        private static DoubleBufferedPanel GetMainPane()
        {
            ControlPanel.DoubleBufferedPanel mainPane = null;
            if (c_Form != null)
            {
                if (c_Form.Controls.ContainsKey("mainPane"))
                {
                    mainPane = c_Form.Controls["mainPane"] as ControlPanel.DoubleBufferedPanel;
                }
            }
            return mainPane;
        }

        /// <summary>
        /// Reuses the pane after running and clearing its cleanup callback and removing its
        /// controls, or creates the pane on first use. On creation its size is the client width
        /// less the sidebar and 2 × 15, and the client height less 2 × 16 and 40. For example, a
        /// 600 by 450 client with a 200-pixel sidebar gives 370 by 378 at (215, 16).
        /// </summary>
        private DoubleBufferedPanel CreateMainPane()
        {
            ControlPanel.DoubleBufferedPanel mainPane;
            if (this.Controls.ContainsKey("mainPane"))
            {
                mainPane = this.Controls["mainPane"] as ControlPanel.DoubleBufferedPanel;
                if (mainPane.GetCleanupFn() != null)
                {
                    // Runs the outgoing pane's cleanup, such as stopping the plug-in status
                    // thread, before its controls are removed.
                    mainPane.GetCleanupFn()();
                }
                mainPane.SetCleanupFn(null);

                // Clear old control set.
                mainPane.Controls.Clear();

                // Force redraw of pane.
                mainPane.Refresh();
            }
            else
            {
                // Panel to hold a paneElement
                mainPane = new ControlPanel.DoubleBufferedPanel();
                mainPane.Name = "mainPane";
                this.Controls.Add(mainPane);
                mainPane.AutoScroll = true;
                // Horizontal scrolling is turned off, so only vertical scrolling appears.
                mainPane.HorizontalScroll.Enabled = false;
                mainPane.HorizontalScroll.Visible = false;
                mainPane.Visible = true;
                mainPane.Size = new Size(this.ClientRectangle.Width - c_Sidebar.Width - 2 * ControlPanel.MAIN_PANE_X, this.ClientRectangle.Height - 2 * ControlPanel.MAIN_PANE_Y - ControlPanel.SIDEBAR_TAB_HEIGHT);
                mainPane.Location = new Point(c_Sidebar.Width + ControlPanel.MAIN_PANE_X, ControlPanel.MAIN_PANE_Y);
            }
            return mainPane;
        }

        /**
         * underlineLabel
         * 
         * Underline text label.
         */
        private void underlineLabel(object sender, EventArgs e)
        {
            // Hover effect for the subtitle links built by CreatePaneFromElements; normalLabel
            // restores the link colour.
            Label l = sender as Label;

            l.Font = new Font(l.Font, System.Drawing.FontStyle.Underline);
            l.ForeColor = System.Drawing.SystemColors.Highlight;
        }

        /**
         * normalLabel
         * 
         * Remove underlining from text label.
         */
        private void normalLabel(object sender, EventArgs e)
        {
            Label l = sender as Label;

            l.Font = new Font(l.Font, System.Drawing.FontStyle.Regular);
            l.ForeColor = System.Drawing.SystemColors.HotTrack;
        }

        /**
         * CreatePaneFromElements
         * 
         * Create a primary window pane to show from a name and a list of sub-options.
         * 
         */
        private System.Windows.Forms.Panel CreatePaneFromElements(String Name, paneElement[] paneElements)
        {
            // Builds a pane that lists each element as a title and a clickable subtitle. The
            // labels are recreated every time and written back into the array. Layout is title, 5
            // pixels, subtitle, 10 pixels between elements, and 15 after each element. For
            // example, titles 20 high and subtitles 15 high put the second title at 65.
            ControlPanel.DoubleBufferedPanel mainPane = this.CreateMainPane();

            int y = 0;

            for (int i = 0; i < paneElements.Length; i++)
            {
                int x = 0;

                // Pane Title.
                {
                    String name = paneElements[i].labelTitle.Text;
                    paneElements[i].labelTitle = new FontProvider.AntiAliasLabel();
                    paneElements[i].labelTitle.Text = name;
                    paneElements[i].labelTitle.Font = ControlPanel.c_GenericTitleFont;
                    paneElements[i].labelTitle.AutoSize = true;
                    paneElements[i].labelTitle.ForeColor = ControlPanel.GenericTitleCol;
                    paneElements[i].labelTitle.Location = new Point(x, y);
                    paneElements[i].labelTitle.Enabled = paneElements[i].Enable(this);
                    paneElements[i].labelTitle.Tag = paneElements[i].Tag;
                    mainPane.Controls.Add(paneElements[i].labelTitle);

                    y = y + 5 + paneElements[i].labelTitle.Height;
                }

                {
                    String name = paneElements[i].labelSubTitle.Text;
                    paneElements[i].labelSubTitle = new FontProvider.AntiAliasLabel();
                    paneElements[i].labelSubTitle.Text = name;
                    paneElements[i].labelSubTitle.Name = "submenu:" + Name + ":" + i.ToString();
                    paneElements[i].labelSubTitle.Font = ControlPanel.c_GenericTextFont;
                    paneElements[i].labelSubTitle.ForeColor = System.Drawing.SystemColors.HotTrack;

                    Graphics g = mainPane.CreateGraphics();
                    // The width limit is the pane width less 15, and the margins are added twice
                    // on each axis.
                    Size proposed = g.MeasureString(paneElements[i].labelSubTitle.Text, paneElements[i].labelSubTitle.Font, mainPane.Width - ControlPanel.MAIN_PANE_X).ToSize();
                    paneElements[i].labelSubTitle.Size = new Size(proposed.Width + paneElements[i].labelSubTitle.Margin.Horizontal * 2, proposed.Height + paneElements[i].labelSubTitle.Margin.Vertical * 2);
                    paneElements[i].labelSubTitle.Location = new Point(x, y);
                    paneElements[i].labelSubTitle.Cursor = Cursors.Hand;
                    paneElements[i].labelSubTitle.Enabled = paneElements[i].Enable(this);

                    paneElements[i].labelSubTitle.MouseEnter += new EventHandler(this.underlineLabel);
                    paneElements[i].labelSubTitle.MouseLeave += new EventHandler(this.normalLabel);

                    mainPane.Controls.Add(paneElements[i].labelSubTitle);

                    y = y + paneElements[i].labelSubTitle.Height;
                    // if onClick != null then bind this callback to the "menu" so that it calls
                    // the registered function when the item is selected
                    if (paneElements[i].onClick != null)
                    {
                        paneElements[i].labelSubTitle.MouseClick += new MouseEventHandler(paneElements[i].onClick);
                    }
                    // A timer left running from an earlier build is disposed before a new one
                    // starts.
                    if (paneElements[i].UpdateTimer != null)
                    {
                        paneElements[i].UpdateTimer.Dispose();
                        paneElements[i].UpdateTimer = null;
                    }

                    if (paneElements[i].TimerProc != null)
                    {
                        // Fires at once and then every 4 seconds, with a boxed copy of the element
                        // as its state.
                        paneElements[i].UpdateTimer = new System.Threading.Timer(paneElements[i].TimerProc, paneElements[i], 0, 4000);
                    }

                    // Separation between sub elements
                    if (i < paneElements.Length - 1)
                    {
                        y = y + 10;
                    }

                    g.Dispose();
                }

                // Separation between main elements
                y = y + MAIN_PANE_X;
            }
            return mainPane;
        }

        /// <summary>
        /// The selection is kept in Tag as "selected"; every other entry holds "".
        /// </summary>
        public bool IsActiveMenu(MenuEntry menu)
        {
            return ((menu.Tag as string) == "selected");
        }

        /// <summary>
        /// Marks exactly one entry as active, gives it focus and makes it the only tab stop, so Tab
        /// enters the sidebar at that entry; then repaints the sidebar.
        /// </summary>
        public void SetActiveMenu(MenuEntry menu)
        {
            foreach (MenuEntry l in mainMenuItems)
            {
                l.Tag = "";
            }

            // Tag is set before Select so that sidebar_controlGotFocus sees the entry as active
            // and does not build its pane a second time.
            menu.Tag = "selected";
            menu.Select();

            foreach (MenuEntry l in mainMenuItems)
            {
                l.TabStop = false;
            }
            menu.TabStop = true;

            ControlPanel.c_Sidebar.Refresh();
        }

        /// <summary>
        /// Returns null when no entry has that Name.
        /// </summary>
        public MenuEntry SetActiveMenu(string Name)
        {
            foreach (MenuEntry l in mainMenuItems)
            {
                if (l.Name == Name)
                {
                    this.SetActiveMenu(l);
                    return l;
                }
            }
            return null;
        }

        /**
         * clickLabel
         * 
         * Show the pane belonging to the clicked menu entry.
         */
        public void clickLabel(object sender, MouseEventArgs e)
        {
            // Builds the pane for an entry. For a "menu:" entry, the key after the prefix decides
            // what happens. A ".dll" key fills a fresh pane from the DLL. A ".pane" key runs its
            // first element's handler with the entry as sender, so builders find the form as the
            // sender's Parent. Any other key goes to CreatePaneFromElements. For a sub-entry,
            // "submenu:UIPane.pane:2" runs element 2 of that key. e is null when this is called
            // from focus or Shown.
            MenuEntry l = sender as MenuEntry;

            if (l.Name.StartsWith("menu:"))
            {
                String mainmenu = l.Name.Substring(5);

                // The test is case-insensitive, so a file named "Pane.DLL" also counts.
                if (mainmenu.ToLower().Contains(".dll"))
                {
                    PopulatePane(mainmenu, CreateMainPane());
                }
                else
                {
                    if (mainmenu.ToLower().Contains(".pane"))
                    {
                        paneElement[] subpaneElement = (paneMapping[mainmenu] as paneElement[]);
                        subpaneElement[0].onClick(l, e);
                    }
                    else
                    {
                        CreatePaneFromElements(mainmenu, paneMapping[mainmenu] as paneElement[]);
                    }
                }
            }
            else
            {
                if (l.Name.StartsWith("submenu:"))
                {
                    int colon1 = l.Name.IndexOf(':');
                    int colon2 = l.Name.LastIndexOf(':');
                    String mainmenu = l.Name.Substring(colon1 + 1, colon2 - colon1 - 1);

                    // last bit is an int that is ("submenu:" + mainmenu + ":" + i.ToString())
                    int i = int.Parse(l.Name.Substring(colon2 + 1));

                    (paneMapping[mainmenu] as paneElement[])[i].onClick(l, e);
                }
            }
        }

        /// <summary>
        /// Admin setting for advanced plug-in menus; its values 0, 1 and 2 match those in
        /// DisplayAdvancedMenu's comment.
        /// </summary>
        enum AdvMenuType
        {
            userEnabled = 0,
            alwaysEnabled,
            disabled
        };

        /**
         * GetMenuType
         */
        private static AdvMenuType GetMenuType(String strType)
        {
            // Exact, case-sensitive match; empty or unknown text means userEnabled.
            AdvMenuType result = AdvMenuType.userEnabled;

            if (strType.CompareTo("userEnabled") == 0)
            {
                result = AdvMenuType.userEnabled;
            }
            else if (strType.CompareTo("alwaysEnabled") == 0)
            {
                result = AdvMenuType.alwaysEnabled;
            }
            else if (strType.CompareTo("disabled") == 0)
            {
                result = AdvMenuType.disabled;
            }

            return result;
        }

        /*
         * DisplayAdvancedMenu
         */
        private static bool DisplayAdvancedMenu(String pluginID, String flagsStr)
        {
            // Shows an entry only when it carries the "puser" flag and the admin setting allows
            // it. For example, with userEnabled and EnableAdvancedControls off, a "puser" entry is
            // still hidden.
            bool result = false;

            bool isAdvancedPrefSet = false;
            // The user preference is read uncached from the first store on every call.
            CfgGetBoolean(true, "EnableAdvancedControls", false, ref isAdvancedPrefSet);

            String advancedMenuPath = "\\Inventory\\" + pluginID + "\\AdvancedMenuAdminPref";
            StringBuilder sbAdvancedMenuType = new StringBuilder(4096);
            UInt32 cbBuffLen = 4096;
            CfgGetString(false /* reverts to local machine inventory if not found in HKCU inventory */, advancedMenuPath, "", sbAdvancedMenuType, ref cbBuffLen);

            AdvMenuType advancedMenuType = GetMenuType(sbAdvancedMenuType.ToString());

            // if Admin Prefs = alwaysEnabled (1), Show
            // if Admin Prefs = userEnabled(0) && userPreference(TRUE), show
            // else if Admin prefs = userEnabled(0), don't show
            // else if Admin Prefs = disabled (2), don't show
            // Only entries flagged "puser" are shown.

            if ((advancedMenuType ==  AdvMenuType.userEnabled && isAdvancedPrefSet != false) ||
                (advancedMenuType ==  AdvMenuType.alwaysEnabled ))
            {
                if (flagsStr.IndexOf("puser") != -1)
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Entry point. The named mutex is created owned and session-local, so only the first
        /// instance runs the dialog. A later instance brings the existing window forward by its
        /// title, and its own tab argument is not passed on. args[0], if given, must be a full
        /// entry name such as "menu:PluginPane.pane".
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            bool createdNew = false;
            Mutex singleInstance = new Mutex(true, "Local\\PrefPanelSingleInstMutex", out createdNew);
            if (createdNew)
            {
                // zh-HK uses the Traditional Chinese (Taiwan) resources
                if (Thread.CurrentThread.CurrentUICulture.LCID == 3076)
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-TW");
                }
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                string tabName = "";
                if (args.Length > 0)
                {
                    tabName = args[0];
                }
                Application.Run(new ControlPanel(IntPtr.Zero, "test module", tabName));
            }
            else
            {
                // Another instance is running; bring it to the front
                IntPtr wnd = FindWindow(null, global::ControlPanel.Properties.Resources.main_title);
                if (wnd != IntPtr.Zero)
                {
                    SetForegroundWindow(wnd);
                }
            }
            // Keeps the mutex referenced until Application.Run has returned, so it is not
            // collected while the dialog runs.
            GC.KeepAlive(singleInstance);
        }

        /// <summary>
        /// Double-buffered panel that can hold one cleanup callback. Disposing the panel runs the
        /// callback, so closing the form while the plug-ins pane is open also stops its thread and
        /// watcher.
        /// </summary>
        public class DoubleBufferedPanel : Panel
        {
            private CleanupPane cleanupFn;
            public DoubleBufferedPanel()
            {
                // UserPaint with AllPaintingInWmPaint and OptimizedDoubleBuffer draws off-screen
                // and copies the result, which avoids flicker while a pane is rebuilt.
                SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
                UpdateStyles();
            }
            protected override void Dispose(bool disposing)
            {
                // The callback runs only when disposing is true.
                if (disposing && cleanupFn != null)
                {
                    cleanupFn();
                }
                base.Dispose(disposing);
            }

            public void SetCleanupFn(CleanupPane fn)
            {
                this.cleanupFn = fn;
            }

            public CleanupPane GetCleanupFn()
            {
                return this.cleanupFn;
            }
        }

        /// <summary>
        /// Double-buffered grid that, once EnableFakeRightClick is turned on, treats the Apps key
        /// as a right click on the current row.
        /// </summary>
        public class DoubleBufferedDataGridView : DataGridView
        {
            bool FakeRightClickEnabled;

            public DoubleBufferedDataGridView()
            {
                SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
                UpdateStyles();
            }

            public void EnableFakeRightClick(bool enable)
            {
                FakeRightClickEnabled = enable;
            }

            protected override void WndProc(ref Message m)
            {
                // The Apps key is caught on key-up, and the message still goes to the base handler
                // afterwards.
                if (m.Msg == WM_KEYUP && FakeRightClickEnabled)
                {
                    if (m.WParam.ToInt32() == (int)Keys.Apps)
                    {
                        // Fake a right click request for the context menu key.
                        Rectangle r = this.GetCellDisplayRectangle(0, CurrentRow.Index, false);
                        Point p = r.Location;
                        // The point is the cell offset plus the grid and parent offsets, plus half
                        // a row height on both axes. For example, a 30-pixel cell at (0, 20), a
                        // grid at (0, 50) and a pane at (215, 16) give (230, 101).
                        Point loc = new Point(p.X + this.Location.X + this.Parent.Location.X + r.Height / 2, r.Location.Y + this.Location.Y + this.Parent.Location.Y + r.Height / 2);
                        HandleRightClick(this, CurrentRow.Index, loc);
                    }
                }
                base.WndProc(ref m);
            }
        }

        /// <summary>
        /// Control standing for one sidebar entry, which the sidebar draws. Tag holds the selection
        /// mark and Tag2 holds the enable callback or the paneElement.
        /// </summary>
        public class MenuEntry : Control
        {
            private object tag2;
            public MenuEntry()
            {
            }
            public object Tag2
            {
                get { return tag2; }
                set { tag2 = value; }
            }

            protected override void OnGotFocus(EventArgs e)
            {
                Parent.Refresh();	// paint the menu entries in this panel correct
                base.OnGotFocus(e);
            }
            protected override void OnLostFocus(EventArgs e)
            {
                Parent.Refresh();	// paint the menu entries in this panel correct
                base.OnLostFocus(e);
            }

            /// <summary>
            /// Alt plus the entry's mnemonic letter focuses the entry, which activates its pane
            /// through sidebar_controlGotFocus.
            /// </summary>
            protected override bool ProcessMnemonic(char charCode)
            {
                if (Enabled && Visible && IsMnemonic(charCode, Text))
                {
                    Focus();
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Label in the shared text font and colour. The (x, maxWidth, y) constructor fixes the
        /// width at maxWidth − x and the height at a whole number of lines, each at least 20 pixels
        /// or the font height; text filling 3 lines gives 60. The other two constructors take x and
        /// y first.
        /// </summary>
        public class FormattedLabel : FontProvider.AntiAliasLabel
        {
            private void Set(string name, string text, int x, int y)
            {
                this.TextRenderingHint = TextRenderingHint.SystemDefault;
                this.Name = name;
                this.Font = ControlPanel.c_GenericTextFont;
                this.AutoSize = true;
                this.UseMnemonic = true;
                this.ForeColor = ControlPanel.GenericTextCol;
                this.Text = text;
                this.Location = new Point(x, y);
            }

            public FormattedLabel(string name, string text, int x, int maxWidth, int y)
            {
                // To get the height of a single line.
                int oneLine = 20;
                this.AutoSize = false;
                this.UseMnemonic = true;
                this.Name = name;
                this.Text = text;
                this.Location = new Point(x, y);
                this.Font = ControlPanel.c_GenericTextFont;
                //resize
                if (oneLine < this.Font.Height) oneLine = this.Font.Height;
                using (Graphics graph = this.CreateGraphics())
                {
                    SizeF proposed = new SizeF((float)(maxWidth - x), 800);
                    StringFormat format = new StringFormat();
                    int charFitted; int linesFilled;
                    // Only the line count from this measurement is used.
                    graph.MeasureString(text, Font, proposed, format, out charFitted, out linesFilled).ToSize();
                    this.Size = new Size(maxWidth - x, linesFilled * oneLine);
                }
                this.ForeColor = ControlPanel.GenericTextCol;
                this.UseCompatibleTextRendering = false;
                this.ForeColor = ControlPanel.GenericTextCol;
            }

            public FormattedLabel(string name, string text, int x, int y)
            {
                this.Set(name, text, x, y);
            }

            public FormattedLabel(string name, string text, int x, int y, int maxWidth, int maxHeight)
            {
                this.Set(name, text, x, y);
                this.MaximumSize = new Size(maxWidth, maxHeight);
            }
        }

        /// <summary>
        /// The same three layouts as FormattedLabel, built on the AntiAliasLabelAssist base.
        /// </summary>
        public class FormattedLabelAssist : FontProvider.AntiAliasLabelAssist
        {
            private void Set(string name, string text, int x, int y)
            {
                this.TextRenderingHint = TextRenderingHint.SystemDefault;
                this.Name = name;
                this.Font = ControlPanel.c_GenericTextFont;
                this.AutoSize = true;
                this.UseMnemonic = true;
                this.ForeColor = ControlPanel.GenericTextCol;
                this.Text = text;
                this.Location = new Point(x, y);
            }

            public FormattedLabelAssist(string name, string text, int x, int y)
            {
                this.Set(name, text, x, y);
            }

            public FormattedLabelAssist(string name, string text, int x, int maxWidth, int y)
            {
                // To get the height of a single line.
                int oneLine = 20;
                this.AutoSize = false;
                this.UseMnemonic = true;
                this.Name = name;
                this.Text = text;
                this.Location = new Point(x, y);
                this.Font = ControlPanel.c_GenericTextFont;
                //resize
                if (oneLine < this.Font.Height) oneLine = this.Font.Height;
                using (Graphics graph = this.CreateGraphics())
                {
                    SizeF proposed = new SizeF((float)(maxWidth - x), 800);
                    StringFormat format = new StringFormat();
                    int charFitted; int linesFilled;
                    graph.MeasureString(text, Font, proposed, format, out charFitted, out linesFilled).ToSize();
                    this.Size = new Size(maxWidth - x, linesFilled * oneLine);
                }
                this.ForeColor = ControlPanel.GenericTextCol;
                this.UseCompatibleTextRendering = false;
                this.ForeColor = ControlPanel.GenericTextCol;
            }

            public FormattedLabelAssist(string name, string text, int x, int y, int maxWidth, int maxHeight)
            {
                this.Set(name, text, x, y);
                this.MaximumSize = new Size(maxWidth, maxHeight);
            }
        }

        /// <summary>
        /// Link in the shared font; its normal and active colours are both LinkCol.
        /// </summary>
        public class FormattedLink : LinkLabel
        {
            public FormattedLink(string name, string text, int x, int y, LinkLabelLinkClickedEventHandler linkClicked)
            {
                this.Name = name;
                this.Font = ControlPanel.c_GenericTextFont;
                this.AutoSize = true;
                this.UseMnemonic = true;
                this.UseCompatibleTextRendering = false;
                this.LinkColor = ControlPanel.LinkCol;
                this.ActiveLinkColor = ControlPanel.LinkCol;
                this.Text = text;
                this.Location = new Point(x, y);
                this.LinkClicked += new LinkLabelLinkClickedEventHandler(linkClicked);
            }
        }

        /// <summary>
        /// Title label. Mnemonics are off, so an ampersand in a title shows as typed.
        /// </summary>
        public class FormattedTitle : FontProvider.AntiAliasLabel
        {
            public FormattedTitle(string name, string text, int x, int y)
            {
                this.Name = name;
                this.Font = ControlPanel.c_GenericTitleFont;
                this.AutoSize = true;
                this.UseMnemonic = false;
                this.ForeColor = ControlPanel.GenericTitleCol;
                this.Text = text;
                this.Location = new Point(x, y);
            }
        }

        public class FormattedTitleAssist : FontProvider.AntiAliasLabelAssist
        {
            public FormattedTitleAssist(string name, string text, int x, int y)
            {
                this.Name = name;
                this.Font = ControlPanel.c_GenericTitleFont;
                this.AutoSize = true;
                this.UseMnemonic = false;
                this.ForeColor = ControlPanel.GenericTitleCol;
                this.Text = text;
                this.Location = new Point(x, y);
            }
        }

        /// <summary>
        /// Radio button in the shared font. The second constructor wraps like FormattedLabel, with
        /// lines of at least 20 pixels.
        /// </summary>
        public class FormattedRadioButton : RadioButton
        {
            public FormattedRadioButton(string name, string text, int x, int y, EventHandler checkedChanged)
            {
                this.Name = name;
                this.Text = text;
                this.UseMnemonic = true;
                this.Location = new Point(x, y);
                this.Font = ControlPanel.c_GenericTextFont;
                this.ForeColor = ControlPanel.GenericTextCol;
                // The handler is attached here, so later changes to Checked, such as
                // SetRadioTuple's, fire it.
                this.CheckedChanged += new EventHandler(checkedChanged);
                this.AutoSize = true;
                this.UseCompatibleTextRendering = false;
            }

            public FormattedRadioButton(string name, string text, int x, int maxWidth, int y, EventHandler checkedChanged)
            {
                // To get the height of a single line.
                int oneLine = 20;
                this.AutoSize = false;
                this.UseMnemonic = true;
                Graphics graph = this.CreateGraphics();
                SizeF proposed = new SizeF((float)(maxWidth - x), 800);
                this.Name = name;
                this.Text = text;
                this.Location = new Point(x, y);
                this.Font = ControlPanel.c_GenericTextFont;
                StringFormat format = new StringFormat();
                //resize
                if (oneLine < this.Font.Height) oneLine = this.Font.Height;
                int charFitted; int linesFilled;
                graph.MeasureString(text, Font, proposed, format, out charFitted, out linesFilled).ToSize();
                this.Size = new Size(maxWidth - x, linesFilled * oneLine);
                graph.Dispose();
                this.ForeColor = ControlPanel.GenericTextCol;
                this.UseCompatibleTextRendering = false;
                this.ForeColor = ControlPanel.GenericTextCol;
                this.CheckedChanged += new EventHandler(checkedChanged);
            }
        }

        /// <summary>
        /// Auto-sized button in the shared font, whose enabled state and click handler are given by
        /// the caller.
        /// </summary>
        public class FormattedButton : Button
        {
            public FormattedButton(string name, string text, int x, int y, bool enabled, EventHandler clicked)
            {
                this.Name = name;
                this.Text = text;
                this.UseMnemonic = true;
                this.Enabled = enabled;
                this.Location = new Point(x, y);
                this.Font = ControlPanel.c_GenericTextFont;
                this.ForeColor = ControlPanel.GenericTextCol;
                this.AutoSize = true;
                this.UseCompatibleTextRendering = false;
                this.UseVisualStyleBackColor = true;
                this.Click += new EventHandler(clicked);
            }
        }

        /// <summary>
        /// Check box of width maxWidth − x − 16, for example 350 for maxWidth 370 at x 4. Its
        /// height is the measured text height, at least 20, plus 3 above 96 DPI, and plus 5 more
        /// for wrapped text on Windows NT version 5 or earlier.
        /// </summary>
        public class FormattedCheckBox : CheckBox
        {
            public FormattedCheckBox(string name, string text, int x, int maxWidth, int y, EventHandler checkedChanged, bool initialchecked)
            {
                // To get the height of a single line.
                int oneline = 20;
                this.AutoSize = false;
                this.UseMnemonic = true;
                SizeF proposed = new SizeF((float)(maxWidth - x - MAIN_PANE_Y), 800);
                this.Name = name;
                this.Text = text;
                this.Location = new Point(x, y);
                this.Font = ControlPanel.c_GenericTextFont;
                StringFormat format = new StringFormat();
                int charsFitted, linesFilled;
                Graphics graph = this.CreateGraphics();
                SizeF measureString = graph.MeasureString(text, Font, proposed, format, out charsFitted, out linesFilled);
                int height = (int)System.Math.Ceiling(measureString.Height);
                // resize
                if (oneline < height)
                    oneline = height;
                if (graph.DpiX > 96) // only if @ non-standard DPI
                    oneline += 3;
                if (linesFilled > 1)
                {
                    OperatingSystem os = System.Environment.OSVersion;
                    if (os.Platform == PlatformID.Win32NT && os.Version.Major <= 5)
                    { // OS version <= 5 means we are on XP
                        oneline += 5;
                    }
                }
                this.Size = new Size(maxWidth - x - MAIN_PANE_Y, oneline);
                graph.Dispose();
                this.ForeColor = ControlPanel.GenericTextCol;
                this.UseCompatibleTextRendering = false;
                // Checked is set before the handler is attached, so building the pane does not
                // fire it.
                this.Checked = initialchecked;
                this.CheckedChanged += new EventHandler(checkedChanged);
            }
        }

        /// <summary>
        /// Combo box with a companion label that is placed in the container and kept in Tag; the
        /// label's enabled state follows the combo box's.
        /// </summary>
        public class FormattedComboBox : ComboBox
        {
            public FormattedComboBox(System.Windows.Forms.Control container, string name, string text, string[] items, int x, int y, EventHandler itemChanged, int width)
            {
                this.Height = this.Font.Height;
                FontProvider.AntiAliasLabel label = new FontProvider.AntiAliasLabel();
                label.Font = ControlPanel.c_GenericTextFont;
                label.AutoSize = true;
                label.UseMnemonic = false;
                label.UseCompatibleTextRendering = false;
                label.ForeColor = ControlPanel.GenericTextCol;
                label.Text = text;
                // The label is shifted so that it is centred against the combo box's height.
                label.Location = new Point(x, y - (this.Height - label.Height) / 2);
                container.Controls.Add(label);
                this.Tag = label;
                // 25px boundary spacing
                int labelWidth;
                if (text.Length > 0)
                {
                    // The label width is rounded up past the next multiple of 25: 60 gives 75, and
                    // exactly 75 gives 100. Empty text gives 0, which places the combo box at x.
                    labelWidth = ((label.Width / 25) + 1) * 25;
                }
                else
                {
                    labelWidth = 0;
                }
                this.Name = name;
                this.Font = ControlPanel.c_GenericTextFont;
                this.ForeColor = ControlPanel.GenericTextCol;
                this.Width = width;

                int i = 0;
                // Copies items up to the first null, so the array must hold a null after its last
                // item.
                while (items[i] != null)
                {
                    this.Items.Add(items[i++]);
                }

                this.Location = new Point(x + labelWidth, y);
                this.SelectedIndexChanged += new EventHandler(itemChanged);
                this.EnabledChanged += new EventHandler(FormattedComboBox_EnabledChanged);
            }
            void FormattedComboBox_EnabledChanged(object sender, EventArgs e)
            {
                FontProvider.AntiAliasLabel label = (FontProvider.AntiAliasLabel)this.Tag;
                label.Enabled = this.Enabled;
            }
        }

        /// <summary>
        /// Text box with a companion label, laid out like FormattedComboBox. The initial text is
        /// set before TextChanged is attached, so it does not fire the handler.
        /// </summary>
        public class FormattedTextBox : TextBox
        {
            public FormattedTextBox(Control container, string name, string text, string initialText, int x, int y, EventHandler textChanged, int width)
            {
                this.Height = this.Font.Height;
                FontProvider.AntiAliasLabel label = new FontProvider.AntiAliasLabel();
                label.Font = ControlPanel.c_GenericTextFont;
                label.UseMnemonic = true;
                label.AutoSize = true;
                label.UseCompatibleTextRendering = false;
                label.ForeColor = ControlPanel.GenericTextCol;
                label.Text = text;
                label.Location = new Point(x, y - (this.Height - label.Height) / 2);
                container.Controls.Add(label);
                // 25px boundary spacing
                int labelWidth = ((label.Width / 25) + 1) * 25;
                this.Name = name;
                this.Font = ControlPanel.c_GenericTextFont;
                this.Text = initialText;
                this.ForeColor = ControlPanel.GenericTextCol;
                this.Width = width;
                this.Tag = label;

                this.Location = new Point(x + labelWidth, y);
                this.EnabledChanged += new EventHandler(FormattedTextBox_EnabledChanged);
                this.TextChanged += new EventHandler(textChanged);
            }
            void FormattedTextBox_EnabledChanged(object sender, EventArgs e)
            {
                FontProvider.AntiAliasLabel label = (FontProvider.AntiAliasLabel)this.Tag;
                label.Enabled = this.Enabled;
            }
        }
    }
}
