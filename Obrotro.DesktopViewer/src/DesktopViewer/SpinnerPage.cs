using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Obrotro.DesktopViewer.Properties;
using System.Windows.Forms;
using System.ComponentModel;

namespace Obrotro.DesktopViewer
{
	/// <summary>
	/// this class provides the prtty background for the logon spinner page
	/// </summary>
	public class SpinnerPage : UserControl
	{
		/// <summary>
		/// The same pane is moved between logOnPanel and the overlay window, so it has only one
		/// parent at a time.
		/// </summary>
		private SpinnerPane spinnerPane = new SpinnerPane();

		private readonly Image watermark = Resources._000_ObrotroWatermark;
		private Point waterMarkTopLeft;

		private readonly Image carbonFiber = Resources._000_CarbonFiberBkg;
		private Point carbonFiberTopLeft;

		private readonly Image logonBox = Resources._000_LoginBox;
		private Rectangle glowRectangle;
		private Point logonboxTopLeft;
		/// <summary>
		/// Width in pixels of the glow band on each side of the logon box. A 300x200 box gives a
		/// 320x220 glow rectangle starting 10 pixels left of and above the box.
		/// </summary>
		private const int GLOW = 10;

		private readonly Color transparent = Color.FromArgb(0, 0, 0, 0);
		private readonly Color solid = Color.FromArgb(255 , 17 , 90 , 198 );

		private Rectangle renderRect = new Rectangle(0, 0, 0, 0);

		private Form spinnerOverlay;
		private bool useOverlaySpinner;

		private bool renderBackground = true;

		/// <summary>
		/// c'tor
		/// </summary>
		public SpinnerPage()
		{
			InitializeComponent();
			// useOverlaySpinner is still false here, so layout moves logOnPanel and never touches
			// the overlay, which does not exist yet.
			DoLayout();
			SizeChanged += SpinnerPage_SizeChanged;
			DoubleBuffered = true;
			OverlaySpinner(false);
		}

		/// <summary>
		/// on size change
		/// </summary>
		/// <param name="sender">obj</param>
		/// <param name="e">args</param>
		void SpinnerPage_SizeChanged(object sender, EventArgs e)
		{
			// The background images are positioned from the size, so the whole control is
			// repainted, not just the newly exposed area.
			Invalidate();
			DoLayout();
		}

		/// <summary>
		/// Page to display.
		/// </summary>
		public SpinnerPageType PageType
		{
			get
			{
				return spinnerPane.PageType;
			}
			set
			{
				spinnerPane.PageType = value;
			}
		}



		/// <summary>
		/// used to layout the page
		/// </summary>
		public void DoLayout()
		{
			// layout the watermark background
			waterMarkTopLeft = new Point(
				(RenderRect.Width - watermark.Width) / 2 + RenderRect.X,
				RenderRect.Height - watermark.Height + RenderRect.Y
			);

			// layout the carbon fiber background
			carbonFiberTopLeft = new Point(
				(RenderRect.Width - carbonFiber.Width) / 2 + RenderRect.X,
				(RenderRect.Height - carbonFiber.Height) / 4 + RenderRect.Y
			);

			// compute the origin of the login box which is placed in the 
			// center of the background bitmap
			logonboxTopLeft = new Point(
				(RenderRect.Width - logonBox.Width) / 2 + RenderRect.X,
				(carbonFiber.Height - logonBox.Height) / 2 + carbonFiberTopLeft.Y
			);

			// determine the origin and size of the rectangle which draws
			// the glow effect around the logon box
			glowRectangle = new Rectangle(
				logonboxTopLeft.X - GLOW,
				logonboxTopLeft.Y - GLOW,
				logonBox.Width + GLOW + GLOW,
				logonBox.Height + GLOW + GLOW
			);


			// position and/or size the spinner pane
			if (useOverlaySpinner)
			{
				// The overlay is a separate top-level form, so the box origin is converted to
				// screen coordinates.
				spinnerOverlay.Location = PointToScreen(logonboxTopLeft);
			}
			else
			{
				logOnPanel.Location = logonboxTopLeft;
			}
			// The panel is sized in both modes, so the box area stays reserved even when the
			// spinner is in the overlay.
			logOnPanel.Size = logonBox.Size;
		}


		/// <summary>
		/// create the form that hosts the spinner 
		/// when using overlay spinner
		/// </summary>
		/// <returns>form</returns>
		OverlayWindow createSpinnerOverlay()
		{
			var f = new OverlayWindow {Size = spinnerPane.Size};
			spinnerPane.Dock = DockStyle.Fill;
			f.Controls.Add(spinnerPane);
			return f;
		}

		/// <summary>
		/// determines the rect to render into
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Rectangle RenderRect
		{
			// The getter is private. Outside code can set the area but not read it back.
			private get
			{
				// An empty rectangle means the whole client area. Width and Height are read on
				// each call, so the area follows resizes until a non-empty rectangle is set.
				return renderRect.IsEmpty ? new Rectangle(0, 0, Width, Height) : renderRect;
			}
			set
			{
				// Setting the same rectangle again skips the repaint and relayout.
				if (renderRect == value) return;
				renderRect = value;
				Invalidate();
				DoLayout();
			}
		}

		/// <summary>
		/// determines if background bitmaps are rendered
		/// </summary>
		public bool RenderBackground
		{
			get
			{
				return renderBackground;
			}
			set
			{
				// No Invalidate here, so the change shows at the next repaint.
				renderBackground = value;
			}
		}

		/// <summary>
		/// determines whether the spinner is displayed on its own in a separate window
		/// </summary>
		/// <param name="useOverlay">whether or not to host in overlay window</param>
		public void OverlaySpinner(bool useOverlay)
		{
			useOverlaySpinner = useOverlay;
			if (useOverlaySpinner)
			{
				// The overlay is created once and reused on later calls.
				if (null == spinnerOverlay)
				{
					spinnerOverlay = createSpinnerOverlay();
				}
				// Taking the pane back from the logon panel, where turning the overlay off put it.
				spinnerOverlay.Controls.Add(spinnerPane);


				// The panel is left empty, so only the painted background shows in the box area.
				logOnPanel.Controls.Clear();

				if (!spinnerOverlay.Visible)
				{
					// Showing it owned by the parent form keeps the overlay above that form.
					spinnerOverlay.Show(ParentForm);
				}
				// Layout is needed after showing, to place the overlay over the logon box in
				// screen coordinates.
				DoLayout();
			}
			else
			{
				logOnPanel.Controls.Clear();
				logOnPanel.Controls.Add(spinnerPane);
			}
		}

		/// <summary>
		/// hide the overlay window
		/// </summary>
		public void HideOverlaySpinner()
		{
			// spinnerOverlay is always created before useOverlaySpinner can be true, so it is
			// non-null here.
			if (useOverlaySpinner) spinnerOverlay.Hide();
		}

		/// <summary>
		/// reders the backgroup bitmaps
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			var g = e.Graphics;

			// fill background with black first
			g.FillRectangle(Brushes.Black, new Rectangle(0, 0, Width, Height));
			
			
			// With the background off, the glow is still drawn over plain black.
			if (renderBackground)
			{
				g.DrawImage(watermark, waterMarkTopLeft);
				g.DrawImage(carbonFiber, carbonFiberTopLeft);
			}
			
			// draw the glow rectangle 
			// this is done by rendering 4 rectangles around the 
			// that appear to glow based on a color gradient
			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddRectangle(glowRectangle);
				using (PathGradientBrush brush = new PathGradientBrush(path))
				{
					// configure gradient brush
					brush.CenterColor = solid;
					// A single surround colour applies to every point of the rectangle path, so
					// every edge fades to transparent.
					brush.SurroundColors = new Color[] { transparent };
					// The inner 90% width and 80% height stay the solid centre colour, so the fade
					// happens in the outer band.
					brush.FocusScales = new PointF(0.9f, 0.8f);

					// top & bottom rectangles
					g.FillRectangle(brush, glowRectangle.X, glowRectangle.Y, glowRectangle.Width, GLOW);
					// For a 220-high glow rectangle at y 90, the bottom strip starts at y 300.
					g.FillRectangle(brush, glowRectangle.X, glowRectangle.Y + glowRectangle.Height - GLOW, glowRectangle.Width, GLOW);
					
					// left & right
					g.FillRectangle(brush, glowRectangle.X, glowRectangle.Y + GLOW, GLOW, glowRectangle.Height - GLOW - GLOW);
					// The side strips start and end GLOW inside the top and bottom strips, so the
					// corners are not painted twice and the box interior is never filled.
					g.FillRectangle(brush, glowRectangle.X + glowRectangle.Width - GLOW, glowRectangle.Y + GLOW, GLOW, glowRectangle.Height - GLOW - GLOW);
				}
			}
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
			if (disposing && spinnerOverlay != null)
			{
				spinnerOverlay.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpinnerPage));
            this.logOnPanel = new LogOnPanel();
			this.SuspendLayout();
			// 
			// logOnPanel
			// 
			this.logOnPanel.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.logOnPanel, "logOnPanel");
			this.logOnPanel.Name = "logOnPanel";
			this.Controls.Add(this.logOnPanel);
			// 
			// SpinnerPage
			// 
			this.Name = "SpinnerPage";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
		}
		#endregion

		private System.ComponentModel.IContainer components;
		private LogOnPanel logOnPanel;
	}

	/// <summary>
	///  panel that doesn't erase its own background
	///  but instead lets its parent render the background
	/// </summary>
	public class LogOnPanel : Panel
	{
		public LogOnPanel()
		{
			DoubleBuffered = true;
			// A transparent panel lets the parent's painted background and glow show through.
			BackColor = Color.Transparent;
		}
	}
}
