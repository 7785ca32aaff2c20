using System.Windows.Forms;

namespace Obrotro.DesktopViewer.SettingsUI
{
    /// <summary>
    /// The choices a security setting offers on a settings page.
    /// </summary>
    public enum SecuritySetting
    {
        Disabled,
        Enabled,
        Prompt,
        ReadOnly,
        ReadWrite
    }

    /// <summary>
    /// Base of a settings page. The window that shows the page calls SaveSettings when the user
    /// accepts; a page that keeps nothing leaves it empty.
    /// </summary>
    public class SettingsPage : UserControl
    {
        public virtual void SaveSettings()
        {
        }
    }
}
