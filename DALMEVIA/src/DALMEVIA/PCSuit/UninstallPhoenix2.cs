/*
 * A borderless notice dialog that the user can drag by its caption strip or caption label, and
 * that closes when its button is clicked. MouseDown starts the drag, MouseMove repositions the
 * form, and MouseUp ends it, with all three sharing the drag and start_point fields.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DALMEVIA.PCSuit
{
    public partial class UninstallPhoenix2 : Form
    {
        public UninstallPhoenix2()
        {
            InitializeComponent();
            this.BackColor = Color.White;
            // The label sits over the caption panel, so without these handlers, pressing on the
            // text would not start a drag.
            this.lblCaption.MouseDown += new MouseEventHandler(panelCaption_MouseDown);
            this.lblCaption.MouseMove += new MouseEventHandler(panelCaption_MouseMove);
            this.lblCaption.MouseUp += new MouseEventHandler(panelCaption_MouseUp);
        }
        
        private void panelCaption_MouseDown(object sender, MouseEventArgs e)
        {
            this.drag = true;
            // Records where the pointer was grabbed, relative to the control that was pressed.
            this.start_point = new Point(e.X, e.Y);
        }

        private void panelCaption_MouseMove(object sender, MouseEventArgs e)
        {
            if (drag)
            {
                Point cursorPoint = new Point(e.X, e.Y);
                Point screenPoint = this.PointToScreen(cursorPoint);
                // Subtracts the grab offset so the pointer keeps its spot on the window. For
                // example, a grab at (20,10) and a screen point of (520,310) move the form to
                // (500,300).
                Point newLocation = new Point(screenPoint.X - this.start_point.X, screenPoint.Y - this.start_point.Y);
                this.Location = newLocation;
            }
        }

        private void panelCaption_MouseUp(object sender, MouseEventArgs e)
        {
            drag = false;
        }
        
        private void ibPreview_Click(object sender, EventArgs e)
        {
            this.Close();
        }

    }
}
