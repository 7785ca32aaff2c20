/*
 * Shows the Receiver's discovered accounts as rows of the form "name - description", added in
 * discoveredAccounts order so that a row's index is also the account's index. pageLoad rebuilds
 * the rows, and processNext maps the selected index back to the account before moving on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ConfigurationWizard
{
    /// <summary>
    /// Lists the accounts the Receiver found (discoveredAccounts); Next takes the one chosen as the
    /// selectedAccount. The chain skips this page when only one account came.
    /// </summary>
    public class AccountList : BasePage
    {
        private System.Windows.Forms.Label AccountListDescription;
        private System.Windows.Forms.ListBox AccountsListBox;

        public AccountList(ConfigurationWizBase parent, WizardPageType pageType)
            : base(parent, pageType)
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.AccountListDescription = new System.Windows.Forms.Label();
            this.AccountsListBox = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // AccountListDescription
            // 
            this.AccountListDescription.AutoSize = true;
            this.AccountListDescription.BackColor = System.Drawing.Color.Transparent;
            this.AccountListDescription.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.AccountListDescription.Location = new System.Drawing.Point(57, 48);
            this.AccountListDescription.Name = "AccountListDescription";
            this.AccountListDescription.Text = ConfigurationWizard.Resource.FTUResource.AccountListDescription;
            // 
            // AccountsListBox
            // 
            this.AccountsListBox.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.AccountsListBox.Location = new System.Drawing.Point(60, 90);
            this.AccountsListBox.Name = "AccountsListBox";
            this.AccountsListBox.Size = new System.Drawing.Size(366, 180);
            this.AccountsListBox.TabIndex = 1;
            // 
            // AccountList
            // 
            this.Controls.Add(this.AccountsListBox);
            this.Controls.Add(this.AccountListDescription);
            this.Name = "AccountList";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Fills the list again each time, keeping the account chosen before (Back from Confirmation).
        /// </summary>
        public override void pageLoad()
        {
            // Clearing first keeps rows from being added a second time when the page is loaded
            // again.
            AccountsListBox.Items.Clear();
            foreach (Account account in ParentWizardForm.discoveredAccounts)
            {
                AccountsListBox.Items.Add(account.name + " - " + account.description);
            }
            // IndexOf gives -1 when no account was chosen yet or the chosen one is not in the
            // list. Math.Max turns that into 0, so on a first visit the first row is selected.
            AccountsListBox.SelectedIndex = Math.Max(0, ParentWizardForm.discoveredAccounts.IndexOf(ParentWizardForm.selectedAccount));

            ParentWizardForm.ChangeNextButtonName(ConfigurationWizard.Resource.FTUResource.NextButtonText);
            ParentWizardForm.enableBackButton(false);
            AccountsListBox.Focus();
        }

        public override bool processNext()
        {
            // This relies on the row order from pageLoad. For example, the third row (index 2)
            // gives discoveredAccounts[2].
            ParentWizardForm.selectedAccount = ParentWizardForm.discoveredAccounts[AccountsListBox.SelectedIndex];
            ParentWizardForm.NextPage();
            return true;
        }
    }
}
