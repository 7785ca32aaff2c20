/*
 * Draws a loading indicator: twelve dots on a ring of radius 30 around a point 20 pixels above the
 * control's centre, with a caption from the resources below it. A 100 ms timer advances the step
 * that OnPaint reads and then repaints. The brightest dot therefore moves one place each tick and
 * goes round once every 1.2 seconds. Setting PageType repaints at once to change the caption, and
 * disposing the control also disposes the timer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Obrotro.DesktopViewer.Properties;

namespace Obrotro.DesktopViewer
{
    /// <summary>
    /// What the logon spinner tells the user it is waiting for.
    /// </summary>
    public enum SpinnerPageType
    {
        Connecting,
        Reconnecting
    }

    /// <summary>
    /// The logon spinner: a turning ring of dots over the text of its page type, on a transparent
    /// background so that the page behind it shows.
    /// </summary>
    public class SpinnerPane : UserControl
    {
        private const int DOTS = 12;
        private readonly Timer timer = new Timer();
        private SpinnerPageType pageType = SpinnerPageType.Connecting;
        private int step;

        public SpinnerPane()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = Color.Transparent;
            ForeColor = Color.White;
            Size = new Size(300, 200);
            timer.Interval = 100;
            // The step wraps at DOTS, so it stays in 0..11 and always names a dot.
            timer.Tick += delegate { step = (step + 1) % DOTS; Invalidate(); };
            timer.Start();
        }

        public SpinnerPageType PageType
        {
            get { return pageType; }
            set { pageType = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            // The centre is raised so that the caption, drawn 40 pixels below it, fits. With the
            // default 300x200 size the centre is (150, 80) and the caption band spans y 120 to
            // 144.
            PointF centre = new PointF(Width / 2f, Height / 2f - 20);
            for (int i = 0; i < DOTS; i++)
            {
                double angle = 2 * Math.PI * i / DOTS;
                // The dot at the step is fully opaque, and each dot behind it loses 200/12 more,
                // with integer division. With step 3, dot 3 gets 255, dot 2 gets 255-16=239, and
                // dot 4 (eleven behind) gets 255-183=72.
                int alpha = 255 - 200 * ((step - i + DOTS) % DOTS) / DOTS;
                using (Brush brush = new SolidBrush(Color.FromArgb(alpha, ForeColor)))
                {
                    // Angle 0 points straight up and angles grow clockwise because y grows
                    // downward. The 8x8 ellipse is offset by 4 to centre it on the ring point.
                    g.FillEllipse(brush, centre.X + 30 * (float)Math.Sin(angle) - 4, centre.Y - 30 * (float)Math.Cos(angle) - 4, 8, 8);
                }
            }
            // Any page type other than Reconnecting shows the connecting text.
            string text = pageType == SpinnerPageType.Reconnecting ? Resources.Spinner_Reconnecting : Resources.Spinner_Connecting;
            TextRenderer.DrawText(g, text, Font, new Rectangle(0, (int)centre.Y + 40, Width, 24), ForeColor, TextFormatFlags.HorizontalCenter);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
