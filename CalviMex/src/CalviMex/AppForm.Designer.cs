using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using CoreUtils.Common;
 
namespace CalviMex
{
    partial class AppForm : Form
    {
        private System.ComponentModel.IContainer components;
        private Button button_open_client;
        private Button button_close;
        private Label label_filename;
        private Button button_install;
        private PictureBox picture_box;
        private Label label_version;
        private Label label_reqversion;
        private Label label_msg;
        private Label label1;
        private Panel permissionPanel;
        #region Code généré par le Concepteur Windows Form

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(AppForm));
            this.button_open_client = new System.Windows.Forms.Button();
            this.button_close = new System.Windows.Forms.Button();
            this.label_filename = new System.Windows.Forms.Label();
            this.button_install = new System.Windows.Forms.Button();
            this.picture_box = new System.Windows.Forms.PictureBox();
            this.label_version = new System.Windows.Forms.Label();
            this.label_reqversion = new System.Windows.Forms.Label();
            this.label_msg = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.permissionPanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.picture_box)).BeginInit();
            this.SuspendLayout();
            // 
            // button_open_client
            // 
            this.button_open_client.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.button_open_client.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.button_open_client.Location = new System.Drawing.Point(309, 233);
            this.button_open_client.Name = "button_open_client";
            this.button_open_client.Size = new System.Drawing.Size(149, 25);
            this.button_open_client.TabIndex = 2;
            this.button_open_client.Text = "启动青橙手机精灵";
            this.button_open_client.UseVisualStyleBackColor = true;
            this.button_open_client.Click += new System.EventHandler(this.button_open_client_Click);
            // 
            // button_close
            // 
            this.button_close.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.button_close.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.button_close.Location = new System.Drawing.Point(464, 233);
            this.button_close.Name = "button_close";
            this.button_close.Size = new System.Drawing.Size(75, 25);
            this.button_close.TabIndex = 3;
            this.button_close.Text = "关闭";
            this.button_close.UseVisualStyleBackColor = true;
            this.button_close.Click += new System.EventHandler(this.button_close_Click);
            // 
            // label_filename
            // 
            this.label_filename.AutoSize = true;
            this.label_filename.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.0F);
            this.label_filename.Location = new System.Drawing.Point(74, 11);
            this.label_filename.Name = "label_filename";
            this.label_filename.Size = new System.Drawing.Size(0, 20);
            this.label_filename.TabIndex = 2;
            // 
            // button_install
            // 
            this.button_install.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.button_install.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((FontStyle)((FontStyle.Bold))));
            this.button_install.ForeColor = System.Drawing.SystemColors.ControlText;
            this.button_install.Location = new System.Drawing.Point(12, 233);
            this.button_install.Name = "button_install";
            this.button_install.Size = new System.Drawing.Size(114, 25);
            this.button_install.TabIndex = 1;
            this.button_install.Text = "安装";
            this.button_install.UseVisualStyleBackColor = true;
            this.button_install.Click += new System.EventHandler(this.button_install_Click);
            // 
            // picture_box
            // 
            this.picture_box.Image = ((System.Drawing.Image)(resources.GetObject("picture_box.Image")));
            this.picture_box.Location = new System.Drawing.Point(12, 16);
            this.picture_box.Name = "picture_box";
            this.picture_box.Size = new System.Drawing.Size(48, 48);
            this.picture_box.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picture_box.TabIndex = 4;
            this.picture_box.TabStop = false;
            // 
            // label_version
            // 
            this.label_version.AutoSize = true;
            this.label_version.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label_version.Location = new System.Drawing.Point(74, 40);
            this.label_version.Name = "label_version";
            this.label_version.Size = new System.Drawing.Size(0, 13);
            this.label_version.TabIndex = 2;
            // 
            // label_reqversion
            // 
            this.label_reqversion.AutoSize = true;
            this.label_reqversion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label_reqversion.Location = new System.Drawing.Point(74, 61);
            this.label_reqversion.Name = "label_reqversion";
            this.label_reqversion.Size = new System.Drawing.Size(0, 13);
            this.label_reqversion.TabIndex = 2;
            // 
            // label_msg
            // 
            this.label_msg.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.label_msg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label_msg.Location = new System.Drawing.Point(9, 193);
            this.label_msg.Name = "label_msg";
            this.label_msg.Size = new System.Drawing.Size(530, 35);
            this.label_msg.TabIndex = 2;
            this.label_msg.Text = "请插上手机后点击安装，将其安装到手机。本安装器暂不支持 Wi-Fi 连接。如您需通过 Wi-Fi 安装，请启动青橙手机精灵。";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label1.Location = new System.Drawing.Point(9, 86);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(163, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "此应用有权限进行以下操作：";
            // 
            // permissionPanel
            // 
            this.permissionPanel.AutoScroll = true;
            this.permissionPanel.BackColor = System.Drawing.SystemColors.Window;
            this.permissionPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.permissionPanel.Location = new System.Drawing.Point(12, 106);
            this.permissionPanel.MinimumSize = new System.Drawing.Size(525, 78);
            this.permissionPanel.Name = "permissionPanel";
            this.permissionPanel.Size = new System.Drawing.Size(525, 78);
            this.permissionPanel.TabIndex = 7;
            // 
            // AppForm
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(551, 264);
            this.Controls.Add(this.permissionPanel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.picture_box);
            this.Controls.Add(this.button_install);
            this.Controls.Add(this.label_msg);
            this.Controls.Add(this.label_reqversion);
            this.Controls.Add(this.label_version);
            this.Controls.Add(this.label_filename);
            this.Controls.Add(this.button_close);
            this.Controls.Add(this.button_open_client);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(436, 243);
            this.Name = "AppForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "青橙应用快速安装器";
            this.Load += new System.EventHandler(this.AppForm_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.AppForm_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.AppForm_DragEnter);
            ((System.ComponentModel.ISupportInitialize)(this.picture_box)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private BackgroundWorker bgWorker;
        private System.Windows.Forms.Timer mTimer;
        private long mCounter;
        private Panel lowPermissionPanel;
        private Label showPermission;
        private Label lowPermissionHide;
        private int mHighPermissionHeight;
        private int mLowPermissionHight;
    }
}
