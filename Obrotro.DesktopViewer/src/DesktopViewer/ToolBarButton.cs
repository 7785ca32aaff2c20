/*
 * A composite control that pairs a BitmapButton with a text label and keeps the label's colour in
 * step with the button's display state. Whenever the button raises DisplayStateChanged, or either
 * text colour property is set, SetLabelColour picks the normal or hover colour. Mouse enter/leave
 * and clicks from both children are re-raised as this control's own events, so callers only need
 * to subscribe to the outer control. The image properties pass straight through to the inner
 * button, and CreateProxyButton builds a separate BitmapButton that looks the same and whose click
 * fires this control's Click.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Obrotro.DesktopViewer.Properties;

namespace Obrotro.DesktopViewer
{
	/// <summary>
	/// A user control for displaying buttons and text
	/// to the side of the button (or below) when on
	/// a vertical ToolBar.
	/// </summary>
	public class ToolBarButton : UserControl
	{
		public ToolBarButton()
		{
			InitializeComponent();

			// Must run after InitializeComponent, because the designer sets the label to Maroon;
			// this replaces that with the colour for the button's current state.
			this.SetLabelColour();
			// Only a label height of exactly 13 is raised to 17; any other height is left as the
			// resources set it.
			if(this.label1.Height == 13) label1.Height = 17;
		}

		private Color hoverTextColor = Color.White;
		[DefaultValue(typeof(Color), "White")]
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color HoverTextColor
		{
			get
			{
				return hoverTextColor;
			}
			set
			{
				// Reapplying at once makes the change show in the current state instead of waiting
				// for the next state change.
				hoverTextColor = value;
				SetLabelColour();
			}
		}

		private Color normalTextColor = Color.Silver;
		[Browsable(true), DefaultValue(typeof(Color), "Silver"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color NormalTextColor
		{
			get
			{
				return normalTextColor;
			}
			set
			{
				// Reapplied at once for the same reason as HoverTextColor.
				normalTextColor = value;
				SetLabelColour();
			}
		}

        /// <summary>
        /// This is the inner button's current size, which can differ from its image size.
        /// </summary>
        public Size ThumbnailSize
        {
			get
			{
				return this.bitmapButton1.Size;
			}
        }

		/// <summary>
		/// hook into underlying bitmap
		/// </summary>
		public Image ImageNormal
		{
			get
			{
				return bitmapButton1.ImageNormal;
			}
			set
			{
				bitmapButton1.ImageNormal = value;
			}
		}
		/// <summary>
		/// hook into underlying bitmap
		/// </summary>
		public Image ImageHover
		{
			get
			{
				return bitmapButton1.ImageHover;
			}
			set
			{
				bitmapButton1.ImageHover = value;
			}
		}
		/// <summary>
		/// hook into underlying bitmap
		/// </summary>
		public Image ImageDisabled
		{
			get
			{
				return bitmapButton1.ImageDisabled;
			}
			set
			{
				bitmapButton1.ImageDisabled = value;
			}
		}
		/// <summary>
		/// hook into underlying bitmap
		/// </summary>
		public Image ImagePressed
		{
			get
			{
				return bitmapButton1.ImagePressed;
			}
			set
			{
				bitmapButton1.ImagePressed = value;
			}
		}

		/// <summary>
		/// aim: other half of Text property 
		/// </summary>
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override String Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
				// Both are set so that the getter, the label and CreateProxyButton all see the
				// same text.
				label1.Text = value;
			}
		}

		/// <summary>
		/// called when the display state of the button 
		/// has changed, need to update the text acordingly
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void bitmapButton1_DisplayStateChanged(object sender, EventArgs e)
		{
			SetLabelColour();
		}

		private void SetLabelColour()
		{
			// Pressed uses the hover colour. Disabled keeps whatever colour was last set, and any
			// value not listed here throws.
			switch (this.bitmapButton1.ButtonDisplayState)
			{
				case BitmapButtonDisplayState.Normal:
					label1.ForeColor = NormalTextColor;
					break;
				case BitmapButtonDisplayState.Hover:
					label1.ForeColor = HoverTextColor;
					break;
				case BitmapButtonDisplayState.Pressed:
					label1.ForeColor = HoverTextColor;
					break;
				case BitmapButtonDisplayState.Disabled:
					break;
				default:
					throw new InvalidOperationException("Unknown BitmapButtonDisplayState");
			}
		}

		/// <summary>
		/// Shared by the label and the button, so hovering over either child counts as hovering
		/// over the whole control.
		/// </summary>
		private void MouseEnterHandler(object sender, EventArgs e)
		{
			OnMouseEnter(e);
		}

		private void MouseLeaveHandler(object sender, EventArgs e)
		{
			OnMouseLeave(e);
		}

		/// <summary>
		/// creates a button which copies our appearance!
		/// </summary>
		/// <returns>new BitmapButton</returns>
		public BitmapButton CreateProxyButton()
		{
			// Images, Enabled and Text are copied once, when the proxy is created; later changes
			// to this control do not reach the proxy.
			var b = new BitmapButton
			                  	{
			                  		ImageNormal = ImageNormal,
			                  		ImageHover = ImageHover,
			                  		ImagePressed = ImagePressed,
			                  		ImageDisabled = ImageDisabled,
			                  		Enabled = Enabled,
			                  		Dock = DockStyle.Top,
									Text = this.Text
			                  	}
				;
			// Sized to its own image instead of the designer size used for bitmapButton1.
			b.Size = b.ImageSize;
			// Forwards the proxy's click, so handlers attached to this control run as if it had
			// been clicked.
			b.Click += delegate { this.OnClick(EventArgs.Empty); };
			return b;
		}

		private void bitmapButton1_Click(object sender, EventArgs e)
		{
			OnClick(EventArgs.Empty);
		}

		/// <summary>
		/// set the tool tip
		/// </summary>
		/// <param name="tt">tool tip object</param>
		/// <param name="toolTipText">tip text</param>
		public void SetToolTip(ToolTip tt, string toolTipText)
		{
			// The tip is placed on both children because they cover the control's surface.
			tt.SetToolTip(bitmapButton1, toolTipText);
			tt.SetToolTip(label1, toolTipText);
			// let the control take care of any tool tips set on one of its children
			tt.SetToolTip(this, null);
		}

#region Designer generated code
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ToolBarButton));
			this.label1 = new System.Windows.Forms.Label();
			this.bitmapButton1 = new BitmapButton();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.ForeColor = System.Drawing.Color.Maroon;
			this.label1.Name = "label1";
			this.label1.MouseLeave += new System.EventHandler(this.MouseLeaveHandler);
			this.label1.MouseEnter += new System.EventHandler(this.MouseEnterHandler);
			// 
			// bitmapButton1
			// 
			this.bitmapButton1.ImageDisabled = null;
			this.bitmapButton1.ImageHover = Resources.BigButtonHover;
			this.bitmapButton1.ImageNormal = Resources.BigButtonNormal;
			this.bitmapButton1.ImagePressed = Resources.BigButtonHover;
			resources.ApplyResources(this.bitmapButton1, "bitmapButton1");
			this.bitmapButton1.Name = "bitmapButton1";
			this.bitmapButton1.UseVisualStyleBackColor = true;
			this.bitmapButton1.MouseLeave += new System.EventHandler(this.MouseLeaveHandler);
			this.bitmapButton1.Click += new System.EventHandler(this.bitmapButton1_Click);
			this.bitmapButton1.DisplayStateChanged += new System.EventHandler(this.bitmapButton1_DisplayStateChanged);
			this.bitmapButton1.MouseEnter += new System.EventHandler(this.MouseEnterHandler);
			// 
			// ToolBarButton
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.bitmapButton1);
			this.Name = "ToolBarButton";
			this.ResumeLayout(false);

		}
		private System.ComponentModel.IContainer components;
		private BitmapButton bitmapButton1;
		private System.Windows.Forms.Label label1;
#endregion
	}
}
