using System.Windows.Forms;

namespace Obrotro.WinFormsControls
{
    /// <summary>
    /// The system's accessibility settings that change how the control panel draws itself.
    /// </summary>
    public static class Accessibility
    {
        public static bool IsHighContrastModeOn
        {
            get { return SystemInformation.HighContrast; }
        }
    }
}
