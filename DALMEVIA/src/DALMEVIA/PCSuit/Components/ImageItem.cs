/*
 * Shows one photo thumbnail with a small delete mark at its top-right, and raises OnDelete when
 * that mark is clicked. The image property stores a picture in a field and also shows it in the
 * photo box.
 */
namespace DALMEVIA.PCSuit.Components
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using DALMEVIA.PCSuit.Properties;

    public class ImageItem : UserControl
    {
        private System.ComponentModel.IContainer components;
        public event EventHandler OnDelete;
        private System.Windows.Forms.PictureBox pbDelete;
        private System.Windows.Forms.PictureBox pbPhoto;
        private System.Drawing.Image m_image;

        public ImageItem()
        {
            this.InitializeComponent();
            // Clips the 23x23 delete box to a square with a rounded bottom-left corner. The path
            // runs along the top, down the right, left along the bottom to x 11, then a 90-degree
            // arc in an 11x11 box at (0, 10), and back up the left edge. Drawing and clicks
            // outside this region are ignored.
            GraphicsPath path = new GraphicsPath();
            path.AddLine(0, 0, this.pbDelete.Width, 0);
            path.AddLine(this.pbDelete.Width, 0, this.pbDelete.Width, this.pbDelete.Height);
            path.AddLine(this.pbDelete.Width, this.pbDelete.Height, this.pbDelete.Width / 2, this.pbDelete.Height);
            path.AddArc(0, this.pbDelete.Width / 2 - 1, (int) (this.pbDelete.Width / 2), (int) (this.pbDelete.Height / 2), 90f, 90f);
            path.AddLine(0, this.pbDelete.Height / 2, 0, 0);
            this.pbDelete.Region = new Region(path);
            // Raised only when handlers are attached, and the sender is this item rather than the
            // picture box.
            this.pbDelete.Click += delegate (object sender, EventArgs arg) {
                if (OnDelete != null)
                {
                    OnDelete(this, arg);
                }
            };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The delete box at x 65 spans to 88, overlapping the top-right corner of the 80x130 photo
        /// that starts at y 10. It is added first, so it sits on top in z-order.
        /// </summary>
        private void InitializeComponent()
        {
            this.pbDelete = new System.Windows.Forms.PictureBox();
            this.pbPhoto = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize) this.pbDelete).BeginInit();
            ((System.ComponentModel.ISupportInitialize) this.pbPhoto).BeginInit();
            this.SuspendLayout();
            this.pbDelete.BackColor = System.Drawing.Color.Transparent;
            this.pbDelete.Image = Resources.delete_frame;
            this.pbDelete.Location = new System.Drawing.Point(0x41, 0);
            this.pbDelete.Name = "pbDelete";
            this.pbDelete.Size = new System.Drawing.Size(0x17, 0x17);
            this.pbDelete.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbDelete.TabIndex = 1;
            this.pbDelete.TabStop = false;
            this.pbPhoto.Location = new System.Drawing.Point(0, 10);
            this.pbPhoto.Margin = new System.Windows.Forms.Padding(0);
            this.pbPhoto.Name = "pbPhoto";
            this.pbPhoto.Size = new System.Drawing.Size(80, 130);
            this.pbPhoto.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pbPhoto.TabIndex = 0;
            this.pbPhoto.TabStop = false;
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            base.Controls.Add(this.pbDelete);
            base.Controls.Add(this.pbPhoto);
            base.Margin = new System.Windows.Forms.Padding(12, 3, 3, 10);
            base.Name = "ImageItem";
            base.Size = new System.Drawing.Size(90, 140);
            ((System.ComponentModel.ISupportInitialize) this.pbDelete).EndInit();
            ((System.ComponentModel.ISupportInitialize) this.pbPhoto).EndInit();
            this.ResumeLayout(false);
        }

        public System.Drawing.Image image
        {
            get
            {
                return this.m_image;
            }
            set
            {
                this.m_image = value;
                this.pbPhoto.Image = value;
            }
        }
    }
}
