/*
 * Hosts an account web page in a borderless, draggable dialog. The constructor picks a caption and
 * a page address from the callback item's type string, then hands the main panel to an AccountView
 * that displays the page. Script calls coming back from the page arrive in ExternalCall.
 * ExternalCall either closes or resizes the dialog itself, or forwards the request to the same
 * AccountView. The caption strip's three mouse handlers share the drag flag and start point to
 * move the window.
 */
namespace DALMEVIA.PCSuit
{
    using CoreUtils;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using DALMEVIA.PCSuit.Components;
    using DALMEVIA.PCSuit.Model;
    using DALMEVIA.PCSuit.Properties;
    using DALMEVIA.PCSuit.View;
    using DALMEVIA.PCSuit.View.Account;

    public class AccountForm : Form
    {
        private const string ACCOUNT_URL = "https://account.example/v1/user/?do=login&indialog=1";
        private MainForm.MessageHandler eventHandler;
        private MainForm.JSExternalCall externalCallBack;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox btnClose;
        private System.Drawing.Point start_point;
        private bool drag;
        private AccountView mAccountView;
        private const string LOGIN_CAPTION = "登录示例账号";
        private const string LOGOUT_CAPTION = "注销示例账号";
        private const string LOGOUT_URL = "https://account.example/v1/user/?do=soft_logout";
        private AccountCallbackItem parameters;
        public const string REG_CAPTION = "注册示例";
        private const string REGISTER_URL = "https://account.example/v1/user/?do=register&callback=&indialog=1";
        private System.Windows.Forms.Label lblCaption;
        public Panel panelMain;
        private Panel panelCaption;

        public AccountForm(MainForm.MessageHandler h, MainForm.JSExternalCall j, AccountCallbackItem item)
        {
            // InitializeComponent must run first, because panelMain and lblCaption are created
            // there and the view is built on panelMain. The item must not be null, as its type is
            // read at once.
            this.InitializeComponent();
            this.eventHandler = h;
            this.externalCallBack = j;
            this.parameters = item;
            this.mAccountView = new AccountView(this.panelMain, this.eventHandler, this.externalCallBack, this.parameters.type);
            // Type matching is exact and case-sensitive; any other value keeps the designer
            // caption "cap" and opens no page.
            if (this.parameters.type == "LOGIN")
            {
                this.lblCaption.Text = LOGIN_CAPTION;
                this.mAccountView.OpenPage(ACCOUNT_URL);
            }
            else if (this.parameters.type == "LOGOUT")
            {
                this.lblCaption.Text = LOGOUT_CAPTION;
                this.mAccountView.OpenPage(LOGOUT_URL);
            }
            else if (this.parameters.type == "BINDSINA")
            {
                // Widens the dialog from its designed 542x387 to 578x387 (0x242 x 0x183); with no
                // border the outer size equals the client size.
                base.Size = new System.Drawing.Size(0x242, 0x183);
                this.lblCaption.Text = REG_CAPTION;
                // A null detail leaves the view empty; otherwise its string form is used as the
                // page address.
                if (this.parameters.detail != null)
                {
                    this.mAccountView.OpenPage(this.parameters.detail.ToString());
                }
            }
            else if (this.parameters.type == "REGISTER")
            {
                this.lblCaption.Text = REG_CAPTION;
                this.mAccountView.OpenPage(REGISTER_URL);
            }
        }

        private void AccountForm_Load(object sender, EventArgs e)
        {
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void btnClose_MouseDown(object sender, MouseEventArgs e)
        {
            // The close mark swaps between down, hover and normal images; MouseLeave restores the
            // normal one.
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

        /// <summary>
        /// Dispatches calls from the page by exact id. "close" and "bindsina" are handled here.
        /// "logout" is forwarded to the view before the dialog closes, so the view sees it first.
        /// Every other id goes only to the view.
        /// </summary>
        public void ExternalCall(string id, string argv)
        {
            if (id == "close")
            {
                this.Close();
            }
            else if (id == "logout")
            {
                this.mAccountView.ProcessRequest(id, argv);
                base.Close();
            }
            else if (id == "bindsina")
            {
                // Same enlarged size as the BINDSINA case in the constructor.
                base.Size = new System.Drawing.Size(0x242, 0x183);
            }
            else
            {
                this.mAccountView.ProcessRequest(id, argv);
            }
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
        /// Lays out a 542x26 caption strip above a 542x362 main panel starting at y 25, so the two
        /// overlap by one pixel in a 542x387 borderless client area. Moving the window relies on
        /// the caption strip mouse handlers wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelCaption = new Panel();
            this.btnClose = new System.Windows.Forms.PictureBox();
            this.lblCaption = new System.Windows.Forms.Label();
            this.panelMain = new Panel();
            this.panelCaption.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) this.btnClose).BeginInit();
            base.SuspendLayout();
            this.panelCaption.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.panelCaption.BackColor = Color.Transparent;
            this.panelCaption.BackgroundImage = Resources.Dialog_BG_2;
            this.panelCaption.BorderStyle = BorderStyle.FixedSingle;
            this.panelCaption.Controls.Add(this.btnClose);
            this.panelCaption.Controls.Add(this.lblCaption);
            this.panelCaption.ForeColor = SystemColors.GrayText;
            this.panelCaption.Location = new Point(0, 0);
            this.panelCaption.Name = "panelCaption";
            this.panelCaption.Size = new System.Drawing.Size(0x21e, 0x1a);
            this.panelCaption.TabIndex = 0;
            this.panelCaption.MouseMove += new MouseEventHandler(this.panelCaption_MouseMove);
            this.panelCaption.MouseDown += new MouseEventHandler(this.panelCaption_MouseDown);
            this.panelCaption.MouseUp += new MouseEventHandler(this.panelCaption_MouseUp);
            this.btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnClose.BackgroundImage = Resources.close_01_Normal;
            this.btnClose.BackgroundImageLayout = ImageLayout.Center;
            this.btnClose.Location = new Point(0x1fa, 4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(0x1f, 0x13);
            this.btnClose.TabIndex = 2;
            this.btnClose.TabStop = false;
            this.btnClose.MouseLeave += new EventHandler(this.btnClose_MouseLeave);
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            this.btnClose.MouseDown += new MouseEventHandler(this.btnClose_MouseDown);
            this.btnClose.MouseHover += new EventHandler(this.btnClose_MouseHover);
            this.lblCaption.AutoSize = true;
            this.lblCaption.Font = new Font("Microsoft Sans Serif", 9f);
            this.lblCaption.ForeColor = Color.Black;
            this.lblCaption.Location = new Point(9, 4);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(0x1b, 15);
            this.lblCaption.TabIndex = 0;
            this.lblCaption.Text = "cap";
            this.panelMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panelMain.BorderStyle = BorderStyle.FixedSingle;
            this.panelMain.Font = new Font("SimSun", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.panelMain.Location = new Point(0, 0x19);
            this.panelMain.Margin = new Padding(0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(0x21e, 0x16a);
            this.panelMain.TabIndex = 1;
            this.AutoScaleMode = AutoScaleMode.None;
            base.ClientSize = new System.Drawing.Size(0x21e, 0x183);
            base.Controls.Add(this.panelMain);
            base.Controls.Add(this.panelCaption);
            base.FormBorderStyle = FormBorderStyle.None;
            base.Name = "AccountForm";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Dialog Form";
            base.Load += new EventHandler(this.AccountForm_Load);
            this.panelCaption.ResumeLayout(false);
            this.panelCaption.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) this.btnClose).EndInit();
            base.ResumeLayout(false);
        }

        public void OnData(CallbackMessageEventArgs e)
        {
            if (e.View != null)
            {
                string errCode = e.ErrCode;
            }
        }

        private void panelCaption_MouseDown(object sender, MouseEventArgs e)
        {
            this.drag = true;
            // Remembers where the press happened, in the caption strip's own coordinates, which
            // match the form's because the strip sits at the form's origin.
            this.start_point = new System.Drawing.Point(e.X, e.Y);
        }

        private void panelCaption_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.drag)
            {
                System.Drawing.Point location = new System.Drawing.Point(e.X, e.Y);
                // With no border, the client origin is the form's Location, so the result is the
                // current position plus how far the cursor has moved from the press point.
                // Example: pressed at (100, 10) and now at (120, 15) in the same frame, the form
                // shifts 20 right and 5 down.
                System.Drawing.Point cursorOnScreen = base.PointToScreen(location);
                base.Location = new System.Drawing.Point(cursorOnScreen.X - this.start_point.X, cursorOnScreen.Y - this.start_point.Y);
            }
        }

        private void panelCaption_MouseUp(object sender, MouseEventArgs e)
        {
            // Ends the drag; without this, later moves with the button up would still drag the
            // window.
            this.drag = false;
        }
    }
}
