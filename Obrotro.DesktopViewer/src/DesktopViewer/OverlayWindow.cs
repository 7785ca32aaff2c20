using System.Drawing;
using System.Windows.Forms;

namespace Obrotro.DesktopViewer
{
    /// <summary>
    /// A borderless window shown over a part of its owner (such as the logon spinner over the
    /// session), placed by its owner and shown without taking the focus.
    /// </summary>
    public class OverlayWindow : Form
    {
        public OverlayWindow()
        {
            BackColor = Color.Black;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }
    }
}
