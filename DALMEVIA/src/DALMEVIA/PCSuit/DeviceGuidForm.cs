/*
 * A three-page device connection wizard. On the first page, each of four device buttons writes one
 * user-action log entry with that device's number and moves to the second page, which lists USB
 * connection steps. The Next button moves to the finish page, and the button there closes the
 * form. The chosen device is not kept on the form; it only reaches the log, through the shared
 * UserActionLog instance. Equal minimum and maximum sizes fix the window size.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DALMEVIA.PCSuit {
    /// <summary>
    /// Page changes are made only in the button handlers. The tab headers stay clickable, so a user
    /// can switch pages directly, and that path writes no log entry.
    /// </summary>
    public class DeviceGuidForm : Form {
        /// <summary>
        /// 设备类型
        /// </summary>
        private enum DType {
            /// <summary>
            /// PSP
            /// </summary>
            DT_PSP = 1,
            /// <summary>
            /// MP4
            /// </summary>
            DT_MP4,
            /// <summary>
            /// 手机
            /// </summary>
            DT_PHONE,
            /// <summary>
            /// 其他
            /// </summary>
            DT_OTHER,
        }

        private IContainer components;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TabPage tabPage3;
        private Label label1;
        private PictureBox pictureBox1;
        private Button buttonPSP;
        private Button buttonPhone;
        private Button buttonMP4;
        private Button buttonOther;
        private PictureBox pictureBox2;
        private Label label3;
        private Label label2;
        private Label label4;
        private Label label8;
        private Label label7;
        private Label label6;
        private Label label5;
        private Label label9;
        private Button buttonNext;
        private Label label10;
        private PictureBox pictureBox3;
        private Button buttonStart;

        public DeviceGuidForm() {
            // This builds all three pages and wires their Click handlers, so the buttons respond
            // only after it returns.
            InitializeComponent();
        }
        private void AddLog(DType deviceType) {
            DeviceGuidLog log = new DeviceGuidLog();
            // The logged type is the DType number, so PSP=1, MP4=2, PHONE=3, OTHER=4; renumbering
            // the enum changes what existing log entries mean.
            log.type = (int)deviceType;
            // The GetClassName value is the log item's category and the JSON body carries only the
            // type field, e.g. {"type":3} for a phone.
            DALMEVIA.PCSuit.UserActionLog.GetInstance().AddLog(new DALMEVIA.PCSuit.UserLog.LogDataItem(log.GetClassName(),
                Newtonsoft.Json.JsonConvert.SerializeObject(log)), false);
        }
        /// <summary>
        /// Logging happens before the tab switch, so every device button press records one entry,
        /// including repeated presses after going back to the first tab.
        /// </summary>
        private void OnStep1(DType deviceType) {
            AddLog(deviceType);
            tabControl1.SelectTab(1);
        }

        private void buttonPSP_Click(object sender, EventArgs e) {
            OnStep1(DType.DT_PSP);
        }

        private void buttonMP4_Click(object sender, EventArgs e) {
            OnStep1(DType.DT_MP4);
        }

        private void buttonPhone_Click(object sender, EventArgs e) {
            OnStep1(DType.DT_PHONE);
        }

        private void buttonOther_Click(object sender, EventArgs e) {
            OnStep1(DType.DT_OTHER);
        }

        private void buttonNext_Click(object sender, EventArgs e) {
            // Tab indices follow the order pages are added to tabControl1: 0 choose device, 1
            // connect steps, 2 finish. Reordering pages breaks these jumps.
            tabControl1.SelectTab(2);
        }

        private void buttonStart_Click(object sender, EventArgs e) {
            // Closing is the only action on the last page; nothing is logged at this step.
            Close();
        }

        /// <summary>
        /// The designer container is disposed only on an explicit Dispose, not on the finalizer
        /// path; Form then releases its own controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended on the tab control, each page and the form, and resumed at the end,
        /// so controls are arranged once after all properties are set. Images are read from the
        /// form's embedded resources by key, such as "pictureBox1.Image".
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DeviceGuidForm));
            this.tabControl1 = new TabControl();
            this.tabPage1 = new TabPage();
            this.buttonOther = new Button();
            this.buttonPhone = new Button();
            this.buttonMP4 = new Button();
            this.buttonPSP = new Button();
            this.pictureBox1 = new PictureBox();
            this.label1 = new Label();
            this.tabPage2 = new TabPage();
            this.buttonNext = new Button();
            this.label9 = new Label();
            this.label8 = new Label();
            this.label7 = new Label();
            this.label6 = new Label();
            this.label5 = new Label();
            this.label4 = new Label();
            this.label3 = new Label();
            this.label2 = new Label();
            this.pictureBox2 = new PictureBox();
            this.tabPage3 = new TabPage();
            this.buttonStart = new Button();
            this.label10 = new Label();
            this.pictureBox3 = new PictureBox();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((ISupportInitialize)this.pictureBox1).BeginInit();
            this.tabPage2.SuspendLayout();
            ((ISupportInitialize)this.pictureBox2).BeginInit();
            this.tabPage3.SuspendLayout();
            ((ISupportInitialize)this.pictureBox3).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Location = new Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(640, 395);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.buttonOther);
            this.tabPage1.Controls.Add(this.buttonPhone);
            this.tabPage1.Controls.Add(this.buttonMP4);
            this.tabPage1.Controls.Add(this.buttonPSP);
            this.tabPage1.Controls.Add(this.pictureBox1);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Location = new Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(3);
            this.tabPage1.Size = new Size(632, 369);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "选择设备";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // buttonOther
            // 
            this.buttonOther.Location = new Point(37, 328);
            this.buttonOther.Name = "buttonOther";
            this.buttonOther.Size = new Size(75, 23);
            this.buttonOther.TabIndex = 5;
            this.buttonOther.Text = "其他设备";
            this.buttonOther.UseVisualStyleBackColor = true;
            this.buttonOther.Click += new EventHandler(this.buttonOther_Click);
            // 
            // buttonPhone
            // 
            this.buttonPhone.Location = new Point(466, 232);
            this.buttonPhone.Name = "buttonPhone";
            this.buttonPhone.Size = new Size(120, 36);
            this.buttonPhone.TabIndex = 4;
            this.buttonPhone.Text = "带存储卡的手机";
            this.buttonPhone.UseVisualStyleBackColor = true;
            this.buttonPhone.Click += new EventHandler(this.buttonPhone_Click);
            // 
            // buttonMP4
            // 
            this.buttonMP4.Location = new Point(249, 232);
            this.buttonMP4.Name = "buttonMP4";
            this.buttonMP4.Size = new Size(120, 36);
            this.buttonMP4.TabIndex = 3;
            this.buttonMP4.Text = "MP4/MP3";
            this.buttonMP4.UseVisualStyleBackColor = true;
            this.buttonMP4.Click += new EventHandler(this.buttonMP4_Click);
            // 
            // buttonPSP
            // 
            this.buttonPSP.Location = new Point(33, 232);
            this.buttonPSP.Name = "buttonPSP";
            this.buttonPSP.Size = new Size(120, 36);
            this.buttonPSP.TabIndex = 2;
            this.buttonPSP.Text = "PSP";
            this.buttonPSP.UseVisualStyleBackColor = true;
            this.buttonPSP.Click += new EventHandler(this.buttonPSP_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = (Image)resources.GetObject("pictureBox1.Image");
            this.pictureBox1.Location = new Point(22, 75);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(583, 151);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("微软雅黑", 14F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new Point(28, 32);
            this.label1.Name = "label1";
            this.label1.Size = new Size(259, 25);
            this.label1.TabIndex = 0;
            this.label1.Text = "选择您要连接到电脑的设备：";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.buttonNext);
            this.tabPage2.Controls.Add(this.label9);
            this.tabPage2.Controls.Add(this.label8);
            this.tabPage2.Controls.Add(this.label7);
            this.tabPage2.Controls.Add(this.label6);
            this.tabPage2.Controls.Add(this.label5);
            this.tabPage2.Controls.Add(this.label4);
            this.tabPage2.Controls.Add(this.label3);
            this.tabPage2.Controls.Add(this.label2);
            this.tabPage2.Controls.Add(this.pictureBox2);
            this.tabPage2.Location = new Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new Padding(3);
            this.tabPage2.Size = new Size(632, 369);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "连接设备";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // buttonNext
            // 
            this.buttonNext.Location = new Point(530, 322);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new Size(75, 23);
            this.buttonNext.TabIndex = 9;
            this.buttonNext.Text = "下一步";
            this.buttonNext.UseVisualStyleBackColor = true;
            this.buttonNext.Click += new EventHandler(this.buttonNext_Click);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.BackColor = Color.Yellow;
            this.label9.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label9.Location = new Point(156, 268);
            this.label9.Name = "label9";
            this.label9.Size = new Size(423, 21);
            this.label9.TabIndex = 8;
            this.label9.Text = "4.完成以上步骤，您将会在“我的电脑”发现新增的盘符。";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.BackColor = Color.Yellow;
            this.label8.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label8.Location = new Point(181, 217);
            this.label8.Name = "label8";
            this.label8.Size = new Size(99, 21);
            this.label8.TabIndex = 7;
            this.label8.Text = "· 大容量存储";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.BackColor = Color.Yellow;
            this.label7.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label7.Location = new Point(181, 196);
            this.label7.Name = "label7";
            this.label7.Size = new Size(99, 21);
            this.label7.TabIndex = 6;
            this.label7.Text = "· 存储卡模式";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = Color.Yellow;
            this.label6.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label6.Location = new Point(181, 175);
            this.label6.Name = "label6";
            this.label6.Size = new Size(83, 21);
            this.label6.TabIndex = 5;
            this.label6.Text = "· 数据传输";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = Color.Yellow;
            this.label5.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label5.Location = new Point(181, 154);
            this.label5.Name = "label5";
            this.label5.Size = new Size(82, 21);
            this.label5.TabIndex = 4;
            this.label5.Text = "· USB连接";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = Color.Yellow;
            this.label4.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label4.Location = new Point(156, 133);
            this.label4.Name = "label4";
            this.label4.Size = new Size(327, 21);
            this.label4.TabIndex = 3;
            this.label4.Text = "3.可能需要在设备上选择以下其中一种模式：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = Color.Yellow;
            this.label3.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new Point(156, 79);
            this.label3.Name = "label3";
            this.label3.Size = new Size(353, 21);
            this.label3.TabIndex = 2;
            this.label3.Text = "2.等待操作系统识别您的设备(10秒~30秒左右)。";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = Color.Yellow;
            this.label2.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new Point(156, 28);
            this.label2.Name = "label2";
            this.label2.Size = new Size(310, 21);
            this.label2.TabIndex = 1;
            this.label2.Text = "1.请把您的设备通过USB线连接到电脑上。";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = (Image)resources.GetObject("pictureBox2.Image");
            this.pictureBox2.Location = new Point(34, 28);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(78, 304);
            this.pictureBox2.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 0;
            this.pictureBox2.TabStop = false;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.buttonStart);
            this.tabPage3.Controls.Add(this.label10);
            this.tabPage3.Controls.Add(this.pictureBox3);
            this.tabPage3.Location = new Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new Padding(3);
            this.tabPage3.Size = new Size(632, 369);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "完成连接";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // buttonStart
            // 
            this.buttonStart.Location = new Point(247, 318);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new Size(120, 27);
            this.buttonStart.TabIndex = 2;
            this.buttonStart.Text = "开始体验";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new EventHandler(this.buttonStart_Click);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new Font("微软雅黑", 13F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label10.Location = new Point(79, 254);
            this.label10.Name = "label10";
            this.label10.Size = new Size(472, 24);
            this.label10.TabIndex = 1;
            this.label10.Text = "当您的设备(盘符)出现在右边的设备列表里，选中它即可。";
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = (Image)resources.GetObject("pictureBox3.Image");
            this.pictureBox3.Location = new Point(104, 34);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new Size(420, 200);
            this.pictureBox3.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox3.TabIndex = 0;
            this.pictureBox3.TabStop = false;
            // 
            // DeviceGuidForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(664, 419);
            this.Controls.Add(this.tabControl1);
            this.MaximizeBox = false;
            this.MaximumSize = new Size(680, 457);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(680, 457);
            this.Name = "DeviceGuidForm";
            this.Text = "设备连接向导";
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            ((ISupportInitialize)this.pictureBox1).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            ((ISupportInitialize)this.pictureBox2).EndInit();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            ((ISupportInitialize)this.pictureBox3).EndInit();
            this.ResumeLayout(false);
        }

        #region Log
        /// <summary>
        /// AddLog fills the type field on a new instance for each button press before serializing
        /// it.
        /// </summary>
        public class DeviceGuidLog : DALMEVIA.PCSuit.UserLog.UserLogBase {
            /// <summary>
            /// This holds the DType number, from 1 for PSP to 4 for other devices.
            /// </summary>
            public int type;

            public override string GetClassName() {
                // This fixed name keys the log entries for this form.
                return "DeviceGuid";
            }
        }
        #endregion
    }
}
