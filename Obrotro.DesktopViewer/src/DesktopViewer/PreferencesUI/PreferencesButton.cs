/*
 * Implements one entry in the preferences dialog's navigation list: a large button with an icon
 * and label that opens a PreferencesPage. Building the entry loads that page's settings, and the
 * designer text for the button serves as a format string with the label filled into {0}. Clicking
 * calls select, which clears the selected flag and colours of every other button in the dialog's
 * buttons collection, marks this one, and asks the dialog to switch to its page. The selected flag
 * also decides which colours the hover and leave handlers use.
 */
using System;
using System.Windows.Forms;
using Obrotro.DesktopViewer.PreferencesUI;
using System.Drawing;

namespace Obrotro.DesktopViewer.PreferencesUI
{
    /// <summary>
    /// Summary description for PreferencesButton.
    /// </summary>
    public class PreferencesButton : UserControl
    {
        /// <summary>
        /// Set only by this button's select and cleared only by another button's select; it drives
        /// which colour pair the mouse handlers pick.
        /// </summary>
        private bool selected = false;
        PreferencesDialog  preferencesDialog;
        PreferencesPage preferencesPage;
        /// <summary>
        /// Hover and resting back colours, chosen in the mouse handlers according to selected.
        /// </summary>
        private Color hoverNormal = SystemColors.Highlight;
        private Color hoverSelected = SystemColors.ControlDarkDark;
        private Color standardNormal = Color.Transparent;
        private Color standardSelected = SystemColors.ControlLightLight;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PreferencesButton(PreferencesDialog pd, Image image, String label, PreferencesPage page)
        {
            this.InitializeComponent();

            //Store a reference to my container.
            this.preferencesDialog = pd;

            //Store a reference to preferencesPage;
            this.preferencesPage = page;

            // Load any current settings into the PreferencesPage.
            page.LoadSettings();

            //initialize button with its label.
            this.largeButton.Text = String.Format(this.largeButton.Text, label);
            // The icon is padded on its left so it sits inset from the button edge; see
            // getShiftedIcon.
            this.largeButton.Image = getShiftedIcon(image);

            // In high contrast the label uses the Control colour, matching how select paints a
            // deselected button.
            if (SystemInformation.HighContrast)
            {
                this.largeButton.ForeColor = SystemColors.Control;
            }
            else
            {
                this.largeButton.ForeColor = Color.DimGray;
            }
        }
        #region Events
        private void PreferencesButton_MouseEnter(object sender, EventArgs e)
        {
            // Example: the selected button turns ControlDarkDark under the mouse and
            // ControlLightLight when the mouse leaves, while other buttons turn Highlight and then
            // transparent.
            this.BackColor = this.selected ? hoverSelected : hoverNormal;
        }

        private void PreferencesButton_MouseLeave(object sender, EventArgs e)
        {
            this.BackColor = this.selected ? standardSelected : standardNormal;
        }

        private void largeButton_Click(object sender, EventArgs e)
        {
            select();
        }
        #endregion
        #region Public methods
        /// <summary>
        /// Select this PreferencesButton and show the associated preferencesPage.
        /// </summary>
        public void select()
        {
            // Selecting the button that is already selected does nothing, so its page is not
            // switched to again.
            if (!selected)
            {
                //Deselect all the other PreferencesButtons.
                foreach (PreferencesButton button in preferencesDialog.buttons)
                {
                    //If the button is currently selected, deselect it.
                    if (button.selected)
                    {
                        button.selected = false;
                        // Resets to the same transparent back colour that MouseLeave uses for an
                        // unselected button.
                        button.BackColor = Color.Transparent;
                        if (SystemInformation.HighContrast)
                        {
                            button.largeButton.ForeColor = SystemColors.Control;
                            button.largeButton.BackColor = SystemColors.ControlText;
                        }
                        else
                        {
                            button.largeButton.ForeColor = Color.DimGray;
                        }
                    }
                }

                selected = true;

                if (SystemInformation.HighContrast)
                {
                    this.largeButton.ForeColor = SystemColors.ControlText;
                    this.largeButton.BackColor = SystemColors.Control;
                }
                else
                {
                    this.BackColor = SystemColors.ControlLightLight;
                    this.largeButton.ForeColor = SystemColors.ControlText;
                }
                // Called after the flags and colours have changed, so the dialog shows the new
                // page with only this button marked as selected.
                preferencesDialog.SwitchTo(preferencesPage);
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Shift the image right by 20 pixels.
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        private Image getShiftedIcon(Image image)
        {
            // Worked example: a 32 by 32 image gives a 52 by 32 bitmap with the image drawn at x =
            // 20, leaving the left 20 columns undrawn.
            Bitmap bmp = new Bitmap(image.Width + 20, image.Height);

            Graphics gfx = Graphics.FromImage(bmp);
            gfx.DrawImage(image, 20, 0);
            // Only the Graphics is released here; the new bitmap is returned and becomes the
            // button's image.
            gfx.Dispose();
            return bmp;
        }
        #endregion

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
        private System.Windows.Forms.Button largeButton;
        private System.Windows.Forms.Panel horizontalLine;

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PreferencesButton));
            this.largeButton = new System.Windows.Forms.Button();
            this.horizontalLine = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // largeButton
            // 
            this.largeButton.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.largeButton, "largeButton");
            this.largeButton.FlatAppearance.BorderSize = 0;
            this.largeButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Silver;
            this.largeButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.largeButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.largeButton.Image = global::Obrotro.DesktopViewer.Properties.Resources._000_FileAccess_h32bit_32;
            this.largeButton.Name = "largeButton";
            this.largeButton.UseVisualStyleBackColor = false;
            this.largeButton.Click += new System.EventHandler(this.largeButton_Click);
            // 
            // horizontalLine
            // 
            this.horizontalLine.BackColor = System.Drawing.Color.DarkGray;
            resources.ApplyResources(this.horizontalLine, "horizontalLine");
            this.horizontalLine.Name = "horizontalLine";
            // 
            // PreferencesButton
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.horizontalLine);
            this.Controls.Add(this.largeButton);
            this.Name = "PreferencesButton";
            this.MouseLeave += new System.EventHandler(this.PreferencesButton_MouseLeave);
            this.MouseEnter += new System.EventHandler(this.PreferencesButton_MouseEnter);
            this.ResumeLayout(false);
        }

        #endregion
        #endregion
    }
}
