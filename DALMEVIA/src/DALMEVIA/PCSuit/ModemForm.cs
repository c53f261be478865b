/*
 * Dialog that lets the user pick a connection type from a fixed list and starts phone-as-modem
 * dialing for the device whose ID it was given. The constructor stores that ID. The Connect
 * handler maps the ID prefix to a model string and calls ModemInternet.PhoneAsModem. It then
 * either closes the form on success or shows the error and re-enables the buttons.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DALMEVIA.PCSuit
{
    public class ModemForm : Form
    {
        /// <summary>
        /// Device instance ID passed in by the caller; only its first 21 characters are read, in
        /// btnConnect_Click.
        /// </summary>
        private string deviceID;

        public ModemForm(string deviceID)
        {
            this.InitializeComponent();
            // Preselects the first entry, cmwap, so the combo box starts with a selection; it must
            // follow InitializeComponent, which fills the items.
            this.comboBoxModemType.SelectedIndex = 0;
            this.deviceID = deviceID;
        }

        private void ModemForm_Load(object sender, EventArgs e)
        { }

        private void ModemForm_Activated(object sender, EventArgs e)
        { }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnConnect_Click(object sender, EventArgs e)
        {
            string modemType = (string)this.comboBoxModemType.SelectedItem;
            int selectType = this.comboBoxModemType.SelectedIndex;
            // Both buttons stay disabled while PhoneAsModem runs; only result codes 1 to 4 turn
            // them back on, so for a code outside 0 to 4 they remain disabled.
            this.btnConnect.Enabled = false;
            this.btnCancel.Enabled = false;

            // Only the CDMA2000 entry is rewritten, to -CDMA2000-, before being passed on; the
            // other entries go through as their displayed text.
            if ("CDMA2000".Equals(modemType))     // CDMA2000
            {
                modemType = "-CDMA2000-";
            }

            int teturnVal = -1;
            // deviceID must have at least 21 characters, or Substring throws. The prefix picks the
            // model argument: for example, an ID starting USB\VID_04DD&PID_93C0 passes
            // sharp_sh7218u, and no match falls back to sharp.
            if (this.deviceID.Substring(0, 21) == "USB\\VID_1E0E&PID_9403")
            {
                teturnVal = CoreUtils.Modem.ModemInternet.PhoneAsModem(modemType, "sharp_sh8138u");
            }
            else if (this.deviceID.Substring(0, 21) == "USB\\VID_1E0E&PID_9025")
            {
                teturnVal = CoreUtils.Modem.ModemInternet.PhoneAsModem(modemType, "sharp_sh8288u");
            }
            else if (this.deviceID.Substring(0, 21) == "USB\\VID_04DD&PID_93C0")
            {
                teturnVal = CoreUtils.Modem.ModemInternet.PhoneAsModem(modemType, "sharp_sh7218u");
            }
            else
            {
                teturnVal = CoreUtils.Modem.ModemInternet.PhoneAsModem(modemType, "sharp");
            }
            switch (teturnVal)
            {
                case 0:                //Modem连接成功
                    // The wait notice is shown only when index 0 (cmwap) was chosen; the form
                    // closes on every success.
                    if (selectType == 0)
                    {
                        MessageBox.Show("Windows系统正在连接，这可能需要一点时间，请注意查看Windows网络连接！");
                    }
                    this.Close();
                    break;
                case 1:                   //没有找到Modem?
                    MessageBox.Show("没有找到Modem设备");
                    this.btnConnect.Enabled = true;
                    this.btnCancel.Enabled = true;
                    break;
                case 2:           //系统Modem连接失败
                    MessageBox.Show("启动系统Modem连接失败");
                    this.btnConnect.Enabled = true;
                    this.btnCancel.Enabled = true;
                    break;
                case 3:                   //Modem忙碌中
                    MessageBox.Show("Modem忙碌中");
                    this.btnConnect.Enabled = true;
                    this.btnCancel.Enabled = true;
                    break;
                case 4:               //没有插入手机
                    MessageBox.Show("请插入夏普手机");
                    this.btnConnect.Enabled = true;
                    this.btnCancel.Enabled = true;
                    break;
                default:
                    break;
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnConnect = new System.Windows.Forms.Button();
            this.comboBoxModemType = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(91, 32);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(112, 20);
            this.label1.TabIndex = 3;
            this.label1.Text = "Modem类型：";
            // 
            // btnCancel
            // 
            this.btnCancel.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCancel.Location = new System.Drawing.Point(281, 76);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(132, 38);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnConnect
            // 
            this.btnConnect.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnConnect.Location = new System.Drawing.Point(71, 76);
            this.btnConnect.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(132, 38);
            this.btnConnect.TabIndex = 4;
            this.btnConnect.Text = "连接";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // comboBoxModemType
            // 
            this.comboBoxModemType.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.comboBoxModemType.FormattingEnabled = true;
            this.comboBoxModemType.Items.AddRange(new object[] {
            "cmwap",
            "cmnet",
            "3gwap",
            "3gnet",
            "CDMA2000"});
            this.comboBoxModemType.Location = new System.Drawing.Point(219, 30);
            this.comboBoxModemType.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.comboBoxModemType.Name = "comboBoxModemType";
            this.comboBoxModemType.Size = new System.Drawing.Size(179, 28);
            this.comboBoxModemType.TabIndex = 6;
            // 
            // ModemForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(488, 146);
            this.Controls.Add(this.comboBoxModemType);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnConnect);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "ModemForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "选择Modem类型";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Label label1;
        private Button btnCancel;
        private Button btnConnect;
        private ComboBox comboBoxModemType;
    }
}
