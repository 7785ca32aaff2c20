/*
 * A borderless popup with no taskbar entry that stands in for toolbar buttons that don't fit. For
 * each ToolBarButton it creates a proxy button, and the window is sized exactly to hold them.
 * Clicking a proxy first raises the original button's Click, through the handler CreateProxyButton
 * attached, and then closes the window. The window also closes when it loses activation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Obrotro.DesktopViewer
{
    public class ToolBarOverflowWindow : Form
    {
        private System.ComponentModel.IContainer components;
        private ToolTip toolTip1;

        public ToolBarOverflowWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Worked example: images of 48x40 and 64x40 give a client size of 64x80, and the minimum
        /// and maximum size are pinned to that same value.
        /// </summary>
        public ToolBarOverflowWindow(IEnumerable<ToolBarButton> buttons) : this()
        {
            int maxWidth = 0;
            int heightTotal = 0;
            SuspendLayout();
            foreach (ToolBarButton button in buttons)
            {
                BitmapButton proxy = button.CreateProxyButton();
                // Attached after the forwarding handler from CreateProxyButton, so the original
                // Click runs before the window closes.
                proxy.Click += delegate { Close(); };
                proxy.MouseEnter += proxy_MouseEnter;
                proxy.MouseLeave += proxy_MouseLeave;

                // Sized from the normal image, so every button passed in must have an ImageNormal.
                proxy.Height = button.ImageNormal.Height;
                proxy.Width = button.ImageNormal.Width;
                maxWidth = Math.Max(proxy.Width, maxWidth);
                heightTotal += proxy.Height;
                toolTip1.SetToolTip(proxy, button.Text);

                Controls.Add(proxy);
            }
            {
				var s = new Size(maxWidth, heightTotal);

                ClientSize = s;
                MinimumSize = s;
                MaximumSize = s;
                ResumeLayout();
            }
        }

        /// <summary>
        /// Re-raised so that a listener on the window sees hover over any proxy.
        /// </summary>
        void proxy_MouseLeave(object sender, EventArgs e)
        {
            OnMouseLeave(e);
        }

        void proxy_MouseEnter(object sender, EventArgs e)
        {
            OnMouseEnter(e);
        }

        /// <summary>
        /// Clicking anywhere outside the popup deactivates it, which dismisses it.
        /// </summary>
        private void ToolBarOverflowWindow_Deactivate(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // ToolBarOverflowWindow
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(32, 32, 32);
            this.ClientSize = new System.Drawing.Size(284, 264);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ToolBarOverflowWindow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "ToolBarOverflowWindow";
            this.Deactivate += new System.EventHandler(this.ToolBarOverflowWindow_Deactivate);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
