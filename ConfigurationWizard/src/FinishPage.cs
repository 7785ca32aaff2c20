/*
 * Final wizard page that reports the outcome and, when a restart is pending, offers to restart
 * Windows. Flags on the host wizard (updater error, reboot required, started by SSP) drive
 * pageLoad, which relabels, hides and focuses the wizard's buttons. The host then routes Next or
 * Cancel to processNext or processCancel. Next notifies clients, queues the launcher to run once
 * at the next logon, closes the wizard and starts an immediate restart.
 */
#region
using System;

using System.Diagnostics;
using System.Drawing;

using System.Windows.Forms;
using ConfigurationWizard.Resource;
#endregion

namespace ConfigurationWizard
{
    public partial class FinishPage : BasePage
    {
        /// <summary>
        /// Runs InitPage after the base constructor, so the designer controls exist before pageLoad
        /// sets their text.
        /// </summary>
        public FinishPage(ConfigurationWizBase parent, WizardPageType pageType)
            : base(parent, pageType)
        {
            InitPage();
        }
        public void InitPage()
        {
            InitializeComponent();

            Size = Size;
        }

        public override void pageLoad()
        {
            // An updater error takes precedence over a pending restart: the early return skips the
            // reboot branch, so only the Finish button remains and no restart is offered.
            if (ParentWizardForm.m_isUpdaterError)
            {
                ParentWizardForm.HideNextButton();
                FinishImage.Image = Properties.Resources._001_Alert_h32bit_48;
                ParentWizardForm.ChangeCancelButtonName(FTUResource.Finish);
                ParentWizardForm.focusFinish();
                if (ParentWizardForm.startedBySSP == true)
                {
                    FinishMessage.Text = FTUResource.FinishWarningMainForAddAccount;
                }
                else
                {
                    FinishMessage.Text = FTUResource.FinishWarningMain;
                }
                warningDes.Text = FTUResource.FinishWarningdes;
                return;
            }
            // With a restart pending, Next becomes the restart action handled by processNext, and
            // Cancel becomes Postpone, which goes through processCancel and does not restart.
            if (ParentWizardForm.isRebootRequired)
            {
                ParentWizardForm.ChangeNextButtonName(FTUResource.RestartButtonText);
                ParentWizardForm.ChangeCancelButtonName(FTUResource.PostponeButtonText);
                ParentWizardForm.focusNextButton();
                if (ParentWizardForm.startedBySSP == true)
                {
                    FinishMessage.Text = FTUResource.FinisMessageForAddAccount;
                }
                else
                {
                    FinishMessage.Text = FTUResource.FinishMessage;
                }
                warningDes.Text = FTUResource.RestartRequiredText;

            }
            else
            {
                // Without an error or restart, Next is hidden, so only the renamed Cancel button
                // (Finish) can end the wizard; warningDes is left unset here.
                ParentWizardForm.HideNextButton();
                ParentWizardForm.ChangeCancelButtonName(FTUResource.Finish);
                if (ParentWizardForm.startedBySSP == true)
                {
                    FinishMessage.Text = FTUResource.FinisMessageForAddAccount;
                }
                else
                {
                    FinishMessage.Text = FTUResource.FinishMessage;
                }
                ParentWizardForm.focusFinish();
            }
        }

        /// <summary>
        /// Finish and Postpone are the renamed Cancel button, so clients are notified on each of
        /// those exits too.
        /// </summary>
        public override bool processCancel()
        {
            Receiver.SendNotificationToClients();
            return true;// returning true allows these pages to proccess the cancel event
        }

        /// <summary>
        /// Next is shown on this page only in the restart case. The RunOnce entry is written and
        /// the wizard closed before shutdown.exe starts, because the restart begins with no delay.
        /// </summary>
        public override bool processNext()
        {
            Receiver.SendNotificationToClients();
            AddSSPToRunOnce();
            ParentWizardForm.handleClose();
            RebootSystem();
            return true;
        }

        /// <summary>
        /// Writes a per-user RunOnce value, which Windows runs once at the user's next logon. The
        /// command is the machine-wide Launcher value plus a flag: for C:\x\Launcher.exe the stored
        /// command is "C:\x\Launcher.exe -showAppPicker".
        /// </summary>
        public void AddSSPToRunOnce()
        {
            try
            {
                string runOnceKeyName = "Software\\Microsoft\\Windows\\CurrentVersion\\RunOnce";
                string cwgConfigKeyName = "Software\\Obrotro\\Dazzle";

                Microsoft.Win32.RegistryKey runOnceKey =
                    Microsoft.Win32.Registry.CurrentUser.CreateSubKey(runOnceKeyName);
                Microsoft.Win32.RegistryKey cwgConfigKey =
                    Microsoft.Win32.Registry.LocalMachine.OpenSubKey(cwgConfigKeyName);

                // A missing configuration key makes OpenSubKey return null, so GetValue throws; a
                // missing value throws explicitly. In either case the catch logs it and nothing is
                // written.
                string sspPath = (string)cwgConfigKey.GetValue("Launcher") ?? throw new InvalidOperationException("No Launcher value");
                sspPath += " -showAppPicker";

                runOnceKey.SetValue("SelfService.exe", sspPath);
                runOnceKey.Close();
                cwgConfigKey.Close();
            }
            catch (Exception e)
            {
                Trace.WriteLine(e, "Configruration Wizard Finish Page AddSSPToRunOnce");
                return;
            }
        }

        /// <summary>
        /// -r restarts and -t 00 sets a zero-second timeout, so the restart starts at once; the
        /// process is not waited on.
        /// </summary>
        public void RebootSystem()
        {
            Process.Start("shutdown.exe", "-r -t 00");
        }
        
    }
}
