using System.Drawing;
using System.Windows.Forms;

namespace ConfigurationWizard
{
    /// <summary>
    /// Shows the Receiver's update of the account just added: the form hands each WM_UpdaterProgress
    /// (1 to 99, then 100) to updateProgress and leaves the page at 100 or on an updater error. There
    /// is no way back from here, the account being already trusted.
    /// </summary>
    public class Progress : BasePage
    {
        private System.Windows.Forms.Label ProgressDescription;
        private System.Windows.Forms.ProgressBar UpdaterProgressBar;

        public Progress(ConfigurationWizBase parent, WizardPageType pageType)
            : base(parent, pageType)
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.ProgressDescription = new System.Windows.Forms.Label();
            this.UpdaterProgressBar = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // ProgressDescription
            // 
            this.ProgressDescription.AutoSize = true;
            this.ProgressDescription.BackColor = System.Drawing.Color.Transparent;
            this.ProgressDescription.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.ProgressDescription.Location = new System.Drawing.Point(57, 78);
            this.ProgressDescription.Name = "ProgressDescription";
            this.ProgressDescription.Text = ConfigurationWizard.Resource.FTUResource.ProgressDescription;
            // 
            // UpdaterProgressBar
            // 
            this.UpdaterProgressBar.Location = new System.Drawing.Point(60, 130);
            this.UpdaterProgressBar.Name = "UpdaterProgressBar";
            this.UpdaterProgressBar.Size = new System.Drawing.Size(366, 20);
            // 
            // Progress
            // 
            this.Controls.Add(this.UpdaterProgressBar);
            this.Controls.Add(this.ProgressDescription);
            this.Name = "Progress";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public override void pageLoad()
        {
            UpdaterProgressBar.Value = 0;
            ParentWizardForm.HideNextButton();
            ParentWizardForm.enableBackButton(false);
        }

        public override void updateProgress(int status)
        {
            UpdaterProgressBar.Value = status;
        }
    }
}
