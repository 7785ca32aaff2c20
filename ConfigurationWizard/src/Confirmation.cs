/*
 * Builds the wizard page that asks the user to trust the selected account and then decides whether
 * the update progress page should follow. pageLoad first fetches the account's plugin list and
 * updater type through getPluginsForAccount, turns them into bullet text with getMaintext and
 * getDetailtext, and then positions a collapsible detail panel with rearrangeLayout. The
 * detailviewexpanded flag and the arrow image on DetailButton change together on every toggle, so
 * the flag always records how the image is currently turned. processNext trusts the account,
 * compares the primary store id before and after to tell a new primary from a secondary, and marks
 * the progress page skipped when no update check is needed; processCancel passes false to
 * TrustAccount instead.
 */
#define TRACE

using System;
using System.ComponentModel;

using System.Drawing;
using System.Windows.Forms;

using System.Diagnostics;

namespace ConfigurationWizard
{
    public class Confirmation : BasePage
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label ConfirmationDescription;
        private System.Windows.Forms.Button DetailButton;

        private System.Windows.Forms.Label DetailNote;
        private System.Windows.Forms.Label DetailDes;
        private System.Windows.Forms.Label DetailSecNote;
        private System.Windows.Forms.Label DetailSecText;

        private System.Windows.Forms.Panel DetailViewPanel;

        /// <summary>
        /// Entries of the ';'-separated plugin string returned by the receiver; an empty string
        /// gives a one-element array holding "", which processNext treats as having no plugins.
        /// </summary>
        private String[] CurrentPlugins;

        /// <summary>
        /// True while the detail panel is shown; each change of this flag is paired with a rotation
        /// of the arrow image, which is turned in place, so the flag is the only record of that
        /// image's orientation.
        /// </summary>
        private bool detailviewexpanded;
        /// <summary>
        /// Updater type of the selected account, set in getPluginsForAccount; getDetailtext and the
        /// new-primary branch of processNext read it, so pageLoad must run before either.
        /// </summary>
        private GalretiaAccountUpdaterType updaterType;


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Places controls at fixed positions; rearrangeLayout later moves the button, the panel
        /// and the panel's labels vertically once the auto-sized label heights are known.
        /// </summary>
        private void InitializeComponent() {
            this.ConfirmationDescription = new System.Windows.Forms.Label();
            this.DetailButton = new System.Windows.Forms.Button();
            
            this.DetailNote = new System.Windows.Forms.Label();
            this.DetailDes = new System.Windows.Forms.Label();
            this.DetailSecNote = new System.Windows.Forms.Label();
            this.DetailSecText = new System.Windows.Forms.Label();
            this.DetailViewPanel = new System.Windows.Forms.Panel();
            this.DetailViewPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ConfirmationDescription
            // 
            this.ConfirmationDescription.AutoSize = true;
            this.ConfirmationDescription.BackColor = System.Drawing.Color.Transparent;
            this.ConfirmationDescription.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.ConfirmationDescription.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(3)))), ((int)(((byte)(51)))));
            this.ConfirmationDescription.Location = new System.Drawing.Point(57, 78);
            this.ConfirmationDescription.MaximumSize = new System.Drawing.Size(387, 0);
            this.ConfirmationDescription.Name = "ConfirmationDescription";
            this.ConfirmationDescription.Size = new System.Drawing.Size(89, 21);
            this.ConfirmationDescription.TabIndex = 1;
            this.ConfirmationDescription.Text = "Description";
            // 
            // DetailButton
            // 
            this.DetailButton.AutoSize = true;
            this.DetailButton.BackColor = System.Drawing.Color.Transparent;
            this.DetailButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.DetailButton.FlatAppearance.BorderSize = 0;
            this.DetailButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.DetailButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.DetailButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.DetailButton.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.DetailButton.ForeColor = System.Drawing.Color.DodgerBlue;
            this.DetailButton.Image = global::ConfigurationWizard.Properties.Resources._075_DropDownTriangle_h32bit_12x12;
            this.DetailButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.DetailButton.Location = new System.Drawing.Point(52, 133);
            this.DetailButton.Margin = new System.Windows.Forms.Padding(0);
            this.DetailButton.Name = "DetailButton";
            this.DetailButton.Size = new System.Drawing.Size(126, 29);
            this.DetailButton.TabIndex = 30;
            this.DetailButton.Text = "Detailbutton";
            this.DetailButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.DetailButton.UseVisualStyleBackColor = false;
            this.DetailButton.Click += new System.EventHandler(this.DetailButton_Click);
            // 
            // DetailNote
            // 
            this.DetailNote.AutoSize = true;
            this.DetailNote.Font = new System.Drawing.Font("Segoe UI", 8.5F, System.Drawing.FontStyle.Bold);
            this.DetailNote.Location = new System.Drawing.Point(7, 1);
            this.DetailNote.MaximumSize = new System.Drawing.Size(331, 0);
            this.DetailNote.Name = "DetailNote";
            this.DetailNote.Size = new System.Drawing.Size(67, 15);
            this.DetailNote.TabIndex = 0;
            this.DetailNote.Text = "detail note";
            // 
            // DetailDes
            // 
            this.DetailDes.AutoSize = true;
            this.DetailDes.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.DetailDes.Location = new System.Drawing.Point(9, 16);
            this.DetailDes.MaximumSize = new System.Drawing.Size(330, 0);
            this.DetailDes.Name = "DetailDes";
            this.DetailDes.Size = new System.Drawing.Size(88, 15);
            this.DetailDes.TabIndex = 1;
            this.DetailDes.Text = "detail main text";
            // 
            // DetailSecNote
            // 
            this.DetailSecNote.AutoSize = true;
            this.DetailSecNote.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.DetailSecNote.Location = new System.Drawing.Point(7, 41);
            this.DetailSecNote.MaximumSize = new System.Drawing.Size(331, 0);
            this.DetailSecNote.Name = "DetailSecNote";
            this.DetailSecNote.Size = new System.Drawing.Size(113, 13);
            this.DetailSecNote.TabIndex = 2;
            this.DetailSecNote.Text = "detail secondry note";
            // 
            // DetailSecText
            // 
            this.DetailSecText.AutoSize = true;
            this.DetailSecText.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.DetailSecText.Location = new System.Drawing.Point(9, 57);
            this.DetailSecText.MaximumSize = new System.Drawing.Size(330, 0);
            this.DetailSecText.Name = "DetailSecText";
            this.DetailSecText.Size = new System.Drawing.Size(109, 15);
            this.DetailSecText.TabIndex = 3;
            this.DetailSecText.Text = "detail secondry text";
            // 
            // DetailViewPanel
            // 
            this.DetailViewPanel.AutoScroll = true;
            this.DetailViewPanel.BackColor = System.Drawing.Color.White;
            this.DetailViewPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.DetailViewPanel.Controls.Add(this.DetailSecText);
            this.DetailViewPanel.Controls.Add(this.DetailSecNote);
            this.DetailViewPanel.Controls.Add(this.DetailDes);
            this.DetailViewPanel.Controls.Add(this.DetailNote);
            this.DetailViewPanel.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.DetailViewPanel.Location = new System.Drawing.Point(60, 165);
            this.DetailViewPanel.Name = "DetailViewPanel";
            this.DetailViewPanel.Padding = new System.Windows.Forms.Padding(1);
            this.DetailViewPanel.Size = new System.Drawing.Size(366, 112);
            this.DetailViewPanel.TabIndex = 31;
            // 
            // Confirmation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);

            this.Controls.Add(this.DetailViewPanel);
            this.Controls.Add(this.DetailButton);
            this.Controls.Add(this.ConfirmationDescription);
            
            this.Name = "Confirmation";
            this.Controls.SetChildIndex(this.ConfirmationDescription, 0);            
            this.Controls.SetChildIndex(this.DetailButton, 0);
            this.Controls.SetChildIndex(this.DetailViewPanel,0);
            this.DetailViewPanel.ResumeLayout(false);
            this.DetailViewPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        #endregion

        /// <summary>
        /// Builds the controls at once, so every control field exists before the first pageLoad.
        /// </summary>
        public Confirmation(ConfigurationWizBase parent, WizardPageType pageType)
            : base(parent, pageType)
        {
            InitPage();
        }

        public override void pageLoad()
        {
            // Next is relabelled with the trust text because pressing it runs processNext, which
            // performs the trust.
            this.ParentWizardForm.ChangeNextButtonName(ConfigurationWizard.Resource.FTUResource.TrustButtonText);

            
            // The format string receives the selected account name as its only argument.
            ConfirmationDescription.Text = String.Format(ConfigurationWizard.Resource.FTUResource.ConfirmAccountDescription, this.ParentWizardForm.selectedAccount.name);
            // Must come before getMaintext and getDetailtext, which read CurrentPlugins and
            // updaterType set here.
            this.getPluginsForAccount();

            this.DetailNote.Text = ConfigurationWizard.Resource.FTUResource.Note;
            this.DetailDes.Text = this.getMaintext();

            String detailtxt = this.getDetailtext();
            // An empty detail string hides the secondary heading and text, leaving only the main
            // bullets in the panel.
            if (String.IsNullOrEmpty(detailtxt) || detailtxt == "")
            {
                this.DetailSecNote.Visible = false;
                this.DetailSecText.Visible = false;
            }
            else
            {
                this.DetailSecNote.Visible = true;
                this.DetailSecText.Visible = true;

                this.DetailSecNote.Text = ConfigurationWizard.Resource.FTUResource.OtherDetails;
                this.DetailSecText.Text = detailtxt;
            }

            // The view detail information is always hidden.
            if (this.detailviewexpanded)
            {
                // Turning by 270 degrees undoes the 90-degree turn made on expand, returning the
                // arrow to the orientation InitPage gave it.
                this.DetailButton.Image.RotateFlip(System.Drawing.RotateFlipType.Rotate270FlipNone);
                this.DetailButton.Refresh();
                this.detailviewexpanded = false;
            }

            this.DetailViewPanel.Visible = false;

            // Must run after all texts are set, because the new positions come from the heights
            // the auto-sized labels take for that text.
            this.rearrangeLayout();

            // Back is enabled only when the previous page was not skipped; otherwise its state is
            // left unchanged here.
            if (!this.ParentWizardForm.isPreviousPageSkipped())
            {
                this.ParentWizardForm.enableBackButton(true);
            }


            this.ParentWizardForm.focusNextButton();
            base.pageLoad();

        }
        
        /// <summary>
        /// Stacks controls from the description's current height: the button 10 px below it, the
        /// panel 5 px below the button, and inside the panel each label 3 or 4 px below the one
        /// above. differy is how far the button moved, and the panel shrinks by that much; for
        /// example, a button moving from 133 to 150 gives differy 17 and a 112 px panel becomes 95
        /// px, while an upward move makes the panel taller.
        /// </summary>
        private void rearrangeLayout()
        {
            int differy = this.DetailButton.Location.Y;
            this.DetailButton.Location = new System.Drawing.Point(this.DetailButton.Location.X, this.ConfirmationDescription.Location.Y + this.ConfirmationDescription.Height + 10);
            differy = this.DetailButton.Location.Y - differy;

            this.DetailViewPanel.Location = new System.Drawing.Point(this.DetailViewPanel.Location.X, this.DetailButton.Location.Y + this.DetailButton.Height + 5);

            this.DetailDes.Location = new System.Drawing.Point(this.DetailDes.Location.X, this.DetailNote.Location.Y + this.DetailNote.Height +4);

            this.DetailSecNote.Location = new System.Drawing.Point(this.DetailSecNote.Location.X, this.DetailDes.Location.Y+this.DetailDes.Height+3);
            this.DetailSecText.Location = new System.Drawing.Point(this.DetailSecText.Location.X, this.DetailSecNote.Location.Y + this.DetailSecNote.Height + 3);

            this.DetailViewPanel.Height = this.DetailViewPanel.Height - differy;            

            this.DetailViewPanel.Refresh();
        }

        /// <summary>
        /// Asks Receiver for the selected account's plugin list, returned through the ref string,
        /// and for its updater type as an integer cast to the enum.
        /// </summary>
        private void getPluginsForAccount()
        {
            String plugins = "";
            Receiver.GetPluginsForAccount(ParentWizardForm.selectedAccount.id, ref plugins);
            updaterType = (GalretiaAccountUpdaterType) Receiver.GetUpdaterServiceTypeForAccount(ParentWizardForm.selectedAccount.id);
            // Split on an empty string yields one empty entry rather than an empty array, which
            // the plugin checks in processNext allow for.
            CurrentPlugins = plugins.Split(';');
        }

        /// <summary>
        /// Builds the controls, puts two spaces before the button text, and turns the arrow 270
        /// degrees so it starts in the collapsed orientation that matches detailviewexpanded being
        /// false.
        /// </summary>
        public void InitPage()
        {
            InitializeComponent();

            this.DetailButton.Text = "  " + ConfigurationWizard.Resource.FTUResource.ViewDetail;            

            this.Size = this.Size;

            this.DetailButton.Image.RotateFlip(System.Drawing.RotateFlipType.Rotate270FlipNone);
            this.DetailButton.Refresh();
        }

        /// <summary>
        /// Always calls NextPage and returns true; the skip decision has to be registered on
        /// PageChain before NextPage runs.
        /// </summary>
        public override bool processNext()
        {
            Trace.WriteLine("ConfigurationWizard Confirmation.cs processNext entered");

            //
            // Some customers require that receiver push a server-side settings if the trust
            //  of such store succeeds.  We need to determine if the receiver has added a new
            //  primary account or not.  To do so, we need to check to see if primary store id has changed
            //  before the TrustAccount call or not.  We compare the add account id with the primaryStoreIdBefore
            //  and setup such flag after we call GetTrustAccount()            
            //
            string accountId = ParentWizardForm.selectedAccount.id;
            string primaryStoreIdBefore = Receiver.GetPrimaryStore();
            bool primaryAccountIsAdded = false;

            Trace.WriteLine("    accountId = " + accountId);
            Trace.WriteLine("    updaterType = " + updaterType);
            Trace.WriteLine("    primaryStoreIdBefore = " + primaryStoreIdBefore);
                                   
            Receiver.TrustAccount(ParentWizardForm.selectedAccount.id, true);
            string primaryStoreIdAfter = Receiver.GetPrimaryStore();

            Trace.WriteLine("    primaryStoreIdAfter = " + primaryStoreIdAfter);

            // Comparison ignores case; if both reads are null they compare equal and the account
            // is treated as secondary, while null against a non-null id counts as a change.
            if (String.Compare(primaryStoreIdAfter, primaryStoreIdBefore, true) != 0)
            {
                primaryAccountIsAdded = true;
                Trace.WriteLine("    FTU has added the primary account");
            }
            else
            {
                primaryAccountIsAdded = false;
                Trace.WriteLine("    FTU has added a secondary account");
            }
            
            // The progress page is skipped unless one of the two branches below finds an update
            // check is needed. It runs when a new primary has an updater type other than none, or
            // when a secondary is added under a obrotro primary and brings plugins.
            bool skipProgress = true;
            if (primaryAccountIsAdded)
            {
                // Even though an account is added, we still want to do upload/download check for Obrotro as well 
                //  as for Merch server only if the updater type is not "none"!
                if (updaterType == GalretiaAccountUpdaterType.none)
                {
                    Trace.WriteLine("    Updater type for primary account is None, skip update check");
                    skipProgress = true;
                }
                else
                {
                    Trace.WriteLine("    Updater type for primary account is Obrotro/Merch Server, Do update check");
                    skipProgress = false;
                }
            }
            else
            {
                // Secondary account is added.  How about a pretrust primary that is still in the wizard?
                //   We need to update the primary even if we add a secondary account.
                // But we just need to do Obrotro.com update as well.
                String primaryAccountId = Receiver.GetPrimaryAccount();
                Trace.WriteLine("    primaryAccountId = " + primaryAccountId);

                GalretiaAccountUpdaterType primaryAccountUpdaterType = GalretiaAccountUpdaterType.none;
                
                // With no primary account id the updater type stays none, which leads to the skip
                // branch below.
                if (!String.IsNullOrEmpty(primaryAccountId))
                {
                    Trace.WriteLine("    Calling GetUpdaterServiceTypeForAccount with " + primaryAccountId);
                    primaryAccountUpdaterType = (GalretiaAccountUpdaterType) Receiver.GetUpdaterServiceTypeForPrimaryAccount();
                }

                // The test below counts the plugin list as non-empty unless it is exactly one
                // empty entry: "" splits to [""] and is skipped, while "a;" splits to ["a", ""]
                // and passes.
                Trace.WriteLine("    primaryAccountUpdaterType = " + primaryAccountUpdaterType); 

                // We only need to do obrotro.com plugins download if the account has any plugins 
                // which has not been downloaded yet.  For example:  VPN plugin
                // Some store just return an empty string
                if (primaryAccountUpdaterType == GalretiaAccountUpdaterType.obrotro &&
                    CurrentPlugins != null &&
                    CurrentPlugins.Length >= 1 &&
                    (!CurrentPlugins[0].Equals("") || CurrentPlugins.Length != 1))
                {
                    Trace.WriteLine("    Primary account is Obrotro.com Updater type, account being added has plugins.  Do Update check.");
                    skipProgress = false;
                }
                else
                {
                    Trace.WriteLine("    Primary account is either not Obrotro.com or account just added has no plugins");
                    skipProgress = true;
                }
            }

            if (skipProgress)
            {
                Trace.WriteLine("    Skipping progress page");
                // Along with the skip, the reboot and updater-error flags on the parent are
                // cleared and Back is disabled.
                ParentWizardForm.PageChain.PageToBeSkipped(WizardPageType.Progress);
                ParentWizardForm.m_isRebootRequired = false;
                ParentWizardForm.m_isUpdaterError = false;
                ParentWizardForm.enableBackButton(false);
            }

            ParentWizardForm.NextPage();

            Trace.WriteLine("ConfigurationWizard Confirmation.cs processNext exits");

            return true;
        }

        /// <summary>
        /// Passes false for the selected account to TrustAccount and always returns true.
        /// </summary>
        public override bool processCancel()
        {
            Receiver.TrustAccount(ParentWizardForm.selectedAccount.id, false);           
            return true;
        }

        /// <summary>
        /// Delegates to the same toggle DetailButton_Click uses.
        /// </summary>
        private void DetailText_Click(object sender, EventArgs e)
        {
            DetailViewClicked();
        }      

        /// <summary>
        /// Rotations of 90 and 270 degrees add to a full turn, so after each expand and collapse
        /// pair the arrow is back where it started.
        /// </summary>
        private void DetailViewClicked()
        {
            if (detailviewexpanded)
            {
                this.DetailButton.Image.RotateFlip(System.Drawing.RotateFlipType.Rotate270FlipNone);
                this.DetailButton.Refresh();
                detailviewexpanded = false;
                this.DetailViewPanel.Visible = false;
            }
            else
            {
                this.DetailButton.Image.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                this.DetailButton.Refresh();
                detailviewexpanded = true;
                this.DetailViewPanel.Visible = true;
            }
        }
        
        /// <summary>
        /// Returns bullet lines, each followed by a blank line, for the updater source and for
        /// recognised plugin ids; the result is empty when the company name is null or empty, which
        /// makes pageLoad hide the secondary section. An updater type other than obrotro or
        /// merchandisingServer adds no updater bullet, so with no recognised plugins the result can
        /// still be empty.
        /// </summary>
        private String getDetailtext()
        {
            bool isShareFileSynced = false;

            String detailStr = "";

            if (!String.IsNullOrEmpty(ParentWizardForm.GalretiaCompanyName))
            {
                if (updaterType == GalretiaAccountUpdaterType.obrotro)
                {
                    // We don't want the obrotro updater service to enable other plugin based on the service offerings.
                    //  Plugins are enabled based on the plugins offered on the account.
                    detailStr += "• " + ConfigurationWizard.Resource.FTUResource.updateFromObrotro + "\r\n\r\n";
                }
                else if (updaterType == GalretiaAccountUpdaterType.merchandisingServer)
                {
                    // The company name is lower-cased before it is formatted into the text.
                    detailStr += "• " + String.Format(ConfigurationWizard.Resource.FTUResource.updateFromCompany, this.ParentWizardForm.GalretiaCompanyName.ToLower()) + "\r\n\r\n";
                }

                if (CurrentPlugins != null && CurrentPlugins.Length > 0)
                {
                    // Plugins add bullets in the order they appear in the list, and an id that
                    // appears twice adds its bullet twice unless guarded by a flag.
                    foreach (string mPlugin in CurrentPlugins)
                    {
                        if (mPlugin.Equals("b9852000-041d-11ff-25ff-0800400c9a66"))
                        {
                            detailStr += "• " + ConfigurationWizard.Resource.FTUResource.VPNDetail + "\r\n\r\n";
                        }                        

                        // Both ids map to one text; isShareFileSynced limits it to a single bullet
                        // even when both ids, or one id twice, appear.
                        if (mPlugin.Equals("73cf72ab-2528-4836-8b69-062a92da02bb")
                            || mPlugin.Equals("18952f2a-6e32-4606-9cc2-48dab425ba36"))
                        {
                            // Since one account can only add either ShareFile or ShareFile1.0, we can just do this way
                            if (!isShareFileSynced)
                            {                              
                                detailStr += "• " + ConfigurationWizard.Resource.FTUResource.ShareFileDetail + "\r\n\r\n";
                                isShareFileSynced = true;
                            }
                        }

                        // Equals here is ordinal and case-sensitive, so this id matches only in
                        // the exact upper-case form written.
                        if (mPlugin.Equals("2C882560-4469-4E65-9EBE-4A842840F273"))
                        {
                            detailStr += "• " + ConfigurationWizard.Resource.FTUResource.OfflinePluginDetail + "\r\n\r\n";
                        } 
                    }
                }
            }

            return detailStr;

        }

        /// <summary>
        /// Builds the main bullets from an opening line and two updater lines placed around any
        /// plugin-specific lines, all formatted with the lower-cased company name; it returns empty
        /// when the company name is null or empty. For example, a list holding the offline id and
        /// then the VPN id gives five bullets in this order: opening, offline, VPN, then the two
        /// updater lines.
        /// </summary>
        private String getMaintext()
        {
            bool isShareFileSynced = false;

            String detailStr = "";

            if (!String.IsNullOrEmpty(ParentWizardForm.GalretiaCompanyName))
            {
                detailStr += "• " + String.Format(ConfigurationWizard.Resource.FTUResource.OnlinePluginMainText, this.ParentWizardForm.GalretiaCompanyName.ToLower()) + "\r\n\r\n";

                if (CurrentPlugins != null && CurrentPlugins.Length > 0)
                {
                    // Each plugin is checked against all three cases in turn, so its bullets
                    // follow the list order rather than a fixed order.
                    foreach (string mPlugin in CurrentPlugins)
                    {
                        if (mPlugin.Equals("2C882560-4469-4E65-9EBE-4A842840F273"))
                        {
                            detailStr += "• " + String.Format(ConfigurationWizard.Resource.FTUResource.OfflinePluginMainText, this.ParentWizardForm.GalretiaCompanyName.ToLower()) + "\r\n\r\n";
                        } 
                        
                        if (mPlugin.Equals("b9852000-041d-11ff-25ff-0800400c9a66"))
                        {
                            detailStr += "• " + String.Format(ConfigurationWizard.Resource.FTUResource.VPNMainText, this.ParentWizardForm.GalretiaCompanyName.ToLower()) + "\r\n\r\n";
                        }

                        if (mPlugin.Equals("73cf72ab-2528-4836-8b69-062a92da02bb")
                            || mPlugin.Equals("18952f2a-6e32-4606-9cc2-48dab425ba36"))
                        {
                            if (!isShareFileSynced)
                            {
                                detailStr += "• " + String.Format(ConfigurationWizard.Resource.FTUResource.SharefileMainText, this.ParentWizardForm.GalretiaCompanyName.ToLower()) + "\r\n\r\n";
                                isShareFileSynced = true;
                            }
                        }                        
                    }
                }

                // These two lines are added whatever the plugin list holds, as long as a company
                // name is present.
                detailStr += "• " + String.Format(ConfigurationWizard.Resource.FTUResource.UpdaterMainText, this.ParentWizardForm.GalretiaCompanyName.ToLower()) + "\r\n\r\n";
                detailStr += "• " + ConfigurationWizard.Resource.FTUResource.UpdaterServiceMainText + "\r\n\r\n";               
            }

            return detailStr;

        }

        private void DetailButton_Click(object sender, EventArgs e)
        {
            DetailViewClicked();
        }


        /// <summary>
        /// Shows a message dialog for the two known error codes only; any other value is ignored.
        /// </summary>
        public override void updateProgress(int error)
        {
            if (error == (int)ErrorStatus.ACCOUNTEXISTS)
            {
                MsgDialog.ShowDialog(ParentWizardForm, ConfigurationWizard.Resource.FTUResource.AccountExists);
            }
            if (error == (int)ErrorStatus.STOREALREADYEXISTS)
            {
                MsgDialog.ShowDialog(ParentWizardForm, ConfigurationWizard.Resource.FTUResource.StoreExists);
            }

        }
        

    }
}
