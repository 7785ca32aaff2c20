/*
 * Presents microphone and webcam access as off, prompt or use radio buttons plus a remember check
 * box, all bound to a SecuritySettings object fetched from the ClientControl. LoadSettings reads
 * the object and sets the controls, and the CheckedChanged handlers write user choices into it.
 * SaveSettings passes the object back through setAudioInSettings when it is enabled and reports
 * NeedsSaving. Choosing prompt locks the remember box as checked and keeps the user's earlier
 * value in storedValueWhenPrompt, which is put back when another option is chosen.
 */
using System;
using System.Windows.Forms;
using Obrotro.DesktopViewer.Properties;
using Obrotro.DesktopViewer.ClientControls;
using System.Drawing;

namespace Obrotro.DesktopViewer.PreferencesUI
{
    /// <summary>
    /// Preferences page for microphone and webcam access.
    /// </summary>
    public class MicWebcamPage : PreferencesPage
    {
        /// <summary>
        /// Filled by LoadSettings; the handlers change it in place and SaveSettings sends the same
        /// object back.
        /// </summary>
        SecuritySettings       securitySettings;
        ClientControl          clientControl;
        /// <summary>
        /// Remember value to restore on the box when it is unlocked; it is set on load and each
        /// time prompt is chosen.
        /// </summary>
        Boolean                storedValueWhenPrompt;

        /// <summary>
        /// Constructor.
        /// </summary>
        public MicWebcamPage(ClientControl control)
        {
            clientControl = control;

            InitializeComponent();

            //Move remember button to the bottom left-hand corner
            Point rememberButtonLocation = this.rememberCheckBox.Location;
            rememberButtonLocation.Offset(panel1.Location);

            panel1.Controls.Remove(this.rememberCheckBox);
            this.rememberCheckBox.Location = rememberButtonLocation;

            this.Controls.Add(this.rememberCheckBox);
            // Index 0 puts the box at the front of the z-order, so panel1, which it may overlap,
            // does not cover it.
            this.Controls.SetChildIndex(this.rememberCheckBox, 0); 

            // Bug #47860: Controls in this panel are not displayed properly 
            // Setting the text to Wite/Black and also the background color
            if (SystemInformation.HighContrast)
            {
                this.HeadingLabel.ForeColor = SystemColors.ControlText;
                this.BackColor = SystemColors.Control;
            }
        }

        internal override void LoadSettings()
        {
            securitySettings = clientControl.getAudioInSettings();
            this.buttonOff.Enabled = securitySettings.Enabled;
            this.buttonPrompt.Enabled = securitySettings.Enabled;
            this.buttonUse.Enabled = securitySettings.Enabled;
            
            this.rememberCheckBox.Enabled = securitySettings.AllowPerisit;
            this.rememberCheckBox.Checked = securitySettings.Remember;
            this.storedValueWhenPrompt = securitySettings.Remember;
            // Read and Read_Write both show as use, while selecting use stores Read. Setting
            // Checked raises CheckedChanged when the value changes, so buttonSelected also runs
            // during the load, and a prompt setting locks the box as checked at this point.
            switch (securitySettings.securitySetting)
            {
                case SecuritySettings.icoSecuritySetting.None:               
                    this.buttonOff.Checked = true;
                    break;
                case SecuritySettings.icoSecuritySetting.Read:
                case SecuritySettings.icoSecuritySetting.Read_Write:                
                    this.buttonUse.Checked = true;
                    break;
                case SecuritySettings.icoSecuritySetting.Prompt:
                    this.buttonPrompt.Checked = true;
                    break;
            }

            // This check overrides the per-setting flags set above and disables every control,
            // whatever Enabled and AllowPerisit allowed.
            if (!instantiatedSecurityPolicyEditable())
            {
                this.rememberCheckBox.Enabled = false;
                this.buttonOff.Enabled = false;
                this.buttonPrompt.Enabled = false;
                this.buttonUse.Enabled = false;
            }
        }

        internal override void SaveSettings()
        {
            // Nothing is sent when the settings are disabled or nothing has marked them as needing
            // a save.
            if(securitySettings.Enabled && securitySettings.NeedsSaving)
            {
                this.clientControl.setAudioInSettings(securitySettings);
            }
        }

        private void buttonSelected(object sender, EventArgs e)
        {
            // A box that is disabled by AllowPerisit keeps the stored value, the engine's until a
            // Prompt selection, and stays locked.
            if (this.rememberCheckBox.Enabled == false)
            {
                // Leaving a locked state restores the value stashed when prompt was chosen, then
                // re-enables the box as AllowPerisit allows. The user therefore gets back their
                // earlier choice rather than the forced tick.
                this.rememberCheckBox.Checked = storedValueWhenPrompt;
                this.rememberCheckBox.Enabled = securitySettings.AllowPerisit;
            }
            // Example: with the box unchecked, picking prompt stores false in
            // storedValueWhenPrompt and shows the box checked and locked. Picking off afterwards
            // restores it to unchecked.
            if (buttonPrompt.Checked)
            {
                securitySettings.securitySetting = SecuritySettings.icoSecuritySetting.Prompt;
                this.rememberCheckBox.Enabled = false;
                this.storedValueWhenPrompt = this.rememberCheckBox.Checked;
                this.rememberCheckBox.Checked = true;
            }
            else if (buttonOff.Checked)
            {
                securitySettings.securitySetting = SecuritySettings.icoSecuritySetting.None;
            }
            else if (buttonUse.Checked)
            {
                securitySettings.securitySetting = SecuritySettings.icoSecuritySetting.Read;
            }

        }

        /// <summary>
        /// Every check change is copied into Remember, including the ones buttonSelected and
        /// LoadSettings make in code.
        /// </summary>
        private void rememberCheckChanged(object sender, EventArgs e)
        {
            securitySettings.Remember = this.rememberCheckBox.Checked;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Controls
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label HeadingLabel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox rememberCheckBox;
        private System.Windows.Forms.RadioButton buttonPrompt;
        private System.Windows.Forms.RadioButton buttonOff;
        private System.Windows.Forms.RadioButton buttonUse;

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MicWebcamPage));
            this.HeadingLabel = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rememberCheckBox = new System.Windows.Forms.CheckBox();
            this.buttonPrompt = new System.Windows.Forms.RadioButton();
            this.buttonOff = new System.Windows.Forms.RadioButton();
            this.buttonUse = new System.Windows.Forms.RadioButton();
            this.panel1.SuspendLayout();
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
            this.panel1.Controls.Add(this.buttonUse);
            this.panel1.Controls.Add(this.buttonOff);
            this.panel1.Controls.Add(this.buttonPrompt);
            this.panel1.Controls.Add(this.rememberCheckBox);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // rememberCheckBox
            // 
            resources.ApplyResources(this.rememberCheckBox, "rememberCheckBox");
            this.rememberCheckBox.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rememberCheckBox.Name = "rememberCheckBox";
            this.rememberCheckBox.UseVisualStyleBackColor = true;
            this.rememberCheckBox.CheckedChanged += new System.EventHandler(this.rememberCheckChanged);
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
            // MicWebcamPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.HeadingLabel);
            this.Name = "MicWebcamPage";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion
    }
}
