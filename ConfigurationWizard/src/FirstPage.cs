/*
 * Takes one entry, an email address or a store address, works out which it is, and passes it to
 * Receiver.ConfigureCR. processNext checks the text with the address predicates and with registry
 * policy (IsHttpAllowed, from the AllowAddStore value and the install scope), saves the choice in
 * optedOption, then disables input and shows the wait state. The result comes back through
 * updateProgress as an ErrorStatus code. That method re-enables input and shows the matching
 * message, using optedOption to pick the wording. For a certificate warning it offers to configure
 * again without certificate validation. The same registry policy decides whether the HTTP warning
 * appears while typing.
 */
using System;
using System.Data;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Resources;
using Microsoft.Win32;
using System.Runtime.InteropServices;


namespace ConfigurationWizard
{
    /// <summary>
    /// Summary description for First_Page.
    /// </summary>
    public partial class FirstPage : BasePage
    {
        
        /// <summary>
        /// Win32 call that lets the given process bring its window to the foreground; it is called
        /// before ConfigureCR so the process named Receiver can surface its own windows.
        /// </summary>
        [ DllImport( "user32.dll" ) ] 
        public static extern bool AllowSetForegroundWindow(int dwProcessId); 
        // =================== Members ===================
        private ChosenOption optedOption = new ChosenOption();

        /// <summary>
        /// Subkey path opened under both HKLM and HKCU by GetInstallScope and
        /// GetAllowAddStoreValue.
        /// </summary>
        private string DazzleConfigKey = @"Software\Obrotro\Dazzle";
        
        public FirstPage(ConfigurationWizBase parent, WizardPageType pageType) : base(parent, pageType)
        {
            InitPage();
        }

        
        /// Initialization of the page
        public void InitPage()
        {
            // Must run first, because the controls used below are null until InitializeComponent
            // creates them.
            InitializeComponent();
            enableWarning(true);
            this.Size = this.Size;
            this.Visible = true;

            // The HTTP warning starts hidden; only email_textBox_TextChanged shows it, once the
            // text contains "http:".
            this.httpWarningImg.Visible = false;
            this.HttpWarningText.Visible = false;
            email_textBox.Focus();
        }
        private void enableWarning(bool enable)
        {
            this.FirstPage_Warning.Visible = enable;
            this.warningImg.Visible = enable;
        }

        public void enableComponents(bool enable)
        {
            this.email_textBox.Enabled = enable;
        }

        /// <summary>
        /// Each if compares the same code with one ErrorStatus value. A code that matches none of
        /// them only re-enables the text box and shows no dialog.
        /// </summary>
        public override void updateProgress(int error)
        {
            // Input was disabled by processNext or processContinueWithoutCertValidation while the
            // result was pending, so it is turned back on first.
            enableComponents(true);
            if (error == (int)ErrorStatus.EMAILDISCOVERYFAILURE)
            {
                MsgDialog.ShowDialog(ParentWizardForm, Resource.FTUResource.EmaildiscoveryFailure);
            }
            if (error == (int)ErrorStatus.CERTIFICATIONFAILURE)
            {
                MsgDialog.ShowDialog(ParentWizardForm, Resource.FTUResource.CertificateFailureMsg);
            }
            if (error == (int)ErrorStatus.ACCOUNTEXISTS)
            {
                // The wording depends on whether the last submission was an email address or a
                // store URL.
                if (optedOption.option == configType.EmailDiscovery)
                {
                    MsgDialog.ShowDialog(ParentWizardForm, Resource.FTUResource.DiscoveredAccountExist);
                }
                else
                {
                    MsgDialog.ShowDialog(ParentWizardForm, Resource.FTUResource.AccountExists);
                }
            }
            if (error == (int)ErrorStatus.INVALIDSCHEMA)
            {
                MsgDialog.ShowDialog(ParentWizardForm, Resource.FTUResource.InvalidSchema);
            }
            if (error == (int)ErrorStatus.STOREALREADYEXISTS)
            {
                if (optedOption.option == configType.EmailDiscovery)
                {
                    MsgDialog.ShowDialog(ParentWizardForm, Resource.FTUResource.DiscoveredStoreExist);
                }
                else
                {
                    MsgDialog.ShowDialog(ParentWizardForm, Resource.FTUResource.StoreExists);
                }
            }
            if (error == (int)ErrorStatus.UNKNOWNERROR)
            {
                MsgDialog.ShowDialog(ParentWizardForm, Resource.FTUResource.UnknownError);
            }
            if (error == (int)ErrorStatus.URLISNOTREACHABLE)
            {
                MsgDialog.ShowDialog(ParentWizardForm, Resource.FTUResource.UnreachableURL);
            }
            if (error == (int)ErrorStatus.NOACCOUNTAVAILABLE)
            {
                MsgDialog.ShowDialog(ParentWizardForm, Resource.FTUResource.NoAccountAvailable);
            }
            if (error == (int)ErrorStatus.REQUESTEDACCOUNTALREADYEXISTS)
            {
                MsgDialog.ShowDialog(ParentWizardForm, Resource.FTUResource.RequestedAccountAlreadyAdded);
            }
            if (error == (int)ErrorStatus.REQUESTEDACCOUNTNOTAVAILABLE)
            {
                MsgDialog.ShowDialog(ParentWizardForm, Resource.FTUResource.RequestedAccountNotExists);
            }
            if (error == (int)ErrorStatus.URLINVALID)
            {
                // The rejected address is put into the message from optedOption.value, the text
                // saved by the last processNext.
                string msg = String.Format(Resource.FTUResource.UrlInvalid, optedOption.value);
                MsgDialog.ShowDialog(ParentWizardForm, msg);
            }
            if (error == (int)ErrorStatus.SHOWCERTWARNING)
            {
                processContinueWithoutCertValidation();
            }

        }
        public void processContinueWithoutCertValidation()
        {
            // Only OK retries; otherwise nothing changes and the text box stays enabled, as
            // updateProgress left it.
            if (MsgDialog.ShowWarningDialog(ParentWizardForm, String.Format(Resource.FTUResource.CertValidationWarning,ParentWizardForm.CertCommonName.ToString())) == DialogResult.OK)
            {
                // Sends the same saved address again, with the type that skips certificate
                // validation.
                Receiver.ConfigureCR(optedOption.value, (uint)configType.StoreURLWithoutCertValidation);                
                ParentWizardForm.Enablewait(true);
                enableComponents(false);

                // Only the first process named Receiver is granted foreground rights.
                Process[] processes = Process.GetProcessesByName("Receiver");
                if (processes.Length > 0)
                    AllowSetForegroundWindow(processes[0].Id);
            }
        }
        public Boolean IsEmailValid(string Email)
        {
            RegexUtilities util = new RegexUtilities();
            if (util.IsValidEmail(Email))
            {
                return true;
            }
            return false;
        }
        
        // The Url is with valid scheme (http:// or https://)
        private bool IsAddressValid(string ConfigUrl)
        {
            if (ConfigUrl == null)
                return false;

            ConfigUrl = ConfigUrl.Trim().ToLower();

            // A bare scheme with no host counts as empty input.
            if (ConfigUrl == "" || ConfigUrl == "http://" || ConfigUrl == "https://")
                return false;
            
            try
            {
                Uri InputUri = new Uri(ConfigUrl);
                return InputUri.Scheme == "http" || InputUri.Scheme == "https" ;
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// True only when the text parses as an absolute http or https URI, so "store.example.com"
        /// gives false. A parse failure gives false.
        /// </summary>
        private bool IsUrl(string ConfigUrl)
        {
            try
            {                
                ConfigUrl = ConfigUrl.Trim().ToLower();
                Uri InputUri = new Uri(ConfigUrl);
                return InputUri.Scheme == "http" || InputUri.Scheme == "https";                
            }
            catch (Exception)
            {
              return false;                
            }
        }

        private bool IsUrlHttps(string ConfigUrl)
        {
            try
            {
                ConfigUrl = ConfigUrl.Trim().ToLower();
                Uri InputUri = new Uri(ConfigUrl);
                return InputUri.Scheme == "https";
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// HTTP is permitted when AllowAddStore is "a" or "all", in any letter case, or when the
        /// install is per user. For example, a per-machine install with AllowAddStore empty returns
        /// false.
        /// </summary>
        private bool IsHttpAllowed()
        {
            // Never null: GetAllowAddStoreValue returns "" when the key or value is missing or the
            // read throws.
            string allowAddStore = GetAllowAddStoreValue();           
            if (allowAddStore.ToLower().Equals("a") || allowAddStore.ToLower().Equals("all"))
            {
                return true;
            }
            else if (GetInstallScope() == InstallScope.PerUser)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        public override bool processNext()
        {
            
            Process[] processes = Process.GetProcessesByName("Receiver");
            if (processes.Length > 0)
                AllowSetForegroundWindow(processes[0].Id);

            // Email discovery is tried first, so text that passes IsValidEmail is never treated as
            // a URL.
            if (IsEmailValid(email_textBox.Text.Trim()))
            {
                optedOption.option = configType.EmailDiscovery;
                optedOption.value = email_textBox.Text.Trim();

            }
            else if (( IsAddressValid(email_textBox.Text) && !IsUrl(email_textBox.Text) ) ||
                ( IsAddressValid(email_textBox.Text) && IsUrl(email_textBox.Text) && IsUrlHttps(email_textBox.Text) )||
                ( IsAddressValid(email_textBox.Text) && IsUrl(email_textBox.Text) && !IsUrlHttps(email_textBox.Text) &&  IsHttpAllowed() ))
            {
                optedOption.option = configType.StoreURL;
                optedOption.value = email_textBox.Text.Trim();
                
            }
            else if(IsAddressValid(email_textBox.Text) && IsUrl(email_textBox.Text) && !IsUrlHttps(email_textBox.Text) && !IsHttpAllowed())
            {                
                MsgDialog.ShowDialog(ParentWizardForm, Resource.FTUResource.InValidInputUrl);
                return false;
            }             
            else
            {
                MsgDialog.ShowDialog(ParentWizardForm, Resource.FTUResource.InValidInput);
                return false;
            }

            // Every accepted branch above sets option, so this fails only if the enum value chosen
            // equals None.
            if (optedOption.option != configType.None)
            {               
                  // Input is disabled before ConfigureCR; updateProgress turns it back on when the
                  // result code arrives.
                  enableComponents(false);
                  Receiver.ConfigureCR(optedOption.value, (uint)optedOption.option);
               
            }
            else
            {
                MsgDialog.ShowDialog(ParentWizardForm, Resource.FTUResource.UnknownError);
                return false;
            }
            ParentWizardForm.Enablewait(true);
            return true;
        }

        /// <summary>
        /// Cancels any configuration in progress and always allows the wizard to close the page.
        /// </summary>
        public override bool processCancel()
        {
            Receiver.CancelConfigureCR();
            return true;
        }
        #region Event Handlers

        private void email_textBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 13 is the carriage return from Enter. processNext runs directly, and its
            // return value is discarded here.
            if (e.KeyChar == 13)
            {
                this.processNext();
            }          
        }
        #endregion
        enum InstallScope
        {
            Undetermined,
            PerMachine,
            PerUser
        }
        
        /// <summary>
        /// Determines Per Machine or User Scope of the Install
        /// </summary>
        /// <returns>Machine/User/Undetermined</returns>
        private InstallScope GetInstallScope()
        {

            InstallScope iScope = InstallScope.Undetermined;

            try
            {
                //Checks if InstallScope exists under HKLM

                RegistryKey Lhk = Registry.LocalMachine;
                RegistryKey Lkey = Lhk.OpenSubKey(DazzleConfigKey);

                if (Lkey != null)
                {
                    string LscopeValue = (string)Lkey.GetValue("InstallScope");
                    int retValue;

                    // Needs a positive integer. For example, "1" gives PerMachine, while "0",
                    // "abc" or a missing value gives Undetermined.
                    if (LscopeValue != "" && int.TryParse(LscopeValue, out retValue) && retValue > 0)
                    {
                        iScope = InstallScope.PerMachine;
                    }
                    else
                    {
                        Trace.WriteLine(String.Format("InstallScope under HKLM has an invalid value for a machine wide key: {0}", LscopeValue));
                        iScope = InstallScope.Undetermined;
                    }
                    Lkey.Close();
                    return iScope;
                }

                //Checks if InstallScope exists under HKCU

                RegistryKey hk = Registry.CurrentUser;
                RegistryKey key = hk.OpenSubKey(DazzleConfigKey);

                if (key != null)
                {
                    string scopeValue = (string)key.GetValue("InstallScope");
                    // Under HKCU any value other than an empty string counts as PerUser; no number
                    // is parsed.
                    if (scopeValue != "")
                    {
                        iScope = InstallScope.PerUser;
                    }
                    else
                    {
                        Trace.WriteLine(String.Format("InstallScope under HKCU has an invalid value  {0}", scopeValue));
                        iScope = InstallScope.Undetermined;
                    }

                    key.Close();
                    return iScope;
                }
                else
                {
                    return InstallScope.Undetermined;

                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex, "error while reading Install Scope");
                return InstallScope.Undetermined;
            }
        }

        /// <summary>
        /// Reads the AllowAddStore Value from Registry under HKLM Dazzle
        /// </summary>
        /// <returns>AllowAddStore Value</returns>
        private string GetAllowAddStoreValue()
        {
            string allowAddStore = "";

            try
            {
                //Checks if AllowAddStore exists under HKLM

                RegistryKey Lhk = Registry.LocalMachine;
                RegistryKey Lkey = Lhk.OpenSubKey(DazzleConfigKey);
                
                if (Lkey != null)
                {
                    // The "" default covers a missing value. The cast throws if the value is not a
                    // string, and the catch below then returns "".
                    allowAddStore = (string)Lkey.GetValue("AllowAddStore", "");
                    Lkey.Close();
                }
                return allowAddStore;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex, "GetAllowAddStore error");
                return "";
            }

        }

        /// <summary>
        /// The check is case-insensitive and matches "http:" anywhere in the trimmed text. If the
        /// text contains it but HTTP is not allowed, the warning keeps its current visibility.
        /// </summary>
        private void email_textBox_TextChanged(object sender, EventArgs e)
        {            
            if ((this.email_textBox.Text.Trim().ToLower().Contains("http:")) )
            {
                if(this.IsHttpAllowed())
                {
                    this.httpWarningImg.Visible = true;
                    this.HttpWarningText.Visible = true;
                }
            }
            else
            {
                //Set display property for Warning message to default
                this.httpWarningImg.Visible = false;
                this.HttpWarningText.Visible = false;
            }
        }

        public override void pageLoad()
        {
            email_textBox.Focus();
            base.pageLoad();
            // The title depends on whether the wizard was started with startedBySSP set. The
            // button labels are reset on every load, because other pages may have changed them.
            ParentWizardForm.ChangeTitleName(ParentWizardForm.startedBySSP ? Resource.FTUResource.Add_Account : Resource.FTUResource.tittle);
            ParentWizardForm.ChangeNextButtonName(Resource.FTUResource.NextButtonText);
            ParentWizardForm.ChangeCancelButtonName(Resource.FTUResource.CancelButtonText);                  
        }
    }
}
