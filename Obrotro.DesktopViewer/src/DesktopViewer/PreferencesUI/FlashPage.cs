/*
 * Shows the Flash feature choice as three radio buttons (off, prompt, use) and keeps a
 * FlashSettings object from the FlashManager in step with them. LoadSettings fetches the settings
 * and sets the buttons. buttonSelected writes each radio change back into that same object, and
 * SaveSettings hands it to the manager unless the feature state is read-only. A non-empty download
 * address is treated as the plugin being absent: the notice panel with the install link is shown,
 * the controls below it move down, and the use option is disabled. LoadSettings must run before
 * the members that read flashSettings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using Obrotro.DesktopViewer.Ctxfls2;

namespace Obrotro.DesktopViewer.PreferencesUI
{
    public class FlashPage : Obrotro.DesktopViewer.PreferencesUI.PreferencesPage
    {
        /// <summary>
        /// Source of the settings on load and destination for them on save.
        /// </summary>
        private FlashManager flashManager;
        /// <summary>
        /// Filled by LoadSettings and then edited in place by buttonSelected and by the
        /// Off-to-Prompt switch below; SaveSettings stores this same object.
        /// </summary>
        private FlashSettings flashSettings;

        public FlashPage(FlashManager manager)
        {
            this.InitializeComponent();
            this.flashManager = manager;

            // Bug #32979: The way the colours are set for the label area in
            // SetParentControlColours() is not work well in this panel.  Leads
            // to white text on light-grey border when in inverted mode, 
            // Giving it its own check specifically for this panel
            if (SystemInformation.HighContrast)
            {
                this.BackColor = SystemColors.Control;
                this.HeadingLabel.ForeColor = SystemColors.ControlText;
                this.pluginLabel.ForeColor = SystemColors.ControlText;
            }
        }

        internal override void LoadSettings()
        {
            this.flashSettings = this.flashManager.RetrieveSettings();
            // When the state is read-only, all three options are disabled, though the current one
            // is still checked below.
            this.buttonOff.Enabled = !this.flashSettings.FeatureStateReadOnly;
            this.buttonPrompt.Enabled = !this.flashSettings.FeatureStateReadOnly;
            this.buttonUse.Enabled = !this.flashSettings.FeatureStateReadOnly;
            // Setting Checked raises CheckedChanged when the value changes, so buttonSelected runs
            // and writes the same state back. A state outside the three cases leaves every button
            // as it was.
            switch (this.flashSettings.FeatureState)
            {
                case FlashFeatureState.Off:
                    this.buttonOff.Checked = true;
                    break;
                case FlashFeatureState.On:
                    this.buttonUse.Checked = true;
                    break;
                case FlashFeatureState.Prompt:
                    this.buttonPrompt.Checked = true;
                    break;
                default:
                    break;
            }

            if (this.flashSettings.DownloadURL.Length == 0)
            {
                // The Visible test moves the three controls by the panel height only when the
                // panel actually changes state, so a repeated load that finds the panel already
                // hidden does not move them again.
                if (this.missingFlashPanel.Visible)
                {
                    this.missingFlashPanel.Hide();
                    this.buttonOff.Top -= this.missingFlashPanel.Height;
                    this.flashOffDescription.Top -= this.missingFlashPanel.Height;
                    this.buttonPrompt.Top -= this.missingFlashPanel.Height;
                }
            }
            else
            {
                if (this.flashSettings.FeatureState == FlashFeatureState.Off)
                {
                    // If flash is not installed and the policy is Off, the "Prompt" button is checked instead
                    this.flashSettings.FeatureState = FlashFeatureState.Prompt;
                    this.buttonPrompt.Checked = true;
                }

                if (!this.missingFlashPanel.Visible)
                {
                    this.missingFlashPanel.Show();
                    this.buttonOff.Top += this.missingFlashPanel.Height;
                    this.flashOffDescription.Top += this.missingFlashPanel.Height;
                    this.buttonPrompt.Top += this.missingFlashPanel.Height;
                }
                //regardless of the current setting, "Use Flash" should be greyed out if flash is not detected
                this.buttonUse.Enabled = false;
            }
        }

        internal override void SaveSettings()
        {
            // Nothing is written back while the feature state is read-only.
            if (!this.flashSettings.FeatureStateReadOnly)
            {
                this.flashManager.StoreSettings(this.flashSettings);
            }
        }

	internal override void OnActivate(bool pageIsSelected)
	{
	    // Reloads only while the plugin notice applies, so each time the page is selected the
	    // settings are fetched again, and the notice and button layout are refreshed with them.
	    if ((pageIsSelected) && (this.flashSettings.DownloadURL.Length > 0))
	    {
	   	this.LoadSettings();
	    }
	}

        private void FlashSecurityLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("xdg-open", AsOneArgument(this.flashSettings.LearnMoreURL));
        }

        // The opener takes the address as one argument, quoted whatever it holds.
        private static string AsOneArgument(string address)
        {
            // Backslashes are doubled before quotes are escaped, so the backslash added in front
            // of each quote is not doubled a second time. For example, a"b\c becomes "a\"b\\c".
            return "\"" + address.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }

        private void pluginLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Send user to installation site for flash
            Process.Start("xdg-open", AsOneArgument(this.flashSettings.DownloadURL));
        }

        /// <summary>
        /// Shared handler for all three radio buttons. It reads which button is checked rather than
        /// using the sender, so the calls for both the unchecked and the newly checked button leave
        /// the same state.
        /// </summary>
        private void buttonSelected(object sender, EventArgs e)
        {
            if (this.buttonPrompt.Checked)
            {
                this.flashSettings.FeatureState = FlashFeatureState.Prompt;
            }

            else if (this.buttonOff.Checked)
            {
                this.flashSettings.FeatureState = FlashFeatureState.Off;
            }

            else if (this.buttonUse.Checked)
            {
                this.flashSettings.FeatureState = FlashFeatureState.On;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Controls
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label HeadingLabel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.LinkLabel FlashSecurityLink;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label flashOffDescription;
        private System.Windows.Forms.Label flashOnDescription;
        private System.Windows.Forms.RadioButton buttonPrompt;
        private System.Windows.Forms.RadioButton buttonOff;
        private System.Windows.Forms.RadioButton buttonUse;
        private System.Windows.Forms.LinkLabel pluginLabel;
        private System.Windows.Forms.PictureBox infoPictureBox;
        private System.Windows.Forms.Panel panel2;
        /// <summary>
        /// Holds the install link and info icon; LoadSettings shows or hides it and moves the off
        /// and prompt controls by its height.
        /// </summary>
        private System.Windows.Forms.Panel missingFlashPanel;

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FlashPage));
            this.HeadingLabel = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.missingFlashPanel = new System.Windows.Forms.Panel();
            this.pluginLabel = new System.Windows.Forms.LinkLabel();
            this.infoPictureBox = new System.Windows.Forms.PictureBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.FlashSecurityLink = new System.Windows.Forms.LinkLabel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.flashOffDescription = new System.Windows.Forms.Label();
            this.flashOnDescription = new System.Windows.Forms.Label();
            this.buttonPrompt = new System.Windows.Forms.RadioButton();
            this.buttonOff = new System.Windows.Forms.RadioButton();
            this.buttonUse = new System.Windows.Forms.RadioButton();
            this.panel1.SuspendLayout();
            this.missingFlashPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.infoPictureBox)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // HeadingLabel
            // 
            resources.ApplyResources(this.HeadingLabel, "HeadingLabel");
            this.HeadingLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(74)))), ((int)(((byte)(138)))));
            this.HeadingLabel.MaximumSize = new System.Drawing.Size(423, 0);
            this.HeadingLabel.Name = "HeadingLabel";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.missingFlashPanel);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.flashOffDescription);
            this.panel1.Controls.Add(this.flashOnDescription);
            this.panel1.Controls.Add(this.buttonUse);
            this.panel1.Controls.Add(this.buttonOff);
            this.panel1.Controls.Add(this.buttonPrompt);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // missingFlashPanel
            // 
            this.missingFlashPanel.Controls.Add(this.pluginLabel);
            this.missingFlashPanel.Controls.Add(this.infoPictureBox);
            resources.ApplyResources(this.missingFlashPanel, "missingFlashPanel");
            this.missingFlashPanel.Name = "missingFlashPanel";
            // 
            // pluginLabel
            // 
            resources.ApplyResources(this.pluginLabel, "pluginLabel");
            this.pluginLabel.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.pluginLabel.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(118)))), ((int)(((byte)(212)))));
            this.pluginLabel.Name = "pluginLabel";
            this.pluginLabel.TabStop = true;
            this.pluginLabel.UseCompatibleTextRendering = true;
            this.pluginLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.pluginLabel_LinkClicked);
            // 
            // infoPictureBox
            // 
            this.infoPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.infoPictureBox.BackgroundImage = global::Obrotro.DesktopViewer.Properties.Resources._000_Info_h32bit_12;
            resources.ApplyResources(this.infoPictureBox, "infoPictureBox");
            this.infoPictureBox.Name = "infoPictureBox";
            this.infoPictureBox.TabStop = false;
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.SystemColors.Control;
            this.panel2.Controls.Add(this.FlashSecurityLink);
            this.panel2.Controls.Add(this.pictureBox1);
            this.panel2.Name = "panel2";
            // 
            // FlashSecurityLink
            // 
            resources.ApplyResources(this.FlashSecurityLink, "FlashSecurityLink");
            this.FlashSecurityLink.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(118)))), ((int)(((byte)(212)))));
            this.FlashSecurityLink.Name = "FlashSecurityLink";
            this.FlashSecurityLink.TabStop = true;
            this.FlashSecurityLink.UseCompatibleTextRendering = true;
            this.FlashSecurityLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.FlashSecurityLink_LinkClicked);
            this.FlashSecurityLink.MaximumSize = new System.Drawing.Size(403,0);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.BackgroundImage = global::Obrotro.DesktopViewer.Properties.Resources._000_Security_h32bit_16;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // flashOffDescription
            // 
            resources.ApplyResources(this.flashOffDescription, "flashOffDescription");
            this.flashOffDescription.ForeColor = System.Drawing.SystemColors.ControlText;
            this.flashOffDescription.MaximumSize = new System.Drawing.Size(375, 0);
            this.flashOffDescription.Name = "flashOffDescription";
            // 
            // flashOnDescription
            // 
            resources.ApplyResources(this.flashOnDescription, "flashOnDescription");
            this.flashOnDescription.ForeColor = System.Drawing.SystemColors.ControlText;
            this.flashOnDescription.MaximumSize = new System.Drawing.Size(375, 0);
            this.flashOnDescription.Name = "flashOnDescription";
            // 
            // buttonPrompt
            // 
            resources.ApplyResources(this.buttonPrompt, "buttonPrompt");
            this.buttonPrompt.Name = "buttonPrompt";
            this.buttonPrompt.TabStop = true;
            this.buttonPrompt.UseVisualStyleBackColor = true;
            this.buttonPrompt.CheckedChanged += new System.EventHandler(this.buttonSelected);
            // 
            // buttonOff
            // 
            resources.ApplyResources(this.buttonOff, "buttonOff");
            this.buttonOff.Name = "buttonOff";
            this.buttonOff.TabStop = true;
            this.buttonOff.UseVisualStyleBackColor = true;
            this.buttonOff.CheckedChanged += new System.EventHandler(this.buttonSelected);
            // 
            // buttonUse
            // 
            resources.ApplyResources(this.buttonUse, "buttonUse");
            this.buttonUse.Name = "buttonUse";
            this.buttonUse.TabStop = true;
            this.buttonUse.UseVisualStyleBackColor = true;
            this.buttonUse.CheckedChanged += new System.EventHandler(this.buttonSelected);
            // 
            // FlashPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.HeadingLabel);
            this.Name = "FlashPage";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.missingFlashPanel.ResumeLayout(false);
            this.missingFlashPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.infoPictureBox)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        #endregion
    }
}
