/*
 * Builds a preferences window whose left column holds one button per page and whose right panel
 * stacks every page, docked to fill and hidden, so that only the page given to SwitchTo shows.
 * Pages must be added before the window loads for the first one's button to be selected on load.
 * OK saves the added pages and closes with OK; Cancel closes without saving.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Obrotro.DesktopViewer.PreferencesUI
{
    /// <summary>
    /// The preferences window: a button for each page down the left side and the selected page on
    /// the right. The first page is selected when the window opens; OK saves every page.
    /// </summary>
    public class PreferencesDialog : Form
    {
        internal readonly List<PreferencesButton> buttons = new List<PreferencesButton>();
        private readonly List<PreferencesPage> pages = new List<PreferencesPage>();
        private PreferencesPage currentPage;

        public PreferencesDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds a page with its button, which loads the page's settings.
        /// </summary>
        public void AddPage(Image image, string label, PreferencesPage page)
        {
            PreferencesButton button = new PreferencesButton(this, image, label, page);
            buttons.Add(button);
            buttonPanel.Controls.Add(button);
            pages.Add(page);
            // Pages start hidden because they all share pagePanel, and only the page that SwitchTo
            // picks may be visible.
            page.Visible = false;
            page.Dock = DockStyle.Fill;
            pagePanel.Controls.Add(page);
        }

        /// <summary>
        /// Shows the page in place of the one shown before and tells both.
        /// </summary>
        public void SwitchTo(PreferencesPage page)
        {
            // Null only before the first switch. Switching to the page already shown hides it and
            // calls OnActivate(false), then shows it again and calls OnActivate(true).
            if (currentPage != null)
            {
                currentPage.Visible = false;
                currentPage.OnActivate(false);
            }
            currentPage = page;
            page.Visible = true;
            page.OnActivate(true);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // With no pages added, nothing is selected and the right panel stays empty.
            if (buttons.Count > 0)
            {
                buttons[0].select();
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Pages save in the order they were added; an exception from one leaves the later
            // pages unsaved.
            foreach (PreferencesPage page in pages)
            {
                page.SaveSettings();
            }
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.buttonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.pagePanel = new System.Windows.Forms.Panel();
            this.bottomPanel = new System.Windows.Forms.Panel();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.buttonPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.buttonPanel.WrapContents = false;
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(180, 376);
            // 
            // pagePanel
            // 
            this.pagePanel.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.pagePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pagePanel.Name = "pagePanel";
            // 
            // bottomPanel
            // 
            this.bottomPanel.Controls.Add(this.okButton);
            this.bottomPanel.Controls.Add(this.cancelButton);
            this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.Size = new System.Drawing.Size(640, 44);
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(454, 10);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(80, 25);
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(546, 10);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(80, 25);
            this.cancelButton.Text = "Cancel";
            // 
            // PreferencesDialog
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(640, 420);
            this.Controls.Add(this.pagePanel);
            this.Controls.Add(this.buttonPanel);
            this.Controls.Add(this.bottomPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PreferencesDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Preferences";
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.FlowLayoutPanel buttonPanel;
        private System.Windows.Forms.Panel pagePanel;
        private System.Windows.Forms.Panel bottomPanel;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
