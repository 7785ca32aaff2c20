namespace ConfigurationWizard
{
    partial class FirstPage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationWizard.Resource.FTUResource));
            
            this.WellcomeDescription = new System.Windows.Forms.Label();
            this.email_textBox = new System.Windows.Forms.TextBox();
            this.FirstPage_Warning = new System.Windows.Forms.Label();
            this.warningImg = new System.Windows.Forms.Label();
            this.HttpWarningText = new System.Windows.Forms.Label();
            this.httpWarningImg = new System.Windows.Forms.Label();
            this.SuspendLayout();
            
            resources.ApplyResources(this.WellcomeDescription, "WellcomeDescription");
            this.WellcomeDescription.AutoSize = true;
            this.WellcomeDescription.BackColor = System.Drawing.Color.Transparent;
            this.WellcomeDescription.Font = new System.Drawing.Font("Segoe UI", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.WellcomeDescription.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(3)))), ((int)(((byte)(51)))));
            this.WellcomeDescription.Name = "WellcomeDescription";
            this.WellcomeDescription.TabIndex = 4;
            
            this.email_textBox.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.email_textBox.Location = new System.Drawing.Point(60, 126);
            this.email_textBox.MaxLength = 2048;
            this.email_textBox.Name = "email_textBox";
            this.email_textBox.Size = new System.Drawing.Size(359, 23);
            this.email_textBox.TabIndex = 2;
            this.email_textBox.TextChanged += new System.EventHandler(this.email_textBox_TextChanged);
            this.email_textBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.email_textBox_KeyPress);
            
            resources.ApplyResources(this.FirstPage_Warning, "FirstPage_Warning");
            this.FirstPage_Warning.AutoSize = true;
            this.FirstPage_Warning.BackColor = System.Drawing.Color.Transparent;
            this.FirstPage_Warning.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.FirstPage_Warning.Name = "FirstPage_Warning";
            this.FirstPage_Warning.TabIndex = 13;
            this.FirstPage_Warning.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            
            this.warningImg.BackColor = System.Drawing.Color.Transparent;
            this.warningImg.Image = global::ConfigurationWizard.Properties.Resources._000_SymphonyInfoBlue_h32bit_21;
            this.warningImg.Location = new System.Drawing.Point(51, 169);
            this.warningImg.Name = "warningImg";
            this.warningImg.Size = new System.Drawing.Size(37, 28);
            this.warningImg.TabIndex = 22;
            
            resources.ApplyResources(this.HttpWarningText, "HttpWarningText");
            this.HttpWarningText.BackColor = System.Drawing.Color.Transparent;
            this.HttpWarningText.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.HttpWarningText.ForeColor = System.Drawing.Color.OrangeRed;
            this.HttpWarningText.Name = "HttpWarningText";
            this.HttpWarningText.TabIndex = 23;
            this.HttpWarningText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            
            this.httpWarningImg.BackColor = System.Drawing.Color.Transparent;
            this.httpWarningImg.Image = global::ConfigurationWizard.Properties.Resources._000_Alert2_h32bit_16;
            this.httpWarningImg.Location = new System.Drawing.Point(51, 236);
            this.httpWarningImg.Name = "httpWarningImg";
            this.httpWarningImg.Size = new System.Drawing.Size(34, 36);
            this.httpWarningImg.TabIndex = 24;
            
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.httpWarningImg);
            this.Controls.Add(this.HttpWarningText);
            this.Controls.Add(this.warningImg);
            this.Controls.Add(this.FirstPage_Warning);
            this.Controls.Add(this.email_textBox);            
            this.Controls.Add(this.WellcomeDescription);
            this.Font = new System.Drawing.Font("Segoe UI", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(5);            
            this.MaximumSize = new System.Drawing.Size(485, 325);
            this.Name = "FirstPage";
            this.Controls.SetChildIndex(this.WellcomeDescription, 0);
            this.Controls.SetChildIndex(this.email_textBox, 0);
            this.Controls.SetChildIndex(this.FirstPage_Warning, 0);
            this.Controls.SetChildIndex(this.warningImg, 0);
            this.Controls.SetChildIndex(this.HttpWarningText, 0);
            this.Controls.SetChildIndex(this.httpWarningImg, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private System.Windows.Forms.Label WellcomeDescription;        
        private System.Windows.Forms.TextBox email_textBox;        
        private System.Windows.Forms.Label FirstPage_Warning;
        private System.Windows.Forms.Label warningImg;
        private System.Windows.Forms.Label HttpWarningText;
        private System.Windows.Forms.Label httpWarningImg;
    }
}
