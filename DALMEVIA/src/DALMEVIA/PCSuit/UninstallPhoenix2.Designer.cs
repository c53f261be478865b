namespace DALMEVIA.PCSuit
{
    partial class UninstallPhoenix2
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel panelCaption;
        public  System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Label lblCaption;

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
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.panelCaption = new System.Windows.Forms.Panel();
            this.lblCaption = new System.Windows.Forms.Label();
            this.panelMain = new System.Windows.Forms.Panel();
            this.ibPreview = new DALMEVIA.PCSuit.Components.ImageButton();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panelCaption.SuspendLayout();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ibPreview)).BeginInit();
            this.SuspendLayout();
            // 
            // panelCaption
            // 
            this.panelCaption.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.panelCaption.BackgroundImage = global::DALMEVIA.PCSuit.Properties.Resources.Dialog_BG_2;
            this.panelCaption.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelCaption.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelCaption.Controls.Add(this.lblCaption);
            this.panelCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelCaption.Location = new System.Drawing.Point(0, 0);
            this.panelCaption.Margin = new System.Windows.Forms.Padding(1, 1, 1, 1);
            this.panelCaption.Name = "panelCaption";
            this.panelCaption.Size = new System.Drawing.Size(409, 30);
            this.panelCaption.TabIndex = 0;
            this.panelCaption.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelCaption_MouseMove);
            this.panelCaption.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelCaption_MouseDown);
            this.panelCaption.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panelCaption_MouseUp);
            // 
            // lblCaption
            // 
            this.lblCaption.AutoSize = true;
            this.lblCaption.BackColor = System.Drawing.Color.Transparent;
            this.lblCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblCaption.ForeColor = System.Drawing.Color.Black;
            this.lblCaption.Location = new System.Drawing.Point(9, 4);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(175, 15);
            this.lblCaption.TabIndex = 0;
            this.lblCaption.Text = "卸载测试版的星果 Android 版";
            // 
            // panelMain
            // 
            this.panelMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelMain.Controls.Add(this.ibPreview);
            this.panelMain.Controls.Add(this.label3);
            this.panelMain.Controls.Add(this.label2);
            this.panelMain.Controls.Add(this.label1);
            this.panelMain.Location = new System.Drawing.Point(0, 27);
            this.panelMain.Margin = new System.Windows.Forms.Padding(1, 0, 1, 1);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(409, 138);
            this.panelMain.TabIndex = 1;
            // 
            // ibPreview
            // 
            this.ibPreview.DialogResult = System.Windows.Forms.DialogResult.None;
            this.ibPreview.DisableImage = global::DALMEVIA.PCSuit.Properties.Resources.ButtonShort_Disable;
            this.ibPreview.DownImage = global::DALMEVIA.PCSuit.Properties.Resources.ButtonShort_active;
            this.ibPreview.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.ibPreview.HoverImage = global::DALMEVIA.PCSuit.Properties.Resources.ButtonShort_hover;
            this.ibPreview.Location = new System.Drawing.Point(327, 95);
            this.ibPreview.Name = "ibPreview";
            this.ibPreview.NormalImage = global::DALMEVIA.PCSuit.Properties.Resources.ButtonShort_normal;
            this.ibPreview.Size = new System.Drawing.Size(64, 25);
            this.ibPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.ibPreview.TabIndex = 7;
            this.ibPreview.TabStop = false;
            this.ibPreview.Text = "确定";
            this.ibPreview.Click += new System.EventHandler(this.ibPreview_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(14, 61);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(395, 12);
            this.label3.TabIndex = 6;
            this.label3.Text = "如果您曾经修改过星果 Android 版忽略升级或其他设置，请重新设置。";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 34);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(149, 12);
            this.label2.TabIndex = 5;
            this.label2.Text = "不便，将为您卸载测试版。";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(377, 12);
            this.label1.TabIndex = 4;
            this.label1.Text = "您的手机上安装了测试版的星果。同时安装两个版本会给您带来一些";
            // 
            // UninstallPhoenix2
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(409, 165);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelCaption);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "UninstallPhoenix2";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Dialog Form";
            this.panelCaption.ResumeLayout(false);
            this.panelCaption.PerformLayout();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ibPreview)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Drawing.Point start_point;
        private bool drag;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private DALMEVIA.PCSuit.Components.ImageButton ibPreview;  



        #endregion


    }
}
