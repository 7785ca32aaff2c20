/*
 * Draws a borderless button with a transparent back colour entirely from images. It keeps a
 * display state that picks the image. While the button is enabled, mouse enter, leave, down and up
 * move the state between Normal, Hover and Pressed. Enabling or disabling the button sets Normal
 * or Disabled. Each real change of state repaints the button and raises DisplayStateChanged.
 * OnPaint draws the image for the state and falls back to the normal image when that one is
 * missing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Obrotro.DesktopViewer
{
    /// <summary>
    /// What a BitmapButton shows: the image for the pointer's state, or the disabled one.
    /// </summary>
    public enum BitmapButtonDisplayState
    {
        Normal,
        Hover,
        Pressed,
        Disabled
    }

    /// <summary>
    /// A button drawn only as an image: one each for normal, hover, pressed and disabled. Without
    /// a hover, pressed or disabled image it shows the normal one (greyed when disabled).
    /// </summary>
    public class BitmapButton : Button
    {
        private Image imageNormal;
        private Image imageHover;
        private Image imagePressed;
        private Image imageDisabled;
        /// <summary>
        /// Changes go through ButtonDisplayState so that each one repaints and notifies.
        /// </summary>
        private BitmapButtonDisplayState displayState = BitmapButtonDisplayState.Normal;

        public BitmapButton()
        {
            // SupportsTransparentBackColor must be set before BackColor is set to Transparent, or
            // WinForms rejects that colour. Double buffering keeps the image swaps from
            // flickering.
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = Color.Transparent;
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
        }

        public event EventHandler DisplayStateChanged;

        public Image ImageNormal
        {
            get { return imageNormal; }
            // Invalidate makes a new image show at once.
            set { imageNormal = value; Invalidate(); }
        }

        public Image ImageHover
        {
            get { return imageHover; }
            set { imageHover = value; Invalidate(); }
        }

        public Image ImagePressed
        {
            get { return imagePressed; }
            set { imagePressed = value; Invalidate(); }
        }

        public Image ImageDisabled
        {
            get { return imageDisabled; }
            set { imageDisabled = value; Invalidate(); }
        }

        /// <summary>
        /// The size of the normal image.
        /// </summary>
        public Size ImageSize
        {
            // Gives Size.Empty (0 by 0) when no normal image is set.
            get { return imageNormal == null ? Size.Empty : imageNormal.Size; }
        }

        public BitmapButtonDisplayState ButtonDisplayState
        {
            get { return displayState; }
            private set
            {
                // Setting the state it already has does nothing. So no repaint or event happens
                // when, for example, the pointer enters while the state is already Hover.
                if (displayState != value)
                {
                    displayState = value;
                    Invalidate();
                    if (DisplayStateChanged != null) DisplayStateChanged(this, EventArgs.Empty);
                }
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            // The Enabled check keeps mouse moves over a disabled button from replacing the
            // Disabled state.
            if (Enabled) ButtonDisplayState = BitmapButtonDisplayState.Hover;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (Enabled) ButtonDisplayState = BitmapButtonDisplayState.Normal;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Only the left button shows the pressed image.
            if (Enabled && e.Button == MouseButtons.Left) ButtonDisplayState = BitmapButtonDisplayState.Pressed;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // A release outside the button gives Normal and one inside gives Hover. For example,
            // pressing at (5,5), dragging off and releasing at (-3,10) gives Normal.
            if (Enabled) ButtonDisplayState = ClientRectangle.Contains(e.Location) ? BitmapButtonDisplayState.Hover : BitmapButtonDisplayState.Normal;
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // Re-enabling always goes to Normal, even with the pointer over the button. Hover
            // returns on the next mouse enter.
            ButtonDisplayState = Enabled ? BitmapButtonDisplayState.Normal : BitmapButtonDisplayState.Disabled;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Image image;
            switch (displayState)
            {
                case BitmapButtonDisplayState.Hover: image = imageHover; break;
                case BitmapButtonDisplayState.Pressed: image = imagePressed; break;
                case BitmapButtonDisplayState.Disabled: image = imageDisabled; break;
                default: image = imageNormal; break;
            }
            if (image != null)
            {
                // The image is drawn at the top left at its own size, not scaled to the button.
                e.Graphics.DrawImage(image, 0, 0, image.Width, image.Height);
            }
            else if (imageNormal != null)
            {
                if (displayState == BitmapButtonDisplayState.Disabled)
                {
                    // With no disabled image, a greyed copy of the normal image is drawn.
                    ControlPaint.DrawImageDisabled(e.Graphics, imageNormal, 0, 0, Color.Transparent);
                }
                else
                {
                    // A missing hover or pressed image shows the normal one. With no normal image
                    // either, nothing is drawn.
                    e.Graphics.DrawImage(imageNormal, 0, 0, imageNormal.Width, imageNormal.Height);
                }
            }
        }
    }
}
