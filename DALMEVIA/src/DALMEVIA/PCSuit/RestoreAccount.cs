/*
 * Lets the user pick a target account for restored contacts whose backed-up account is missing.
 * Init writes the notice, fills the combo from the given accounts and stores the original account
 * in mDestAccount. The radio pair enables or disables the combo, and GetMapAccountName returns
 * either the combo text or that stored account. Init has to run first, since it replaces the
 * designer's placeholder list and sets the default.
 */
namespace DALMEVIA.PCSuit
{
    using CoreUtils.Common;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// This dialog asks where restored contacts should go when their backed-up account is missing
    /// on the phone. Read the choice with GetMapAccountName after the dialog closes.
    /// </summary>
    [ComVisible(true)]
    public class RestoreAccount : Form
    {
        /// <summary>
        /// Holds whatever current Init received, null included, until GetMapAccountName folds in
        /// the radio choice.
        /// </summary>
        public string mDestAccount;
        private IContainer components;
        private Panel panelCaption;
        public Panel panelMain;
        private Label lblCaption;
        private PictureBox btnClose;
        /// <summary>
        /// Drop-down list style, so the user can only pick an entry that Init added and can't type
        /// a name.
        /// </summary>
        private ComboBox destAccount;
        private RadioButton switchAccount;
        private Label currentAccount;
        private RadioButton keepSame;
        private Button cancel;
        private Button submit;
        private Label label2;
        private Label label3;

        public RestoreAccount()
        {
            // The two traces bracket InitializeComponent, so a log with B but no C points to a
            // failure while building the controls.
            LogEx.TRACE("RestoreAccount", "B");
            this.InitializeComponent();
            LogEx.TRACE("RestoreAccount", "C");
        }

        /// <summary>
        /// Returns true only when dest has entries and the first remaining item can be selected. An
        /// empty dest returns false. Any exception is logged and also returns false.
        /// </summary>
        public bool Init(string current, IList<string> dest)
        {
            try
            {
                if (!string.IsNullOrEmpty(current))
                {
                    this.currentAccount.Text = "检测到先前备份联系人属于账户 " + current + "，而本机上不存在这个账户。";
                }
                else
                {
                    this.currentAccount.Text = "检测到先前备份的联系人不属于任何账户。";
                }
                // Clearing also removes the designer's placeholder item, so the list holds only
                // accounts from dest.
                this.destAccount.Items.Clear();
                // The original account is the default answer, and it is kept when "keep same" is
                // chosen.
                this.mDestAccount = current;
                // A null dest throws here and lands in the catch, so the method returns false.
                if (dest.Count > 0)
                {
                    foreach (string account in dest)
                    {
                        // Null entries are skipped, and "sim" is dropped whatever its case, so the
                        // SIM is never offered as a target.
                        if ((account != null) && (account.ToLower() != "sim"))
                        {
                            this.destAccount.Items.Add(account);
                        }
                    }
                    // If every entry was null or "sim", as with dest = { "SIM" }, the list is
                    // empty, this setter throws, and the catch returns false.
                    this.destAccount.SelectedIndex = 0;
                    return true;
                }
                return false;
            }
            catch (Exception exception)
            {
                LogEx.TRACE("[BackupRestore]", exception.Message + exception.StackTrace);
            }
            return false;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void cancel_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// Submit sets an OK result. Cancel and the close box just close the form, which a modal caller sees as Cancel.
        /// </summary>
        private void submit_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.OK;
            base.Close();
        }

        /// <summary>
        /// The combo text replaces the stored account only while the switch option is checked.
        /// Otherwise the account passed to Init is returned.
        /// </summary>
        public string GetMapAccountName()
        {
            if (this.switchAccount.Checked)
            {
                // With the drop-down list style, Text is the selected item's text, or empty when
                // nothing is selected.
                this.mDestAccount = this.destAccount.Text;
            }
            return this.mDestAccount;
        }

        /// <summary>
        /// The two radio buttons form a pair, so each handler only covers its own checked state to
        /// toggle the list.
        /// </summary>
        private void keepSame_CheckedChanged(object sender, EventArgs e)
        {
            if (this.keepSame.Checked)
            {
                // Disabling only greys out the list, because GetMapAccountName ignores its text
                // while keepSame is checked.
                this.destAccount.Enabled = false;
            }
        }

        private void switchAccount_CheckedChanged(object sender, EventArgs e)
        {
            if (this.switchAccount.Checked)
            {
                this.destAccount.Enabled = true;
            }
        }

        /// <summary>
        /// Releases the designer container when there is one, then lets the base form dispose its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The caption panel and close picture box stand in for the title bar that
        /// FormBorderStyle.None removes. switchAccount starts checked, so the combo starts enabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelCaption = new Panel();
            this.btnClose = new PictureBox();
            this.lblCaption = new Label();
            this.panelMain = new Panel();
            this.label3 = new Label();
            this.label2 = new Label();
            this.destAccount = new ComboBox();
            this.switchAccount = new RadioButton();
            this.currentAccount = new Label();
            this.keepSame = new RadioButton();
            this.cancel = new Button();
            this.submit = new Button();
            this.panelCaption.SuspendLayout();
            ((ISupportInitialize)this.btnClose).BeginInit();
            this.panelMain.SuspendLayout();
            base.SuspendLayout();
            // 
            // panelCaption
            // 
            this.panelCaption.BackColor = Color.Transparent;
            this.panelCaption.BackgroundImage = DALMEVIA.PCSuit.Properties.Resources.Dialog_BG_2;
            this.panelCaption.BorderStyle = BorderStyle.FixedSingle;
            this.panelCaption.Controls.Add(this.btnClose);
            this.panelCaption.Controls.Add(this.lblCaption);
            this.panelCaption.Dock = DockStyle.Top;
            this.panelCaption.ForeColor = SystemColors.GrayText;
            this.panelCaption.Location = new Point(0, 0);
            this.panelCaption.Name = "panelCaption";
            this.panelCaption.Size = new Size(478, 26);
            this.panelCaption.TabIndex = 0;
            // 
            // btnClose
            // 
            this.btnClose.BackgroundImage = DALMEVIA.PCSuit.Properties.Resources.close_01_Normal;
            this.btnClose.BackgroundImageLayout = ImageLayout.Center;
            this.btnClose.Location = new Point(442, 4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(31, 19);
            this.btnClose.TabIndex = 2;
            this.btnClose.TabStop = false;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // lblCaption
            // 
            this.lblCaption.AutoSize = true;
            this.lblCaption.Font = new Font("Microsoft Sans Serif", 9f);
            this.lblCaption.ForeColor = Color.Black;
            this.lblCaption.Location = new Point(9, 4);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new Size(55, 15);
            this.lblCaption.TabIndex = 0;
            this.lblCaption.Text = "恢复数据";
            // 
            // panelMain
            // 
            this.panelMain.BackColor = SystemColors.Window;
            this.panelMain.BorderStyle = BorderStyle.FixedSingle;
            this.panelMain.Controls.Add(this.label3);
            this.panelMain.Controls.Add(this.label2);
            this.panelMain.Controls.Add(this.destAccount);
            this.panelMain.Controls.Add(this.switchAccount);
            this.panelMain.Controls.Add(this.currentAccount);
            this.panelMain.Controls.Add(this.keepSame);
            this.panelMain.Controls.Add(this.cancel);
            this.panelMain.Controls.Add(this.submit);
            this.panelMain.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.panelMain.Location = new Point(0, 25);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new Size(478, 214);
            this.panelMain.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.label3.ForeColor = SystemColors.GrayText;
            this.label3.Location = new Point(30, 77);
            this.label3.Margin = new Padding(0);
            this.label3.Name = "label3";
            this.label3.Size = new Size(161, 12);
            this.label3.TabIndex = 8;
            this.label3.Text = "适合存储在手机上的联系人。";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = SystemColors.GrayText;
            this.label2.Location = new Point(31, 138);
            this.label2.Name = "label2";
            this.label2.Size = new Size(431, 12);
            this.label2.TabIndex = 7;
            this.label2.Text = "适合从网络账户同步的联系人，如Gmail等。恢复成功后，请重新在手机上绑定。";
            // 
            // destAccount
            // 
            this.destAccount.DropDownStyle = ComboBoxStyle.DropDownList;
            this.destAccount.FormattingEnabled = true;
            this.destAccount.Items.AddRange(new object[] { "pcsc" });
            this.destAccount.Location = new Point(151, 46);
            this.destAccount.Name = "destAccount";
            this.destAccount.Size = new Size(187, 20);
            this.destAccount.TabIndex = 5;
            // 
            // switchAccount
            // 
            this.switchAccount.AutoSize = true;
            this.switchAccount.Checked = true;
            this.switchAccount.Location = new Point(11, 47);
            this.switchAccount.Name = "switchAccount";
            this.switchAccount.Size = new Size(143, 16);
            this.switchAccount.TabIndex = 4;
            this.switchAccount.TabStop = true;
            this.switchAccount.Text = "转移到本机上的账户：";
            this.switchAccount.UseVisualStyleBackColor = true;
            this.switchAccount.CheckedChanged += new EventHandler(this.switchAccount_CheckedChanged);
            // 
            // currentAccount
            // 
            this.currentAccount.AutoSize = true;
            this.currentAccount.Location = new Point(9, 18);
            this.currentAccount.Name = "currentAccount";
            this.currentAccount.Size = new Size(365, 12);
            this.currentAccount.TabIndex = 3;
            this.currentAccount.Text = "检测到先前备份的联系人属于账户 PCSC 而本机上不存在这个账户。";
            // 
            // keepSame
            // 
            this.keepSame.AutoSize = true;
            this.keepSame.Location = new Point(12, 108);
            this.keepSame.Name = "keepSame";
            this.keepSame.Size = new Size(263, 16);
            this.keepSame.TabIndex = 2;
            this.keepSame.Text = "不转移账户，稍后我会自己重新从网络上同步";
            this.keepSame.UseVisualStyleBackColor = true;
            this.keepSame.CheckedChanged += new EventHandler(this.keepSame_CheckedChanged);
            // 
            // cancel
            // 
            this.cancel.Location = new Point(390, 179);
            this.cancel.Name = "cancel";
            this.cancel.Size = new Size(75, 23);
            this.cancel.TabIndex = 1;
            this.cancel.Text = "取消";
            this.cancel.UseVisualStyleBackColor = true;
            this.cancel.Click += new EventHandler(this.cancel_Click);
            // 
            // submit
            // 
            this.submit.Location = new Point(309, 179);
            this.submit.Name = "submit";
            this.submit.Size = new Size(75, 23);
            this.submit.TabIndex = 0;
            this.submit.Text = "确定";
            this.submit.UseVisualStyleBackColor = true;
            this.submit.Click += new EventHandler(this.submit_Click);
            // 
            // RestoreAccount
            // 
            base.AutoScaleMode = AutoScaleMode.None;
            base.ClientSize = new Size(478, 240);
            base.Controls.Add(this.panelMain);
            base.Controls.Add(this.panelCaption);
            base.FormBorderStyle = FormBorderStyle.None;
            base.Name = "RestoreAccount";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Dialog Form";
            base.TopMost = true;
            this.panelCaption.ResumeLayout(false);
            this.panelCaption.PerformLayout();
            ((ISupportInitialize)this.btnClose).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
