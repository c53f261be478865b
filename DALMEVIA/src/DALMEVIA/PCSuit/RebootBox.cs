/*
 * Topmost confirmation dialog that shows a driver-installed message and offers to restart now or
 * later. Each button sets DialogResult (Yes for restart now, No for later) and then closes the
 * form, so a caller using ShowDialog reads the choice from its return value.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DALMEVIA.PCSuit
{
	public class RebootBox : System.Windows.Forms.Form
	{
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnLater;
        private System.Windows.Forms.Button btnResboot;
		public RebootBox()
		{
			InitializeComponent();
		}

        private void Btn_StartCut_Click(object sender, EventArgs e)
        {
            // Closing with the window's own close box sets neither Yes nor No, so a modal caller
            // gets Cancel.
            this.DialogResult = DialogResult.Yes;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.No;
            Close();	
        }

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RebootBox));
            this.label1 = new System.Windows.Forms.Label();
            this.btnLater = new System.Windows.Forms.Button();
            this.btnResboot = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(293, 12);
            this.label1.TabIndex = 3;
            this.label1.Text = "蓝莓助手已经为您成功安装驱动，请重启电脑完成安装！";
            // 
            // btnLater
            // 
            this.btnLater.Location = new System.Drawing.Point(173, 51);
            this.btnLater.Name = "btnLater";
            this.btnLater.Size = new System.Drawing.Size(117, 30);
            this.btnLater.TabIndex = 5;
            this.btnLater.Text = "稍后重启";
            this.btnLater.UseVisualStyleBackColor = true;
            this.btnLater.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnResboot
            // 
            this.btnResboot.Location = new System.Drawing.Point(25, 51);
            this.btnResboot.Name = "btnResboot";
            this.btnResboot.Size = new System.Drawing.Size(113, 30);
            this.btnResboot.TabIndex = 4;
            this.btnResboot.Text = "立即重启";
            this.btnResboot.UseVisualStyleBackColor = true;
            this.btnResboot.Click += new System.EventHandler(this.Btn_StartCut_Click);
            // 
            // RebootBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(327, 100);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnLater);
            this.Controls.Add(this.btnResboot);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "RebootBox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "重启确认";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
