using System.Windows.Forms;

namespace ConfigurationWizard
{
    /// <summary>
    /// The wizard's message boxes, owned by the wizard and titled like it.
    /// </summary>
    public static class MsgDialog
    {
        public static DialogResult ShowDialog(ConfigurationWizBase owner, string text)
        {
            return MessageBox.Show(owner, text, owner.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Asks the user to go on (OK) or not (Cancel).
        /// </summary>
        public static DialogResult ShowWarningDialog(ConfigurationWizBase owner, string text)
        {
            return MessageBox.Show(owner, text, owner.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
        }
    }
}
