namespace Obrotro.DesktopViewer.Properties
{
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings and images.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("Obrotro.DesktopViewer.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string FlashLearnMoreURL { get { return ResourceManager.GetString("FlashLearnMoreURL", Culture); } }

        internal static string Option_Disabled { get { return ResourceManager.GetString("Option_Disabled", Culture); } }

        internal static string Option_Enabled { get { return ResourceManager.GetString("Option_Enabled", Culture); } }

        internal static string Option_Prompt { get { return ResourceManager.GetString("Option_Prompt", Culture); } }

        internal static string Option_ReadOnly { get { return ResourceManager.GetString("Option_ReadOnly", Culture); } }

        internal static string Option_ReadWrite { get { return ResourceManager.GetString("Option_ReadWrite", Culture); } }

        internal static string Spinner_Connecting { get { return ResourceManager.GetString("Spinner_Connecting", Culture); } }

        internal static string Spinner_Reconnecting { get { return ResourceManager.GetString("Spinner_Reconnecting", Culture); } }

        internal static Bitmap Alerts_32bit_32 { get { return (Bitmap)ResourceManager.GetObject("Alerts_32bit_32", Culture); } }

        internal static Bitmap BigButtonHover { get { return (Bitmap)ResourceManager.GetObject("BigButtonHover", Culture); } }

        internal static Bitmap BigButtonNormal { get { return (Bitmap)ResourceManager.GetObject("BigButtonNormal", Culture); } }

        internal static Bitmap FileAccess_h32bits_48 { get { return (Bitmap)ResourceManager.GetObject("FileAccess_h32bits_48", Culture); } }

        internal static Bitmap FlashAcceleration_32bit_48_v2_ { get { return (Bitmap)ResourceManager.GetObject("FlashAcceleration_32bit_48_v2_", Culture); } }

        internal static Bitmap Microphone_h32bit_48 { get { return (Bitmap)ResourceManager.GetObject("Microphone_h32bit_48", Culture); } }

        internal static Bitmap _000_CarbonFiberBkg { get { return (Bitmap)ResourceManager.GetObject("_000_CarbonFiberBkg", Culture); } }

        internal static Bitmap _000_FileAccess_h32bit_32 { get { return (Bitmap)ResourceManager.GetObject("_000_FileAccess_h32bit_32", Culture); } }

        internal static Bitmap _000_InfoDownArrow { get { return (Bitmap)ResourceManager.GetObject("_000_InfoDownArrow", Culture); } }

        internal static Bitmap _000_InfoUpArrow { get { return (Bitmap)ResourceManager.GetObject("_000_InfoUpArrow", Culture); } }

        internal static Bitmap _000_Info_h32bit_12 { get { return (Bitmap)ResourceManager.GetObject("_000_Info_h32bit_12", Culture); } }

        internal static Bitmap _000_LoginBox { get { return (Bitmap)ResourceManager.GetObject("_000_LoginBox", Culture); } }

        internal static Bitmap _000_ObrotroWatermark { get { return (Bitmap)ResourceManager.GetObject("_000_ObrotroWatermark", Culture); } }

        internal static Bitmap _000_Security_h32bit_16 { get { return (Bitmap)ResourceManager.GetObject("_000_Security_h32bit_16", Culture); } }
    }
}
