/*
 * A dialog that runs a chain of configuration pages inside pagePanel and moves through them in
 * response to the Next, Back and Cancel buttons and to custom window messages posted to the form's
 * handle by an external receiver component. Receiver wraps the calls into AppReceiverDLL,
 * registers this form's window handle so it gets those messages, and turns each call's exceptions
 * into Trace output. Pages call back into the form to add themselves, rename or hide buttons,
 * resize the dialog and advance, while the form keeps the shared state they read: discovered
 * accounts, the selected account, and the reboot and updater-error flags. Closing always goes
 * through handleClose or OnFormClosing, which cancel configuration, unregister from the receiver
 * and write EnableFTU as 0 to the registry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Drawing;

namespace ConfigurationWizard
{
    /// <summary>
    /// The wizard window; every page and message handler reaches shared state through this one
    /// instance.
    /// </summary>
    public class ConfigurationWizBase : Form
    {
        /// <summary>
        /// Filled from the string carried by a WM_CompanyName message; stays empty until one
        /// arrives.
        /// </summary>
        public String GalretiaCompanyName = "";
        /// <summary>
        /// Filled from the string carried by a WM_CertCommonName message.
        /// </summary>
        public String CertCommonName = "";
        /// <summary>
        /// Appended to by parseAccountInfo for each WM_AccountInfo message and never cleared in
        /// this class, so a second message adds to the earlier entries.
        /// </summary>
        public List<Account> discoveredAccounts = new List<Account> ();
        private WizardPageChain m_pageChain;
        /// <summary>
        /// Counts pages added through PageCreated; it is not lowered anywhere in this class.
        /// </summary>
        private int m_pageCount;
        /// <summary>
        /// Set only by SetFirstTime; when a store URL success status arrives, it selects the
        /// finish-page path over notifying clients and closing.
        /// </summary>
        private Boolean startedByReceiver;
        public bool startedBySSP;
        /// <summary>
        /// Holds the form's wait-cursor state while the pointer is over Cancel, so MouseLeave can
        /// restore it.
        /// </summary>
        private bool iswaitCursor;
        /// <summary>
        /// Set when a WM_RebootRequired message carries 1; nothing in this class clears it again.
        /// </summary>
        public bool m_isRebootRequired;
        public bool m_isUpdaterError;
        public string m_accountsInfo;
        /// <summary>
        /// Chosen automatically when exactly one account is discovered; otherwise left for a page
        /// to set.
        /// </summary>
        public Account selectedAccount;
        /// <summary>
        /// Set by handleClose just before Close, so OnFormClosing skips the page's cancel check and
        /// the cleanup that handleClose has already done.
        /// </summary>
        private bool closedByApp;

        private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.Label labelTopSeparatorLine;
        protected System.Windows.Forms.Panel pagePanel;
        private System.Windows.Forms.Timer waittimer;
        private System.Windows.Forms.Panel bottompanel;
        private System.Windows.Forms.Button BackButton;
        private System.Windows.Forms.Label bottomSeparator;
        private System.Windows.Forms.ProgressBar waitBar;
        private System.Windows.Forms.Button NextButton;
        private System.Windows.Forms.Button Cancelbutton;
        private System.Windows.Forms.Timer front;
        private System.Windows.Forms.TableLayoutPanel buttonTableLayoutPanel;

        #region Properties
        public Int32 PageCount
        {
            get
            { return m_pageCount; }
        }

        public WizardPageChain PageChain
        {
            get
            { return m_pageChain; }
        }

        public bool isRebootRequired
        {
            get { return m_isRebootRequired; }
        }       
        #endregion

        #region Constructor
        /// <summary>
        /// Sets up controls, localised button texts and the title, then registers with the receiver
        /// and schedules the one-time bring-to-front.
        /// </summary>
        public ConfigurationWizBase()
        {
            InitializeComponent();
            // The chain gets this form so its pages can call back into it; pages are only added
            // later, in Wizard_Load.
            m_pageChain = new WizardPageChain(this);

            NextButton.Text = ConfigurationWizard.Resource.FTUResource.NextButtonText;
            Cancelbutton.Text = ConfigurationWizard.Resource.FTUResource.CancelButtonText;
            BackButton.Text = ConfigurationWizard.Resource.FTUResource.BackButtonText;
            
            StartPosition = FormStartPosition.CenterScreen;
            this.Text = ConfigurationWizard.Resource.FTUResource.tittle;

            // Reading Handle forces the window to be created here, before the form is shown, so
            // the receiver has a valid target for its messages from the start.
            Receiver.Register(base.Handle);

            //stop the user from maximising thid window
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            bottompanel.Dock = DockStyle.Bottom;
            // Hidden until a page calls enableBackButton.
            BackButton.Visible = false;
            // Runs after StartPosition is set to CenterScreen; if the other window is found, it
            // overrides that with a manual location.
            setMylocation();
            // The front timer fires once after 500 ms and front_Tick stops it.
            front.Start();

            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            

        }
        #endregion

        #region methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /*
         * This calls each page object to display it's UI
         * It gets called when each page is loaded.
         */
        public void PageCreated(BasePage page)
        {
            // Each page becomes a child of pagePanel when it is created, and the count grows by
            // one per call.
            pagePanel.Controls.Add(page);
            m_pageCount++;
        }
        /*
         * This is used to go next page
         * NOTE It ends the wizzard if there are no more pages
         */
        public void NextPage()
        {
            // When the chain reports no further page, Close runs with closedByApp still false, so
            // OnFormClosing still asks the current page through processCancel.
            if (!PageChain.GoNext())
                Close();
        }
        /*
         * Enable or disable the wait spinner and other things based on the value
         */
        public void Enablewait(Boolean enable)
        {
            // The marquee bar sits at the same place and size as bottomSeparator, so one replaces
            // the other while waiting, and Next is disabled for that time.
            this.UseWaitCursor = enable;
            waitBar.Enabled = enable;
            waitBar.Visible = enable;
            bottomSeparator.Visible = !enable;
            NextButton.Enabled = !enable;
            if (enable)
            {
                // waittimer's interval is 120000 ms, so a wait that lasts two minutes ticks into
                // handleConfigFailure(0), and its Enablewait(false) stops the timer.
                waittimer.Start();
            }
            else
            {
                waittimer.Stop();
            }
        }

        /****************
         * Method:    handleConfigFailure
         *  Description: if AARN fails to configure, call this method, takes progress control out of wait state.
         *                  calls the respective page's update progress
         *  return : void
         *  parameters : int error
         * **************/
        private void handleConfigFailure(int error)
        {
            // Leaves the wait state on every failure, but reports the error code only while the
            // Start page is current.
            Enablewait(false);
            if (PageChain.GetCurrentPage().pageType == WizardPageType.Start)
                PageChain.GetCurrentPage().updateProgress(error);
        }

        /****************
         * Method:    handleConfigSuccess
         *  Description: if AARN has been configured successfully, update progress and skip to confirmaiton page
         *  return : void
         * **************/
        private void handleConfigSuccess()
        {
            // A success status that arrives when another page is current is ignored, and the wait
            // state stays as it is.
            if (PageChain.GetCurrentPage().pageType == WizardPageType.Start)
            {
                Enablewait(false);
                NextPage();
            }
        }

        /****************
         * Method:    CheckEnableFTU
         *  Description: a helper method which checks the registry to see if FTU is enabled.
         *  return : bool
         * **************/
        private bool CheckEnableFTU()
        {
            //Check the EnableFTU value to see if it's non-zero
            try
            {
                // OpenSubKey returns null when the key is missing; the following call then throws,
                // and the catch returns false.
                Microsoft.Win32.RegistryKey enableKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Obrotro\\Receiver");

                Microsoft.Win32.RegistryValueKind valK= enableKey.GetValueKind("EnableFTU");

                // The cast needs a 32-bit integer value; a missing value or a value of another
                // type throws and also ends in false.
                int val = (Int32)enableKey.GetValue("EnableFTU");
                enableKey.Close();

                // Any non-zero value, for example 1 or -1, turns the first-use flow on.
                return (0 != val);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e, "CheckEnableFTU throws exception");
                return false;
            }

        }
        #endregion

        #region EventHandlers
        /// <summary>
        /// Builds the pages in a fixed order that NextPage and the skip marks rely on: Installer,
        /// Start, AccountInfo, Confirmation, Progress, Finish.
        /// </summary>
        private void Wizard_Load(object sender, EventArgs e)
        {
            BasePage page = null;

            //Create FTU Pages
            page = new Installer(this, WizardPageType.Installer);
			m_pageChain.Add(page);
            page = new FirstPage(this, WizardPageType.Start);
            m_pageChain.Add(page);
            page = new AccountList(this, WizardPageType.AccountInfo);
            m_pageChain.Add(page);
            page = new Confirmation(this, WizardPageType.Confirmation);
            m_pageChain.Add(page);
            page = new Progress(this, WizardPageType.Progress);
            m_pageChain.Add(page);
            page = new FinishPage(this, WizardPageType.Finish);
            m_pageChain.Add(page);

            // When EnableFTU is off or cannot be read, the Installer page is marked to be skipped
            // and the chain is asked to advance past it.
            if (!CheckEnableFTU())
            {
                PageChain.PageToBeSkipped(WizardPageType.Installer);
                PageChain.GoNext();
            }
        }

        #endregion

        #region Windows message processing
        /// <summary>
        /// Handles the receiver's custom messages here; every message, handled or not, still
        /// reaches base.DefWndProc after the try block.
        /// </summary>
        protected override void DefWndProc(ref Message m)
        {
            try
            {
                // The receiver exiting and an explicit exit request both go through the same
                // shutdown path.
                if (m.Msg == Receiver.WM_AppReceiverExited)
                {
                    handleClose();
                }
                else if (m.Msg == Receiver.WM_AppReceiverStarted)
                {
                    // A newly started receiver does not know this window yet, so the handle is
                    // registered again.
                    Receiver.Register(Handle);
                }
                else if (m.Msg == Receiver.WM_ExitApp)
                {
                    handleClose();
                }
                else if (m.Msg == Receiver.WM_ConfigCRStatus)
                {
                    // LParam carries a status compared with ErrorStatus; every value other than
                    // SUCCESS and STOREURLSUCCESS counts as a failure and is passed on as the
                    // error code.
                    if (m.LParam.ToInt32() == (int)ErrorStatus.SUCCESS)
                    {
                        handleConfigSuccess();
                    }
                    else if (m.LParam.ToInt32() == (int)ErrorStatus.STOREURLSUCCESS)
                    {
                        // startedByReceiver is true only after SetFirstTime, which shows the
                        // finish page; otherwise clients are notified and the wizard closes.
                        if (startedByReceiver) 
                        {
                            showFinishDialog();
                        }
                        else
                        {
                            Receiver.SendNotificationToClients();
                            handleClose();
                        }
                    }
                    else
                    {
                        handleConfigFailure(m.LParam.ToInt32());
                    }
                }
                else if (m.Msg == Receiver.WM_AccountInfo)
                {

                    IntPtr stringPointer = m.LParam;
                    // LParam points to a null-terminated UTF-16 string owned by the sender, and it
                    // is copied into a managed string right away.
                    string param = Marshal.PtrToStringUni(stringPointer);

                    handleAccountInfo(param);
                }
                //get the Company Name
                else if (m.Msg == Receiver.WM_CompanyName)
                {

                    IntPtr stringPointer = m.LParam;
                    GalretiaCompanyName = Marshal.PtrToStringUni(stringPointer);

                }
                //Get the certificate common name
                else if (m.Msg == Receiver.WM_CertCommonName)
                {

                    IntPtr stringPointer = m.LParam;
                    CertCommonName = Marshal.PtrToStringUni(stringPointer);

                }
               else if (m.Msg == Receiver.WM_UpdaterProgress)
                {
                    int status = m.LParam.ToInt32();
                    // Only values from 1 to 99 are forwarded, to whatever page is current; 100 has
                    // its own path, and 0 or values above 100 are ignored. For example, 45 becomes
                    // updateProgress(45).
                    if (status > 0 && status < 100)
                    {
                        updateProgress(status);
                    }
                    if (status == 100)
                    {
                        //call a method to do this
                        updateProgressOnComplete();
                    }
                }
               else if (m.Msg == Receiver.WM_UpdaterError)
               {
                   int status = m.LParam.ToInt32();
                   // Only a status of 1 counts as an updater error; other values are dropped.
                   if (status == 1)
                   {
                       showUpdaterError();
                   }
               }
                else if (m.Msg == Receiver.WM_RebootRequired)
                {
                    int status = m.LParam.ToInt32();
                    if (status == 1)
                    {
                        m_isRebootRequired = true;
                    }
                   
                }
            }
            catch (Exception e)
            {
                // An exception thrown by a handler is logged so the message still reaches the base
                // procedure.
                Trace.WriteLine(e, "Configruration Wizard DefWndProc");
            }

            base.DefWndProc(ref m);
        }

        /// <summary>
        /// Acts only on the Progress page: it sets the error flag before NextPage so the next page
        /// can read it.
        /// </summary>
        private void showUpdaterError()
        {
            if (m_pageChain.GetCurrentPage().pageType == WizardPageType.Progress)
            {
                m_isUpdaterError = true;
                NextPage();
            }
        }

        /*
        * This method takes care of the progress when it reaches the last mile - 100 percent.
        */
        private void updateProgressOnComplete()
        {
            // Progress is set to 100 before advancing, so the bar shows complete for a moment; on
            // any other page the message is ignored.
            if (m_pageChain.GetCurrentPage().pageType == WizardPageType.Progress)
            {
                updateProgress(100);

                NextPage();
            }
        }

        //if started by receiver, stahter than selected by user, this method will be called.
        //it displays the confirmation and progress of configuration
        private void showFinishDialog()
        {
            // Marks the three middle pages as skipped, leaving Finish as the next unmarked page
            // after Start in the order built in Wizard_Load.
            if (m_pageChain.GetCurrentPage().pageType == WizardPageType.Start)
            {
                //We have to go to the finish page, but start treats Cancel differently from Next
                m_pageChain.PageToBeSkipped(WizardPageType.AccountInfo);
                m_pageChain.PageToBeSkipped(WizardPageType.Confirmation);
                m_pageChain.PageToBeSkipped(WizardPageType.Progress);
                Enablewait(false);
                NextPage ();
            }
        }        

        /// <summary>
        /// With exactly one account in the list, it is selected and the choice page is marked to be
        /// skipped; with zero or several, the page stays in the chain.
        /// </summary>
        private void handleAccountInfo(String param)
        {
            parseAccountInfo(param);
            if (discoveredAccounts.Count == 1)
            {
                selectedAccount = discoveredAccounts[0];
                m_pageChain.PageToBeSkipped(WizardPageType.AccountInfo);
            }
        }

        /// <summary>
        /// Parses entries separated by ';', each holding id, name and description separated by ':'.
        /// For example, "a1:Work:Main;a2:Home:Other" adds two accounts, a1 and a2.
        /// </summary>
        private void parseAccountInfo(String param)
        {
            String paramStr = param;
            String[] strArr = null;
            Account acc;
            char[] delimit = { ';' };
            // Splitting the accountId and the name
            strArr = paramStr.Split(delimit);
            char[] delimit1 = { ':' };
            //adding accounts to the AccountInfo List
            foreach (String accIds in strArr)
            {
                String[] splits = accIds.Split(delimit1);
                acc = new Account();
                acc.id = splits[0];
                acc.name = splits[1];
                acc.description = splits[2];
                discoveredAccounts.Add(acc);
            }
        }

        /// <summary>
        /// Forwards the value to whatever page is current, with no page-type check.
        /// </summary>
        private void updateProgress(int status)
        {
            PageChain.GetCurrentPage().updateProgress(status);           

        }
        #endregion

        #region Disable FTU
        /// <summary>
        /// Opens the key writable and stores EnableFTU as an integer 0, which Registry writes as a
        /// DWORD; a missing key throws, and the exception is only logged.
        /// </summary>
        private void DisableFTU()
        {
            try
            {
                Microsoft.Win32.RegistryKey rootKey;
                Microsoft.Win32.RegistryKey subKey;

                rootKey = Microsoft.Win32.Registry.CurrentUser;
                subKey = rootKey.OpenSubKey("Software\\Obrotro\\Receiver", true);

                subKey.SetValue("EnableFTU", 0);
                subKey.Close();
                

            }
            catch (Exception e)
            {
                Trace.WriteLine(e, "while disabling FTU");
            }
        }
        #endregion

        #region Close
        /// <summary>
        /// The order matters: configuration is cancelled while still registered, since
        /// CancelConfigureCR does nothing once unregistered, and closedByApp is set before Close so
        /// OnFormClosing does not repeat the cleanup.
        /// </summary>
        public void handleClose()
        {
            Receiver.CancelConfigureCR();
            Receiver.UnRegister();
            DisableFTU();
            closedByApp = true;
            this.Close();
        }
        #endregion

        #region OtherEvents
        private void waittimer_Tick(object sender, EventArgs e)
        {
            // A wait that times out is treated as a failure with error code 0.
            handleConfigFailure(0);
        }


        private void NextButton_Click(object sender, EventArgs e)
        {
            // The current page decides what Next does, usually by calling NextPage or a chain
            // method.
            PageChain.GetCurrentPage().processNext();
        }


        private void CancelButton_Click(object sender, EventArgs e)
        {
            // The page can refuse the cancel by returning false, and the wizard then stays open.
            if (PageChain.GetCurrentPage().processCancel())
            {
                handleClose();
            }
        }


        private void CancelButton_MouseEnter(object sender, EventArgs e)
        {
            // Keeps the current wait-cursor state so the Cancel button can show a normal pointer
            // during a wait.
            if (iswaitCursor != this.UseWaitCursor)
                iswaitCursor = this.UseWaitCursor;

            this.UseWaitCursor = false;
        }

        private void CancelButton_MouseLeave(object sender, EventArgs e)
        {
            this.UseWaitCursor = iswaitCursor;
        }
        #endregion

        #region changingwizzardtext
        internal void ChangeTitleName(string name)
        {
            this.Text = name;

        }

        internal void ChangeNextButtonName(string name)
        {
            // Renaming also makes the button visible again after HideNextButton.
            NextButton.Visible = true;
            NextButton.Text = name;

        }
        internal void HideNextButton()
        {
            NextButton.Visible = false;
        }
        internal void focusNextButton()
        {
           NextButton.Focus();
        }

        /// <summary>
        /// Puts the focus on the Cancel button, which acts as the closing button on the last page.
        /// </summary>
        internal void focusFinish()
        {
            Cancelbutton.Focus();
        }

        internal void ChangeCancelButtonName(string name)
        {
            Cancelbutton.Visible = true;
            Cancelbutton.Text = name;

        }

        internal void setMylocation()
        {
            Point location = new Point();
            // The point is the centre of the other window, so the wizard's centre is placed there.
            // For example, a centre of (800,450) and a 491 by 395 form give (555,253) through
            // integer halves 245 and 197.
            if (Receiver.getprocessLocation(ref location))
            {
                //x-width of wizard/2, y-height of wizard/2
                // Placed by hand, so showing the form does not centre it on the screen instead.
                StartPosition = FormStartPosition.Manual;
                this.Location = new System.Drawing.Point(location.X - Width / 2, location.Y - Height / 2);
            }
        }

        internal void enableBackButton(bool enable)
        {
            BackButton.Visible = enable;
        }
        private void BackButton_Click(object sender, EventArgs e)
        {
            // Back is handled by the chain alone; the current page is not asked first.
            PageChain.GoBack();
        }

        internal void SetFirstTime()
        {
            startedByReceiver = true;

        }
        #endregion

        #region changing wizzar height
        public void refreshDialogHeight(int height)
        {
            // The form height is the page height plus the button strip. For example, 300 plus
            // bottompanel's 48 gives 348, and the width stays the same.
            Size = new Size(this.Width, height + bottompanel.Height);
            pagePanel.Size = new Size(pagePanel.Width, height);
            pagePanel.Refresh();
        }

        public Boolean isPreviousPageSkipped()
        {
            return PageChain.isPreviousPageSkipped();
        }
        #endregion

        /// <summary>
        /// Runs once, 500 ms after construction: the form becomes topmost, a click lands on its
        /// centre, and topmost is switched off again so the window stays at the front without
        /// staying above others.
        /// </summary>
        private void front_Tick(object sender, EventArgs e)
        {
            TopMost = true;
            DoMouseClick();
            TopMost = false;
            front.Stop();

        }
        /// <summary>
        /// Marks the wizard as started by SSP and replaces the title with the Add_Account text.
        /// </summary>
        public void setSSPTitle()
        {
            startedBySSP = true;
            this.Text = ConfigurationWizard.Resource.FTUResource.Add_Account;

        }

        /// <summary>
        /// Runs for every close except a Windows shutdown and a close begun by handleClose; the
        /// page can veto it through processCancel.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);

            if (e.CloseReason == CloseReason.WindowsShutDown)
                return;
            
            if (closedByApp)
                return;

            try
            {
                if (PageChain.GetCurrentPage().processCancel())
                {
                    Receiver.CancelConfigureCR();
                    Receiver.UnRegister();
                    DisableFTU();
                }
                else
                {
                    // Setting Cancel keeps the form open when the page declines.
                    e.Cancel = true;
                }

            }
            catch (Exception exceptn)
            {
                Trace.WriteLine(exceptn, "Configruration Wizard threw exception while closing");
                // If the page check throws, handleClose does the cleanup; its closedByApp flag
                // makes the nested closing return early.
                this.handleClose();
            }
        }




        public void DoMouseClick()
        {
            //Click in the middle of the wizard window
            int X = Location.X + Width / 2;
            // Location is in screen coordinates for a top-level form, so for Location (555,253)
            // and size 491 by 395 the cursor goes to (800,450).
            int Y = Location.Y + Height / 2;
            Cursor.Position = new Point(X, Y);

            // No move or absolute flag is passed, so the press and release happen at the cursor
            // position set just above.
            ConfigurationWizBase.mouse_event((int)(MouseEventFlags.LEFTDOWN), 0, 0, 0, 0);
            ConfigurationWizBase.mouse_event((int)(MouseEventFlags.LEFTUP), 0, 0, 0, 0);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationWizBase));
            this.labelTopSeparatorLine = new System.Windows.Forms.Label();
            this.pagePanel = new System.Windows.Forms.Panel();
            this.waittimer = new System.Windows.Forms.Timer(this.components);
            this.bottompanel = new System.Windows.Forms.Panel();
            this.bottomSeparator = new System.Windows.Forms.Label();
            this.waitBar = new System.Windows.Forms.ProgressBar();
            this.buttonTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.BackButton = new System.Windows.Forms.Button();
            this.NextButton = new System.Windows.Forms.Button();
            this.Cancelbutton = new System.Windows.Forms.Button();
            this.front = new System.Windows.Forms.Timer(this.components);
            this.bottompanel.SuspendLayout();
            this.buttonTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelTopSeparatorLine
            // 
            this.labelTopSeparatorLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelTopSeparatorLine.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelTopSeparatorLine.Location = new System.Drawing.Point(0, 0);
            this.labelTopSeparatorLine.Name = "labelTopSeparatorLine";
            this.labelTopSeparatorLine.Size = new System.Drawing.Size(485, 2);
            this.labelTopSeparatorLine.TabIndex = 15;
            // 
            // pagePanel
            // 
            this.pagePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pagePanel.BackColor = System.Drawing.SystemColors.HighlightText;
            this.pagePanel.Location = new System.Drawing.Point(0, 0);
            this.pagePanel.MinimumSize = new System.Drawing.Size(485, 325);
            this.pagePanel.Name = "pagePanel";
            this.pagePanel.Size = new System.Drawing.Size(485, 325);
            this.pagePanel.TabIndex = 0;
            // 
            // waittimer
            // 
            this.waittimer.Interval = 120000;
            // 
            // bottompanel
            // 
            this.bottompanel.Controls.Add(this.bottomSeparator);
            this.bottompanel.Controls.Add(this.waitBar);
            this.bottompanel.Controls.Add(this.buttonTableLayoutPanel);
            this.bottompanel.Location = new System.Drawing.Point(0, 323);
            this.bottompanel.Name = "bottompanel";
            this.bottompanel.Size = new System.Drawing.Size(485, 48);
            this.bottompanel.TabIndex = 1;
            // 
            // bottomSeparator
            // 
            this.bottomSeparator.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.bottomSeparator.ForeColor = System.Drawing.Color.Transparent;
            this.bottomSeparator.Location = new System.Drawing.Point(0, 1);
            this.bottomSeparator.Name = "bottomSeparator";
            this.bottomSeparator.Size = new System.Drawing.Size(485, 2);
            this.bottomSeparator.TabIndex = 3;
            this.bottomSeparator.Text = "label1";
            // 
            // waitBar
            // 
            this.waitBar.BackColor = System.Drawing.SystemColors.Window;
            this.waitBar.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.waitBar.Enabled = false;
            this.waitBar.ForeColor = System.Drawing.Color.DodgerBlue;
            this.waitBar.Location = new System.Drawing.Point(0, 1);
            this.waitBar.MarqueeAnimationSpeed = 20;
            this.waitBar.Maximum = 30;
            this.waitBar.Name = "waitBar";
            this.waitBar.Size = new System.Drawing.Size(485, 2);
            this.waitBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.waitBar.TabIndex = 25;
            this.waitBar.UseWaitCursor = true;
            this.waitBar.Value = 6;
            this.waitBar.Visible = false;
            // 
            // buttonTableLayoutPanel
            // 
            this.buttonTableLayoutPanel.ColumnCount = 3;
            this.buttonTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.buttonTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.buttonTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.buttonTableLayoutPanel.Controls.Add(this.BackButton, 0, 0);
            this.buttonTableLayoutPanel.Controls.Add(this.NextButton, 1, 0);
            this.buttonTableLayoutPanel.Controls.Add(this.Cancelbutton, 2, 0);
            this.buttonTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.buttonTableLayoutPanel.Name = "buttonTableLayoutPanel";
            this.buttonTableLayoutPanel.RowCount = 1;
            this.buttonTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.buttonTableLayoutPanel.Size = new System.Drawing.Size(485, 48);
            this.buttonTableLayoutPanel.TabIndex = 26;
            // 
            // BackButton
            // 
            this.BackButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BackButton.AutoSize = true;
            this.BackButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackButton.Location = new System.Drawing.Point(186, 14);
            this.BackButton.Margin = new System.Windows.Forms.Padding(3, 14, 3, 3);
            this.BackButton.MinimumSize = new System.Drawing.Size(90, 23);
            this.BackButton.Name = "BackButton";
            this.BackButton.Size = new System.Drawing.Size(90, 23);
            this.BackButton.TabIndex = 2;
            this.BackButton.Text = "Back";
            this.BackButton.UseVisualStyleBackColor = true;
            this.BackButton.Click += new System.EventHandler(this.BackButton_Click);
            // 
            // NextButton
            // 
            this.NextButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.NextButton.AutoSize = true;
            this.NextButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.NextButton.Location = new System.Drawing.Point(282, 14);
            this.NextButton.Margin = new System.Windows.Forms.Padding(3, 14, 3, 3);
            this.NextButton.MinimumSize = new System.Drawing.Size(90, 23);
            this.NextButton.Name = "NextButton";
            this.NextButton.Size = new System.Drawing.Size(90, 23);
            this.NextButton.TabIndex = 0;
            this.NextButton.Text = "Next";
            this.NextButton.UseVisualStyleBackColor = true;
            this.NextButton.Click += new System.EventHandler(this.NextButton_Click);
            // 
            // Cancelbutton
            // 
            this.Cancelbutton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Cancelbutton.AutoSize = true;
            this.Cancelbutton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Cancelbutton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancelbutton.Location = new System.Drawing.Point(378, 14);
            this.Cancelbutton.Margin = new System.Windows.Forms.Padding(3, 14, 17, 3);
            this.Cancelbutton.MinimumSize = new System.Drawing.Size(90, 23);
            this.Cancelbutton.Name = "Cancelbutton";
            this.Cancelbutton.Size = new System.Drawing.Size(90, 23);
            this.Cancelbutton.TabIndex = 1;
            this.Cancelbutton.Text = "cancel";
            this.Cancelbutton.UseVisualStyleBackColor = true;
            this.Cancelbutton.MouseLeave += new System.EventHandler(this.CancelButton_MouseLeave);
            this.Cancelbutton.Click += new System.EventHandler(this.CancelButton_Click);
            this.Cancelbutton.MouseEnter += new System.EventHandler(this.CancelButton_MouseEnter);
            // 
            // front
            // 
            this.front.Interval = 500;
            this.front.Tick += new System.EventHandler(this.front_Tick);
            // 
            // ConfigurationWizBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.Cancelbutton;
            this.ClientSize = new System.Drawing.Size(485, 370);
            this.Controls.Add(this.bottompanel);
            this.Controls.Add(this.pagePanel);
            this.Controls.Add(this.labelTopSeparatorLine);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(491, 395);
            this.Name = "ConfigurationWizBase";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.Wizard_Load);
            this.bottompanel.ResumeLayout(false);
            this.buttonTableLayoutPanel.ResumeLayout(false);
            this.buttonTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #region importedMethods
        /// <summary>
        /// Win32 mouse_event from user32; the only caller passes button flags with zero offsets and
        /// no extra data.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        static extern void mouse_event(int dwFlags, int dx, int dy,
                             int dwData, int dwExtraInfo);
        [Flags]
        public enum MouseEventFlags
        {
            /// <summary>
            /// These match the Win32 left button down and up flag values, and the enum is cast to
            /// int for the call.
            /// </summary>
            LEFTDOWN = 0x00000002,
            LEFTUP = 0x00000004,

        }
        #endregion
    }
}

/* this class is used as intermediary between C# and COM code.
 * it was introduced to avoid memory provlem between object code  
 * of managaed code while taking calback from unmanaged codes.
 */
namespace ConfigurationWizard
{
   /// <summary>
   /// A static class holding the message numbers and the registration state; every call into
   /// AppReceiverDLL is wrapped so failures become Trace output, not exceptions.
   /// </summary>
   public class Receiver
   {
      /// <summary>
      /// WM_USER is the Win32 base for private window messages, so the values used here are 1224 to
      /// 1233, and the sender has to use the same numbers.
      /// </summary>
      public const Int32 WM_USER = 1024;
      public const Int32 WM_AppReceiverExited = WM_USER + 200;
      public const Int32 WM_AppReceiverStarted = WM_USER + 201;
      public const Int32 WM_ExitApp = WM_USER + 202;
      public const Int32 WM_ConfigCRStatus = WM_USER + 203;
      public const Int32 WM_UpdaterProgress = WM_USER + 204;
      public const Int32 WM_AccountInfo = WM_USER + 205;
      public const Int32 WM_RebootRequired = WM_USER + 206;
      public const Int32 WM_CompanyName = WM_USER + 207;
      public const Int32 WM_UpdaterError = WM_USER + 208;
      public const Int32 WM_CertCommonName = WM_USER + 209;

      /// <summary>
      /// Set the first time any method needs the DLL, so the Noop call is tried only once.
      /// </summary>
      private static Boolean initted;
      /// <summary>
      /// Set by Register from the DLL's answer; most wrappers do nothing while it is false.
      /// </summary>
      private static Boolean registered;
      public  static Boolean Debug_PretendNoAR;

      #region Private Methods
      /*
       * This method calls a method on APpReceiverShim to create a singleton
       */
      private static void CheckInited()
      {
          if (!initted)
          {
              // Set before the call, so a DLL that fails to load is not tried again on later
              // calls.
              initted = true;
              try
              {
                  AppReceiverDLL.Noop(); // jusstified as the first method on AppReceiverDLL is a singleton maker
              }
              catch (Exception e)
              {
                  Trace.WriteLine("CheckInited" + e.ToString());
              }
          }
      }

      #endregion

      #region Public Methods

      /*
       * As it says on the tin
       */
      public static Boolean IsRegistered()
      {
          return registered;
      }

      /*
       * Another way of registering with an application receiver
       */
      public static Boolean Register(IntPtr windowHandle)
      {
          // Keeps the defaults for the two options, although the longer overload does not use
          // them.
          return Register(windowHandle, true, false);
      }

      /*
       * This method registers this component to receive windows messages from AppReceiver.
       */
      public static Boolean Register(IntPtr windowHandle, Boolean wantConfig, Boolean wantMenus)
      {
          CheckInited();
          Debug_PretendNoAR = false;

          try
          {
              // Status is read before and after registration, and only the second value is logged.
              Int32 status = AppReceiverDLL.RJH_GetStatus();
              registered = AppReceiverDLL.RegisterAppMonitor(windowHandle);
              status = AppReceiverDLL.RJH_GetStatus();
              Trace.WriteLine("Reciever.Register status=" + status.ToString());
          }
          catch (Exception e)
          {
              Trace.WriteLine("Register:FTU could not register" + e.ToString());
              // A failed registration leaves the flag false, so the guarded wrappers become
              // no-ops.
              registered = false;
          }

          return registered;
      }

      /*
       * This method calls AppReceiver to unregister this component.
       * This gets called when this component does end up using AppReceiver anymore.
       */
      public static void UnRegister()
      {
          CheckInited();
          Debug_PretendNoAR = false;

          try {
              AppReceiverDLL.UnRegisterAppMonitor();
          }
          catch (Exception e)
          {
              Trace.WriteLine(e, "ReceiverDLL UnRegister failed");
          }

          // Cleared even when the DLL call throws, so later wrappers stop calling into it.
          registered = false;
      }
    

      /*
       * This method configures AppReceiver
       */
      static internal void ConfigureCR(String email, UInt32 option)
      {
          // When not registered, the request is dropped without notice.
          if (registered)
          {
              try {
                  AppReceiverDLL.ConfigureCR(email, option);
              }
              catch (Exception e)
              {
                  Trace.WriteLine(e, "Error in CR ConfigureCR");
              }

          }
      }


      /* Self Service can give a call to CR to cancel configuration
       * When it does,this method will kick-start AARN, cancel configureCR in CR Automgr
       * Within automgr there is logic so that there would be no harm calling this method afte configureCR has passed.
       * Point is, in case this method would crash, AARN wouldn't let configureCR to pass.
       */
      static public void CancelConfigureCR()
      {
          if (registered)
          {
              try {
                  AppReceiverDLL.CancelConfigureCR();
              }
              catch (Exception e)
              {
                  Trace.WriteLine(e, "Error in CR CancelConfigureCR");
              }
          }
      }

      /*
       * This method indicates if a user wants to trust an account or not
       */
      static internal void TrustAccount(String accId, Boolean accept)
      {
          if (registered)
          {
              try {
                  AppReceiverDLL.TrustAccount(accId, accept);
              }
              catch (Exception e)
              {
                  Trace.WriteLine(e, "Error in CR TrustAccount");
              }
          }
      }

      /// <summary>
      /// pluginInfo keeps its incoming value when not registered or when the call throws.
      /// </summary>
      static internal void GetPluginsForAccount(String accId, ref String pluginInfo)
      {
          if (registered)
          {
              try {
                  pluginInfo = AppReceiverDLL.GetPluginsForAccount(accId);
              }
              catch (System.Exception e)
              {
                  Trace.WriteLine(e, "Error in CR GetPluginsForAccount");
              }
          }


      }
      /*
       * This method gets the store to the primary account
       */
      public static String GetPrimaryStore()
      {
          // Returns an empty string when not registered or when the call fails, so callers cannot
          // tell those two cases apart.
          String pStoreUrl = "";
          if (registered)
          {
              try {
                  pStoreUrl = AppReceiverDLL.GetPrimaryStore();
              }
              catch (Exception e)
              {
                  Trace.WriteLine(e, "Error in AppReceiverShim ConfigurationWizard GetPrimaryStore");
              }
          }
          return pStoreUrl;
      }

      /*
       * This method gets the id of the primary account
       */
      public static String GetPrimaryAccount()
      {
          String primaryAccount = "";
          if (registered)
          {
              try {
                  primaryAccount = AppReceiverDLL.GetPrimaryAccountId();
              }
              catch (Exception e)
              {
                  Trace.WriteLine(e, "Error in AppReceiverShim ConfigurationWizard GetPrimaryAccount");
              }
          }
          return primaryAccount;
      }

      /*
       * This method calls function called GetUpdaterServiceTypeForAccount() in AppReceiverShim to get the account update type.
       */ 
      static internal int GetUpdaterServiceTypeForAccount(String accId)
      {
          int serviceType;
          // Both unregistered and failed calls give 0.
          if (registered)
          {
              try
              {
                  serviceType = AppReceiverDLL.GetUpdaterServiceTypeForAccount(accId);
              }
              catch (Exception e)
              {
                  Trace.WriteLine(e, "Error in CR GetUpdaterServiceTypeForAccount");
                  serviceType = 0;
              }
          }
          else return 0;

          return serviceType;
      }

      static internal int GetUpdaterServiceTypeForPrimaryAccount()
      {
          int serviceType;
          if (registered)
          {
              try
              {
                  serviceType = AppReceiverDLL.GetUpdaterServiceTypeForPrimaryAccount();
              }
              catch (Exception e)
              {
                  Trace.WriteLine(e, "Error in CR GetUpdaterServiceTypeForPrimaryAccount");
                  serviceType = 0;
              }
          }
          else return 0;

          return serviceType;
      }
      /*
       * This method sets the update progress
       */
      static public void SetUpdaterProgress(int status)
      {
          // Without registration, progress is not passed on.
          if (registered) {

              try
              {
                  AppReceiverDLL.SetUpdaterProgress(status);
              }
              catch (Exception e)
              {
                  Trace.WriteLine(e, "Error in CR SetUpdaterProgress");
              }
          }
          
       }

      // this method gets the selfservice processes location so that the wizzard apears in the middle of the selfservice window
      public static bool getprocessLocation(ref System.Drawing.Point location)
      {
          // Only the first process with that name is used; if none is running or it has no main
          // window, the wizard keeps its default position.
          System.Diagnostics.Process[] sspProcesses = Process.GetProcessesByName("SelfService");
          if (sspProcesses.Length == 0)
              return false;

          if (sspProcesses[0].MainWindowHandle == IntPtr.Zero)
              return false;

          RECT rect = new RECT();
          if (!GetWindowRect(sspProcesses[0].MainWindowHandle, ref rect))
              return false;

          // Gives the centre of the window rectangle. For example, (100,50) to (1500,850) gives
          // (800,450).
          location = new Point(rect.Left + (rect.Right - rect.Left) / 2, rect.Top + (rect.Bottom - rect.Top) / 2);
          return true;

      }
      #endregion

      [DllImport("user32.dll")]
      public static extern bool GetWindowRect(IntPtr hWnd, ref RECT lpRect);

      /// <summary>
      /// A sequential layout of four ints matching the Win32 RECT that GetWindowRect fills; Right
      /// and Bottom are edges, not sizes.
      /// </summary>
      public struct RECT
      {
          public int Left;        // x position of upper-left corner  
          public int Top;         // y position of upper-left corner  
          public int Right;       // x position of lower-right corner  
          public int Bottom;      // y position of lower-right corner  

          public Rectangle ToRectangle()
          {
              // Converts edges to a size. For example, Left 100 and Right 1500 give a width of
              // 1400.
              return new Rectangle(Left, Top, (Right - Left), (Bottom - Top));
          }
      }

      /*
       * This method is used to enable ARN to notify Self Service
       */
      static internal void SendNotificationToClients()
      {
          // Unlike the other wrappers, this one is not guarded by the registered flag, so it calls
          // the DLL even after UnRegister.
          try
          {
              AppReceiverDLL.SendNotificationToClients();
          }
          catch (System.Exception e)
          {
              Trace.WriteLine(e, "Error in CR stop pulse");
          }
      }


      static internal String updaterService(string p)
      {
          throw new Exception("The method or operation is not implemented.");
      }

   }
}
