/*
 * Shows a message over the install background image. Each time the page becomes current it labels
 * the Next button Add Account and focuses it. Going on is left to the inherited processNext.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ConfigurationWizard
{
    /// <summary>
    /// The first page when EnableFTU is set, right after the Receiver was installed: Next (Add Account)
    /// goes on to the Start page, Cancel ends the first use.
    /// </summary>
    public class Installer : BasePage
    {
        private System.Windows.Forms.Label InstallerMessage;

        public Installer(ConfigurationWizBase parent, WizardPageType pageType)
            : base(parent, pageType)
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.InstallerMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // InstallerMessage
            // 
            this.InstallerMessage.AutoSize = true;
            this.InstallerMessage.BackColor = System.Drawing.Color.Transparent;
            this.InstallerMessage.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.InstallerMessage.Location = new System.Drawing.Point(57, 78);
            this.InstallerMessage.Name = "InstallerMessage";
            this.InstallerMessage.Text = ConfigurationWizard.Resource.FTUResource.InstallerMessage;
            // 
            // Installer
            // 
            this.BackgroundImage = global::ConfigurationWizard.Properties.Resources.ReceiverNativeInstallBackground_h32bit_497x314;
            this.Controls.Add(this.InstallerMessage);
            this.Name = "Installer";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public override void pageLoad()
        {
            // The label is set on every load, because other pages such as AccountList put their
            // own text on Next.
            ParentWizardForm.ChangeNextButtonName(ConfigurationWizard.Resource.FTUResource.Add_Account);
            // Focus on Next lets the user go on from the keyboard at once.
            ParentWizardForm.focusNextButton();
        }
    }
}
