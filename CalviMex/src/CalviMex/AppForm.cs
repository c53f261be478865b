/*
 * Shows a package file's name, version, size, minimum Android level, icon and permission list in a
 * fixed dialog, and installs the package to a phone over ADB on a background thread. A path comes
 * from the constructor or a file drop. When the path carries a special prefix it is treated as a
 * URL: a BackgroundWorker downloads it to TEMP while a UI timer animates a progress figure, and
 * the completed handler passes the downloaded file to the same display routine. readApk_andShow
 * builds the permission rows and records the heights that the show/hide handlers and ResizeWindow
 * later use to grow or shrink the window. Installing copies the file to a temp name, calls the ADB
 * controller, and marshals an error code and message back to the UI thread through Invoke.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Net;
using System.ComponentModel;
using CoreUtils.Common;
using System.Collections.Generic;
using System.Web.UI;
using AdbInstaller;
using SizeFormatting;

namespace CalviMex
{
    public partial class AppForm : Form
    {
        /// <summary>
        /// Height in pixels of one permission title row. It is also the gap after each permission
        /// entry, the offset of a detail line below its title, and the room kept for the show/hide
        /// link.
        /// </summary>
        private const int deafultlabelheight = 20;

        /// <summary>
        /// Signature used to marshal the install result from the worker thread back to
        /// InstallProcessMsg through Control.Invoke; errcode 0 means success.
        /// </summary>
        public delegate void InstallMsg(int errcode, string msg);

        /// <summary>
        /// Opened through the shell by the client button when no local executable path exists.
        /// </summary>
        private const string mInstallUrl = "http://norvitec.example/download.html?type=third&src=anzhuangqi";

        /// <summary>
        /// Path of the package currently shown, which the install thread copies. After a download
        /// completes it is replaced by the downloaded temp file.
        /// </summary>
        private string apkfilepath;

        /// <summary>
        /// Designer-sized window dimensions, captured once in the constructor so that every later
        /// height is computed from the same base.
        /// </summary>
        private int winformdefaultheight;
        private int winformdefaultwidth;

        /// <summary>
        /// Diagnostic text appended by the install thread: temp directory lookups, copy failures
        /// and the ADB controller's trace.
        /// </summary>
        private string tracemsg;

        /// <summary>
        /// Full path of the client executable, or null when none was found. It decides both the
        /// client button's caption and what a click on it does.
        /// </summary>
        private string wdjexeparth;

        public AppForm(string path)
        {
            InitializeComponent();
            tracemsg = "";
            bgWorker = new BackgroundWorker();
            mTimer = new System.Windows.Forms.Timer();
            apkfilepath = path;
            // These are read after InitializeComponent, so they hold the designer's size rather
            // than a size set by a later resize.
            winformdefaultheight = this.Height;
            winformdefaultwidth = this.Width;
            // The worker downloads off the UI thread, and its completed handler runs back on the
            // UI thread, where it may update labels.
            bgWorker.DoWork += new DoWorkEventHandler(bgWorker_DoWork);
            bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgWorker_RunWorkerCompleted);
        }

        private void AppForm_Load(object sender, EventArgs e)
        {
            // When this lookup yields null, an executable in the application's base directory is
            // used instead. If neither exists, the client button switches to its install caption.
            this.wdjexeparth = getFENVILIAInstancePath();
            if (this.wdjexeparth == null && System.IO.File.Exists(System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "norvitec.exe") == true)
            {
                this.wdjexeparth = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "norvitec.exe";
            }
            if (this.wdjexeparth == null)
            {
                button_open_client.Text = "安装青橙手机精灵";
            }
            // With no path given at start-up, the form shows a hint and waits for a file drop,
            // which calls setInstallApkPath.
            if ( apkfilepath == null )
            {
                this.label_msg.Text = "可以把.apk文件拖入此窗口进行安装。";
                return;
            }
            setInstallApkPath(apkfilepath);
        }

        private string getFENVILIAInstancePath()
        {
            try
            {
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Routes a path. Null reports an error, the special URL prefix starts a download, a
        /// missing file reports its path, and anything else is parsed and displayed. The prefix
        /// test runs before File.Exists because a URL is not a local file, and it ignores case. Any
        /// exception ends up in the message label.
        /// </summary>
        private void setInstallApkPath(string path)
        {
            try
            {
                this.apkfilepath = path;
                if (path == null)
                {
                    this.label_msg.Text = "文件路径为空无法安装软件。";
                    return;
                }
                if (path.StartsWith("wdjapk", true, null))
                {
                    tryInstallFileByFENVILIAApk(path);
                    return;
                }
                if (System.IO.File.Exists(path) == false)
                {
                    this.label_msg.Text = "文件不存在：" + path;
                    return;
                }
                readApk_andShow(path);
            }
            catch (Exception e)
            {
                this.label_msg.Text = "加载安装地址异常：" + e.Message;
            }
        }

        /// <summary>
        /// Resets the labels, window and permission panel, then reads the manifest through
        /// ApkHelper. It fills in the name (the manifest label, else the file name), the version
        /// with the formatted file size, the minimum Android version, and the icon (the manifest's
        /// icon location, else the designer image). Permissions flagged dangerous go directly into
        /// permissionPanel; the others go into a hidden nested panel that a link reveals.
        /// </summary>
        private void readApk_andShow(string apkPath)
        {
            label_filename.Text = "";
            label_version.Text = "";
            label_reqversion.Text = "";
            // Undoes any enlargement left by a previously shown package before the new one is laid
            // out.
            this.MinimumSize = new Size(winformdefaultwidth, winformdefaultheight);
            this.Height = winformdefaultheight;
            permissionPanel.Height = deafultlabelheight;
            permissionPanel.Controls.Clear();
            this.label_msg.Text = apkPath;
            string tempPath = System.Environment.GetEnvironmentVariable("TEMP");
            if (tempPath == null)
            {
                tempPath = "C:\\";
            }
            string label = "";
            string version_name = "";
            string icon_url = "";
            string min_sdk_version = "";
            string package = "";
            string initial_code = "";
            List<string> usesPermissions = new List<string>();
            List<ApkHelper.PermissionDescription> PermissionsDes = null;
            ApkHelper.GetApkManifestInfo(apkPath, out version_name, out package, out min_sdk_version, out initial_code, out label, out icon_url, out usesPermissions, out PermissionsDes);
            System.IO.FileInfo f = new System.IO.FileInfo(apkPath);
            if ( label != null && label != "" )
            {
                label_filename.Text = label == null ? "" : label;
            }
            else
            {
                label_filename.Text = System.IO.Path.GetFileName(apkPath) == null ? "" : System.IO.Path.GetFileName(apkPath);
            }
            label_version.Text = version_name + " - " + SizeFormatter.FormatSize(f.Length);
            // A null minimum SDK is shown as the lowest Android release.
            if ( min_sdk_version != null )
            {
                label_reqversion.Text = "最低要求 " + ApkHelper.ApiVerToAndroidVer(min_sdk_version);
            }
            else
            {
                label_reqversion.Text = "最低要求 Android 1.0";
            }
            this.label_msg.Text = Properties.Resources.Install_Text;
            if(icon_url != null && icon_url != "")
            {
                this.picture_box.ImageLocation = icon_url;
            }
            else
            {
                System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(AppForm));
                this.picture_box.Image = ((System.Drawing.Image)(resources.GetObject("picture_box.Image")));
            }
            // Running y offset of the dangerous rows. Each entry places an alert icon at x 5 and a
            // bold title at x 21 on the same y, puts the detail one row lower, then advances by
            // title height plus detail height plus one row. For example, a detail label 13 pixels
            // high makes the entry add 20 + 13 + 20 = 53.
            this.mHighPermissionHeight = 0;
            if ( PermissionsDes  != null )
            {
                for (int i = 0; i < PermissionsDes.Count; ++i)
                {
                    ApkHelper.PermissionDescription item = PermissionsDes[i];
                    if (item.isDanger == true)
                    {
                        PictureBox pIcon = new PictureBox();
                        pIcon.SizeMode = PictureBoxSizeMode.Zoom;
                        pIcon.Size = new Size(16, 16);
                        pIcon.Image = Properties.Resources.alert_14x14;
                        pIcon.Location = new Point(5, 5 + this.mHighPermissionHeight);
                        this.permissionPanel.Controls.Add(pIcon);
                        Label high_label = new Label();
                        high_label.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
                        high_label.Text = item.label;
                        high_label.Width = this.permissionPanel.Width - 45;
                        high_label.AutoSize = false;
                        high_label.Height = deafultlabelheight;
                        high_label.Location = new Point(21, 5 + this.mHighPermissionHeight);
                        this.permissionPanel.Controls.Add(high_label);
                        Label high_detail_label = new Label();
                        high_detail_label.Text = item.detail;
                        high_detail_label.AutoSize = true;
                        // A MaximumSize with zero height lets AutoSize wrap the detail text at the
                        // panel width minus 45 and grow downward.
                        high_detail_label.MaximumSize = new Size(this.permissionPanel.Width - 45, 0);
                        high_detail_label.Location = new Point(21, 5 + this.mHighPermissionHeight + deafultlabelheight);
                        this.permissionPanel.Controls.Add(high_detail_label);
                        this.mHighPermissionHeight += high_label.Height + high_detail_label.Height + deafultlabelheight;
                    }
                }
            }
            // Link that reveals the non-dangerous list. It sits just below the last dangerous row,
            // at the same y where the hidden low panel is placed, so the link and the panel swap
            // places.
            this.showPermission = new Label();
            this.showPermission.Text = Properties.Resources.ShowOtherPermission;
            this.showPermission.AutoSize = true;
            this.showPermission.MaximumSize = new Size(this.permissionPanel.Width - 45, 0);
            this.showPermission.Location = new Point(5, this.mHighPermissionHeight);
            this.showPermission.Click += new System.EventHandler(this.ShowLowPermissionPanel);
            this.showPermission.ForeColor = Color.SteelBlue;
            this.showPermission.Height = deafultlabelheight;
            this.permissionPanel.Controls.Add(showPermission);
            // Same row layout as above, but inside lowPermissionPanel with its own offset and no
            // icon. The panel sizes itself to its content, capped at permissionPanel's width.
            this.mLowPermissionHight = 0;
            lowPermissionPanel = new Panel();
            lowPermissionPanel.Location = new Point(0, this.mHighPermissionHeight);
            lowPermissionPanel.MaximumSize = new Size(this.permissionPanel.Width, 0);
            lowPermissionPanel.AutoSize = true;
            if (PermissionsDes != null)
            {
                for (int i = 0; i < PermissionsDes.Count; ++i)
                {
                    ApkHelper.PermissionDescription item = PermissionsDes[i];
                    if (item.isDanger == false)
                    {
                        Label high_label = new Label();
                        high_label.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
                        high_label.Text = item.label;
                        high_label.Width = this.permissionPanel.Width - 45;
                        high_label.AutoSize = false;
                        high_label.Height = deafultlabelheight;
                        high_label.Location = new Point(21, 5 + mLowPermissionHight);
                        this.lowPermissionPanel.Controls.Add(high_label);
                        Label high_detail_label = new Label();
                        high_detail_label.Text = item.detail;
                        high_detail_label.AutoSize = true;
                        high_detail_label.MaximumSize = new Size(this.permissionPanel.Width - 45, 0);
                        high_detail_label.Location = new Point(21, 5 + mLowPermissionHight + deafultlabelheight);
                        this.lowPermissionPanel.Controls.Add(high_detail_label);
                        this.mLowPermissionHight += high_label.Height + high_detail_label.Height + deafultlabelheight;
                    }
                }
            }
            // Link inside the low panel, placed after its last entry, that collapses the panel
            // again.
            this.lowPermissionHide = new Label();
            this.lowPermissionHide.Text = Properties.Resources.ShowHightPermissionOnly;
            this.lowPermissionHide.AutoSize = true;
            this.lowPermissionHide.MaximumSize = new Size(this.permissionPanel.Width - 45, 0);
            this.lowPermissionHide.Location = new Point(5, this.mLowPermissionHight);
            this.lowPermissionHide.Click += new System.EventHandler(this.HideLowPermissionPanel);
            this.lowPermissionHide.ForeColor = Color.SteelBlue;
            this.lowPermissionHide.Height = deafultlabelheight;
            this.lowPermissionPanel.Controls.Add(this.lowPermissionHide);

            this.lowPermissionPanel.Location = new Point(0, this.mHighPermissionHeight);
            this.lowPermissionPanel.Visible = false;
            this.permissionPanel.Controls.Add(this.lowPermissionPanel);
            // At first only the dangerous rows plus one row for the link show. With no dangerous
            // permissions the panel is just 20 pixels high.
            this.permissionPanel.Height = this.mHighPermissionHeight + deafultlabelheight;
            ResizeWindow();
        }

        /// <summary>
        /// Collapses the low list and brings back the link. With no dangerous rows it uses 78, the
        /// designer height of permissionPanel, instead of the 20 pixels readApk_andShow sets in
        /// that case.
        /// </summary>
        private void HideLowPermissionPanel(object sender, EventArgs e)
        {
            if(lowPermissionPanel != null)
            {
                lowPermissionPanel.Visible = false;
            }
            showPermission.Visible = true;
            this.permissionPanel.Height = this.mHighPermissionHeight == 0 ? 78 : this.mHighPermissionHeight + deafultlabelheight;
            ResizeWindow();

        }

        /// <summary>
        /// Expands the panel to the dangerous offset plus the low offset plus one row; ResizeWindow
        /// caps the result.
        /// </summary>
        private void ShowLowPermissionPanel(object sender, EventArgs e)
        {
            showPermission.Visible = false;
            if (lowPermissionPanel != null)
            {
                lowPermissionPanel.Visible = true;
            }
            this.permissionPanel.Height = this.mHighPermissionHeight + this.mLowPermissionHight + deafultlabelheight;
            ResizeWindow();
        }

        /// <summary>
        /// Caps the permission panel at 250 pixels, scrolling beyond that, and sets the window to
        /// the default height plus the panel height minus 80. For example, a 140-pixel panel gives
        /// default + 60, and a 400-pixel panel is clipped to 250, giving default + 170. MinimumSize
        /// is set as well, so the window cannot be shrunk over the panel. The install button is
        /// also re-enabled here.
        /// </summary>
        private void ResizeWindow()
        {
            if (permissionPanel.Height > 250)
            {
                permissionPanel.AutoScroll = true;
                permissionPanel.Height = 250;
            }
            int wheight = this.winformdefaultheight + this.permissionPanel.Height - 80;
            this.MinimumSize = new Size(winformdefaultwidth, wheight);
            this.Height = wheight;
            button_install.Enabled = true;
        }

        /// <summary>
        /// Strips the prefix to get the URL, resets the progress counter and starts a 50 ms timer
        /// before handing the URL to the worker. RunWorkerAsync throws while the worker is busy;
        /// the catch reports this and stops the timer.
        /// </summary>
        private void tryInstallFileByFENVILIAApk(string apkUrl)
        {
            try
            {
                string url = apkUrl.Replace("wdjapk://", "");
                this.label_msg.Text = "正在下载(00.00%)......";
                mCounter = 0;
                mTimer.Stop();
                mTimer.Tick += new EventHandler(showProgress);
                mTimer.Interval = 50;
                mTimer.Start();
                bgWorker.RunWorkerAsync(url);
            }
            catch (Exception e)
            {
                this.label_msg.Text = "启动下载失败：" + e.Message;
                if (mTimer != null)
                {
                    mTimer.Stop();
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread and downloads into TEMP, or C:\ when TEMP is unset, under a
        /// name made unique by the current tick count. The result is always a Pair: 0 with the file
        /// path, or 1 with an error message, so no exception escapes to the completed handler.
        /// </summary>
        private void bgWorker_DoWork(object sender, DoWorkEventArgs args)
        {
            string url = args.Argument + "";
            try
            {
                string tempPath = System.Environment.GetEnvironmentVariable("TEMP");
                if (tempPath == null)
                {
                    tempPath = "C:\\";
                }
                string tempfile = System.IO.Path.Combine(tempPath, "temp");
                tempfile += DateTime.Now.Ticks;
                tempfile += ".apk";
                WebClient client = new WebClient();
                client.DownloadFile(url, tempfile);
                args.Result = new Pair(0, tempfile);
            }
            catch (Exception e)
            {
                string err = "下载文件失败：" + e.Message;
                args.Result = new Pair(1, err);
            }
        }

        /// <summary>
        /// Runs on the UI thread after the download. It stops the timer, then either shows the
        /// error text or adopts the downloaded file as the current package and displays it.
        /// </summary>
        private void bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                if(mTimer != null)
                {
                    mTimer.Stop();
                }
                this.label_msg.Text = "下载完成(100.00%)......";
                Pair pair = (Pair)args.Result;
                int result = (int)pair.First;
                string output = (string)pair.Second;
                if (result != 0)
                {
                    this.label_msg.Text = output;
                    return;
                }
                apkfilepath = output;
                readApk_andShow(output);
            }
            catch (Exception e)
            {
                this.label_msg.Text = "下载安装文件失败：" + e.Message;
            }
        }

        /// <summary>
        /// Simulated progress in hundredths of a percent. Each tick adds the clock ticks modulo
        /// (101 minus the whole percent), so steps shrink as the count grows: 0–100 at 0, 0–50 at
        /// 5000, 0–1 at 9900. From 9899 the most reachable is 9901, so the counter never passes
        /// 10000 and the divisor never hits zero. The timer is stopped on entry and restarted only
        /// below 10000; a count of 1234 shows as 12.34%.
        /// </summary>
        private void showProgress(object sender, EventArgs e)
        {
            mTimer.Stop();
            mCounter += DateTime.Now.Ticks % (101 - mCounter / 100);
            if (mCounter < 10000)
            {
                mTimer.Enabled = true;
                this.label_msg.Text = string.Format("正在下载({0:D2}.{1:D2}%)......", mCounter / 100, mCounter % 100);
            }
        }

        /// <summary>
        /// Install worker run on its own thread. Error codes are -10 for no path, -11 for a missing
        /// file, -20 for no temp directory, -30 for no ADB controller, -40 for a failed install
        /// with the controller's message, -50 for any other exception, and 0 for success. The
        /// result is passed back through Invoke on every path.
        /// </summary>
        private void InstallApkMsgthread()
        {
            int errcode = -1;
            string err = "启动错误";
            try
            {
                string filepath = apkfilepath;
                if (filepath == null)
                {
                    errcode = -10;
                    err = "文件名无效";
                }
                else if (System.IO.File.Exists(filepath) == false)
                {
                    errcode = -11;
                    err = "文件" + filepath + "不存在";
                }
                else
                {
                    // The temp directory falls back from the TEMP variable to the application base
                    // directory. If it is still null, err is replaced by the -20 message.
                    string tempPath = null;
                    try
                    {
                        tracemsg += "To Get TEMP";
                        tempPath = System.Environment.GetEnvironmentVariable("TEMP");
                        tracemsg += tempPath;
                        tracemsg += "\r\n";
                        if ( tempPath == null )
                        {
                            tracemsg += "To Get ApplicationBase";
                            tempPath = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
                            tracemsg += tempPath;
                            tracemsg += "\r\n";
                        }
                        if (tempPath == null)
                        {
                            tracemsg += "To Get C:";
                            tempPath = System.Environment.GetEnvironmentVariable("C:\\");
                            tracemsg += tempPath;
                            tracemsg += "\r\n";
                        }
                    }
                    catch (Exception e)
                    {
                        err += e.Message;
                        tempPath = null;
                    }
                    if (tempPath == null)
                    {
                        errcode = -20;
                        err = "获取下载目录失败";
                    }
                    else
                    {
                        // Installs from a copy under a fixed temp name. If that name exists, the
                        // loop tries numbered names (1) through (10), and if (10) also exists it
                        // is overwritten.
                        string tempApkFilePath = System.IO.Path.Combine(tempPath, "APK_Temp_Name.apk");
                        try
                        {
                            int retry = 0;
                            while (retry++ < 10 && System.IO.File.Exists(tempApkFilePath) == true)
                            {
                                tempApkFilePath = System.IO.Path.Combine(tempPath, "APK_Temp_Name(" + retry + ").apk");
                            }
                            System.IO.File.Copy(filepath, tempApkFilePath, true);
                        }
                        catch (Exception e)
                        {
                            tracemsg += tempApkFilePath;
                            tracemsg += " Copy Exception\r\n";
                            err += e.Message;
                        }
                        // If the copy failed, the original file is installed instead and never
                        // deleted, so only a temp copy is ever removed.
                        bool isdeltempFile = true;
                        if (System.IO.File.Exists(tempApkFilePath) == false)
                        {
                            tempApkFilePath = filepath;
                            isdeltempFile = false;
                        }
                        AdbController tool = AdbController.Instance;
                        if (tool == null)
                        {
                            errcode = -30;
                            err = "无法ADB连接手机";
                        }
                        else
                        {
                            // InstallApk's result becomes 0 or -40. On failure, the controller's
                            // error and trace text are taken over.
                            errcode = tool.InstallApk(tempApkFilePath) == true ? 0 : -40;
                            if (errcode != 0)
                            {
                                err = tool.error;
                                tracemsg += tool.trace;
                            }
                            else
                            {
                                err = "";
                            }
                            if ( isdeltempFile )
                            {
                                System.IO.File.Delete(tempApkFilePath);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                errcode = -50;
                err = ": " + e.Message;
                Console.WriteLine("InstallApkThread Exception " + e.Message);
            }
            // Invoke runs InstallProcessMsg on the UI thread and blocks this thread until it
            // returns, because labels must not be touched from here.
            InstallMsg msg = new InstallMsg(this.InstallProcessMsg);
            this.Invoke(msg, errcode, err);
        }

        /// <summary>
        /// Shows success, else the error text when there is one, else the numeric code. It also
        /// re-enables dropping, which button_install_Click turned off for the duration.
        /// </summary>
        private void InstallProcessMsg(int errcode, string msg)
        {
            if (errcode == 0)
            {
                label_msg.Text = "安装成功，青橙手机精灵里还有更多有意思的软件哦。";
            }
            else if ( string.IsNullOrEmpty(msg) == false )
            {
                label_msg.Text = "安装失败" + msg + "，您可以尝试用青橙手机精灵完整版进行重试。";
            }
            else
            {
                label_msg.Text = "安装失败：" + errcode + "，您可以尝试用青橙手机精灵完整版进行重试。";
            }
            this.AllowDrop = true;
        }
        
        private void button_install_Click(object sender, EventArgs args)
        {
            try
            {
                // A drop during the install would replace apkfilepath while the worker reads it,
                // so dropping stays off until InstallProcessMsg runs.
                this.AllowDrop = false;
                this.label_msg.Text = "正在安装软件......";
                Thread thread = new Thread(InstallApkMsgthread);
                // As a background thread, the install does not keep the process alive if the
                // window closes mid-install.
                thread.IsBackground = true;
                thread.Start();
            }
            catch (Exception e)
            {
                this.label_msg.Text = "安装软件异常：" + e.Message;
            }
        }
        
        private void button_close_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// File.Exists returns false for a null path, so with no client executable the install URL
        /// is opened through the shell. Launch errors are ignored.
        /// </summary>
        private void button_open_client_Click(object sender, EventArgs e)
        {
            try
            {
                if(System.IO.File.Exists(this.wdjexeparth))
                {
                    Process.Start(this.wdjexeparth);
                    // The form closes only after the local client has been started.
                    Close();
                }
                else
                {
                    Process.Start(AppForm.mInstallUrl);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only file-drop data is accepted; anything else shows the no-drop cursor.
        /// </summary>
        private void AppForm_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.All;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void AppForm_DragDrop(object sender, DragEventArgs e)
        {
            // Only the first of several dropped files is used.
            string urlfilepath = ((Array)e.Data.GetData(DataFormats.FileDrop)).GetValue(0).ToString();
            this.setInstallApkPath(urlfilepath);
        }
    }
}
