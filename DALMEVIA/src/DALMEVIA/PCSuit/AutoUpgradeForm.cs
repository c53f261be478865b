/*
 * Shows an upgrade prompt for a newly available version, with that version's change log loaded in
 * an embedded WebKit browser, and lets the user install now, be reminded later, or skip this
 * version. The constructor sets a static "shown" flag, builds the designer controls and the
 * browser, and locks the dialog when the branch config marks the upgrade as forced. When a system
 * proxy is configured, a BackgroundWorker runs and its completion handler applies a manual proxy
 * to the browser. Both the install button and form closing persist the skip-version choice through
 * UpdateSetting before the form goes away.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WebKit;

namespace DALMEVIA.PCSuit
{
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class AutoUpgradeForm : Form
    {
        private WebKitBrowser mBrowser;
        private BackgroundWorker mBgWorker;

        /// <summary>
        /// Static, so other code can check through IsAutoUpgradeShowed whether a prompt is already
        /// open; it is set at the start of the constructor and cleared only in FormClosing.
        /// </summary>
        private static bool mIsAutoUpgradeShow = false;
        public static bool IsAutoUpgradeShowed
        {
            get { return mIsAutoUpgradeShow; }
        }

        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.Panel changeLogPanel;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label upgradeMessageLabel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button submitUpgrade;
        private System.Windows.Forms.Button notifyNext;
        private System.Windows.Forms.CheckBox omitUpgrade;

        public AutoUpgradeForm()
        {
            try
            {
                // Set before any step that can throw, so the flag is true even if the rest of
                // construction fails and lands in the catch below.
                mIsAutoUpgradeShow = true;

                InitializeComponent();

                CoreUtils.Common.BranchConfig.UpgradeInfo upgradeConfig = CoreUtils.Common.BranchConfig.GetUpgradeInfo();
                // A null config is treated as non-forced; forced mode disables both dismiss
                // options and hides the title-bar control box.
                if (upgradeConfig != null && upgradeConfig.force)
                {
                    //强制升级
                    omitUpgrade.Enabled = false;
                    notifyNext.Enabled = false;
                    ControlBox = false;
                }

                mBgWorker = new BackgroundWorker();
                mBgWorker.DoWork += BgWorker_DoWork;
                mBgWorker.RunWorkerCompleted += BgWorker_RunWorkerCompleted;

                InitWebKit();

                // The label reads as resource text, the new version, then more resource text,
                // joined by single spaces.
                this.upgradeMessageLabel.Text = DALMEVIA.PCSuit.Properties.Resources.AutoUpgrade_NewPririlor_Text + " " 
               + DALMEVIA.PCSuit.CloudServer.AutoUpgrade.GetInstance().GetNewUpgradeVersion() + " " + DALMEVIA.PCSuit.Properties.Resources.AutoUpgrade_InstallNow_Text;
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the form can still be shown partly initialised, for
                // example without a browser.
                CoreUtils.Common.LogEx.ERROR("[AutoUpgrade]", ex.Message + ex.StackTrace);
            }
        }
        
        /// <summary>
        /// Any failure here leaves mBrowser null, which BgWorker_RunWorkerCompleted checks before
        /// applying a proxy.
        /// </summary>
        private void InitWebKit()
        {
            try
            {
                bool enableDebug = false; //发行版 false
                mBrowser = new WebKit.WebKitBrowser(enableDebug);
                InitWebKitFunc();
                // The query is appended directly to the resource string, so that string must
                // already end with "?" or "&" for the "new" and "old" parameters to parse.
                mBrowser.Url = new Uri(DALMEVIA.PCSuit.Properties.Resources.AutoUpgrade_ChangeLog + "new=" + DALMEVIA.PCSuit.CloudServer.AutoUpgrade.GetInstance().GetNewUpgradeVersion()
                    + "&old=" + CoreUtils.Common.Config.GetApplicationVersion());
                CoreUtils.Network.Utilitis.ProxyMgr.ProxyType type = CoreUtils.Network.Utilitis.ProxyMgr.GetProxyType();
                // The worker starts only when a proxy type other than NONE is reported.
                if (type != CoreUtils.Network.Utilitis.ProxyMgr.ProxyType.NONE)
                {
                    StartSetProxy();
                }
            } 
            catch(Exception)
            {
                mBrowser = null;
            }
        }


        /// <summary>
        /// 初试化显示和控件
        /// </summary>
        void InitWebKitFunc()
        {
            if (mBrowser == null)
                return;
            // The browser fills changeLogPanel, so the designer size of that panel sets the
            // change-log area.
            changeLogPanel.Controls.Add(mBrowser);
            mBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            mBrowser.Location = new System.Drawing.Point(0, 0);
            mBrowser.Margin = new System.Windows.Forms.Padding(0);
            mBrowser.MinimumSize = new System.Drawing.Size(15, 16);
            mBrowser.Name = "webBrowser";
            mBrowser.TabIndex = 0;
            mBrowser.AllowDownloads = false;
            mBrowser.AllowNewWindows = false;
            mBrowser.Visible = true;
        }

        /// <summary>
        /// 启动代理线程
        /// </summary>
        void StartSetProxy()
        {
            mBgWorker.RunWorkerAsync();
        }

        /// <summary>
        /// 后台线程工作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void BgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = "";
            string address = (String)e.Argument;
            if (!String.IsNullOrEmpty(address))
            {
                int start = address.IndexOf("@");
                string host = "";
                if (start != -1)
                {
                    host = address.Substring(start + 1, address.Length - start - 1);
                }
                else
                {
                    host = address;
                }

                int portStart = host.IndexOf(":");
                if (portStart != -1)
                {
                    host = host.Substring(0, portStart);
                }
                if (!String.IsNullOrEmpty(host) && DALMEVIA.PCSuit.Network.InternetUtils.PingHost(host))
                {
                    e.Result = address;
                }
            }
        }

        /// <summary>
        /// Runs on the thread that created the worker, so touching mBrowser here is done on the
        /// form's UI thread.
        /// </summary>
        void BgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (mBrowser != null)
                {
                    //默认情况认为代理是80端口
                    int port = 80;
                    CoreUtils.Network.Utilitis.ProxyMgr.ProxyType type = CoreUtils.Network.Utilitis.ProxyMgr.GetProxyType();
                    // Only a manually entered proxy is pushed to the browser; other non-NONE types
                    // are left unset.
                    if (type == CoreUtils.Network.Utilitis.ProxyMgr.ProxyType.USER_PROXY)
                    {
                        //如果是手动代理服务器，默认80端口
                        CoreUtils.Network.Utilitis.ProxyMgr.Proxy proxy = CoreUtils.Network.Utilitis.ProxyMgr.GetProxy();
                        if (proxy != null)
                        {
                            //代理端口，如果没有获取到则默认80
                            if (!Int32.TryParse(proxy.Port, out port))
                                port = 80;
                            mBrowser.SetProxy(proxy.Ip, port, proxy.User, proxy.Password);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CoreUtils.Common.LogEx.TRACE("[General]", ex.Message + ex.StackTrace);
            }

        }

        
        #region  按钮处理
        /// <summary>
        /// 下次再提示按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void notifyNext_Click(object sender, EventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                CoreUtils.Common.LogEx.ERROR("[AutoUpgrade]", ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Saves the skip choice first, then hands over to AutoInstallUpdate.exe and exits the app;
        /// when the installer file is missing, the user sees a failure message and the form stays
        /// open.
        /// </summary>
        private void submitUpgrade_Click(object sender, EventArgs e)
        {
            try
            {
                UpdateSetting();
                string exeName = CoreUtils.Common.Config.GetOfflineAutoUpgradeFileName();
                if (exeName != null && System.IO.File.Exists(exeName))
                {
                    System.Diagnostics.ProcessStartInfo ps = new System.Diagnostics.ProcessStartInfo();
                    // Three quoted arguments are passed: the downloaded installer path, the
                    // running executable's path, and "0".
                    ps.Arguments = "\"" + exeName + "\"" + " " + "\"" + Application.ExecutablePath + "\"" + " " + "\"" + 0 + "\"";
                    ps.FileName = System.IO.Path.Combine(Application.StartupPath, "AutoInstallUpdate.exe");
                    ps.UseShellExecute = false;
                    ps.CreateNoWindow = true;
                    System.Diagnostics.Process proc = new System.Diagnostics.Process();
                    proc.StartInfo = ps;
                    proc.Start();

                    // Exit comes only after the updater process has started, so a Start failure
                    // goes to the catch and the app keeps running.
                    Application.Exit();
                }
                else
                {
                    CoreUtils.Common.LogEx.ERROR("[AutoUpgrade]", "File name is null");
                    MessageBox.Show(DALMEVIA.PCSuit.Properties.Resources.AutoUpgrade_Failed);
                }

            }
            catch (Exception ex)
            {
                CoreUtils.Common.LogEx.ERROR("[AutoUpgrade]", ex.Message + ex.StackTrace);
                MessageBox.Show(DALMEVIA.PCSuit.Properties.Resources.AutoUpgrade_Failed);
            }
        }

        /// <summary>
        /// Checked stores true plus the new version number; unchecked stores false and clears the
        /// stored version.
        /// </summary>
        private void UpdateSetting()
        {
            if (this.omitUpgrade.Checked)
            {
                CoreUtils.Common.UserSettings.SetKeyValue(CoreUtils.Common.UserSettings.Type.Common_AutoUpgrade_NotNotifyThis, bool.TrueString);
                CoreUtils.Common.UserSettings.SetKeyValue(CoreUtils.Common.UserSettings.Type.Common_AutoUpgrade_NotNofityVersion, DALMEVIA.PCSuit.CloudServer.AutoUpgrade.GetInstance().GetNewUpgradeVersion());
            }
            else
            {
                CoreUtils.Common.UserSettings.SetKeyValue(CoreUtils.Common.UserSettings.Type.Common_AutoUpgrade_NotNotifyThis, bool.FalseString);
                CoreUtils.Common.UserSettings.SetKeyValue(CoreUtils.Common.UserSettings.Type.Common_AutoUpgrade_NotNofityVersion, null);
            }
        }
        #endregion

        private void AutoUpgradeForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close path, including the Application.Exit after installing, so
            // settings are saved even when the user just closes the window.
            mIsAutoUpgradeShow = false;
            UpdateSetting();
        }

        private void omitUpgrade_CheckedChanged(object sender, EventArgs e)
        {
            if (omitUpgrade.Checked)
            {
                // With skipping chosen, the dismiss button reads "Close" instead of "Remind next
                // time".
                this.notifyNext.Text = "关闭";
            }
            else
            {
                this.notifyNext.Text = "下次提醒";
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a fixed 504x400 dialog with no minimize or maximize box and no taskbar entry,
        /// and wires the click, checkbox and closing handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.changeLogPanel = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.upgradeMessageLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.submitUpgrade = new System.Windows.Forms.Button();
            this.notifyNext = new System.Windows.Forms.Button();
            this.omitUpgrade = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // changeLogPanel
            // 
            this.changeLogPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.changeLogPanel.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.changeLogPanel.Location = new System.Drawing.Point(50, 58);
            this.changeLogPanel.Margin = new System.Windows.Forms.Padding(2);
            this.changeLogPanel.Name = "changeLogPanel";
            this.changeLogPanel.Size = new System.Drawing.Size(414, 269);
            this.changeLogPanel.TabIndex = 1;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = DALMEVIA.PCSuit.Properties.Resources.icon;
            this.pictureBox1.Location = new System.Drawing.Point(10, 11);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(30, 32);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // upgradeMessageLabel
            // 
            this.upgradeMessageLabel.AutoSize = true;
            this.upgradeMessageLabel.Location = new System.Drawing.Point(48, 11);
            this.upgradeMessageLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.upgradeMessageLabel.Name = "upgradeMessageLabel";
            this.upgradeMessageLabel.Size = new System.Drawing.Size(307, 13);
            this.upgradeMessageLabel.TabIndex = 3;
            this.upgradeMessageLabel.Text = "星云手机精灵的最新版本已下载完成，是否马上安装？";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(48, 32);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(67, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "更新记录：";
            // 
            // submitUpgrade
            // 
            this.submitUpgrade.Location = new System.Drawing.Point(50, 341);
            this.submitUpgrade.Margin = new System.Windows.Forms.Padding(2);
            this.submitUpgrade.Name = "submitUpgrade";
            this.submitUpgrade.Size = new System.Drawing.Size(100, 23);
            this.submitUpgrade.TabIndex = 5;
            this.submitUpgrade.Text = "退出并安装更新";
            this.submitUpgrade.UseVisualStyleBackColor = true;
            this.submitUpgrade.Click += new System.EventHandler(this.submitUpgrade_Click);
            // 
            // notifyNext
            // 
            this.notifyNext.Location = new System.Drawing.Point(154, 341);
            this.notifyNext.Margin = new System.Windows.Forms.Padding(2);
            this.notifyNext.Name = "notifyNext";
            this.notifyNext.Size = new System.Drawing.Size(68, 23);
            this.notifyNext.TabIndex = 6;
            this.notifyNext.Text = "下次提醒";
            this.notifyNext.UseVisualStyleBackColor = true;
            this.notifyNext.Click += new System.EventHandler(this.notifyNext_Click);
            // 
            // omitUpgrade
            // 
            this.omitUpgrade.AutoSize = true;
            this.omitUpgrade.Location = new System.Drawing.Point(353, 345);
            this.omitUpgrade.Margin = new System.Windows.Forms.Padding(2);
            this.omitUpgrade.Name = "omitUpgrade";
            this.omitUpgrade.Size = new System.Drawing.Size(134, 17);
            this.omitUpgrade.TabIndex = 7;
            this.omitUpgrade.Text = "不再提示本版本升级";
            this.omitUpgrade.UseVisualStyleBackColor = true;
            this.omitUpgrade.CheckedChanged += new System.EventHandler(this.omitUpgrade_CheckedChanged);
            // 
            // AutoUpgradeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(498, 372);
            this.Controls.Add(this.omitUpgrade);
            this.Controls.Add(this.notifyNext);
            this.Controls.Add(this.submitUpgrade);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.upgradeMessageLabel);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.changeLogPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(504, 400);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(504, 400);
            this.Name = "AutoUpgradeForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "星云手机精灵升级啦！";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AutoUpgradeForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
