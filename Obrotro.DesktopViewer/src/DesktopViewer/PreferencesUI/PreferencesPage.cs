/*
 * Base user control for preferences pages: LoadSettings, SaveSettings and OnActivate are empty
 * virtual hooks for derived pages. instantiatedSecurityPolicyEditable lets a page read from the
 * machine registry whether the security policy may be edited.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using WFICALib;
using Microsoft.Win32;

namespace Obrotro.DesktopViewer.PreferencesUI
{
    public class PreferencesPage : System.Windows.Forms.UserControl
    {
        public PreferencesPage()
            : base()
        {
            InitializeComponent();            
        }

        internal virtual void LoadSettings()
        {
        }

        internal virtual void SaveSettings()
        {
        }

        internal virtual void OnActivate(bool  pageIsSelected)
        {
        }

        protected bool instantiatedSecurityPolicyEditable()
        {
            RegistryKey lm_hive = Registry.LocalMachine;
            // The native path is tried first and then the Wow6432Node path, so a value stored
            // under the 32-bit redirected location on 64-bit Windows is also found.
            RegistryKey reg_security_policy_editable = lm_hive.OpenSubKey("SOFTWARE\\Obrotro\\ICA Client\\Client Selective Trust\\oidPredefinedSecurityPolicySettings\\InstantiatedSecurityPolicyEditable");
            if (reg_security_policy_editable == null)
            {
                //consider 64-bit
                reg_security_policy_editable = lm_hive.OpenSubKey("SOFTWARE\\Wow6432Node\\Obrotro\\ICA Client\\Client Selective Trust\\oidPredefinedSecurityPolicySettings\\InstantiatedSecurityPolicyEditable");
            }
            // With no key in either place, editing is allowed.
            if (reg_security_policy_editable == null)
            {
                Trace.WriteLine("InstantiatedSecurityPolicyEditable not defined");
                return true;
            }

            try
            {
                // Reads the key's default value; only a string equal to "false" in any case gives
                // false, so "FALSE" locks the policy while any other value, such as "0", allows
                // editing. A missing default value makes ToString throw, and the catch turns that
                // into true.
                return (!reg_security_policy_editable.GetValue(null).ToString().ToLower().Equals("false"));
            }
            catch (Exception)
            {
                Trace.WriteLine("default value for InstantiatedSecurityPolicyEditable not defined");
                return true;
            }
            finally
            {
                // Runs after the return value is computed, so the key is closed on both the normal
                // and the exception path.
                reg_security_policy_editable.Close();
            }
        }
  
        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
       
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
		#endregion Component Designer generated code

        /// <summary> 
        /// Required method for Designer support.
        /// Dont edit this method ever because VS keeps all Designer generated code here. 
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PreferencesPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "PreferencesPage";
            this.ResumeLayout(false);

        }        
    }
}
