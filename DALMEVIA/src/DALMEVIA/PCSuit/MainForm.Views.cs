/*
 * Keeps the main window's visible state in step with device connection and records connection
 * events in the user-action log. The logging helpers read the current devices from mDeviceMonitor,
 * which InitializeViews takes from ConnectionMgr; each helper builds a log object, serializes it
 * to JSON with Json.NET and hands it to UserActionLog. The tab bar images come from three sources:
 * SetTabEnable picks on/off images, SetFocusedButton and SetButtonFocusImage apply the focus
 * image, and the hover/leave handlers swap in the hover image. These all share mButtonFocused to
 * decide which button keeps its focus image. The constructor only prepares fields and controls;
 * views, the device monitor and background work are started later by InitializeViews and
 * OnFormShown.
 */
using DALMEVIA.PCSuit.UserLog.Action.General;
namespace DALMEVIA.PCSuit
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using WebKit;
    using System.Threading;

    using CoreUtils.Async;
    using CoreUtils.DeviceMgr;
    using CoreUtils.DeviceMgr.Model;
    using CoreUtils.DeviceMgr.Utility;

    using Newtonsoft.Json;
    using System.Diagnostics;
    using DALMEVIA.PCSuit.CloudServer;
    using DALMEVIA.PCSuit.Cache;
    using DALMEVIA.PCSuit.UserLog.Action;
    using DALMEVIA.PCSuit.UserLog.Action.Performance;
    using DALMEVIA.PCSuit.UserLog;
    using DALMEVIA.PCSuit;
    using System.Timers;
    using DALMEVIA.PCSuit.Network.ConnectionService;
    using DALMEVIA.PCSuit.View;
    using CoreUtils.Common;
    using DALMEVIA.PCSuit.View.Toolbar;
    using DALMEVIA.PCSuit.View.Welcome;
    using WebResourceDeployment;

    public partial class MainForm : Form, DALMEVIA.PCSuit.View.Toolbar.IToolbarImp
    {
        /// <summary>
        /// No device is connected any more, go back to the disconnected view
        /// </summary>
        private void HandleNoDevicesState()
        {
            // Stops the adapter network, drops cached system info and the known-device list, then
            // shows the disconnected view; all teardown happens before the view switch.
            AdapterWatcher.GetInstance().StopAdapterNetwork();
            CacheDeviceSystemSync.GetInstance().ClearCacheDeviceSystemInfo();
            ClearKnownDevices();
            LogEx.TRACE("[Form]", "NotificationNoDevices");
            this.SwitchToDisconnectView();
        }

        /// <summary>
        /// Snapshots root permission, the working storage and Android devices, the device lists and
        /// mAdbDeviceList into a SuccessConnectLog. Any exception, including one from the logging
        /// itself, is swallowed so the caller's connect flow continues.
        /// </summary>
        private void LogSuccessfulConnect(DeviceInfo.TYPE deviceType)
        {
            try
            {
                SuccessConnectLog log = new SuccessConnectLog();
                log.deviceType = deviceType;
                log.hasRootPermission = ConnectionMgr.GetInstance().GetDeviceMgr().CheckRootPermission();
                log.workingMassStorageDevice = mDeviceMonitor.ConnectedStorageDevice;
                log.workingCompositeDevice = mDeviceMonitor.ConnectedAndroidDevice;
                log.massStorageList = mDeviceMonitor.GetStorageDevices(false);
                log.compositeDeviceList = mDeviceMonitor.GetAndroidDevices(false);
                log.adbDeviceList = mAdbDeviceList;
                UserActionLog.GetInstance().AddLog(new LogDataItem(log.GetClassName(), JsonConvert.SerializeObject(log)), true);

                // Marks a handset or USB storage connection by storing the key "<DeviceName>_ever"
                // with value "EverSuccessConnected"; for a device named X the key is "X_ever".
                if (deviceType == DeviceInfo.TYPE.HANDSET || deviceType == DeviceInfo.TYPE.USBSTORAGE)
                {
                    // The mark is written only the first time: if no Android device is connected,
                    // or the key already has a value, nothing is stored.
                    if (null != mDeviceMonitor.ConnectedAndroidDevice
                        && Config.GetConfigValue(mDeviceMonitor.ConnectedAndroidDevice.physicalDevice.DeviceName + "_ever") == null)
                    {
                        Config.SetConfigValue(mDeviceMonitor.ConnectedAndroidDevice.physicalDevice.DeviceName + "_ever", "EverSuccessConnected");
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same snapshot as LogSuccessfulConnect except that root permission is not queried;
        /// exceptions are swallowed.
        /// </summary>
        private void LogUnsuccessfulConnect(DeviceInfo.TYPE deviceType)
        {
            try
            {
                ConnectUnsuccessLog log = new ConnectUnsuccessLog();
                log.deviceType = deviceType;
                log.workingMassStorageDevice = mDeviceMonitor.ConnectedStorageDevice;
                log.workingCompositeDevice = mDeviceMonitor.ConnectedAndroidDevice;
                log.massStorageList = mDeviceMonitor.GetStorageDevices(false);
                log.compositeDeviceList = mDeviceMonitor.GetAndroidDevices(false);
                log.adbDeviceList = mAdbDeviceList;
                UserActionLog.GetInstance().AddLog(new LogDataItem(log.GetClassName(), JsonConvert.SerializeObject(log)), true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Records why a new connection failed, together with the connected Android device, the
        /// driver currently in use and the Windows bitness and version; exceptions are swallowed.
        /// </summary>
        private void LogNewConnectFailure(FailReason failReason, DeviceInfo.TYPE deviceType)
        {
            try
            {
                NewConnectUnsuccessLog log = new NewConnectUnsuccessLog();
                log.failReason = failReason;
                log.deviceType = deviceType;
                log.workingCompositeDevice = mDeviceMonitor.ConnectedAndroidDevice;
                log.currentDriver = CoreUtils.DeviceMgr.DriverManager.GetInstance().CurrentDriver;
                log.os = new OSEnvironment(WindowsHelper.GetWindowsBit(), WindowsHelper.GetWindowsVersion());
                UserActionLog.GetInstance().AddLog(new LogDataItem(log.GetClassName(), JsonConvert.SerializeObject(log)), true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes a handset connect-rate entry only while an Android device is connected; with none
        /// connected nothing is logged. isNewDevice is the inverse of the device's
        /// isEverSuccessConnected flag, and the connection type is always HANDSET.
        /// </summary>
        private void LogConnectRate(bool isFinalSuccess, bool isConnectionGuide, FailReason failReason)
        {
            try
            {
                if (null != mDeviceMonitor.ConnectedAndroidDevice)
                {
                    ConnectRateLog log = new ConnectRateLog();
                    log.isNewDevice = !mDeviceMonitor.ConnectedAndroidDevice.isEverSuccessConnected;
                    log.isFinalSuccess = isFinalSuccess;
                    log.isConnectionGuide = isConnectionGuide;
                    log.failReason = failReason;
                    log.connectionType = DeviceInfo.TYPE.HANDSET;
                    UserActionLog.GetInstance().AddLog(new LogDataItem(log.GetClassName(), JsonConvert.SerializeObject(log)), true);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Mass storage connect-rate entry: isNewDevice and isConnectionGuide are always false.
        /// Unlike the other helpers, a failure here is traced instead of silently dropped.
        /// </summary>
        private void LogMassStorageConnectRate(bool isFinalSuccess, FailReason failReason)
        {
            try
            {
                ConnectRateLog log = new ConnectRateLog();
                log.isNewDevice = false;
                log.isFinalSuccess = isFinalSuccess;
                log.isConnectionGuide = false;
                log.failReason = failReason;
                log.connectionType = DeviceInfo.TYPE.USBSTORAGE;
                UserActionLog.GetInstance().AddLog(new LogDataItem(log.GetClassName(), JsonConvert.SerializeObject(log)), true);
            }
            catch (Exception ex)
            {
                LogEx.TRACE("[LOG]", ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Logs a disconnect at most once per recorded device. Nothing is logged when no device is
        /// recorded in WelcomeView.ConnectDevice, or when the recorded device is a Wi-Fi or unknown
        /// device.
        /// </summary>
        private void LogDisconnect(ConnectCondition condition)
        {
            if (null == WelcomeView.ConnectDevice
                || WelcomeView.ConnectDevice.Type == DeviceInfo.TYPE.WIFIDEVICE
                || WelcomeView.ConnectDevice.Type == DeviceInfo.TYPE.UNKNOWN)
            {
                return;
            }

            // For a handset, the device counts as still attached when any listed Android device
            // has the recorded instance ID. In that case the method returns, keeping ConnectDevice
            // and writing no log.
            if (WelcomeView.ConnectDevice.Type == DeviceInfo.TYPE.HANDSET)
            {
                List<AndroidDevice> androidDevices = mDeviceMonitor.GetAndroidDevices(true);
                bool found = false;
                foreach (AndroidDevice device in androidDevices)
                {
                    // string.Equals compares ordinally and case-sensitively, and two null IDs
                    // compare equal.
                    if (string.Equals(device.deviceID, WelcomeView.ConnectDevice.physicalDevice.DeviceInstanceId))
                    {
                        found = true;
                        break;
                    }
                }
                if (found)
                {
                    return;
                }
            }

            try
            {
                // Clearing ConnectDevice first means a repeated call for the same disconnect
                // returns at the null check above. The field is cleared even if building or adding
                // the log then fails.
                WelcomeView.ConnectDevice = null;
                DisconnectLog log = new DisconnectLog();
                log.connectCondition = condition;
                UserActionLog.GetInstance().AddLog(new LogDataItem(log.GetClassName(), JsonConvert.SerializeObject(log)), true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds a USB insert or remove entry with no JSON payload and passes false as the second
        /// AddLog argument, where the other helpers pass true.
        /// </summary>
        private void LogUsbEvent(bool isInserted)
        {
            try
            {
                UserLogBase log = null;
                if (isInserted)
                {
                    log = new USBInsertEvent();
                }
                else
                {
                    log = new USBRemoveEvent();
                }
                UserActionLog.GetInstance().AddLog(new LogDataItem(log.GetClassName(), null), false);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shows the connection guide as a modal dialog owned by this form and blocks until the
        /// user closes it.
        /// </summary>
        private void ShowDeviceGuide()
        {
            DeviceGuidForm guideForm = new DeviceGuidForm();
            guideForm.WindowState = FormWindowState.Normal;
            guideForm.StartPosition = FormStartPosition.CenterScreen;
            guideForm.ShowDialog(this);
        }

        /// <summary>
        /// Enable or disable the tab buttons
        /// </summary>
        public void SetTabEnable(bool phoneRelated, bool mediaRalated, bool phoneOn, bool mediaOn)
        {
            // The Welcome tab shows its "on" image when either group is related, otherwise its
            // "off" image, and it stays enabled in both cases.
            if (phoneRelated || mediaRalated)
            {
                if (this.buttonWelcome.Image != DALMEVIA.PCSuit.Properties.Resources.welcome_on)
                {
                    this.buttonWelcome.Image = (Image)DALMEVIA.PCSuit.Properties.Resources.welcome_on;
                }
            }
            else if (this.buttonWelcome.Image != DALMEVIA.PCSuit.Properties.Resources.welcome_off)
            {
                this.buttonWelcome.Image = (Image)DALMEVIA.PCSuit.Properties.Resources.welcome_off;
            }
            this.buttonWelcome.Enabled = true;

            // A phone tab needs both flags; for example phoneRelated = true with phoneOn = false
            // leaves Contacts and SMS showing "off" and disabled.
            bool phoneEnabled = phoneRelated && phoneOn;
            this.buttonContacts.Image = phoneEnabled ? (Image)DALMEVIA.PCSuit.Properties.Resources.contacts_on : (Image)DALMEVIA.PCSuit.Properties.Resources.contacts_off;
            this.buttonSMS.Image = phoneEnabled ? (Image)DALMEVIA.PCSuit.Properties.Resources.sms_on : (Image)DALMEVIA.PCSuit.Properties.Resources.sms_off;
            this.buttonContacts.Enabled = phoneEnabled;
            this.buttonSMS.Enabled = phoneEnabled;

            // The media tabs follow the same rule with mediaRalated and mediaOn, and the Info tab
            // follows them too.
            bool mediaEnabled = mediaRalated && mediaOn;
            this.buttonApp.Image = mediaEnabled ? (Image)DALMEVIA.PCSuit.Properties.Resources.app_on : (Image)DALMEVIA.PCSuit.Properties.Resources.app_off;
            this.buttonMusic.Image = mediaEnabled ? (Image)DALMEVIA.PCSuit.Properties.Resources.music_on : (Image)DALMEVIA.PCSuit.Properties.Resources.music_off;
            this.buttonVideo.Image = mediaEnabled ? (Image)DALMEVIA.PCSuit.Properties.Resources.video_on : (Image)DALMEVIA.PCSuit.Properties.Resources.video_off;
            this.buttonEBook.Image = mediaEnabled ? (Image)DALMEVIA.PCSuit.Properties.Resources.book_on : (Image)DALMEVIA.PCSuit.Properties.Resources.book_off;
            this.buttonPhoto.Image = mediaEnabled ? (Image)DALMEVIA.PCSuit.Properties.Resources.photo_on : (Image)DALMEVIA.PCSuit.Properties.Resources.photo_off;
            this.buttonApp.Enabled = mediaEnabled;
            this.buttonMusic.Enabled = mediaEnabled;
            this.buttonVideo.Enabled = mediaEnabled;
            this.buttonEBook.Enabled = mediaEnabled;
            this.buttonPhoto.Enabled = mediaEnabled;

            // The Info tab is touched only when the branch config shows it, and its images come
            // from mInfoTabPara rather than from resources.
            if (mInfoTabPara.isShowInfoTab)
            {
                this.buttonInfo.Image = mediaEnabled ? mInfoTabPara.button_on : mInfoTabPara.button_off;
                this.buttonInfo.Enabled = mediaEnabled;
            }

            // With neither group related, the method returns before the focus image is reapplied,
            // so every tab keeps the on/off image set above.
            if (!phoneRelated && !mediaRalated)
            {
                return;
            }
            // Reapplying focus overrides the "on" image just assigned to the focused tab. Because
            // the same button is passed, SetFocusedButton first resets it to "on" and then sets
            // "focus", so the focus image wins.
            if (null != this.mButtonFocused)
            {
                this.SetFocusedButton(this.mButtonFocused);
            }
        }

        /// <summary>
        /// Moves the focus image from the previous button to the new one. Only enabled buttons get
        /// their image changed, but the new button is recorded as focused even when it is disabled.
        /// </summary>
        private void SetFocusedButton(PictureBox button)
        {
            if (null != this.mButtonFocused && this.mButtonFocused.Enabled)
            {
                this.SetButtonFocusImage(this.mButtonFocused, false);
            }
            if (button.Enabled)
            {
                this.SetButtonFocusImage(button, true);
            }
            this.mButtonFocused = button;
        }

        /// <summary>
        /// Chooses the image by the control's Name string; a name not listed leaves the image
        /// unchanged, so renaming a designer control silently disables this.
        /// </summary>
        private void SetButtonFocusImage(PictureBox button, bool focused)
        {
            switch (button.Name)
            {
                case "buttonWelcome":
                    this.buttonWelcome.Image = focused ? (Image)DALMEVIA.PCSuit.Properties.Resources.welcome_focus : (Image)DALMEVIA.PCSuit.Properties.Resources.welcome_on;
                    break;
                case "buttonContacts":
                    this.buttonContacts.Image = focused ? (Image)DALMEVIA.PCSuit.Properties.Resources.contacts_focus : (Image)DALMEVIA.PCSuit.Properties.Resources.contacts_on;
                    break;
                case "buttonSMS":
                    this.buttonSMS.Image = focused ? (Image)DALMEVIA.PCSuit.Properties.Resources.sms_focus : (Image)DALMEVIA.PCSuit.Properties.Resources.sms_on;
                    break;
                case "buttonApp":
                    this.buttonApp.Image = focused ? (Image)DALMEVIA.PCSuit.Properties.Resources.app_focus : (Image)DALMEVIA.PCSuit.Properties.Resources.app_on;
                    break;
                case "buttonMusic":
                    this.buttonMusic.Image = focused ? (Image)DALMEVIA.PCSuit.Properties.Resources.music_focus : (Image)DALMEVIA.PCSuit.Properties.Resources.music_on;
                    break;
                case "buttonVideo":
                    this.buttonVideo.Image = focused ? (Image)DALMEVIA.PCSuit.Properties.Resources.video_focus : (Image)DALMEVIA.PCSuit.Properties.Resources.video_on;
                    break;
                case "buttonEBook":
                    this.buttonEBook.Image = focused ? (Image)DALMEVIA.PCSuit.Properties.Resources.book_focus : (Image)DALMEVIA.PCSuit.Properties.Resources.book_on;
                    break;
                case "buttonPhoto":
                    this.buttonPhoto.Image = focused ? (Image)DALMEVIA.PCSuit.Properties.Resources.photo_focus : (Image)DALMEVIA.PCSuit.Properties.Resources.photo_on;
                    break;
                case "buttonInfo":
                    // The Info button's images are only set when the Info tab is shown.
                    if (mInfoTabPara.isShowInfoTab)
                    {
                        this.buttonInfo.Image = focused ? mInfoTabPara.button_focus : mInfoTabPara.button_on;
                    }
                    break;
            }
        }

        /// <summary>
        /// Construtor of mainwindow
        /// </summary>
        public MainForm(CoreUtils.Async.CancellationTokenSource cts, Stopwatch stopwatch)
        {
            // These fields are set before the try block, so they exist even if a later constructor
            // step throws.
            mObjLock = new object();
            mStartPoint = new Point(0, 0);
            mEndPoint = new Point(0, 0);
            mMouseRect = Rectangle.Empty;
            mUsbEventObject = new Object();
            mConnectMutexObject = new Object();
            mExternalQueue = new Queue<JavaScriptExternalEventArgs>();
            mIsDefaultMainformSize = true;
            try
            {
                mIsMainFormClosing = false;
                mCTS = cts;
                mStopwatch = stopwatch;       

                // User-painted, double-buffered drawing that repaints on every resize, which suits
                // a form whose window region is rebuilt in OnResize.
                this.SetStyle(ControlStyles.ResizeRedraw, true);
                this.SetStyle(ControlStyles.UserPaint, true);
                this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
                this.SetStyle(ControlStyles.DoubleBuffer, true);                
                
                this.InitializeComponent();                
                // The launcher finds the running copy by this title.
                this.Text = Launcher.AppBootstrap.mApplicationTitle;

                // Keeps the form no wider than the primary monitor, with the main panel 2 px
                // narrower. For example, a 1400 px form on a 1366 px screen becomes 1366 px with a
                // 1364 px panel.
                if (this.Width > SystemInformation.PrimaryMonitorSize.Width)
                {
                    this.Width = SystemInformation.PrimaryMonitorSize.Width;
                    panelMain.Width = this.Width - 2;
                }
           
                // Both device fields start as empty AndroidDevice objects rather than null.
                this.mCurrentDevice = new AndroidDevice();
                this.mPriviousAndroidDevice = new AndroidDevice();

                // Messages raised through GlobalException are routed to RelayMsgToForm.
                MessageEventHandler handler = new MessageEventHandler(this.RelayMsgToForm);
                GlobalException globalIns = GlobalException.GetInstance();
                globalIns.MessageEvent = handler;

                Api = new CommonApi(this);

                // The Info tab parameters must be loaded here, before SetTabEnable or the button
                // handlers read mInfoTabPara.
                mInfoTabPara = BranchConfig.GetInfoTabPara();

                //设定是否显示InfoTab
                if (!mInfoTabPara.isShowInfoTab)
                {
                    this.buttonInfo.Visible = false;
                }
            }
            catch (Exception ex)
            {
                // A failure is only logged, so the form can still open with part of this setup
                // skipped.
                LogEx.ERROR("[General]", ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// The window region is recalculated after the base resize handling has finished; errors go
        /// to the global exception handler.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            try
            {
                base.OnResize(e);
                this.UpdateWindowRegion();
            }
            catch (Exception ex)
            {
                GlobalException.GetInstance().Handle(ex);
            }
        }

        /// <summary>
        /// Do something when mainform Show.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnFormShown(object sender, EventArgs e)
        {
            try
            {
                // If TopMostTime[sec] is configured as greater than 0, then make the mainForm TopMost.
                if (0 < BranchConfig.AppSetting.GetSettingInfo().TopMostTime)
                {
                    this.TopMost = true;
                    // No SynchronizingObject is set, so Elapsed runs on a thread-pool thread. The
                    // handler therefore does not touch TopMost itself; it relays a
                    // "canelformtopmost" operation through RelayMsgToForm.
                    this.mFormTopMostTimer = new System.Timers.Timer();
                    this.mFormTopMostTimer.AutoReset = false;
                    this.mFormTopMostTimer.Interval = BranchConfig.AppSetting.GetSettingInfo().TopMostTime * 1000;
                    this.mFormTopMostTimer.Elapsed += new ElapsedEventHandler(this.OnTopMostTimerElapsed);
                    this.mFormTopMostTimer.Start();
                }
                else
                {
                    // With zero or a negative setting, the form is never kept on top.
                    this.TopMost = false;
                }

                MemoryPerformanceLog.GetInstance().Start();

                // Device connection handling and the start-up log run on thread-pool threads, so
                // the UI thread is not blocked; their order relative to each other is not fixed.
                ThreadPool.QueueUserWorkItem(HandleDeviceConnection);

                ThreadPool.QueueUserWorkItem(this.LogAppStarted);            

                UserActionLog.NotifyHelper();            

                // The task view panel is added only if it is not already a child control, which
                // avoids adding it twice.
                if (!Controls.Contains(taskViewPanel))
                    Controls.Add(taskViewPanel);
                
                // The shown-log is built from the stopwatch before it is stopped. A null or
                // already stopped stopwatch is tolerated.
                MainFormShownLog log = new MainFormShownLog(mStopwatch);
                UserActionLog.GetInstance().AddLog(new LogDataItem(log.GetClassName(), JsonConvert.SerializeObject(log)), true);
                if (null != mStopwatch && mStopwatch.IsRunning)
                {
                    mStopwatch.Stop();//本地监控启动时间日志
                }
            }
            catch (Exception ex)
            {
                GlobalException.GetInstance().Handle(ex);
            }
        }

        /// <summary>
        /// Do something when mainform Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InitializeViews(object sender, EventArgs e)
        {
            this.EnableDropShadow();
            this.BackColor = Color.FromArgb(137, 137, 137);
            this.panelMain.BackColor = Color.FromArgb(217, 217, 217);
            this.taskViewPanel.BackColor = Color.FromArgb(129, 129, 129);
            this.EnableDropShadow();

            // This web folder path is passed to both views created below.
            this.mFenviliaFolderName = Config.GetNewWebPath();

            // Web resources are extracted before the views that load from mFenviliaFolderName are
            // created.
            NewWebDeployer.GetInstance().ExtractResources(mInfoTabPara);

            CoreUtils.DeviceMgr.DriverManager driverMgr = CoreUtils.DeviceMgr.DriverManager.GetInstance();

            // The task view forwards messages to RelayMsgToForm and queues JavaScript external
            // calls through EnqueueExternalCall.
            ViewFactory.CreateView(ViewFactory.ViewType.TASK, this.taskViewPanel, new MessageHandler(RelayMsgToForm), new JSExternalCall(EnqueueExternalCall), mFenviliaFolderName, null, false);

            this.taskViewPanel.Visible = false;// not show when startup

            // mDeviceMonitor set here is the monitor read later by the connection logging helpers.
            mDeviceMgr = DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.GetInstance().GetDeviceMgr();
            mDeviceMonitor = DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.GetInstance().GetDeviceMonitor();
            if (null != mDeviceMonitor)
            {
                // Starts an asynchronous scan at the DeviceList level.
                mDeviceMonitor.ScanDevicesAsync(DALMEVIA.PCSuit.Network.ConnectionService.ScanLevel.DeviceList);//scan device infolist after mainwindow showed
            }
            // USB device changes reported by the monitor are delivered to HandleUsbDeviceChanged.
            mDeviceMonitor.DeviceChangedEventHandler = new DeviceChangedEvent(HandleUsbDeviceChanged);
            
            CoreUtils.Common.EBookReaderCollection eBookReaderInstance = CoreUtils.Common.EBookReaderCollection.GetInstance();
            // The status view is built in panelStatus with the same message relay and
            // external-call queue as the task view.
            ViewFactory.CreateView(ViewFactory.ViewType.TASTSTATUS, this.panelStatus, new MessageHandler(RelayMsgToForm), new JSExternalCall(EnqueueExternalCall), mFenviliaFolderName, null, false);
        }

        /// <summary>
        /// Sends the "canelformtopmost" operation through the form's message relay instead of
        /// changing TopMost on the timer thread.
        /// </summary>
        private void OnTopMostTimerElapsed(object sender, ElapsedEventArgs e)
        {
            CallbackMessageEventArgs callbackArg = new CallbackMessageEventArgs(null);
            callbackArg.Operation = "canelformtopmost";
            RelayMsgToForm(callbackArg);
        }

        #region Title bar related function

        /// <summary>
        /// Works only while the mouse button is held: the end point is stored in screen
        /// coordinates, while UpdateResizeRect receives the point local to the sender.
        /// </summary>
        private void OnMouseMoveDrag(object sender, MouseEventArgs e)
        {
            if (mMouseIsDown)
            {
                this.mEndPoint = ((Control)sender).PointToScreen(e.Location);
                this.UpdateResizeRect(e.Location);
            }
        }

        #endregion

        /// <summary>
        /// The focused button and disabled buttons keep their current image; for any other tab, the
        /// hover image is picked by the control's Name.
        /// </summary>
        private void OnButtonHover(object sender, EventArgs e)
        {
            if (sender.Equals(this.mButtonFocused))
            {
                return;
            }
            if (!((PictureBox)sender).Enabled)
            {
                return;
            }
            switch (((Control)sender).Name)
            {
                case "buttonWelcome":
                    this.buttonWelcome.Image = (Image)DALMEVIA.PCSuit.Properties.Resources.welcome_hover;
                    break;
                case "buttonContacts":
                    this.buttonContacts.Image = (Image)DALMEVIA.PCSuit.Properties.Resources.contacts_hover;
                    break;
                case "buttonSMS":
                    this.buttonSMS.Image = (Image)DALMEVIA.PCSuit.Properties.Resources.sms_hover;
                    break;
                case "buttonApp":
                    this.buttonApp.Image = (Image)DALMEVIA.PCSuit.Properties.Resources.app_hover;
                    break;
                case "buttonMusic":
                    this.buttonMusic.Image = (Image)DALMEVIA.PCSuit.Properties.Resources.music_hover;
                    break;
                case "buttonVideo":
                    this.buttonVideo.Image = (Image)DALMEVIA.PCSuit.Properties.Resources.video_hover;
                    break;
                case "buttonEBook":
                    this.buttonEBook.Image = (Image)DALMEVIA.PCSuit.Properties.Resources.book_hover;
                    break;
                case "buttonPhoto":
                    this.buttonPhoto.Image = (Image)DALMEVIA.PCSuit.Properties.Resources.photo_hover;
                    break;
                case "buttonInfo":
                    // The Info hover image is used only when the Info tab is shown.
                    if (mInfoTabPara.isShowInfoTab)
                    {
                        this.buttonInfo.Image = mInfoTabPara.button_hover;
                    }
                    break;
            }
        }

        /// <summary>
        /// Restores the "on" image when the pointer leaves, skipping the focused and disabled
        /// buttons so that their focus or "off" image stays in place.
        /// </summary>
        private void OnButtonLeave(object sender, EventArgs e)
        {
            if (sender.Equals(this.mButtonFocused))
            {
                return;
            }
            if (!((PictureBox)sender).Enabled)
            {
                return;
            }
            switch (((Control)sender).Name)
            {
                case "buttonWelcome":
                    this.buttonWelcome.Image = (Image)DALMEVIA.PCSuit.Properties.Resources.welcome_on;
                    break;
                case "buttonContacts":
                    this.buttonContacts.Image = (Image)DALMEVIA.PCSuit.Properties.Resources.contacts_on;
                    break;
                case "buttonSMS":
                    this.buttonSMS.Image = (Image)DALMEVIA.PCSuit.Properties.Resources.sms_on;
                    break;
                case "buttonApp":
                    this.buttonApp.Image = (Image)DALMEVIA.PCSuit.Properties.Resources.app_on;
                    break;
                case "buttonMusic":
                    this.buttonMusic.Image = (Image)DALMEVIA.PCSuit.Properties.Resources.music_on;
                    break;
                case "buttonVideo":
                    this.buttonVideo.Image = (Image)DALMEVIA.PCSuit.Properties.Resources.video_on;
                    break;
                case "buttonEBook":
                    this.buttonEBook.Image = (Image)DALMEVIA.PCSuit.Properties.Resources.book_on;
                    break;
                case "buttonPhoto":
                    this.buttonPhoto.Image = (Image)DALMEVIA.PCSuit.Properties.Resources.photo_on;
                    break;
                case "buttonInfo":
                    if (mInfoTabPara.isShowInfoTab)
                    {
                        this.buttonInfo.Image = mInfoTabPara.button_on;
                    }
                    break;
            }
        }
    }
}
