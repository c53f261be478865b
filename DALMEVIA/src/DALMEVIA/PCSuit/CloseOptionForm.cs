/*
 * Dialog that asks whether closing the main window should exit the program or hide it, and writes
 * the answer into a CloseOptionResult supplied by the caller. The caller keeps its own reference
 * to that object and reads its fields after the dialog closes, since the form returns no other
 * value.
 */
using System;
using System.Windows.Forms;

namespace DALMEVIA.PCSuit
{
    public class CloseOptionForm : Form
    {
        /// <summary>
        /// Caller-owned object; the form only writes to it, and only in btnClose_Click.
        /// </summary>
        private CloseOptionResult mResult;
        private System.ComponentModel.IContainer components;
        private RadioButton rdbtnExit;
        private RadioButton rdbtnHide;
        private CheckBox ckbxRememberOpt;
        private Button btnClose;
        private GroupBox groupBox1;

        public CloseOptionForm(CloseOptionResult result)
        {
            this.mResult = result;
            
            InitializeComponent();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Fields are set only by the confirm button; closing the dialog any other way leaves
            // the caller's values as they were.
            this.mResult.ExitWhenClose = this.rdbtnExit.Checked;
            this.mResult.RememberOption = this.ckbxRememberOpt.Checked;
            this.Close();
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CloseOptionForm));
            this.rdbtnExit = new System.Windows.Forms.RadioButton();
            this.rdbtnHide = new System.Windows.Forms.RadioButton();
            this.ckbxRememberOpt = new System.Windows.Forms.CheckBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // rdbtnExit
            // 
            this.rdbtnExit.AutoSize = true;
            this.rdbtnExit.Location = new System.Drawing.Point(14, 25);
            this.rdbtnExit.Name = "rdbtnExit";
            this.rdbtnExit.Size = new System.Drawing.Size(71, 16);
            this.rdbtnExit.TabIndex = 1;
            this.rdbtnExit.Text = "退出程序";
            this.rdbtnExit.UseVisualStyleBackColor = true;
            // 
            // rdbtnHide
            // 
            this.rdbtnHide.AutoSize = true;
            this.rdbtnHide.Checked = true;
            this.rdbtnHide.Location = new System.Drawing.Point(91, 25);
            this.rdbtnHide.Name = "rdbtnHide";
            this.rdbtnHide.Size = new System.Drawing.Size(95, 16);
            this.rdbtnHide.TabIndex = 2;
            this.rdbtnHide.TabStop = true;
            this.rdbtnHide.Text = "隐藏到任务栏";
            this.rdbtnHide.UseVisualStyleBackColor = true;
            // 
            // ckbxRememberOpt
            // 
            this.ckbxRememberOpt.AutoSize = true;
            this.ckbxRememberOpt.Checked = true;
            this.ckbxRememberOpt.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbxRememberOpt.Location = new System.Drawing.Point(6, 72);
            this.ckbxRememberOpt.Name = "ckbxRememberOpt";
            this.ckbxRememberOpt.Size = new System.Drawing.Size(96, 16);
            this.ckbxRememberOpt.TabIndex = 3;
            this.ckbxRememberOpt.Text = "记住我的选择";
            this.ckbxRememberOpt.UseVisualStyleBackColor = true;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(304, 68);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "确定";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdbtnHide);
            this.groupBox1.Controls.Add(this.rdbtnExit);
            this.groupBox1.Location = new System.Drawing.Point(6, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(374, 55);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "您要";
            // 
            // CloseOptionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(385, 96);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.ckbxRememberOpt);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CloseOptionForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "关闭主窗口选项";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }

    public class CloseOptionResult
    {
        public bool ExitWhenClose;
        public bool RememberOption;
    }
}
