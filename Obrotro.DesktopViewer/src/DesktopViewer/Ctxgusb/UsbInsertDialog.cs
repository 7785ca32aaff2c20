/*
 * Shows a modal list of USB devices with check boxes and returns the same device objects with
 * Attach set from the user's choices. ShowInsertDialog empties the caller's queue into the list,
 * shows the form, then refills that same queue. While the dialog is open, the ItemCheck and
 * select-all handlers copy each box's state into its device's Attach. Closing with anything other
 * than OK clears Attach on every device, and the form disposes itself, so each instance serves one
 * call.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using WFICALib;
using Obrotro.DesktopViewer.Groups;
using Obrotro.DesktopViewer.Functions;

namespace Obrotro.DesktopViewer.Ctxgusb
{
    public class UsbInsertDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Cached gradient for mainTablePanel, rebuilt by mainTablePanel_Paint when the panel size
        /// changes and released in Dispose.
        /// </summary>
        Bitmap background;

        public UsbInsertDialog()
        {
            InitializeComponent();
            // In high contrast the painted gradient is skipped, so the bottom panel and the info
            // button take the system control colour instead of their designer colours.
            if (SystemInformation.HighContrast)
            {
                this.bottomTablePanel.BackColor = SystemColors.Control;
                this.extraInfoButton.ForeColor = SystemColors.Control;
            }
        }             

        // Shows the devices and returns them with the attach-property set by the user.
        public Queue<UsbDeviceData> ShowInsertDialog(Queue<UsbDeviceData> devices, Form parent)
        {
            this.deviceList.Items.Clear();
            
            // Dequeue empties the caller's queue; it is refilled below from the list items, so the
            // same queue object is returned.
            while (devices.Count > 0)
            {
                UsbDeviceData device = devices.Dequeue();
                DeviceItem item = new DeviceItem(device.DisplayName);
                item.Tag = device;
                // The box starts checked from the device's current Attach value; its text comes
                // from DeviceItem.ToString, which reads the device's DisplayName from Tag.
                this.deviceList.Items.Add(item, device.Attach);                
            }
            // With fewer than four devices the select-all box is removed and the form shrinks by
            // its height, e.g. three devices give no select-all box while four show it.
            if (this.deviceList.Items.Count < 4)
            {
                this.Height -= this.selectAll.Height;
                this.selectAll.Hide();
            }
            
            // The extra info section always starts collapsed; extraInfoButton_Click adds this
            // height back when it is expanded.
            this.Height -= this.extraInfoPanel.Height;
            this.extraInfoPanel.Hide();
            
            // Blocks until the dialog closes; during this time deviceList_ItemCheck keeps each
            // device's Attach in step with its box.
            this.ShowDialog(parent);

            foreach (ListViewItem item in this.deviceList.Items)
            {
                if (item.Tag != null)
                {
                    UsbDeviceData currentDevice = (UsbDeviceData)item.Tag;
                    // Any result other than OK, such as the cancel button or closing the window,
                    // clears Attach, so no device is attached, though all devices are still
                    // returned.
                    if (this.DialogResult != DialogResult.OK)
                    {
                        currentDevice.Attach = false;
                    }
                    devices.Enqueue(currentDevice);//Requeue data in modified form
                }
            }

            // The form is disposed here, so an instance can't be shown again after this call.
            this.Dispose();

            return devices;
        }

        // Display extra info about the device when user wants to know more.
        private void extraInfoButton_Click(object sender, EventArgs e)
        {
            // Height changes together with the panel's visibility, so the form grows or shrinks by
            // exactly the panel's height; panel3 is shown and hidden with it.
            if (this.extraInfoPanel.Visible)
            {
                this.Height -= this.extraInfoPanel.Height;
                this.extraInfoPanel.Hide();
                this.extraInfoButton.Image = global::Obrotro.DesktopViewer.Properties.Resources._000_InfoDownArrow;
                this.panel3.Hide();
            }
            else
            {
                this.extraInfoPanel.Show();
                this.Height += this.extraInfoPanel.Height;
                this.extraInfoButton.Image = global::Obrotro.DesktopViewer.Properties.Resources._000_InfoUpArrow;
                this.panel3.Show();
            }
        }

        // Toggels the checked-property on all the boxes based on status of the selectAll-box 
        private void selectAll_CheckedChanged(object sender, EventArgs e)
        {
            // Each SetItemChecked goes through deviceList_ItemCheck, so the devices' Attach values
            // follow the select-all box.
            for (int i = 0; i < this.deviceList.Items.Count; i++)
            {
                this.deviceList.SetItemChecked(i, this.selectAll.Checked);
            }
        }

        // Changes the attach-property when user unchecks a box in the checked listbox 
        private void deviceList_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            ListViewItem item = this.deviceList.Items[e.Index] as ListViewItem;
            if (item != null && item.Tag != null)
            {
                UsbDeviceData info = (UsbDeviceData)item.Tag;
                // ItemCheck fires before the box changes, so CurrentValue is the old state: a box
                // that was Checked is being cleared (Attach false), and any other state is being
                // checked (Attach true).
                info.Attach = e.CurrentValue == CheckState.Checked ? false : true;
            }
        }

        // Draws background for the table without flickering. 
        // NOTE: Handling with high contrast if on.
        private void mainTablePanel_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            if (!SystemInformation.HighContrast)
            {
                // The ellipse reaches 20 px past the left and right edges and 10 px past top and
                // bottom, so the panel shows only its inner part; for a 400 by 300 panel it is
                // (-20, -10, 440, 320).
                RectangleF rec = new RectangleF(-20, -10, mainTablePanel.Width + 40, mainTablePanel.Height + 20);

                // The bitmap is rebuilt only on first paint or after a size change, so later
                // repaints are a single image copy; the old bitmap is disposed first.
                if (this.background == null || this.background.Size != this.mainTablePanel.Size)
                {
                    if (this.background != null)
                    {
                        this.background.Dispose();
                    }

                    background = new Bitmap(mainTablePanel.Width, mainTablePanel.Height);

                    Graphics bufferGraphics = Graphics.FromImage(this.background);

                    Color center = Color.FromArgb(248, 248, 250);
                    Color surround = Color.FromArgb(220, 224, 229);

                    SolidBrush back = new SolidBrush(surround);

                    // Filling with the surround colour first makes the corners outside the ellipse
                    // match the gradient's outer edge.
                    bufferGraphics.FillRectangle(back, this.mainTablePanel.ClientRectangle);

                    GraphicsPath path = new GraphicsPath();
                    path.AddEllipse(rec);

                    PathGradientBrush bru = new PathGradientBrush(path);
                    // Focus scales keep the flat centre colour over 40% of the width and 90% of
                    // the height before it fades out.
                    bru.FocusScales = new PointF(0.4F, 0.9F);

                    bru.CenterColor = center;
                    bru.SurroundColors = new Color[] { surround };

                    bufferGraphics.FillEllipse(bru, rec);

                    bru.Dispose();
                    path.Dispose();
                    back.Dispose();
                    bufferGraphics.Dispose();
                                        
                }
                g.DrawImageUnscaled(background, 0, 0);
            }
            else
            {
                // High contrast uses a plain system colour fill instead of the gradient.
                g.FillRectangle(SystemBrushes.Control, 0, 0, mainTablePanel.Width, mainTablePanel.Height);
            }
            
        }        

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The cached background bitmap belongs to the form and is released with it.
            if (disposing && (background != null))
            {
                background.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UsbInsertDialog));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonConnect = new System.Windows.Forms.Button();
            this.deviceList = new System.Windows.Forms.CheckedListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.selectAll = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.extraInfoButton = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.mainTablePanel = new System.Windows.Forms.TableLayoutPanel();
            this.topTablePanel = new System.Windows.Forms.TableLayoutPanel();
            this.bottomTablePanel = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.extraInfoPanel = new System.Windows.Forms.Panel();
            this.extraInfoText = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.mainTablePanel.SuspendLayout();
            this.topTablePanel.SuspendLayout();
            this.bottomTablePanel.SuspendLayout();
            this.extraInfoPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonConnect
            // 
            resources.ApplyResources(this.buttonConnect, "buttonConnect");
            this.buttonConnect.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonConnect.Name = "buttonConnect";
            this.buttonConnect.UseVisualStyleBackColor = true;
            // 
            // deviceList
            // 
            this.deviceList.CheckOnClick = true;
            resources.ApplyResources(this.deviceList, "deviceList");
            this.deviceList.FormattingEnabled = true;
            this.deviceList.Name = "deviceList";
            this.deviceList.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.deviceList_ItemCheck);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // sellectAll
            // 
            resources.ApplyResources(this.selectAll, "sellectAll");
            this.selectAll.Name = "sellectAll";
            this.selectAll.UseVisualStyleBackColor = true;
            this.selectAll.CheckedChanged += new System.EventHandler(this.selectAll_CheckedChanged);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.extraInfoButton);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.buttonCancel);
            this.panel1.Controls.Add(this.buttonConnect);
            this.panel1.Name = "panel1";
            // 
            // extraInfoButton
            // 
            resources.ApplyResources(this.extraInfoButton, "extraInfoButton");
            this.extraInfoButton.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.extraInfoButton.Image = global::Obrotro.DesktopViewer.Properties.Resources._000_InfoDownArrow;
            this.extraInfoButton.Name = "extraInfoButton";
            this.extraInfoButton.UseVisualStyleBackColor = true;
            this.extraInfoButton.Click += new System.EventHandler(this.extraInfoButton_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // mainTablePanel
            // 
            resources.ApplyResources(this.mainTablePanel, "mainTablePanel");
            this.mainTablePanel.BackColor = System.Drawing.Color.Transparent;
            this.mainTablePanel.Controls.Add(this.deviceList, 0, 1);
            this.mainTablePanel.Controls.Add(this.topTablePanel, 0, 0);
            this.mainTablePanel.Controls.Add(this.bottomTablePanel, 0, 2);
            this.mainTablePanel.Name = "mainTablePanel";
            this.mainTablePanel.Paint += new System.Windows.Forms.PaintEventHandler(this.mainTablePanel_Paint);
            // 
            // topTablePanel
            // 
            resources.ApplyResources(this.topTablePanel, "topTablePanel");
            this.topTablePanel.Controls.Add(this.selectAll, 0, 1);
            this.topTablePanel.Controls.Add(this.label1, 0, 0);
            this.topTablePanel.Name = "topTablePanel";
            // 
            // bottomTablePanel
            // 
            resources.ApplyResources(this.bottomTablePanel, "bottomTablePanel");
            this.bottomTablePanel.BackColor = System.Drawing.SystemColors.ControlLight;
            this.bottomTablePanel.Controls.Add(this.panel1, 0, 1);
            this.bottomTablePanel.Controls.Add(this.panel2, 0, 0);
            this.bottomTablePanel.Controls.Add(this.panel3, 0, 2);
            this.bottomTablePanel.Controls.Add(this.extraInfoPanel, 0, 3);
            this.bottomTablePanel.Name = "bottomTablePanel";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // extraInfoPanel
            // 
            this.extraInfoPanel.BackColor = System.Drawing.Color.Transparent;
            this.extraInfoPanel.Controls.Add(this.extraInfoText);
            resources.ApplyResources(this.extraInfoPanel, "extraInfoPanel");
            this.extraInfoPanel.MinimumSize = new System.Drawing.Size(438, 44);
            this.extraInfoPanel.Name = "extraInfoPanel";
            // 
            // extraInfoText
            // 
            resources.ApplyResources(this.extraInfoText, "extraInfoText");
            this.extraInfoText.BackColor = System.Drawing.Color.Transparent;
            this.extraInfoText.Name = "extraInfoText";
            this.extraInfoText.MaximumSize = new System.Drawing.Size(376, 0);
            // 
            // UsbInsertDialog
            // 
            this.AcceptButton = this.buttonConnect;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.mainTablePanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UsbInsertDialog";
            this.ShowInTaskbar = false;
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.mainTablePanel.ResumeLayout(false);
            this.mainTablePanel.PerformLayout();
            this.topTablePanel.ResumeLayout(false);
            this.topTablePanel.PerformLayout();
            this.bottomTablePanel.ResumeLayout(false);
            this.extraInfoPanel.ResumeLayout(false);
            this.extraInfoPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonConnect;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox selectAll;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TableLayoutPanel mainTablePanel;
        private System.Windows.Forms.TableLayoutPanel topTablePanel;
        private System.Windows.Forms.TableLayoutPanel bottomTablePanel;
        private System.Windows.Forms.CheckedListBox deviceList;
        private System.Windows.Forms.Button extraInfoButton;
        private System.Windows.Forms.Panel panel2;
        private Panel panel3;
        private Panel extraInfoPanel;
        private Label extraInfoText;

    }

    /// <summary>
    /// List entry whose ToString, used by CheckedListBox as display text, returns the DisplayName
    /// of the UsbDeviceData in Tag, or the base result when Tag holds something else.
    /// </summary>
    class DeviceItem : ListViewItem
    {
        public DeviceItem(string name) : base(name) { }
        public override string ToString()
        {
            UsbDeviceData data = this.Tag as UsbDeviceData;
            if (data != null)
            {
                return data.DisplayName;
            }
            return base.ToString();
        }
    }
}
