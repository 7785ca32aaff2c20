using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace Obrotro.WinFormsControls
{
    /// <summary>
    /// The fonts, colours and background shared by the product's windows, and labels that draw
    /// their text with a chosen TextRenderingHint. In high contrast mode the colours come from the
    /// system.
    /// </summary>
    public static class FontProvider
    {
        private const string FaceName = "Segoe UI";

        public static Font GetTextFont(float size)
        {
            return new Font(FaceName, size, FontStyle.Regular);
        }

        public static Font GetTitleFont(float size)
        {
            return new Font(FaceName, size, FontStyle.Regular);
        }

        public static Color TextCol
        {
            get { return Accessibility.IsHighContrastModeOn ? SystemColors.WindowText : Color.FromArgb(51, 51, 51); }
        }

        public static Color PanelBackCol
        {
            get { return Accessibility.IsHighContrastModeOn ? SystemColors.Control : Color.FromArgb(240, 244, 248); }
        }

        public static Color RadialInnerCol
        {
            get { return Accessibility.IsHighContrastModeOn ? SystemColors.Window : Color.FromArgb(255, 255, 255); }
        }

        public static Color RadialOuterCol
        {
            get { return Accessibility.IsHighContrastModeOn ? SystemColors.WindowFrame : Color.FromArgb(207, 219, 231); }
        }

        /// <summary>
        /// Fills area with a radial gradient from RadialInnerCol, at the point offsetX, offsetY
        /// from its top left corner, out to RadialOuterCol; plain Window colour in high contrast.
        /// </summary>
        public static void PaintBackground(Rectangle area, PaintEventArgs e, int offsetX, int offsetY)
        {
            if (Accessibility.IsHighContrastModeOn)
            {
                using (Brush plain = new SolidBrush(SystemColors.Window))
                {
                    e.Graphics.FillRectangle(plain, area);
                }
                return;
            }
            PointF centre = new PointF(area.Left + offsetX, area.Top + offsetY);
            float radius = System.Math.Max(area.Width, area.Height) * 1.2f;
            using (GraphicsPath ellipse = new GraphicsPath())
            {
                ellipse.AddEllipse(centre.X - radius, centre.Y - radius, 2 * radius, 2 * radius);
                using (PathGradientBrush radial = new PathGradientBrush(ellipse))
                {
                    radial.CenterPoint = centre;
                    radial.CenterColor = RadialInnerCol;
                    radial.SurroundColors = new Color[] { RadialOuterCol };
                    e.Graphics.FillRectangle(radial, area);
                }
            }
        }

        /// <summary>
        /// A label that draws its text with TextRenderingHint (anti-aliased by default).
        /// </summary>
        public class AntiAliasLabel : Label
        {
            private TextRenderingHint hint = TextRenderingHint.AntiAlias;

            public TextRenderingHint TextRenderingHint
            {
                get { return hint; }
                set { hint = value; Invalidate(); }
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.TextRenderingHint = hint;
                base.OnPaint(e);
            }

            /// <summary>
            /// An auto-sized label with a maximum width wraps its text to that width and grows
            /// down to fit it.
            /// </summary>
            public override Size GetPreferredSize(Size proposedSize)
            {
                Size size = base.GetPreferredSize(proposedSize);
                if (AutoSize && MaximumSize.Width > 0 && size.Width >= MaximumSize.Width)
                {
                    Size wrapped = TextRenderer.MeasureText(Text, Font, new Size(MaximumSize.Width, int.MaxValue), TextFormatFlags.WordBreak);
                    size.Height = System.Math.Max(size.Height, wrapped.Height + Padding.Vertical);
                }
                return size;
            }
        }

        /// <summary>
        /// The same label for texts that assistive technology reads out as static text.
        /// </summary>
        public class AntiAliasLabelAssist : AntiAliasLabel
        {
            public AntiAliasLabelAssist()
            {
                AccessibleRole = AccessibleRole.StaticText;
            }
        }
    }
}
