namespace ConfigurationWizard
{
    partial class FinishPage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.FinishMessage = new System.Windows.Forms.Label();
            this.FinishImage = new System.Windows.Forms.Label();
            this.warningDes = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label1.Font = new System.Drawing.Font("Segoe UI", 15.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(222, 58);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(81, 26);
            this.label1.TabIndex = 4;
            this.label1.Text = "Page 4";
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(36, 37);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(60, 17);
            this.checkBox1.TabIndex = 0;
            this.checkBox1.Text = "Check!";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // FinishMessage
            // 
            this.FinishMessage.AutoSize = true;
            this.FinishMessage.BackColor = System.Drawing.Color.Transparent;
            this.FinishMessage.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FinishMessage.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.FinishMessage.Location = new System.Drawing.Point(117, 131);
            this.FinishMessage.MaximumSize = new System.Drawing.Size(325, 0);
            this.FinishMessage.Name = "FinishMessage";
            this.FinishMessage.Size = new System.Drawing.Size(0, 21);
            this.FinishMessage.TabIndex = 1;
            // 
            // FinishImage
            // 
            this.FinishImage.BackColor = System.Drawing.Color.Transparent;
            this.FinishImage.Image = global::ConfigurationWizard.Properties.Resources._000_SymphonyTickComplete_h32bit_48;
            this.FinishImage.Location = new System.Drawing.Point(56, 115);
            this.FinishImage.Name = "FinishImage";
            this.FinishImage.Size = new System.Drawing.Size(48, 48);
            this.FinishImage.TabIndex = 22;
            // 
            // warningDes
            // 
            this.warningDes.AutoSize = true;
            this.warningDes.BackColor = System.Drawing.Color.Transparent;
            this.warningDes.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.warningDes.Location = new System.Drawing.Point(117, 171);
            this.warningDes.MaximumSize = new System.Drawing.Size(300, 0);
            this.warningDes.Name = "warningDes";
            this.warningDes.Size = new System.Drawing.Size(0, 19);
            this.warningDes.TabIndex = 23;
            // 
            // FinishPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.warningDes);
            this.Controls.Add(this.FinishImage);
            this.Controls.Add(this.FinishMessage);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximumSize = new System.Drawing.Size(485, 325);
            this.Name = "FinishPage";
            this.Controls.SetChildIndex(this.FinishMessage, 0);
            this.Controls.SetChildIndex(this.FinishImage, 0);
            this.Controls.SetChildIndex(this.warningDes, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.Label FinishMessage;
        private System.Windows.Forms.Label FinishImage;
        private System.Windows.Forms.Label warningDes;
    }
}
