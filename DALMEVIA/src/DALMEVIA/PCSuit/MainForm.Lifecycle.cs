/*
 * Runs the main window's runtime behaviour: a manual resize that draws a dashed frame while the
 * mouse drags and applies the final bounds when mouse capture ends, handling for incoming SMS,
 * connection errors and companion-app (APK) updates, search box input, and shutdown. Worker
 * threads and callbacks never touch the UI directly; they build CallbackMessageEventArgs and pass
 * them through RelayMsgToForm, which posts them to OnMessage on the UI thread. The resize path
 * shares mCursorState, mStartPoint, mEndPoint and mMouseRect: BeginResize captures the mouse,
 * UpdateResizeRect redraws the frame on each move, and MainForm_MouseCaptureChanged applies the
 * result. On close, OnMainFormClosing runs ShutdownApp, which sets mIsMainFormClosing so later
 * relayed messages are dropped, and OnMainFormClosed then hides the window.
 */
using System;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.IO;

using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.View.Toolbar;
using DALMEVIA.PCSuit.View;
using DALMEVIA.PCSuit.View.Sms;
using CoreUtils;
using CoreUtils.Common;
using CoreUtils.Async;
using Newtonsoft.Json;
using DALMEVIA.PCSuit.UserLog;
using DALMEVIA.PCSuit.UserLog.Action;
using DALMEVIA.PCSuit.UserLog.Data;
using DALMEVIA.PCSuit.Model;

using DALMEVIA.PCSuit.View.Contacts;
using FileTransferResult;
using DALMEVIA.PCSuit.Cache;
using AppInstallation;

namespace DALMEVIA.PCSuit
{
	public partial class MainForm : System.Windows.Forms.Form, IToolbarImp
	{
        #region Event handler

		/// <summary>
		/// Applies the resize when mouse capture ends: the drag offset between mStartPoint and
		/// mEndPoint is added to the edge or corner named by mCursorState. For the top and left
		/// edges, the window also moves so that the opposite edge stays put.
		/// </summary>
		private void MainForm_MouseCaptureChanged(object sender, EventArgs e)
        {
            LogEx.TRACE("[Form]", "MainForm_MouseCaptureChanged...");
			
            // Capture can change for other reasons, so the bounds change only while a resize drag
            // is active; mMouseIsDown is cleared below so it happens once per drag.
            if (mMouseIsDown)
            {
                int nLeft = this.Left;
                int nTop = this.Top;
                int nWidth = this.Width;
                int nHeight = this.Height;

                switch (mCursorState)
                {
                    case CursorState.NW:
                        // Example: start (100,100), end (80,90) gives offsets 20 and 10, so the
                        // window moves 20 left and 10 up and grows by 20 in width and 10 in
                        // height, keeping the bottom-right corner fixed.
                        nTop = this.Top - (mStartPoint.Y - mEndPoint.Y);
                        nLeft = this.Left - (mStartPoint.X - mEndPoint.X);

                        // If the new height would fall below the minimum, the top is pinned at Top
                        // + Height - MinimumSize.Height so the bottom edge stays where it was.
                        if (this.Height + (mStartPoint.Y - mEndPoint.Y) < this.MinimumSize.Height)
                        {
                            nTop = this.Top + this.Height - this.MinimumSize.Height;
                        }

                        if (this.Width + (mStartPoint.X - mEndPoint.X) < this.MinimumSize.Width)
                        {
                            nLeft = this.Left + this.Width - this.MinimumSize.Width;
                        }

                        nHeight += mStartPoint.Y - mEndPoint.Y;
                        nWidth += mStartPoint.X - mEndPoint.X;
                        break;
                    case CursorState.N:
                        nTop = this.Top - (mStartPoint.Y - mEndPoint.Y);

                        if (this.Height + (mStartPoint.Y - mEndPoint.Y) < this.MinimumSize.Height)
                        {
                            nTop = this.Top + this.Height - this.MinimumSize.Height;
                        }

                        nHeight += mStartPoint.Y - mEndPoint.Y;
                        break;
                    case CursorState.NE:
                        nTop = this.Top - (mStartPoint.Y - mEndPoint.Y);

                        if (this.Height + (mStartPoint.Y - mEndPoint.Y) < this.MinimumSize.Height)
                        {
                            nTop = this.Top + this.Height - this.MinimumSize.Height;
                        }

                        nHeight += mStartPoint.Y - mEndPoint.Y;
                        // On the right edge the offset is taken as end minus start, because
                        // dragging right (larger X) widens the window; the top is handled as in
                        // the NW case.
                        nWidth += mEndPoint.X - mStartPoint.X;
                        break;
                    case CursorState.E:
                        nWidth += mEndPoint.X - mStartPoint.X;
                        break;
                    case CursorState.SE:
                        nWidth += mEndPoint.X - mStartPoint.X;
                        nHeight += mEndPoint.Y - mStartPoint.Y;
                        break;
                    case CursorState.S:
                        nHeight += mEndPoint.Y - mStartPoint.Y;
                        break;
                    case CursorState.SW:
                        nLeft = this.Left - (mStartPoint.X - mEndPoint.X);

                        if (this.Width + (mStartPoint.X - mEndPoint.X) < this.MinimumSize.Width)
                        {
                            nLeft = this.Left + this.Width - this.MinimumSize.Width;
                        }

                        nHeight += mEndPoint.Y - mStartPoint.Y;
                        nWidth += mStartPoint.X - mEndPoint.X;
                        break;
                    case CursorState.W:
                        nLeft = this.Left - (mStartPoint.X - mEndPoint.X);

                        if (this.Width + (mStartPoint.X - mEndPoint.X) < this.MinimumSize.Width)
                        {
                            nLeft = this.Left + this.Width - this.MinimumSize.Width;
                        }

                        nWidth += mStartPoint.X - mEndPoint.X;
                        break;
                }

                // Location is set before Size, using the values computed above from the bounds at
                // the start of this handler.
                this.Location = new Point(nLeft, nTop);
                this.Size = new Size(nWidth, nHeight);

                mMouseIsDown = false;

                // The frame is drawn with a reversible (XOR) pen, so drawing the same rectangle
                // again erases the last frame left by UpdateResizeRect.
                DrawResizeFrame();

                this.panelMain.Invalidate();
                this.Invalidate();
            }
        }

        /// <summary>
        /// 中断下载，退出应用程序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void OnMainFormClosing(object sender, FormClosingEventArgs e)
        {
		    // With transfer tasks still queued, closing needs a Yes in the confirmation box; any
		    // other answer cancels the close and skips shutdown.
		    if (ViewFactory.TasksView != null && ViewFactory.TasksView.TaskCount > 0)
            {
				if (MessageBox.Show(Properties.Resources.Exit_Confirm, Properties.Resources.Exit_Confirm_Caption, MessageBoxButtons.YesNo) != DialogResult.Yes)
    			{
    			    e.Cancel = true;
    	            return;
    			} 
            }
		
            // A true exit signal is reset to false here; the change is persisted by
            // UserSettings.Commit inside ShutdownApp, which runs next.
            if (UserSettings.GetKeyValue(UserSettings.Type.APP_EXIT_SIGNAL) == Boolean.TrueString)
            {
                UserSettings.SetKeyValue(UserSettings.Type.APP_EXIT_SIGNAL, Boolean.FalseString);
            }

            this.ShutdownApp();
        }

        private void OnMainFormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs after ShutdownApp has already executed in the Closing handler; it hides the
            // tray icon and window and resets the device manager.
            HideToTray();
        }

        private void HandleNoOp(object sender, EventArgs e)
        {

        }

        #endregion

        #region Track DeviceConnectionChanged event of mDeviceMgr

        /// <summary>
        /// Entry point for messages from any thread. A message is dropped once the form is disposed
        /// or mIsMainFormClosing is set. Otherwise OnMessage runs on the UI thread, either directly
        /// or posted with BeginInvoke.
        /// </summary>
        public void RelayMsgToForm(CallbackMessageEventArgs e)
        {
            try
            {
                if (this == null)
                {
                    return;
                }

                if (this.IsDisposed)
                {
                    return;
                }

                if (mIsMainFormClosing)
                {
                    return;
                }

                // BeginInvoke returns at once, so when it is used, an exception inside OnMessage
                // surfaces on the UI thread, not in the catch below.
                if (this.InvokeRequired)
                {
                    MessageHandler aCallback = new MessageHandler(this.OnMessage);
                    this.BeginInvoke(aCallback, new object[] { e });
                }
                else
                {
                    this.OnMessage(e);
                }
            }
            catch (Exception exp)
            {
                LogEx.ERROR("[Form]", exp.Message + exp.StackTrace);
            }
        }

        private void OnAsyncCompleted(IAsyncResult result)
        { 
        }

		/// <summary>
		/// Builds a balloon text for a new SMS from the first row only: column 0 is the sender's
		/// phone number and column 1 the text. It refreshes the SMS views and relays a
		/// "notification" message carrying that text. A null or empty table does nothing.
		/// </summary>
		public void HandleSMSNotification(DataTable data)
		{
            if (data != null && data.Rows.Count > 0)
            {
                string msg = null;

                try
                {
                    string rcvPhone = TypeConvert.BinaryObjectToString(data.Rows[0][0]);
                    string rcvText = TypeConvert.BinaryObjectToString(data.Rows[0][1]);
                    string personName = ContactsInfoProvider.GetInstance().GetPersonNameByPhone(rcvPhone);
                    // With a contact name the text reads "name:" + newline + body + newline;
                    // otherwise the raw phone number is used in place of the name.
                    if (personName != null)
                    {
                        msg = personName + ":" + Environment.NewLine;
                    }
                    else
                    {
                        msg = rcvPhone + ":" + Environment.NewLine;
                    }

                    msg = msg + rcvText + Environment.NewLine;
                }
                catch (Exception ex)
                {
                    LogEx.ERROR("[Form]", ex.Message + ex.StackTrace);
                }

                // The views are refreshed and the message relayed even if building the text
                // failed, in which case Arg is null.
                if (mSmsListView != null)
                {
                    mSmsListView.GetNewComingSms();
                }

                if (mCurrentView is ContactView)
                {
                    ((ContactView)mCurrentView).GetNewComingSms();
                }

                CallbackMessageEventArgs e = new CallbackMessageEventArgs(mSmsListView);
                e.Operation = "notification";
                e.ErrCode = null;
                e.Arg = msg;

                this.RelayMsgToForm(e);
            }
		}

		/// <summary>
		/// Only one balloon icon exists at a time: any earlier notifier is disposed before a new
		/// one is created. The new one belongs to the form's components container and stays visible
		/// after the balloon is shown.
		/// </summary>
		public void ShowNotificationIcon(String msg)
		{
            if (msgNotifier != null)
            {
                msgNotifier.Dispose();
            }

            msgNotifier = new NotifyIcon(components);

            msgNotifier.BalloonTipClicked += new EventHandler(OnMsgNotifierClick);
            msgNotifier.BalloonTipClosed += new EventHandler(DisposeMsgNotifier);

            msgNotifier.Icon = System.Drawing.SystemIcons.Information;
            msgNotifier.BalloonTipTitle = "提醒";
            msgNotifier.BalloonTipText = msg;
            msgNotifier.BalloonTipIcon = ToolTipIcon.None;
            msgNotifier.Visible = true;

            // The argument is the balloon's requested timeout in milliseconds.
            msgNotifier.ShowBalloonTip(1000);
        }

		/// <summary>
		/// Brings the given view back to its live state, then shows the value as a balloon.
		/// </summary>
		private void ReturnViewAndNotify(WebView pView, String val)
        {
            pView.ReturnToAlive();
            ShowNotificationIcon(val);
		}

		/// <summary>
		/// The current view is always brought back to its live state. Only the five exact error
		/// strings listed below put the form into the no-device state; any other ErrCode has no
		/// further effect here.
		/// </summary>
		private void HandleConnectionError(CallbackMessageEventArgs e)
        {
            if (mCurrentView != null)
            {
                mCurrentView.ReturnToAlive();
            }

            // process service connection result message
            if (e.ErrCode == "Connection Fail" ||
                e.ErrCode == "the connection is lost" ||
                e.ErrCode == "the device is offline" ||
                e.ErrCode == "no devices available"||
                e.ErrCode == "adb.exe did not mResponse")
            {
                // These errors log a disconnect under ConnectCondition.UsbDriverUnInstalled,
                // whichever of the five strings arrived.
                LogEx.ERROR("[Form]", "showMessage error:" + e.ErrCode);

                HandleNoDevicesState();

                LogDisconnect(ConnectCondition.UsbDriverUnInstalled);
            }
        }

        /// <summary>
        /// For a Wi-Fi device, a modal box must be dismissed before the update starts; other device
        /// types start at once.
        /// </summary>
        private void HandleApkUpdateNeeded(CallbackMessageEventArgs e)
        {
            DeviceInfo.TYPE type = GetCurrentDeviceType();
            if (type == DeviceInfo.TYPE.WIFIDEVICE)
            {
                MessageBox.Show(Properties.ResourcesMainform.NorvitecApkUpdationNeeded, Properties.ResourcesMainform.NorvitecApkUpdationCaption, MessageBoxButtons.OK);
            }
            StartApkUpdate();
		}

        /// <summary>
        /// Starts the APK update on one of two paths, and both report through OnApkUpdateCompleted.
        /// An AndroidDevice runs InstallAndLaunchDaemon on a thread-pool thread. Any other device
        /// subscribes to the coordinator's InstallAppsState event and installs the local upgrade
        /// APK.
        /// </summary>
        private void StartApkUpdate()
        {
            // The flag stays set until FinishApkUpdate or ReconnectAfterApkUpdate clears it.
            mIsUpdatingApk = true;
            if (ViewFactory.WelcomeView != null)
            {
                ViewFactory.WelcomeView.ProcessRequest("updateapk", null);
            }
            if (ConnectionMgr.GetInstance().GetDeviceMonitor().CurrentDevice as AndroidDevice != null)
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback(UpdateApkWorker), null);
                return;
            }

            // This subscription is removed in FinishApkUpdate and ReconnectAfterApkUpdate, so one
            // of them must run after each non-Android update.
            AppInstallCoordinator.GetInstance().InstallAppsState += OnApkUpdateCompleted;
            AppInstallCoordinator.GetInstance().InstallApkFile(BranchConfig.DaemonUpgrade.GetLocalApkPath(), true, false, 0, true, false);
        }

		/// <summary>
		/// Runs on a thread-pool thread, and any result other than ConnectionResult.OK counts as
		/// failure. Failures are marked as not caused by a network disconnect, so
		/// OnApkUpdateCompleted always relays a result for this path.
		/// </summary>
		private void UpdateApkWorker(object state)
        {  
            TransferResultEventArgs info = new TransferResultEventArgs();
            
            try
            {
			    ConnectionResult rst = InstallAndLaunchDaemon(true);
                if (rst == ConnectionResult.OK)
                {
                    info.isSuccess = true;
                }
                else
                {
                    info.isSuccess = false;
                    info.isNetworkDisconnect = false;
                    LogEx.TRACE("[Connection]", "Update Apk Failed..." + rst.ToString());
                }
            }
            catch (Exception exp)
            {
                info.isSuccess = false;
                info.isNetworkDisconnect = false;
                LogEx.TRACE("[Connection]", "Update Apk Failed..." + exp.Message + exp.StackTrace);
            }

            // Called on the pool thread; OnApkUpdateCompleted only relays messages, so the UI is
            // updated through RelayMsgToForm.
            this.OnApkUpdateCompleted(null, info);
        }

		/// <summary>
		/// Turns an update result into a UI message. Success relays UPDATE_APK_OK. A failure not
		/// caused by a network disconnect relays UPDATE_APK_NOK with the error code. A failure
		/// caused by a network disconnect relays nothing.
		/// </summary>
		private void OnApkUpdateCompleted(object sender, TransferResultEventArgs e)
        {
			if (e.isSuccess)
			{
				CallbackMessageEventArgs args = new CallbackMessageEventArgs(null);
				args.Operation = "UPDATE_APK_OK";
				this.RelayMsgToForm(args);

				return;
			}

			if (!e.isNetworkDisconnect)
			{
				CallbackMessageEventArgs args = new CallbackMessageEventArgs(null);
				args.Operation = "UPDATE_APK_NOK";
				// The code is sent as its decimal integer string, the same form FinishApkUpdate
				// compares with (-10).ToString().
				args.ErrCode = ((int)e.errorCode).ToString();
				this.RelayMsgToForm(args);
			}
        }

        /// <summary>
        /// Ends a failed update: it unsubscribes, clears mIsUpdatingApk, shows a modal error and
        /// switches to the disconnected view. A null argument falls back to the generic failure
        /// text.
        /// </summary>
        private void FinishApkUpdate(CallbackMessageEventArgs e)
        {
            // A newly constructed delegate for the same instance and method is equal to the one
            // added with +=, so this removes the earlier subscription.
            AppInstallCoordinator.GetInstance().InstallAppsState -= new EventHandler<TransferResultEventArgs>(this.OnApkUpdateCompleted);
            mIsUpdatingApk = false;
            string msg = Properties.ResourcesMainform.UpdateApkNOK;
            if (e != null)
            {
                // Only an ErrCode of exactly "-10" selects the UpdateApkNOK_NoSD message; every
                // other code shows UpdateApkNOK.
                if (e.ErrCode == (-10).ToString())
                {
                    msg = Properties.ResourcesMainform.UpdateApkNOK_NoSD;
                }
            }
            MessageBox.Show(msg);
    	    SwitchToDisconnectView();
        }

        /// <summary>
        /// Ends a successful update. Handsets and emulators reconnect and request the work device
        /// again. A Wi-Fi device is disconnected, the disconnected view is shown, and a message is
        /// displayed. Other device types only unsubscribe and clear the flag.
        /// </summary>
        private void ReconnectAfterApkUpdate()
        {
            AppInstallCoordinator.GetInstance().InstallAppsState -= new EventHandler<TransferResultEventArgs>(this.OnApkUpdateCompleted);
            mIsUpdatingApk = false;
            DeviceInfo.TYPE type = GetCurrentDeviceType();
            if (type == DeviceInfo.TYPE.HANDSET || type == DeviceInfo.TYPE.EMULATOR)
            {
                ViewFactory.WelcomeView.ReconnectToDevice();
                mDeviceMgr.GetWorkDevice();
            }
            else if (type == DeviceInfo.TYPE.WIFIDEVICE)
            {
                ViewFactory.WelcomeView.ProcessRequest("disconnectdevice", null);
                SwitchToDisconnectView();
                System.Windows.Forms.MessageBox.Show(Properties.ResourcesMainform.UpdateApkOkWifi);
            }
        }

		/// <summary>
		/// The fields are not cleared after Dispose, so the IsDisposed checks are what keep a
		/// second call from acting on the same forms again.
		/// </summary>
		private void CloseSubForms()
        {
            if (mBackupForm != null && !mBackupForm.IsDisposed)
            {
                mBackupForm.clear();
                mBackupForm.Close();
                mBackupForm.Dispose();
            }

            if (mRestoreForm != null && !mRestoreForm.IsDisposed)
            {
                mRestoreForm.clear();
                mRestoreForm.Close();
                mRestoreForm.Dispose();
            }
        }

        /// <summary>
        /// 清空搜索关键词。
        /// </summary>
		private void ClearSearch2()
        {
            LogEx.TRACE("[General]", "ClearSearch() invoked...************************************************************************************");
            // Clearing sets the view's key to null and then searches with the placeholder text,
            // which ExecuteSearch turns into an empty search.
            if (mCurrentView != null)
            {
                mCurrentView.SetSearchKey(null);
                ExecuteSearch(Properties.ResourcesMainform.Search);
            }
        }

        /// <summary>
        /// Passes the trimmed box text to the current view's search. Two special codes instead
        /// switch on a debug feature and clear the box, and the placeholder text is searched as an
        /// empty string. Nothing happens without a current view.
        /// </summary>
        private void ExecuteSearch(string searchword)
        {
            if (mCurrentView != null)
            {
                string s = searchword;
                // Trim is called directly, so searchword must not be null.
                s = s.Trim();
                // Both codes call ClearSearch2, which calls back here with the placeholder; the
                // recursion ends only while the placeholder differs from both codes.
                if (s == DEBUG_OPEN_CODE)
                {
                    mIsJsDebugable = true;
                    mCurrentView.EnableDebugging();
                    LogEx.TRACE("[General]", "mCurrentView.TurnOnDebug(); ClearSearch() invoked...************************************************************************************");
                    ClearSearch2();
                    return;
                }
                else if (s == LOGFILE_OPEN_CODE)
                {
                    LogEx.EnableWritingFile(true);
                    LogEx.TRACE("[General]", "searchword == LOGFILE_OPEN_CODE; ClearSearch() invoked...************************************************************************************");
                    ClearSearch2();
                    return;
                }

                // The placeholder shown in an empty box maps to DoSearch(""), so clearing the box
                // lists everything, not a search for the placeholder word.
                if (s != Properties.ResourcesMainform.Search)
                {
                    mCurrentView.DoSearch(s);
                }
                else
                {
                    mCurrentView.DoSearch("");
                }
            }
        }
		
		/// <summary>
		/// Records a button click in the user action log as the log object's class name paired with
		/// its JSON serialization.
		/// </summary>
		private void LogButtonClick(string buttonFunctionName)
		{
			ButtonClickLog buttonClickModel = new ButtonClickLog(buttonFunctionName);

	        UserActionLog.GetInstance().AddLog(new LogDataItem(buttonClickModel.GetClassName(), JsonConvert.SerializeObject(buttonClickModel)), true);
		}
		
		/// <summary>
		/// Takes an object argument so it fits a thread-pool callback; it records the launch
		/// arguments from Launcher.AppBootstrap in the same JSON form as button clicks.
		/// </summary>
		private void LogAppStarted(object state)
		{
			AppStartedLog appStartedLog = new AppStartedLog();
			appStartedLog.args = Launcher.AppBootstrap.Arguments;
			
			UserActionLog.GetInstance().AddLog(new LogDataItem(appStartedLog.GetClassName(), JsonConvert.SerializeObject(appStartedLog)), true);
		}

        #endregion


        #region Form painter

        /// <summary>
        /// Redraws the dashed resize frame for the current drag. The frame computed earlier is
        /// erased, a new rectangle is derived from mStartPoint, mEndPoint and mCursorState, clamped
        /// to MinimumSize, positioned and drawn.
        /// </summary>
        private void UpdateResizeRect(System.Drawing.Point ptCurrentPosition)
        {
            DrawResizeFrame();

            int nWidth = 0;
            int nHeight = 0;
            CursorState eCursorState = mCursorState;

            switch (eCursorState)
            {
                case CursorState.NW:
                    // Sizes follow the same sign rules as MainForm_MouseCaptureChanged: start
                    // minus end on the left and top edges, end minus start on the right and bottom
                    // edges.
                    mMouseRect.Width = this.Width + mStartPoint.X - mEndPoint.X;
                    mMouseRect.Height = this.Height + mStartPoint.Y - mEndPoint.Y;
                    break;
                case CursorState.N:
                    mMouseRect.Width = this.Width;
                    mMouseRect.Height = this.Height + mStartPoint.Y - mEndPoint.Y;
                    break;
                case CursorState.NE:
                    mMouseRect.Height = this.Height + mStartPoint.Y - mEndPoint.Y;
                    mMouseRect.Width = this.Width + mEndPoint.X - mStartPoint.X;
                    break;
                case CursorState.E:
                    mMouseRect.Width = this.Width + mEndPoint.X - mStartPoint.X;
                    mMouseRect.Height = this.Height;
                    break;
                case CursorState.SE:
                    mMouseRect.Width = this.Width + mEndPoint.X - mStartPoint.X;
                    mMouseRect.Height = this.Height + mEndPoint.Y - mStartPoint.Y;
                    break;
                case CursorState.S:
                    mMouseRect.Width = this.Width;
                    mMouseRect.Height = this.Height + mEndPoint.Y - mStartPoint.Y;
                    break;
                case CursorState.SW:
                    mMouseRect.Width = this.Width + mStartPoint.X - mEndPoint.X;
                    mMouseRect.Height = this.Height + mEndPoint.Y - mStartPoint.Y;
                    break;
                case CursorState.W:
                    mMouseRect.Width = this.Width + mStartPoint.X - mEndPoint.X;
                    mMouseRect.Height = this.Height;
                    break;
            }

            // The preview never shrinks below MinimumSize, even if the mouse is dragged further.
            if (mMouseRect.Width < this.MinimumSize.Width)
            {
                mMouseRect.Width = this.MinimumSize.Width;
            }

            if (mMouseRect.Height < this.MinimumSize.Height)
            {
                mMouseRect.Height = this.MinimumSize.Height;
            }

            // Here nWidth holds the frame's left X and nHeight its top Y. Example for an N drag:
            // with Height 500, MinimumSize.Height 400, start Y 300 and end Y 450, the height 350
            // clamps to 400. Because 400 + 150 > 500, Y becomes Top + 100, which keeps the bottom
            // edge at Top + 500.
            switch (mCursorState)
            {
                case CursorState.NW:
                    nHeight = this.Top - (mStartPoint.Y - mEndPoint.Y);
                    nWidth = this.Left - (mStartPoint.X - mEndPoint.X);

                    if (mMouseRect.Height - (mStartPoint.Y - mEndPoint.Y) > this.Height)
                    {
                        nHeight = this.Top + this.Height - mMouseRect.Height;
                    }

                    if (mMouseRect.Width - (mStartPoint.X - mEndPoint.X) > this.Width)
                    {
                        nWidth = this.Left + this.Width - mMouseRect.Width;
                    }
                    break;
                case CursorState.N:
                case CursorState.NE:
                    nWidth = this.Left;
                    nHeight = this.Top - (mStartPoint.Y - mEndPoint.Y);
                    
                    if (mMouseRect.Height - (mStartPoint.Y - mEndPoint.Y) > this.Height)
                    {
                        nHeight = this.Top + this.Height - mMouseRect.Height;
                    }
                    break;
                case CursorState.E:
                case CursorState.SE:
                case CursorState.S:
                    nHeight = this.Top;
                    nWidth = this.Left;
                    break;
                case CursorState.SW:
                case CursorState.W:
                    nWidth = this.Left - (mStartPoint.X - mEndPoint.X);
                    nHeight = this.Top;

                    if (mMouseRect.Width - (mStartPoint.X - mEndPoint.X) > this.Width)
                    {
                        nWidth = this.Left + this.Width - mMouseRect.Width;
                    }
                    break;
                // Any cursor state not listed leaves Y at 0 and puts X at Int32.MaxValue.
                default:
                    nWidth = Int32.MaxValue;
                    break;
            }

            mMouseRect.Location = new Point(nWidth, nHeight);

            // Draws the new frame; the next call or the capture-change handler erases it by
            // drawing the same rectangle again.
            DrawResizeFrame();
        }

        /// <summary>
        /// A reversible frame is drawn by inverting screen pixels, so every draw of mMouseRect must
        /// be matched by a second draw to remove it.
        /// </summary>
        private void DrawResizeFrame()
        {
            ControlPaint.DrawReversibleFrame(mMouseRect, Color.White, FrameStyle.Dashed);
        }
        #endregion


        /// <summary>
        /// Capturing the mouse keeps drag events coming to the form, and releasing it later raises
        /// MainForm_MouseCaptureChanged. The frame rectangle is reset to empty before the first
        /// UpdateResizeRect.
        /// </summary>
        private void BeginResize(System.Drawing.Point ptCurrentPosition)
        {
            this.Capture = true;
            this.mMouseRect = new Rectangle(0, 0, 0, 0);
        }
        /// <summary>
        /// Starts a process whose FileName is the Feedback_Forum resource, and only while a view is
        /// current.
        /// </summary>
        private void linkLabelFeedback_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
            if (mCurrentView != null)
            {
                System.Diagnostics.Process cmd = new System.Diagnostics.Process();
                cmd.StartInfo.FileName = Properties.Resources.Feedback_Forum;
                cmd.StartInfo.CreateNoWindow = true;
                cmd.Start();
            }
		}

		/// <summary>
		/// Shuts the app down in two stages. The try block stops the monitor of a connected device,
		/// writes the final user-action records, closes that log, forgets known devices and can
		/// delete the offline upgrade files. An exception there skips the rest of that block and is
		/// logged. The finally block always shuts down views, closes the cloud log, commits
		/// settings and deletes the temp folder.
		/// </summary>
		private void ShutdownApp()
        {
            try
            {
                // Set first so RelayMsgToForm drops any message arriving during or after shutdown.
                mIsMainFormClosing = true;

                if (DeviceConnected)
                {
                    DALMEVIA.PCSuit.Network.ConnectionService.DeviceMonitor vDeviceMonitor = DALMEVIA.PCSuit.Network.ConnectionService.DeviceMonitor.GetInstance();
                    vDeviceMonitor.Stop();
                }

                DownloadSizeLog downloadSizeLog = new DownloadSizeLog();
                downloadSizeLog.size = DownloadedHelper.GetInstance().CurrentRuntimeDownloadSize;

                // Both records are added before UserActionLog.Exit is called.
                UserActionLog.GetInstance().AddLog(new LogDataItem(downloadSizeLog.GetClassName(), JsonConvert.SerializeObject(downloadSizeLog)), false);

 
                DALMEVIA.PCSuit.UserLog.Action.AppStoppedLog log = new DALMEVIA.PCSuit.UserLog.Action.AppStoppedLog();

                UserActionLog.GetInstance().AddLog(new LogDataItem(log.GetClassName(), null), false);

                UserActionLog.GetInstance().Exit();

                ClearKnownDevices();

                // Deletion happens only when the setting holds exactly Boolean.TrueString
                // ("True").
                if (UserSettings.GetKeyValue(UserSettings.Type.REMOVE_OFFLINE_UPGRADE_FILE) == Boolean.TrueString)
                {
                    DeleteOfflineUpgradeFile();
                }
            }
            catch (Exception exp)
            {
                LogEx.TRACE("[Form]", "Exception happened when exiting:" + exp.Message);
            }
            finally
            {
                ViewFactory.ShutDownAllViews();
                CloudServer.InstanceLog.GetInstace().Exit();
 
                
                // This commit persists every setting changed earlier, including the exit signal
                // reset in OnMainFormClosing.
                UserSettings.Commit();

                // The whole external temp folder is removed recursively; a failure is logged and
                // does not stop the close.
                string sTempPath = Config.GetExternalTempPath();
                if (Directory.Exists(sTempPath))
                {
                    try
                    {
                        Directory.Delete(sTempPath, true);
                    }
                    catch (Exception exp)
                    {
                        LogEx.TRACE("[Form]", "Exception happened when deleting tempPath:" + exp.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the whole folder that contains the offline upgrade description file, with
        /// everything in it, not only the file. A missing file does nothing, and errors are written
        /// to the console only.
        /// </summary>
        private void DeleteOfflineUpgradeFile()
        {
            string sUpgradeDescriptionFile = Config.GetOfflineAutoUpgradeFileName();
            if (sUpgradeDescriptionFile != null && File.Exists(sUpgradeDescriptionFile))
            {
                try
                {
                    string sUpgradeDescriptionDirectory = Path.GetDirectoryName(sUpgradeDescriptionFile);
                    if (sUpgradeDescriptionDirectory != null)
                    {
                        Directory.Delete(sUpgradeDescriptionDirectory, true);
                    }
                }
                catch (Exception exp)
                {
                    System.Console.WriteLine("Delete Upgrade File failed" + exp.Message + exp.StackTrace);
                }
            }
        }

        /// <summary>
        /// The tray icon is hidden too, so nothing of the app stays visible, and the device manager
        /// is reset.
        /// </summary>
        private void HideToTray()
        {
            trayIcon.Visible = false;
            this.Hide();
            ConnectionMgr.GetInstance().GetDeviceMgr().Reset();
        }

        private void CheckCurrentViewType()
        {
            if (!(mCurrentView is ContactView))
            {
                SMSListView smsView = mCurrentView as SMSListView;
            }
        }

        /// <summary>
        /// Start-up, while the splash is up: the welcome view takes its data, then the main window
        /// is shown and the splash closes.
        /// </summary>
        private void FetchWelcomeViewData(object state)
        {
            try
            {
                if (ViewFactory.WelcomeView != null)
                {
                    ViewFactory.WelcomeView.RetrieveData();
                }
            }
            catch (Exception ex)
            {
                // Errors go to the global handler, and showMainForm_Click still runs below, so the
                // main form is shown even when data retrieval fails.
                GlobalException.GetInstance().Handle(ex);
            }
            showMainForm_Click(state);
        }

        /// <summary>
        /// A device was connected: the open views are marked outdated and the current one switches
        /// to the new connection status.
        /// </summary>
        private void RefreshDeviceViews()
        {
            // The status is read once so the outdated marking and the current view's mode switch
            // use the same value.
            DeviceConnectionStatus status = CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();
            ViewFactory.MarkViewsOutdated(status);
            if (mCurrentView != null)
            {
                mCurrentView.SwitchMode(status);
            }
        }

        /// <summary>
        /// Under mObjLock, the check and the clearing of mCTS happen as one step. The first call
        /// cancels the token source and relays "showMainForm", and later calls find mCTS null and
        /// do nothing, so the message is sent at most once per token source.
        /// </summary>
        private void showMainForm_Click(object state)
        {
            lock (mObjLock)
            {
                if (mCTS != null)
                {
                    mCTS.Cancel();
                    mCTS = null;

                    CallbackMessageEventArgs args = new CallbackMessageEventArgs(null);
                    args.Operation = "showMainForm";
                    this.RelayMsgToForm(args);
                }
            }
        }

        /// <summary>
        /// Undoes minimizing and brings the tray icon back, reversing the visibility change made in
        /// HideToTray.
        /// </summary>
        private void RestoreWindow()
        {
            WindowState = FormWindowState.Normal;
            trayIcon.Visible = true;
        }
    }
}
