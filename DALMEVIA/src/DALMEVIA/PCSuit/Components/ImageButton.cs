/*
 * Shows a flat, borderless button whose background image follows its state. Each mouse override
 * sets or clears the hover and pressed flags and then calls UpdateImage. Enabling, disabling or
 * assigning any of the four images also calls UpdateImage. UpdateImage picks the image in a fixed
 * order (disabled, then pressed, then hover) and assigns it as BackgroundImage, so SizeMode acts
 * by choosing BackgroundImageLayout.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DALMEVIA.PCSuit.Components
{
    /// <summary>
    /// A flat button drawn with one image per state: normal, mouse over, pressed and disabled.
    /// A state without its own image shows the normal one. Designer code brackets its setup with
    /// BeginInit/EndInit, as for a PictureBox (GifMakerForm); there is nothing to defer.
    /// </summary>
    public class ImageButton : Button, System.ComponentModel.ISupportInitialize
    {
        private Image mNormalImage;
        private Image mHoverImage;
        private Image mDownImage;
        private Image mDisableImage;
        /// <summary>
        /// Set on mouse enter and cleared on mouse leave; it only matters while the button is
        /// enabled and not pressed.
        /// </summary>
        private bool mHover;
        private bool mDown;
        private PictureBoxSizeMode mSizeMode;

        public ImageButton()
        {
            // Transparent hover and press colours stop the flat style from painting its own
            // highlight over the state image.
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            FlatAppearance.MouseOverBackColor = Color.Transparent;
            FlatAppearance.MouseDownBackColor = Color.Transparent;
            BackColor = Color.Transparent;
            BackgroundImageLayout = ImageLayout.Stretch;
        }

        public Image NormalImage
        {
            get { return mNormalImage; }
            set { mNormalImage = value; UpdateImage(); }
        }

        public Image HoverImage
        {
            get { return mHoverImage; }
            set { mHoverImage = value; UpdateImage(); }
        }

        public Image DownImage
        {
            get { return mDownImage; }
            set { mDownImage = value; UpdateImage(); }
        }

        public Image DisableImage
        {
            get { return mDisableImage; }
            set { mDisableImage = value; UpdateImage(); }
        }

        /// <summary>How the state image is laid out, as on a PictureBox.</summary>
        public PictureBoxSizeMode SizeMode
        {
            get { return mSizeMode; }
            set
            {
                mSizeMode = value;
                // Only StretchImage, Zoom and CenterImage have a layout of their own; Normal and
                // AutoSize both map to ImageLayout.None.
                BackgroundImageLayout = value == PictureBoxSizeMode.StretchImage ? ImageLayout.Stretch
                    : value == PictureBoxSizeMode.Zoom ? ImageLayout.Zoom
                    : value == PictureBoxSizeMode.CenterImage ? ImageLayout.Center : ImageLayout.None;
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            mHover = true;
            UpdateImage();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            mHover = false;
            // Leaving also clears the pressed flag, so a press dragged off the button shows the
            // normal image and stays unpressed on return until the next press.
            mDown = false;
            UpdateImage();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            mDown = true;
            UpdateImage();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            mDown = false;
            UpdateImage();
            base.OnMouseUp(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // The image is swapped before the base call, so EnabledChanged handlers already see
            // the new image.
            UpdateImage();
            base.OnEnabledChanged(e);
        }

        private void UpdateImage()
        {
            // Example: disabled with DisableImage null gives null here, so the normal image shows,
            // not the down or hover image.
            Image image = null;
            if (!Enabled)
            {
                image = mDisableImage;
            }
            else if (mDown)
            {
                image = mDownImage;
            }
            else if (mHover)
            {
                image = mHoverImage;
            }
            BackgroundImage = image ?? mNormalImage;
        }

        void System.ComponentModel.ISupportInitialize.BeginInit()
        {
        }

        void System.ComponentModel.ISupportInitialize.EndInit()
        {
        }
    }
}
