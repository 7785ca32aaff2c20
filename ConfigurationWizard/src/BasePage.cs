using System.Drawing;
using System.Windows.Forms;

namespace ConfigurationWizard
{
    /// <summary>
    /// Base of the wizard's pages. A page adds itself to the form's page panel when it is created; the
    /// form shows one page at a time through its PageChain and hands the buttons and the Receiver's
    /// messages to the current page.
    /// </summary>
    public class BasePage : UserControl
    {
        public WizardPageType pageType;
        private ConfigurationWizBase parentWizardForm;

        public BasePage(ConfigurationWizBase parent, WizardPageType pageType)
        {
            this.parentWizardForm = parent;
            this.pageType = pageType;
            this.Dock = DockStyle.Fill;
            this.BackColor = Color.Transparent;
            parent.PageCreated(this);
        }

        public ConfigurationWizBase ParentWizardForm
        {
            get { return parentWizardForm; }
        }

        /// <summary>
        /// Next: by default the wizard moves on to the next page.
        /// </summary>
        public virtual bool processNext()
        {
            ParentWizardForm.NextPage();
            return true;
        }

        /// <summary>
        /// Cancel or closing the window: returning false keeps the wizard open.
        /// </summary>
        public virtual bool processCancel()
        {
            return true;
        }

        /// <summary>
        /// A configuration status or an updater progress from the Receiver, while this page is current.
        /// </summary>
        public virtual void updateProgress(int status)
        {
        }

        /// <summary>
        /// Called each time the page becomes the current one.
        /// </summary>
        public virtual void pageLoad()
        {
        }
    }
}
