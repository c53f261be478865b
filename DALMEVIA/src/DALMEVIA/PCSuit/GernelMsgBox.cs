/*
 * Builds a borderless, draggable message dialog whose constructors chain down to the two-argument
 * one, which fills in the caption and message. The other constructors then add a right-aligned row
 * of buttons and can show a check box. Clicking a button or the close mark records a DialogResult
 * in the public Result field and closes the form. Callers read Result, and CheckBoxChecked, which
 * tracks the check box, after it closes. The caption strip and caption label share one drag flag
 * and start point.
 */
namespace DALMEVIA.PCSuit
{
    using DALMEVIA.PCSuit.Components;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;
    using DALMEVIA.PCSuit.Properties;

    public class GernelMsgBox : Form
    {
        public bool CheckBoxChecked;
        private IContainer components;
        private System.Windows.Forms.PictureBox btnClose;
        private System.Windows.Forms.CheckBox chkbNoPrompt;
        private bool drag;
        private System.Windows.Forms.Label lbMsg;
        private System.Windows.Forms.Label lblCaption;
        public Panel panelCaption;
        public Panel panelMain;
        public DialogResult Result;
        private Point start_point;

        public GernelMsgBox(string caption, string msg, MessageBoxButtons boxButtons, bool ShowCheckBox) : this(caption, msg, boxButtons)
        {
            // The designer hides the check box; this shows it only on request, then copies
            // CheckBoxChecked, already true from the base constructor, into it.
            if (ShowCheckBox)
            {
                this.chkbNoPrompt.Visible = true;
            }
            else
            {
                this.chkbNoPrompt.Visible = false;
            }
            this.chkbNoPrompt.Checked = this.CheckBoxChecked;
        }

        public GernelMsgBox(string caption, string msg, MessageBoxButtons boxButtons) : this(caption, msg)
        {
            // With RightToLeft set, the flow panel lays buttons out from its right edge, so the
            // first one added ends up rightmost.
            FlowLayoutPanel panel = new FlowLayoutPanel();
            this.panelMain.Controls.Add(panel);
            panel.BackColor = Color.Transparent;
            panel.Location = new Point(12, 0x5b);
            panel.Name = "flowLayoutPanel1";
            panel.RightToLeft = RightToLeft.Yes;
            panel.Size = new Size(0x16b, 0x1c);
            panel.TabIndex = 1;
            // Only YesNo and OKCancel add buttons; any other value leaves the row empty, so only
            // the close mark can then dismiss the dialog.
            switch (boxButtons)
            {
                case MessageBoxButtons.YesNo:
                    panel.Controls.Add(this.CreateButton("取消", DialogResult.No));
                    panel.Controls.Add(this.CreateButton("确定", DialogResult.Yes));
                    return;

                case MessageBoxButtons.OKCancel:
                    panel.Controls.Add(this.CreateButton("否", DialogResult.Cancel));
                    panel.Controls.Add(this.CreateButton("是", DialogResult.OK));
                    return;
            }
        }

        public GernelMsgBox(string caption, string msg, string button) : this(caption, msg)
        {
            // Same button row as the constructor above, holding one button that reports OK.
            FlowLayoutPanel panel = new FlowLayoutPanel();
            this.panelMain.Controls.Add(panel);
            panel.BackColor = Color.Transparent;
            panel.Location = new Point(12, 0x5b);
            panel.Name = "flowLayoutPanel1";
            panel.RightToLeft = RightToLeft.Yes;
            panel.Size = new Size(0x16b, 0x1c);
            panel.TabIndex = 1;
            panel.Controls.Add(this.CreateButton(button, DialogResult.OK));
        }

        public GernelMsgBox(string caption, string msg)
        {
            this.InitializeComponent();
            // Starts true to match the check box's designer state.
            this.CheckBoxChecked = true;
            base.BackColor = Color.White;
            this.lblCaption.Text = caption;
            // Turns literal backslash-r-backslash-n sequences into real line breaks, so text
            // written as a\r\nb with visible backslashes shows on two lines. The msg argument must
            // not be null.
            msg = msg.Replace("\\r\\n", "\r\n");
            this.lbMsg.Text = msg;
            // Hooks the drag handlers on the label as well, so pressing on the caption text also
            // moves the window.
            this.lblCaption.MouseDown += new MouseEventHandler(this.lblCaption_MouseDown);
            this.lblCaption.MouseMove += new MouseEventHandler(this.lblCaption_MouseMove);
            this.lblCaption.MouseUp += new MouseEventHandler(this.lblCaption_MouseUp);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // The close mark counts as Cancel, and the form is disposed here, whereas a button
            // click only closes it.
            this.Result = DialogResult.Cancel;
            base.Close();
            base.Dispose();
        }

        private void btnClose_MouseDown(object sender, MouseEventArgs e)
        {
            this.btnClose.BackgroundImage = Resources.close_03_Down;
        }

        private void btnClose_MouseHover(object sender, EventArgs e)
        {
            this.btnClose.BackgroundImage = Resources.close_02_Hover;
        }

        private void btnClose_MouseLeave(object sender, EventArgs e)
        {
            this.btnClose.BackgroundImage = Resources.close_01_Normal;
        }

        private void chkbNoPrompt_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the public field in step with the check box for callers that read it after the
            // dialog closes.
            this.CheckBoxChecked = this.chkbNoPrompt.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private ImageButton CreateButton(string caption, DialogResult result)
        {
            ImageButton button1 = new ImageButton();
            button1.DialogResult = DialogResult.None;
            button1.DisableImage = Resources.ButtonShort_Disable;
            button1.DownImage = Resources.ButtonShort_active;
            button1.HoverImage = Resources.ButtonShort_hover;
            // This Location has no effect once the button sits inside the flow panel, which places
            // its children itself.
            button1.Location = new Point(299, 0x5b);
            button1.NormalImage = Resources.ButtonShort_normal;
            button1.Size = new Size(60, 0x19);
            button1.SizeMode = PictureBoxSizeMode.StretchImage;
            button1.TabIndex = 0;
            button1.TabStop = false;
            button1.Text = caption;
            button1.DialogResult = result;
            // Every button shares OnButtonClick, which reads the result back from the clicked
            // button.
            button1.Click += new EventHandler(this.OnButtonClick);
            return button1;
        }

        private void InitializeComponent()
        {
            this.panelCaption = new Panel();
            this.btnClose = new System.Windows.Forms.PictureBox();
            this.lblCaption = new System.Windows.Forms.Label();
            this.panelMain = new Panel();
            this.chkbNoPrompt = new System.Windows.Forms.CheckBox();
            this.lbMsg = new System.Windows.Forms.Label();
            this.panelCaption.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) this.btnClose).BeginInit();
            this.panelMain.SuspendLayout();
            base.SuspendLayout();
            this.panelCaption.BackColor = SystemColors.ButtonShadow;
            this.panelCaption.BackgroundImage = Resources.Dialog_BG_2;
            this.panelCaption.BackgroundImageLayout = ImageLayout.Stretch;
            this.panelCaption.BorderStyle = BorderStyle.FixedSingle;
            this.panelCaption.Controls.Add(this.btnClose);
            this.panelCaption.Controls.Add(this.lblCaption);
            this.panelCaption.Dock = DockStyle.Top;
            this.panelCaption.Location = new Point(0, 0);
            this.panelCaption.Margin = new Padding(1);
            this.panelCaption.Name = "panelCaption";
            this.panelCaption.Size = new Size(0x183, 30);
            this.panelCaption.TabIndex = 0;
            this.panelCaption.MouseMove += new MouseEventHandler(this.lblCaption_MouseMove);
            this.panelCaption.MouseDown += new MouseEventHandler(this.lblCaption_MouseDown);
            this.panelCaption.MouseUp += new MouseEventHandler(this.lblCaption_MouseUp);
            this.btnClose.BackColor = Color.Transparent;
            this.btnClose.BackgroundImage = Resources.close_01_Normal;
            this.btnClose.BackgroundImageLayout = ImageLayout.Center;
            this.btnClose.Location = new Point(0x157, 4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(0x1f, 0x13);
            this.btnClose.TabIndex = 3;
            this.btnClose.TabStop = false;
            this.btnClose.MouseLeave += new EventHandler(this.btnClose_MouseLeave);
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            this.btnClose.MouseDown += new MouseEventHandler(this.btnClose_MouseDown);
            this.btnClose.MouseHover += new EventHandler(this.btnClose_MouseHover);
            this.lblCaption.AutoSize = true;
            this.lblCaption.BackColor = Color.Transparent;
            this.lblCaption.Font = new Font("Microsoft Sans Serif", 9f);
            this.lblCaption.ForeColor = Color.Black;
            this.lblCaption.Location = new Point(9, 4);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new Size(0x2f, 15);
            this.lblCaption.TabIndex = 0;
            this.lblCaption.Text = "caption";
            this.panelMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panelMain.BorderStyle = BorderStyle.FixedSingle;
            this.panelMain.Controls.Add(this.chkbNoPrompt);
            this.panelMain.Controls.Add(this.lbMsg);
            this.panelMain.Location = new Point(0, 0x1b);
            this.panelMain.Margin = new Padding(1, 0, 1, 1);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new Size(0x183, 130);
            this.panelMain.TabIndex = 1;
            this.chkbNoPrompt.AutoSize = true;
            this.chkbNoPrompt.Checked = true;
            this.chkbNoPrompt.CheckState = CheckState.Checked;
            this.chkbNoPrompt.Location = new Point(14, 0x62);
            this.chkbNoPrompt.Name = "chkbNoPrompt";
            this.chkbNoPrompt.Size = new Size(0x56, 0x11);
            this.chkbNoPrompt.TabIndex = 1;
            this.chkbNoPrompt.Text = "启动时检查";
            this.chkbNoPrompt.UseVisualStyleBackColor = true;
            this.chkbNoPrompt.Visible = false;
            this.chkbNoPrompt.CheckedChanged += new EventHandler(this.chkbNoPrompt_CheckedChanged);
            this.lbMsg.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lbMsg.AutoEllipsis = true;
            this.lbMsg.BackColor = Color.Transparent;
            this.lbMsg.Font = new Font("Microsoft YaHei", 12f, FontStyle.Regular, GraphicsUnit.Pixel);
            this.lbMsg.Location = new Point(11, 7);
            this.lbMsg.Name = "lbMsg";
            this.lbMsg.Size = new Size(0x16b, 0x51);
            this.lbMsg.TabIndex = 0;
            this.lbMsg.Text = "msg\r\ntest";
            this.AutoScaleMode = AutoScaleMode.None;
            base.ClientSize = new Size(0x183, 0x9d);
            base.Controls.Add(this.panelMain);
            base.Controls.Add(this.panelCaption);
            base.FormBorderStyle = FormBorderStyle.None;
            base.Name = "GernelMsgBox";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Dialog Form";
            this.panelCaption.ResumeLayout(false);
            this.panelCaption.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) this.btnClose).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            base.ResumeLayout(false);
        }

        private void lblCaption_MouseDown(object sender, MouseEventArgs e)
        {
            this.drag = true;
            this.start_point = new Point(e.X, e.Y);
        }

        private void lblCaption_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.drag)
            {
                Point location = new Point(e.X, e.Y);
                Point screenLocation = base.PointToScreen(location);
                // The event and the start point share one control's coordinates, and with no
                // border the client origin is the form's Location. So the window moves by how far
                // the cursor has travelled since the press: pressing at (30, 8) and moving to (50,
                // 8) shifts it 20 pixels right.
                Point newLocation = new Point(screenLocation.X - this.start_point.X, screenLocation.Y - this.start_point.Y);
                base.Location = newLocation;
            }
        }

        private void lblCaption_MouseUp(object sender, MouseEventArgs e)
        {
            this.drag = false;
        }

        private void OnButtonClick(object sender, EventArgs e)
        {
            ImageButton button = sender as ImageButton;
            // The sender is a button made by CreateButton, the only place this handler is
            // attached.
            this.Result = button.DialogResult;
            base.Close();
        }
    }
}
