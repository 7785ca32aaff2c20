/*
 * Shows three security options (file access, Flash acceleration and microphone) as drop-down lists
 * of tagged choices, each with a "remember" checkbox. Assigning clientControl loads three
 * SecuritySettings objects from it and maps their engine values onto the lists. SaveSettings maps
 * the selections back and pushes each object to the client control only when it reports
 * NeedsSaving. UpdateControlState keeps each remember box tied to its list, while checkBoxChanged
 * records the user's own choice in the _...Persist fields. A registry value can lock file access
 * and microphone. A non-null clientControl must be assigned before SaveSettings or any security
 * setter is used, because they read the settings fields it fills.
 */
using Obrotro.DesktopViewer.ClientControls;
using Obrotro.DesktopViewer.Properties;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Collections.Generic;

namespace Obrotro.DesktopViewer.SettingsUI
{
    public class SecurityPage : SettingsPage
    {
        /// <summary>
        /// InitializeComponent fills the lists with designer resource strings, and InitComboboxes
        /// then replaces them with tagged items. All five items must be in tagToItem before
        /// InitComboboxes runs, or its indexer throws KeyNotFoundException.
        /// </summary>
        public SecurityPage()
        {
            InitializeComponent();
            // Dictionary.Add throws on a duplicate key, so each SecuritySetting may be registered
            // only once.
            AddTaggedItemToTable(new TaggedItem<SecuritySetting>(SecuritySetting.Disabled, Resources.Option_Disabled));
            AddTaggedItemToTable(new TaggedItem<SecuritySetting>(SecuritySetting.Enabled,  Resources.Option_Enabled));
            AddTaggedItemToTable(new TaggedItem<SecuritySetting>(SecuritySetting.Prompt,   Resources.Option_Prompt));
            AddTaggedItemToTable(new TaggedItem<SecuritySetting>(SecuritySetting.ReadOnly, Resources.Option_ReadOnly));
            AddTaggedItemToTable(new TaggedItem<SecuritySetting>(SecuritySetting.ReadWrite,Resources.Option_ReadWrite));
            InitComboboxes();
        }

        /// <summary>
        /// Flash offers only Disabled, Enabled and Prompt, so assigning ReadOnly or ReadWrite
        /// throws ArgumentOutOfRangeException from SetSecuritySetting.
        /// </summary>
        public SecuritySetting FlashSecurity
        {
            get
            {
                // If nothing is selected, the cast yields null and reading Tag throws
                // NullReferenceException. A list has no selection after InitComboboxes until a
                // value is set.
                return ((TaggedItem<SecuritySetting>)flashAccelerationOptionsComboBox.SelectedItem).Tag;
            }
            set
            {
                SetSecuritySetting(flashAccelerationOptionsComboBox, value);
                // Setting SelectedItem in code does not raise SelectionChangeCommitted, so the
                // checkbox state is refreshed here explicitly.
                UpdateControlState();
            }
        }

        /// <summary>
        /// File access is the only list offering ReadOnly and ReadWrite, and it has no Enabled
        /// choice.
        /// </summary>
        public SecuritySetting FileAccessSecurity
        {
            get
            {
                return ((TaggedItem<SecuritySetting>)fileAccessOptionsComboBox.SelectedItem).Tag;
            }
            set
            {
                SetSecuritySetting(fileAccessOptionsComboBox, value);
                UpdateControlState();
            }
        }

        public SecuritySetting MicrophoneSecurity
        {
            get
            {
                return ((TaggedItem<SecuritySetting>)microphoneOptionsComboBox.SelectedItem).Tag;
            }
            set
            {
                SetSecuritySetting(microphoneOptionsComboBox , value);
                UpdateControlState();
            }
        }

        /// <summary>
        /// Returns the box as displayed. For file access and microphone, while Prompt is selected
        /// and persisting is allowed, UpdateControlState forces it to true, so SaveSettings then
        /// stores Remember = true.
        /// </summary>
        public bool FlashSecurityPersist
        {
            get
            {
                return flashAccelerationRememberSelectionCheckBox.Checked;
            }
        }

        public bool FileAccessSecurityPersist
        {
            get
            {
                return fileAccessRememberSelectionCheckBox.Checked;
            }
        }

        public bool MicrophoneSecurityPersist
        {
            get
            {
                return microphoneRememberSelectionCheckBox.Checked;
            }
        }

        /// <summary>
        /// Each assignment reloads the page from the engine. Assigning null loads nothing and
        /// leaves the previously loaded settings fields in place.
        /// </summary>
        internal ClientControl clientControl
        {
            get
            {
                return _clientControl;
            }
            set
            {
                _clientControl = value;
                UpdateValuesFromEngine();
            }
        }

        #region Private methods

        /// <summary>
        /// Stores one shared item instance per setting. Equality checks elsewhere compare against
        /// these exact instances.
        /// </summary>
        private void AddTaggedItemToTable(TaggedItem<SecuritySetting> item)
        {
            tagToItem.Add(item.Tag, item);
        }

        /// <summary>
        /// The same item instance is added to several lists, so SelectedItem can be compared by
        /// reference with tagToItem entries.
        /// </summary>
        private void InitComboboxes()
        {
            flashAccelerationOptionsComboBox.Items.Clear();
            flashAccelerationOptionsComboBox.Items.Add(tagToItem[SecuritySetting.Disabled]);
            flashAccelerationOptionsComboBox.Items.Add(tagToItem[SecuritySetting.Enabled]);
            flashAccelerationOptionsComboBox.Items.Add(tagToItem[SecuritySetting.Prompt]);
            fileAccessOptionsComboBox.Items.Clear();
            fileAccessOptionsComboBox.Items.Add(tagToItem[SecuritySetting.Disabled]);
            fileAccessOptionsComboBox.Items.Add(tagToItem[SecuritySetting.ReadOnly]);
            fileAccessOptionsComboBox.Items.Add(tagToItem[SecuritySetting.ReadWrite]);
            fileAccessOptionsComboBox.Items.Add(tagToItem[SecuritySetting.Prompt]);
            microphoneOptionsComboBox.Items.Clear();
            microphoneOptionsComboBox.Items.Add(tagToItem[SecuritySetting.Disabled]);
            microphoneOptionsComboBox.Items.Add(tagToItem[SecuritySetting.Enabled]);
            microphoneOptionsComboBox.Items.Add(tagToItem[SecuritySetting.Prompt]);
        }

        /// <summary>
        /// All three settings objects are fetched before any mapping. Each security setter calls
        /// UpdateControlState, which reads cdmSettings and audioSettings. An engine value matching
        /// no case leaves the list's selection unchanged.
        /// </summary>
        private void UpdateValuesFromEngine()
        {
            if (clientControl != null)
            {

                cdmSettings = clientControl.getCDMSettings();
                audioSettings = clientControl.getAudioInSettings();
                flashSettings = clientControl.getFlashSettings();

                #region File Access
                // This is set before the setter below, so the UpdateControlState it triggers
                // restores the engine's Remember value into the checkbox.
                _FileAccessSecurityPersist = cdmSettings.Remember;
                switch (cdmSettings.securitySetting)
				{ 
					case (SecuritySettings.icoSecuritySetting.None):  
                        FileAccessSecurity = SecuritySetting.Disabled; break;
                    case (SecuritySettings.icoSecuritySetting.Prompt):      
                        FileAccessSecurity = SecuritySetting.Prompt; break;
                    case (SecuritySettings.icoSecuritySetting.Read):
                        FileAccessSecurity = SecuritySetting.ReadOnly; break;
                    case (SecuritySettings.icoSecuritySetting.Read_Write):
                        FileAccessSecurity = SecuritySetting.ReadWrite; break;
				}
                // The lock is applied after the selection is made. Once the list is disabled,
                // later UpdateControlState calls skip this block and leave the box as the setter's
                // call left it.
                if (!cdmSettings.Enabled || !instantiatedSecurityPolicyEditable())
                {
                    fileAccessRememberSelectionCheckBox.Enabled = false;
                    fileAccessOptionsComboBox.Enabled = false;
                }
                // Persisting disallowed disables only the checkbox, which shows the engine's value
                // (UpdateControlState skips it); the option can still be changed.
                if(cdmSettings.AllowPerisit==false)
                {
                    fileAccessRememberSelectionCheckBox.Enabled = false;
                    fileAccessRememberSelectionCheckBox.Checked = _FileAccessSecurityPersist;
                }
                #endregion

                #region Flash Acceleration
                _FlashSecurityPersist = flashSettings.Remember;
                switch (flashSettings.securitySetting)
				{ 
					case (SecuritySettings.icoSecuritySetting.None):  
                        FlashSecurity = SecuritySetting.Disabled; break;
                    case (SecuritySettings.icoSecuritySetting.Prompt):    
                        FlashSecurity = SecuritySetting.Prompt; break;
                    // Read and Read_Write both show as Enabled, and SaveSettings writes Enabled
                    // back as Read. For example, an engine value of Read_Write is saved as Read.
                    case (SecuritySettings.icoSecuritySetting.Read):
                    case (SecuritySettings.icoSecuritySetting.Read_Write):
                        FlashSecurity = SecuritySetting.Enabled; break;
				}
                // Flash has no policy-lock or AllowPerisit check, and UpdateControlState never
                // touches its remember checkbox, so it shows the engine's value from here.
                flashAccelerationRememberSelectionCheckBox.Checked = _FlashSecurityPersist;
                // Only the list is disabled here; the remember box stays editable.
                if (!flashSettings.Enabled)
                {
                    flashAccelerationOptionsComboBox.Enabled = false;
                }
                #endregion

                #region Microphone
                _MicrophoneSecurityPersist = audioSettings.Remember;
                switch (audioSettings.securitySetting)
                {
                    case (SecuritySettings.icoSecuritySetting.None):
                        MicrophoneSecurity = SecuritySetting.Disabled; break;
                    case (SecuritySettings.icoSecuritySetting.Prompt):
                        MicrophoneSecurity = SecuritySetting.Prompt; break;
                    // Uses the same collapse as Flash: Read_Write shows as Enabled and is saved
                    // back as Read.
                    case (SecuritySettings.icoSecuritySetting.Read):
                    case (SecuritySettings.icoSecuritySetting.Read_Write):
                        MicrophoneSecurity = SecuritySetting.Enabled; break;
                }
                // The registry is read again here rather than reusing the result from the file
                // access block.
                if (!audioSettings.Enabled || !instantiatedSecurityPolicyEditable())
                {
                    microphoneRememberSelectionCheckBox.Enabled = false;
                    microphoneOptionsComboBox.Enabled = false;
                    
                }
                if(audioSettings.AllowPerisit==false)
                {
                    microphoneRememberSelectionCheckBox.Enabled = false;
                    microphoneRememberSelectionCheckBox.Checked = _MicrophoneSecurityPersist;
                }
                #endregion
            }
        }

        /// <summary>
        /// Overrides the page hook. Each switch covers exactly the choices its list can hold, so
        /// any selected item maps to an engine value.
        /// </summary>
        public override void SaveSettings()
        {
			#region File Access
            switch (FileAccessSecurity)
            {
                case SecuritySetting.Disabled: cdmSettings.securitySetting = SecuritySettings.icoSecuritySetting.None; break;
                case SecuritySetting.Prompt: cdmSettings.securitySetting = SecuritySettings.icoSecuritySetting.Prompt; break;
                case SecuritySetting.ReadOnly: cdmSettings.securitySetting = SecuritySettings.icoSecuritySetting.Read; break;
                case SecuritySetting.ReadWrite: cdmSettings.securitySetting = SecuritySettings.icoSecuritySetting.Read_Write; break;
            }
            cdmSettings.Remember = FileAccessSecurityPersist;

            #endregion
            #region Flash Acceleration
            switch ( FlashSecurity)
            {
                case SecuritySetting.Disabled: flashSettings.securitySetting = SecuritySettings.icoSecuritySetting.None; break;
                case SecuritySetting.Prompt: flashSettings.securitySetting = SecuritySettings.icoSecuritySetting.Prompt; break;
                case SecuritySetting.Enabled: flashSettings.securitySetting = SecuritySettings.icoSecuritySetting.Read; break;
            }
            flashSettings.Remember = FlashSecurityPersist;
            #endregion
            #region Microphone
            switch (MicrophoneSecurity)
            {
                case SecuritySetting.Disabled: audioSettings.securitySetting = SecuritySettings.icoSecuritySetting.None; break;
                case SecuritySetting.Prompt: audioSettings.securitySetting = SecuritySettings.icoSecuritySetting.Prompt; break;
                case SecuritySetting.Enabled: audioSettings.securitySetting = SecuritySettings.icoSecuritySetting.Read; break;
            }
            audioSettings.Remember = MicrophoneSecurityPersist;
            #endregion

            // Engine values are written into the settings objects first. Each one is sent only
            // when its NeedsSaving is true, so unchanged groups cause no call.
            if (clientControl != null)
            {
                if (cdmSettings.NeedsSaving) clientControl.setCDMSettings(cdmSettings);
                if (flashSettings.NeedsSaving) clientControl.setFlashSettings(flashSettings);
                if (audioSettings.NeedsSaving) clientControl.setAudioInSettings(audioSettings);
            }
        }

        /// <summary>
        /// TaggedItem does not override Equals, so Contains and the SelectedItem assignment match
        /// only the shared instance from tagToItem.
        /// </summary>
        private void SetSecuritySetting(ComboBox cb, SecuritySetting value)
        {
            TaggedItem<SecuritySetting> item = tagToItem[value];
            // For example, FileAccessSecurity = Enabled fails here because the file access list
            // holds Disabled, ReadOnly, ReadWrite and Prompt.
            if (!cb.Items.Contains(item))
            {
                throw new ArgumentOutOfRangeException(String.Format("{0}does not support {1}", cb.Name, value));
            }
            cb.SelectedItem = item;
        }

        /// <summary>
        /// Handles only file access and microphone. The Flash remember box is never changed here,
        /// so it keeps whatever the user or UpdateValuesFromEngine set.
        /// </summary>
        private void UpdateControlState()
        {
            // Compared by reference with SelectedItem, which works because every list holds this
            // same instance.
            TaggedItem<SecuritySetting> prompt = tagToItem[SecuritySetting.Prompt];
            // Whenever Prompt is selected, the remember box is forced checked and greyed out. The
            // user's own choice lives in the _...Persist fields and is put back when another
            // option is picked. A false AllowPerisit, or an option locked by policy or by
            // Enabled = false, skips its whole block, so a box disabled for that reason is never
            // enabled again here.
            if (cdmSettings.AllowPerisit == true && fileAccessOptionsComboBox.Enabled)
            {
                // Setting Checked here raises CheckedChanged. checkBoxChanged ignores it because
                // Prompt is already selected, so the stored choice survives.
                if (fileAccessOptionsComboBox.SelectedItem == prompt)
                {
                    fileAccessRememberSelectionCheckBox.Enabled = false;
                    fileAccessRememberSelectionCheckBox.Checked = true;
                }
                else
                {
                    fileAccessRememberSelectionCheckBox.Enabled = true;
                    // The restore also raises CheckedChanged, which writes the same value back
                    // into the field without changing it.
                    fileAccessRememberSelectionCheckBox.Checked = _FileAccessSecurityPersist;
                }
            }
            if (audioSettings.AllowPerisit == true && microphoneOptionsComboBox.Enabled)
            {
                if (microphoneOptionsComboBox.SelectedItem == prompt)
                {
                    microphoneRememberSelectionCheckBox.Enabled = false;
                    microphoneRememberSelectionCheckBox.Checked = true;
                }
                else
                {
                    microphoneRememberSelectionCheckBox.Enabled = true;
                    microphoneRememberSelectionCheckBox.Checked = _MicrophoneSecurityPersist;
                }
            }
        }

        /// <summary>
        /// Shared by all three lists. It fires only on user commits, and a Flash change has no
        /// effect here.
        /// </summary>
        private void comboBoxSelectionChangeCommitted(object sender, EventArgs e)
        {
            UpdateControlState();
        }

        /// <summary>
        /// Example: with ReadWrite selected, the user unchecks the box, so
        /// _FileAccessSecurityPersist becomes false. The user then picks Prompt: the box is forced
        /// checked, this handler skips the update, and the field stays false. Picking ReadOnly
        /// afterwards restores an unchecked box.
        /// </summary>
        private void checkBoxChanged(object sender, EventArgs e)
        {
            TaggedItem<SecuritySetting> prompt = tagToItem[SecuritySetting.Prompt];
            if(sender == fileAccessRememberSelectionCheckBox)
            {
                if(fileAccessOptionsComboBox.SelectedItem!=prompt)
                {
                    _FileAccessSecurityPersist = fileAccessRememberSelectionCheckBox.Checked;
                }
            }
            if (sender == flashAccelerationRememberSelectionCheckBox)
            {
                if (flashAccelerationOptionsComboBox.SelectedItem != prompt)
                {
                    _FlashSecurityPersist = flashAccelerationRememberSelectionCheckBox.Checked;
                }
            }
            if (sender == microphoneRememberSelectionCheckBox)
            {
                if (microphoneOptionsComboBox.SelectedItem != prompt)
                {
                    _MicrophoneSecurityPersist= microphoneRememberSelectionCheckBox.Checked;
                }
            }
        }
        /// <summary>
        /// Returns false only when the key's default value, lowercased, equals "false". A missing
        /// key, or a missing value whose null ToString throws, yields true. The native path is
        /// tried first, then the Wow6432Node path.
        /// </summary>
        private bool instantiatedSecurityPolicyEditable()
        {
            RegistryKey registryKey = Registry.LocalMachine;
            RegistryKey registrySubKey = registryKey.OpenSubKey(@"SOFTWARE\Obrotro\ICA Client\Client Selective Trust\oidPredefinedSecurityPolicySettings\InstantiatedSecurityPolicyEditable");
            if (registrySubKey == null) { registrySubKey = registryKey.OpenSubKey(@"SOFTWARE\Wow6432Node\Obrotro\ICA Client\Client Selective Trust\oidPredefinedSecurityPolicySettings\InstantiatedSecurityPolicyEditable"); }
            if (registrySubKey == null)
            {
                Trace.WriteLine("InstantiatedSecurityPolicyEditable not defined");
                return true;
            }
            else
            {
                try
                {
                    return registrySubKey.GetValue(null).ToString().ToLower().Equals("false") == false;
                }
                catch (Exception)
                {
                    Trace.WriteLine("default value for InstantiatedSecurityPolicyEditable not defined");
                    return true;
                }
                finally
                {
                    // Closes the key on every path, including a true or false return and a caught
                    // exception.
                    registrySubKey.Close();
                }
            }
        }

        #endregion Private methods

        #region Private data

        /// <summary>
        /// Pairs a value with display text. ComboBox shows ToString, so users see the resource text
        /// while code reads Tag.
        /// </summary>
        private class TaggedItem<TagType>
        {
            public TaggedItem(TagType setting, string displayString)
            {
                tag = setting;
                this.displayString = displayString;
            }

            public override string ToString()
            {
                return displayString;
            }

            public TagType Tag
            {
                get
                {
                    return tag;
                }
            }

            private readonly TagType tag;
            private readonly string displayString;
        }

        /// <summary>
        /// Holds exactly one item per setting, filled once in the constructor and read by every
        /// list and comparison.
        /// </summary>
        private readonly IDictionary<SecuritySetting, TaggedItem<SecuritySetting>> tagToItem =
            new Dictionary<SecuritySetting, TaggedItem<SecuritySetting>>();

        /// <summary>
        /// Holds file access settings from getCDMSettings. These fields stay null until a non-null
        /// clientControl is assigned.
        /// </summary>
        private SecuritySettings cdmSettings;
        private SecuritySettings audioSettings;
        private SecuritySettings flashSettings;
        /// <summary>
        /// Each _...Persist field keeps the user's remember choice apart from the checkbox, which
        /// Prompt can override.
        /// </summary>
        private bool _FlashSecurityPersist;
        private bool _FileAccessSecurityPersist;
        private bool _MicrophoneSecurityPersist;
        private ClientControl _clientControl;

        #endregion Private data

        #region Designer stuff

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer components only on an explicit dispose, not during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SecurityPage));
            this.fileAccessPanel = new System.Windows.Forms.Panel();
            this.fileAccessConfigPanel = new System.Windows.Forms.Panel();
            this.fileAccessRememberSelectionCheckBox = new System.Windows.Forms.CheckBox();
            this.fileAccessOptionsComboBox = new System.Windows.Forms.ComboBox();
            this.fileAccessDescriptionPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.fileAccessDescriptionLinkLabel = new System.Windows.Forms.LinkLabel();
            this.fileAccessTitlePanel = new System.Windows.Forms.FlowLayoutPanel();
            this.fileAccessTitleLabel = new System.Windows.Forms.Label();
            this.fileAccessLogoPanel = new System.Windows.Forms.Panel();
            this.fileAccessLogoPictureBox = new System.Windows.Forms.PictureBox();
            this.microphonePanel = new System.Windows.Forms.Panel();
            this.microphoneConfigPanel = new System.Windows.Forms.Panel();
            this.microphoneRememberSelectionCheckBox = new System.Windows.Forms.CheckBox();
            this.microphoneOptionsComboBox = new System.Windows.Forms.ComboBox();
            this.microphoneDescriptionPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.microphoneDescriptionLinkLabel = new System.Windows.Forms.LinkLabel();
            this.microphoneTitlePanel = new System.Windows.Forms.FlowLayoutPanel();
            this.microphoneTitleLabel = new System.Windows.Forms.Label();
            this.microphonelogoPanel = new System.Windows.Forms.Panel();
            this.microphoneLogoPictureBox = new System.Windows.Forms.PictureBox();
            this.flashAccelerationPanel = new System.Windows.Forms.Panel();
            this.flashAccelerationConfigPanel = new System.Windows.Forms.Panel();
            this.flashAccelerationRememberSelectionCheckBox = new System.Windows.Forms.CheckBox();
            this.flashAccelerationOptionsComboBox = new System.Windows.Forms.ComboBox();
            this.flashAccelerationDescriptionPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.flashAccelerationDescriptionLinkLabel = new System.Windows.Forms.LinkLabel();
            this.flashAccelerationTitlePanel = new System.Windows.Forms.FlowLayoutPanel();
            this.flashAccelerationTitleLabel = new System.Windows.Forms.Label();
            this.flashAccelerationLogoPanel = new System.Windows.Forms.Panel();
            this.flashAccelerationPictureBox = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.fileAccessPanel.SuspendLayout();
            this.fileAccessConfigPanel.SuspendLayout();
            this.fileAccessDescriptionPanel.SuspendLayout();
            this.fileAccessTitlePanel.SuspendLayout();
            this.fileAccessLogoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fileAccessLogoPictureBox)).BeginInit();
            this.microphonePanel.SuspendLayout();
            this.microphoneConfigPanel.SuspendLayout();
            this.microphoneDescriptionPanel.SuspendLayout();
            this.microphoneTitlePanel.SuspendLayout();
            this.microphonelogoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.microphoneLogoPictureBox)).BeginInit();
            this.flashAccelerationPanel.SuspendLayout();
            this.flashAccelerationConfigPanel.SuspendLayout();
            this.flashAccelerationDescriptionPanel.SuspendLayout();
            this.flashAccelerationTitlePanel.SuspendLayout();
            this.flashAccelerationLogoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.flashAccelerationPictureBox)).BeginInit();
            this.flowLayoutPanel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // fileAccessPanel
            // 
            this.fileAccessPanel.Controls.Add(this.fileAccessConfigPanel);
            this.fileAccessPanel.Controls.Add(this.fileAccessDescriptionPanel);
            this.fileAccessPanel.Controls.Add(this.fileAccessTitlePanel);
            this.fileAccessPanel.Controls.Add(this.fileAccessLogoPanel);
            resources.ApplyResources(this.fileAccessPanel, "fileAccessPanel");
            this.fileAccessPanel.Name = "fileAccessPanel";
            // 
            // fileAccessConfigPanel
            // 
            this.fileAccessConfigPanel.Controls.Add(this.fileAccessOptionsComboBox);
            this.fileAccessConfigPanel.Controls.Add(this.fileAccessRememberSelectionCheckBox);
            resources.ApplyResources(this.fileAccessConfigPanel, "fileAccessConfigPanel");
            this.fileAccessConfigPanel.Name = "fileAccessConfigPanel";
            // 
            // fileAccessRememberSelectionCheckBox
            // 
            resources.ApplyResources(this.fileAccessRememberSelectionCheckBox, "fileAccessRememberSelectionCheckBox");
            this.fileAccessRememberSelectionCheckBox.Name = "fileAccessRememberSelectionCheckBox";
            this.fileAccessRememberSelectionCheckBox.UseVisualStyleBackColor = true;
            this.fileAccessRememberSelectionCheckBox.CheckedChanged += new System.EventHandler(this.checkBoxChanged);
            // 
            // fileAccessOptionsComboBox
            // 
            this.fileAccessOptionsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fileAccessOptionsComboBox.FormattingEnabled = true;
            this.fileAccessOptionsComboBox.Items.AddRange(new object[] {
            resources.GetString("fileAccessOptionsComboBox.Items"),
            resources.GetString("fileAccessOptionsComboBox.Items1"),
            resources.GetString("fileAccessOptionsComboBox.Items2"),
            resources.GetString("fileAccessOptionsComboBox.Items3")});
            resources.ApplyResources(this.fileAccessOptionsComboBox, "fileAccessOptionsComboBox");
            this.fileAccessOptionsComboBox.Name = "fileAccessOptionsComboBox";
            this.fileAccessOptionsComboBox.SelectionChangeCommitted += new System.EventHandler(this.comboBoxSelectionChangeCommitted);
            // 
            // fileAccessDescriptionPanel
            // 
            resources.ApplyResources(this.fileAccessDescriptionPanel, "fileAccessDescriptionPanel");
            this.fileAccessDescriptionPanel.Controls.Add(this.fileAccessDescriptionLinkLabel);
            this.fileAccessDescriptionPanel.Name = "fileAccessDescriptionPanel";
            // 
            // fileAccessDescriptionLinkLabel
            // 
            resources.ApplyResources(this.fileAccessDescriptionLinkLabel, "fileAccessDescriptionLinkLabel");
            this.fileAccessDescriptionLinkLabel.Name = "fileAccessDescriptionLinkLabel";
            this.fileAccessDescriptionLinkLabel.TabStop = true;
            this.fileAccessDescriptionLinkLabel.UseCompatibleTextRendering = true;
            // 
            // fileAccessTitlePanel
            // 
            resources.ApplyResources(this.fileAccessTitlePanel, "fileAccessTitlePanel");
            this.fileAccessTitlePanel.Controls.Add(this.fileAccessTitleLabel);
            this.fileAccessTitlePanel.Name = "fileAccessTitlePanel";
            // 
            // fileAccessTitleLabel
            // 
            resources.ApplyResources(this.fileAccessTitleLabel, "fileAccessTitleLabel");
            this.fileAccessTitleLabel.Name = "fileAccessTitleLabel";
            // 
            // fileAccessLogoPanel
            // 
            this.fileAccessLogoPanel.Controls.Add(this.fileAccessLogoPictureBox);
            resources.ApplyResources(this.fileAccessLogoPanel, "fileAccessLogoPanel");
            this.fileAccessLogoPanel.Name = "fileAccessLogoPanel";
            // 
            // fileAccessLogoPictureBox
            // 
            this.fileAccessLogoPictureBox.Image = global::Obrotro.DesktopViewer.Properties.Resources.FileAccess_h32bits_48;
            resources.ApplyResources(this.fileAccessLogoPictureBox, "fileAccessLogoPictureBox");
            this.fileAccessLogoPictureBox.Name = "fileAccessLogoPictureBox";
            this.fileAccessLogoPictureBox.TabStop = false;
            // 
            // microphonePanel
            // 
            this.microphonePanel.Controls.Add(this.microphoneConfigPanel);
            this.microphonePanel.Controls.Add(this.microphoneDescriptionPanel);
            this.microphonePanel.Controls.Add(this.microphoneTitlePanel);
            this.microphonePanel.Controls.Add(this.microphonelogoPanel);
            resources.ApplyResources(this.microphonePanel, "microphonePanel");
            this.microphonePanel.Name = "microphonePanel";
            // 
            // microphoneConfigPanel
            // 
            this.microphoneConfigPanel.Controls.Add(this.microphoneOptionsComboBox);
            this.microphoneConfigPanel.Controls.Add(this.microphoneRememberSelectionCheckBox);
            resources.ApplyResources(this.microphoneConfigPanel, "microphoneConfigPanel");
            this.microphoneConfigPanel.Name = "microphoneConfigPanel";
            // 
            // microphoneRememberSelectionCheckBox
            // 
            resources.ApplyResources(this.microphoneRememberSelectionCheckBox, "microphoneRememberSelectionCheckBox");
            this.microphoneRememberSelectionCheckBox.Name = "microphoneRememberSelectionCheckBox";
            this.microphoneRememberSelectionCheckBox.UseVisualStyleBackColor = true;
            this.microphoneRememberSelectionCheckBox.CheckedChanged += new System.EventHandler(this.checkBoxChanged);
            // 
            // microphoneOptionsComboBox
            // 
            this.microphoneOptionsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.microphoneOptionsComboBox.FormattingEnabled = true;
            this.microphoneOptionsComboBox.Items.AddRange(new object[] {
            resources.GetString("microphoneOptionsComboBox.Items"),
            resources.GetString("microphoneOptionsComboBox.Items1"),
            resources.GetString("microphoneOptionsComboBox.Items2"),
            resources.GetString("microphoneOptionsComboBox.Items3")});
            resources.ApplyResources(this.microphoneOptionsComboBox, "microphoneOptionsComboBox");
            this.microphoneOptionsComboBox.Name = "microphoneOptionsComboBox";
            this.microphoneOptionsComboBox.SelectionChangeCommitted += new System.EventHandler(this.comboBoxSelectionChangeCommitted);
            // 
            // microphoneDescriptionPanel
            // 
            resources.ApplyResources(this.microphoneDescriptionPanel, "microphoneDescriptionPanel");
            this.microphoneDescriptionPanel.Controls.Add(this.microphoneDescriptionLinkLabel);
            this.microphoneDescriptionPanel.Name = "microphoneDescriptionPanel";
            // 
            // microphoneDescriptionLinkLabel
            // 
            resources.ApplyResources(this.microphoneDescriptionLinkLabel, "microphoneDescriptionLinkLabel");
            this.microphoneDescriptionLinkLabel.Name = "microphoneDescriptionLinkLabel";
            this.microphoneDescriptionLinkLabel.TabStop = true;
            this.microphoneDescriptionLinkLabel.UseCompatibleTextRendering = true;
            // 
            // microphoneTitlePanel
            // 
            resources.ApplyResources(this.microphoneTitlePanel, "microphoneTitlePanel");
            this.microphoneTitlePanel.Controls.Add(this.microphoneTitleLabel);
            this.microphoneTitlePanel.Name = "microphoneTitlePanel";
            // 
            // microphoneTitleLabel
            // 
            resources.ApplyResources(this.microphoneTitleLabel, "microphoneTitleLabel");
            this.microphoneTitleLabel.Name = "microphoneTitleLabel";
            // 
            // microphonelogoPanel
            // 
            this.microphonelogoPanel.Controls.Add(this.microphoneLogoPictureBox);
            resources.ApplyResources(this.microphonelogoPanel, "microphonelogoPanel");
            this.microphonelogoPanel.Name = "microphonelogoPanel";
            // 
            // microphoneLogoPictureBox
            // 
            this.microphoneLogoPictureBox.Image = global::Obrotro.DesktopViewer.Properties.Resources.Microphone_h32bit_48;
            resources.ApplyResources(this.microphoneLogoPictureBox, "microphoneLogoPictureBox");
            this.microphoneLogoPictureBox.Name = "microphoneLogoPictureBox";
            this.microphoneLogoPictureBox.TabStop = false;
            // 
            // flashAccelerationPanel
            // 
            this.flashAccelerationPanel.Controls.Add(this.flashAccelerationConfigPanel);
            this.flashAccelerationPanel.Controls.Add(this.flashAccelerationDescriptionPanel);
            this.flashAccelerationPanel.Controls.Add(this.flashAccelerationTitlePanel);
            this.flashAccelerationPanel.Controls.Add(this.flashAccelerationLogoPanel);
            resources.ApplyResources(this.flashAccelerationPanel, "flashAccelerationPanel");
            this.flashAccelerationPanel.Name = "flashAccelerationPanel";
            // 
            // flashAccelerationConfigPanel
            // 
            this.flashAccelerationConfigPanel.Controls.Add(this.flashAccelerationOptionsComboBox);
            this.flashAccelerationConfigPanel.Controls.Add(this.flashAccelerationRememberSelectionCheckBox);
            resources.ApplyResources(this.flashAccelerationConfigPanel, "flashAccelerationConfigPanel");
            this.flashAccelerationConfigPanel.Name = "flashAccelerationConfigPanel";
            // 
            // flashAccelerationRememberSelectionCheckBox
            // 
            resources.ApplyResources(this.flashAccelerationRememberSelectionCheckBox, "flashAccelerationRememberSelectionCheckBox");
            this.flashAccelerationRememberSelectionCheckBox.Checked = true;
            this.flashAccelerationRememberSelectionCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.flashAccelerationRememberSelectionCheckBox.Name = "flashAccelerationRememberSelectionCheckBox";
            this.flashAccelerationRememberSelectionCheckBox.UseVisualStyleBackColor = true;
            this.flashAccelerationRememberSelectionCheckBox.CheckedChanged += new System.EventHandler(this.checkBoxChanged);
            // 
            // flashAccelerationOptionsComboBox
            // 
            this.flashAccelerationOptionsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.flashAccelerationOptionsComboBox.FormattingEnabled = true;
            this.flashAccelerationOptionsComboBox.Items.AddRange(new object[] {
            resources.GetString("flashAccelerationOptionsComboBox.Items"),
            resources.GetString("flashAccelerationOptionsComboBox.Items1"),
            resources.GetString("flashAccelerationOptionsComboBox.Items2"),
            resources.GetString("flashAccelerationOptionsComboBox.Items3")});
            resources.ApplyResources(this.flashAccelerationOptionsComboBox, "flashAccelerationOptionsComboBox");
            this.flashAccelerationOptionsComboBox.Name = "flashAccelerationOptionsComboBox";
            this.flashAccelerationOptionsComboBox.SelectionChangeCommitted += new System.EventHandler(this.comboBoxSelectionChangeCommitted);
            // 
            // flashAccelerationDescriptionPanel
            // 
            resources.ApplyResources(this.flashAccelerationDescriptionPanel, "flashAccelerationDescriptionPanel");
            this.flashAccelerationDescriptionPanel.Controls.Add(this.flashAccelerationDescriptionLinkLabel);
            this.flashAccelerationDescriptionPanel.Name = "flashAccelerationDescriptionPanel";
            // 
            // flashAccelerationDescriptionLinkLabel
            // 
            resources.ApplyResources(this.flashAccelerationDescriptionLinkLabel, "flashAccelerationDescriptionLinkLabel");
            this.flashAccelerationDescriptionLinkLabel.Name = "flashAccelerationDescriptionLinkLabel";
            // 
            // flashAccelerationTitlePanel
            // 
            resources.ApplyResources(this.flashAccelerationTitlePanel, "flashAccelerationTitlePanel");
            this.flashAccelerationTitlePanel.Controls.Add(this.flashAccelerationTitleLabel);
            this.flashAccelerationTitlePanel.Name = "flashAccelerationTitlePanel";
            // 
            // flashAccelerationTitleLabel
            // 
            resources.ApplyResources(this.flashAccelerationTitleLabel, "flashAccelerationTitleLabel");
            this.flashAccelerationTitleLabel.Name = "flashAccelerationTitleLabel";
            // 
            // flashAccelerationLogoPanel
            // 
            this.flashAccelerationLogoPanel.Controls.Add(this.flashAccelerationPictureBox);
            resources.ApplyResources(this.flashAccelerationLogoPanel, "flashAccelerationLogoPanel");
            this.flashAccelerationLogoPanel.Name = "flashAccelerationLogoPanel";
            // 
            // flashAccelerationPictureBox
            // 
            this.flashAccelerationPictureBox.Image = global::Obrotro.DesktopViewer.Properties.Resources.FlashAcceleration_32bit_48_v2_;
            resources.ApplyResources(this.flashAccelerationPictureBox, "flashAccelerationPictureBox");
            this.flashAccelerationPictureBox.Name = "flashAccelerationPictureBox";
            this.flashAccelerationPictureBox.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.label2);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.flowLayoutPanel1);
            this.panel1.Controls.Add(this.panel3);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.label1);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.pictureBox1);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::Obrotro.DesktopViewer.Properties.Resources.Alerts_32bit_32;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.flashAccelerationPanel);
            this.Controls.Add(this.microphonePanel);
            this.Controls.Add(this.fileAccessPanel);
            this.Controls.Add(this.flowLayoutPanel2);
            this.Name = "SecurityPage";
            this.fileAccessPanel.ResumeLayout(false);
            this.fileAccessPanel.PerformLayout();
            this.fileAccessConfigPanel.ResumeLayout(false);
            this.fileAccessConfigPanel.PerformLayout();
            this.fileAccessDescriptionPanel.ResumeLayout(false);
            this.fileAccessDescriptionPanel.PerformLayout();
            this.fileAccessTitlePanel.ResumeLayout(false);
            this.fileAccessTitlePanel.PerformLayout();
            this.fileAccessLogoPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fileAccessLogoPictureBox)).EndInit();
            this.microphonePanel.ResumeLayout(false);
            this.microphonePanel.PerformLayout();
            this.microphoneConfigPanel.ResumeLayout(false);
            this.microphoneConfigPanel.PerformLayout();
            this.microphoneDescriptionPanel.ResumeLayout(false);
            this.microphoneDescriptionPanel.PerformLayout();
            this.microphoneTitlePanel.ResumeLayout(false);
            this.microphoneTitlePanel.PerformLayout();
            this.microphonelogoPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.microphoneLogoPictureBox)).EndInit();
            this.flashAccelerationPanel.ResumeLayout(false);
            this.flashAccelerationPanel.PerformLayout();
            this.flashAccelerationConfigPanel.ResumeLayout(false);
            this.flashAccelerationConfigPanel.PerformLayout();
            this.flashAccelerationDescriptionPanel.ResumeLayout(false);
            this.flashAccelerationDescriptionPanel.PerformLayout();
            this.flashAccelerationTitlePanel.ResumeLayout(false);
            this.flashAccelerationTitlePanel.PerformLayout();
            this.flashAccelerationLogoPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.flashAccelerationPictureBox)).EndInit();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel fileAccessPanel;
        private System.Windows.Forms.FlowLayoutPanel fileAccessTitlePanel;
        private System.Windows.Forms.Label fileAccessTitleLabel;
        private System.Windows.Forms.Panel fileAccessConfigPanel;
        private System.Windows.Forms.CheckBox fileAccessRememberSelectionCheckBox;
        /// <summary>
        /// Its designer resource items are discarded by InitComboboxes.
        /// </summary>
        private System.Windows.Forms.ComboBox fileAccessOptionsComboBox;
        private System.Windows.Forms.FlowLayoutPanel fileAccessDescriptionPanel;
        private System.Windows.Forms.LinkLabel fileAccessDescriptionLinkLabel;
        private System.Windows.Forms.Panel fileAccessLogoPanel;
        private System.Windows.Forms.PictureBox fileAccessLogoPictureBox;
        private System.Windows.Forms.Panel microphonePanel;
        private System.Windows.Forms.Panel microphoneConfigPanel;
        private System.Windows.Forms.CheckBox microphoneRememberSelectionCheckBox;
        private System.Windows.Forms.ComboBox microphoneOptionsComboBox;
        private System.Windows.Forms.FlowLayoutPanel microphoneDescriptionPanel;
        private System.Windows.Forms.LinkLabel microphoneDescriptionLinkLabel;
        private System.Windows.Forms.FlowLayoutPanel microphoneTitlePanel;
        private System.Windows.Forms.Label microphoneTitleLabel;
        private System.Windows.Forms.Panel microphonelogoPanel;
        private System.Windows.Forms.PictureBox microphoneLogoPictureBox;
        private System.Windows.Forms.Panel flashAccelerationPanel;
        private System.Windows.Forms.Panel flashAccelerationConfigPanel;
        /// <summary>
        /// The designer starts this box checked. It keeps that state until UpdateValuesFromEngine
        /// copies the engine's Remember value into it.
        /// </summary>
        private System.Windows.Forms.CheckBox flashAccelerationRememberSelectionCheckBox;
        private System.Windows.Forms.ComboBox flashAccelerationOptionsComboBox;
        private System.Windows.Forms.FlowLayoutPanel flashAccelerationDescriptionPanel;
        private System.Windows.Forms.LinkLabel flashAccelerationDescriptionLinkLabel;
        private System.Windows.Forms.FlowLayoutPanel flashAccelerationTitlePanel;
        private System.Windows.Forms.Label flashAccelerationTitleLabel;
        private System.Windows.Forms.Panel flashAccelerationLogoPanel;
        private System.Windows.Forms.PictureBox flashAccelerationPictureBox;
        #endregion Designer stuff

        /// <summary>
        /// These controls are placed only by InitializeComponent, and no other code in the class
        /// reads them.
        /// </summary>
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;

    }
}
