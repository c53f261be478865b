/*
 * Main window logic for a device-management suite. It handles messages that views send back to the
 * form, JavaScript calls raised by web views, and tab-button clicks. OnMessage sorts each callback
 * by its operation string: it restores the window, changes state or tabs, or passes the message to
 * the task view or to CallbackRouter. JavaScript calls go through EnqueueExternalCall into a
 * queue, are taken off on a BackgroundWorker's completion, and reach ExternalCallImpl, which
 * handles a few ids itself and sends the rest to RequestRouter. Every tab switch goes through
 * ShowView, which keeps mCurrentView and mPreviousView in step and uses up the one-shot
 * mConnectionRefreshNeeded flag.
 */
using System;
using System.Web;
using System.Threading;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using CoreUtils.Common;
using Newtonsoft.Json;

using CoreUtils.DeviceMgr.Connection;
using DALMEVIA.PCSuit.View.Search;
using DALMEVIA.PCSuit.View.EBook;
using DALMEVIA.PCSuit.View.TaskViewer;
using DALMEVIA.PCSuit.View.Toolbar;

namespace DALMEVIA.PCSuit
{
    public partial class MainForm : Form , IToolbarImp
    {
        #region CALLBACKS

        /// <summary>
        /// Dispatches one callback by its Operation string. A case that ends in return acts like
        /// one that ends in break, because nothing follows the switch. Any exception from a
        /// handler, including a failed int.Parse of Arg, goes to GlobalException and is not
        /// rethrown. Unknown operations fall to the default branch and are routed onward.
        /// </summary>
        public void OnMessage(CallbackMessageEventArgs e)
        {
            try
            {
                // Operation is matched exactly and with case, so "toBackup" and "tobackup" are
                // different messages.
                switch (e.Operation)
                {
                    case "showMainForm":
                        RestoreWindow();
                        break;
                    case "_showMessage_":
                        HandleConnectionError(e);
                        break;
                    case "_apkOutOfDate_":
                        HandleApkUpdateNeeded(e);                        
                        break;
                    case "UPDATE_APK_OK":
                        ReconnectAfterApkUpdate();
                        break;
                    case "UPDATE_APK_NOK":
                        FinishApkUpdate(e);
                        break;
                    case "_repaintWebkit_":
                        CheckCurrentViewType();
                        break;
                    case "_disableTabs_":
                        SetTabEnable(true, true, false, false);
                        break;
                    case "CHANGE_STATE":
                        // Arg must be the integer text of a MainFormState, for example "2" becomes
                        // state value 2. Text that is not a number throws and is caught below. A
                        // number with no matching enum member still casts without error.
                        MainFormState state = (MainFormState)(int.Parse(e.Arg));
                        ApplyFormState(state);
                        break;
                    case "CONNECT_DEVICE_ONRECONNECT":
                        {
                            // ReconnectToDevice runs on a thread-pool thread with the whole event
                            // args as its state, so it runs off the UI thread.
                            System.Threading.ThreadPool.QueueUserWorkItem(this.ReconnectToDevice, e);
                        }
                        break;
                    case "ENABLE_SWITCHDEVICES_LABEL":
                        SwitchDevices.Enabled = true;
                        return;
                    case "DISABLE_SWITCHDEVICES_LABEL":
                        SwitchDevices.Enabled = false;
                        return;
                    case "UPDATE_SWITCHDEVICES_LABEL":
                        UpdateSwitchDevicesLabel();
                        return;
                    case "LOAD_WELCOME_VIEW":                        
                        // Arg is parsed to an int that LoadWelcomeView casts to a
                        // WelcomeComponent.
                        LoadWelcomeView(int.Parse(e.Arg));
                        break;
                    case "SWITCH_DISCONNECT_VIEW":
                        // The disconnect view is shown first. After that the same message still
                        // takes the task-view or router path, the same as the default case.
                        this.SwitchToDisconnectView();
                        if (e.View is PCSuit.View.TaskViewer.TasksView)
                        {
                            HandleTaskViewMessage(e);
                        }
                        else
                        {
                            CallbackDispatch.CallbackRouter.GetInstance().Route(e, mBackupForm, mRestoreForm);
                        }
                        break;
                    case "RESCAN_DEVICES":
                        System.Threading.ThreadPool.QueueUserWorkItem(this.RefreshDeviceList);
                        break;
                    case "commandprocessstartup":
                        // Command-line handling at startup runs only if device system info is
                        // already cached, or if the connection mode is neither Android nor Wifi.
                        // Otherwise nothing happens here.
                        if (Cache.CacheDeviceSystemSync.GetInstance().GetDeviceSystemInfo() != null
                            || (CurrentConnectionMode != ConnectionMode.Android && CurrentConnectionMode != ConnectionMode.Wifi))
                        {
                            HandleCommandLine();
                        }
                        break;
                    case "commandprocessrunning":
                        ProcessCommandLine();
                        break;
                    case "notification":
                        ShowNotificationIcon(e.Arg);
                        break;
                    case "toWelcomeTab":
                        SwitchToWelcomeTab();
                        break;
                    case "toBackup":
                        OpenBackupDialog();
                        break;
                    case "toRestore":
                        OpenRestoreDialog();
                        break;
                    case "toResumeBackup":
                        ResumeBackup();
                        break;
                    case "toResumeRestore":
                        ResumeRestore();
                        break;
                    case "hidebackupinfo":
                        // The welcome view may not exist yet, so the hide request is sent only
                        // when ViewFactory has one.
                        if (ViewFactory.WelcomeView != null)
                        {
                            ViewFactory.WelcomeView.ProcessResponse(
                                PCSuit.View.Response.CreateNormalResponse("hidebackupinfo", ""));
                        }
                        break;
                    case "hiderestoreinfo":
                        if (ViewFactory.WelcomeView != null)
                        {
                            ViewFactory.WelcomeView.ProcessResponse(
                                PCSuit.View.Response.CreateNormalResponse("hiderestoreinfo", ""));
                        }
                        break;
                    case "toSmsTab":
                        SwitchToSmsTab();
                        break;
                    case "toMusicTab":
                        handleToMusicTab();
                        break;
                    case "toContactTab":
                        SwitchToContactTab();
                        break;
                    case "toApptTab":
                        SwitchToAppTab(true);
                        break;
                    case "toVideoTab":
                        SwitchToVideoTab();
                        break;
                    case "toEBookTab":
                        SwitchToEBookTab();
                        break;
                    case "toPhotoTab":
                        SwitchToPhotoTab();
                        break;
                    // This operation is consumed here with no action, so it never reaches the
                    // default routing.
                    case "SHOW_DEVICE_GUID":
                        break;
                    case "canelformtopmost":
                        TopMost = false;
                        break;
                    default:
                        // Messages from a TasksView stay in this form. All others go to
                        // CallbackRouter along with the current backup and restore forms, which
                        // may be null if neither dialog was ever opened.
                        if (e.View is PCSuit.View.TaskViewer.TasksView)
                        {
                            HandleTaskViewMessage(e);
                        }
                        else
                        {
                            CallbackDispatch.CallbackRouter.GetInstance().Route(e, mBackupForm, mRestoreForm);
                        }
                        break;
                }
            }
            catch (Exception exception)
            {
                GlobalException.GetInstance().Handle(exception);
            }
        }

        /// <summary>
        /// Handles task-panel messages. The three window operations resize and show or hide
        /// taskViewPanel. Any other operation passes Arg to the TasksView itself. A null View is
        /// ignored.
        /// </summary>
        private void HandleTaskViewMessage(CallbackMessageEventArgs e)
        {
            if (e.View != null)
            {
                // These operation names are compared exactly as written, including
                // "taskmanagerwindowhind".
                if (e.Operation == "taskmanagerwindowresize" || e.Operation == "taskmanagerwindowshow" || e.Operation == "taskmanagerwindowhind")
                {
                    // Arg is the number of task rows. A null Arg converts to 0.
                    int count = Convert.ToInt32(e.Arg);
                    // Each row adds 66 pixels to a 38-pixel base. For example, 3 rows give 38 + 66
                    // × 3 = 236. A count of zero or less uses TASKMINHEIGHT.
                    int height = count > 0 ? 38 + 66 * count : TASKMINHEIGHT;

                    // When the height changes, the size limits are reset before Size is set, so
                    // the new height is clamped to the range from TASKMINHEIGHT to panelMain's
                    // height plus 6.
                    if (taskViewPanel.Height != height)
                    {
                        int tft = this.panelMain.Height + 6;
                        taskViewPanel.MaximumSize = new Size(300, tft);
                        taskViewPanel.MinimumSize = new Size(300, TASKMINHEIGHT);
                        taskViewPanel.Size = new Size(taskViewPanel.Width, height);

                        if (e.Operation == "taskmanagerwindowresize")
                        {
                            // A resize keeps the panel's current visibility. Because it still
                            // calls SetTaskViewVisible, a visible panel gets a new task view.
                            SetTaskViewVisible(taskViewPanel.Visible);
                        }
                        else if (e.Operation == "taskmanagerwindowshow")
                        {
                            SetTaskViewVisible(true);
                        }
                        else
                        {
                            SetTaskViewVisible(false);
                        }
                    }
                    else
                    {
                        // With the height unchanged, a resize does nothing, while show and hide
                        // are still applied.
                        if (e.Operation == "taskmanagerwindowshow")
                        {
                            SetTaskViewVisible(true);
                        }
                        else if (e.Operation == "taskmanagerwindowhind")
                        {
                            SetTaskViewVisible(false);
                        }
                    }

                }
                else
                {
                    ((PCSuit.View.TaskViewer.TasksView)(e.View)).ProcessResponse(e.Arg);
                }
            }
        }

        /// <summary>
        /// Receives a JavaScript external call from a web view and defers it. The arguments are
        /// copied into a new object and queued. Then a fresh BackgroundWorker is started, and its
        /// completion handler runs the call later.
        /// </summary>
        private void EnqueueExternalCall(object sender, WebKit.JavaScriptExternalEventArgs e)
        {
            BackgroundWorker worker = new BackgroundWorker();
            // The worker only waits. The real work runs in DispatchExternalCall when the worker
            // completes.
            worker.DoWork += this.WaitBriefly;
            worker.RunWorkerCompleted += this.DispatchExternalCall;
            WebKit.JavaScriptExternalEventArgs call = new WebKit.JavaScriptExternalEventArgs(e.strPage, e.strId, e.strArg);
            mExternalQueue.Enqueue(call);
            // One worker is started per queued call, so each completion takes off exactly one
            // item.
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Sleeps for one millisecond so the worker has something to do and later raises
        /// RunWorkerCompleted.
        /// </summary>
        private void WaitBriefly(object sender, DoWorkEventArgs e)
        {
            Thread.Sleep(1);
        }

        /// <summary>
        /// Each completion takes the head of the queue, not the item its own worker was started
        /// for. Calls therefore run in the order they were queued, whichever worker finishes first.
        /// </summary>
        void DispatchExternalCall(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                var arg = mExternalQueue.Dequeue();
                this.ExternalCallImpl(arg.strPage, arg.strId, arg.strArg);
            }
            catch (Exception exception)
            {
                // A failing call is logged by message only and not rethrown, so later queued calls
                // still run.
                LogEx.EXCEPT("[Form]", "ExternalCallCompleted Exception " + exception.Message);
            }
        }

        /// <summary>
        /// Sorts a JavaScript call by page and id. Error logging, clear-search and search are
        /// handled here and end the call. The "closeBubble" and "taskClick" cases do their local
        /// step and then fall through to RequestRouter like every other call.
        /// </summary>
        public void ExternalCallImpl(string page, string id,
            string argv)
        {
            // This check is separate from the chain below, so a "closeBubble" call still reaches
            // the id checks and the router.
            if (page == "task" && argv == "closeBubble")
            {
                HideTaskViewIfCursorOutside();
            }
            if (id == "frontenderrlog")
            {
                try
                {
                    // The front-end error text is written to the trace log as it is.
                    LogEx.TRACE("frontenderrlog", argv);
                }
                catch (Exception)
                {
                    LogEx.TRACE("[Form]", "Convert frontenderrlog failed!" + argv);
                }
                return;
            }
            else if (id == "clearsearch")
            {
                ClearSearch2();
                return;
            }
            else if (id == "search")
            {
                ExecuteSearch(argv);
                return;
            }
            else if (page == "taskstatus" && id == "taskClick")
            {
                // Toggles the task panel and then still routes the call. Showing the panel builds
                // a new task view.
                SetTaskViewVisible(!taskViewPanel.Visible);
            }

            // Everything not handled above goes to RequestRouter. It gets both dialogs, both views
            // and the tab-switch methods as delegates, so the router can switch tabs without
            // knowing about the form.
            RequestRouting.RequestRouter.GetInstance().
                RouteRequest(page, id, argv, mBackupForm, mRestoreForm, mCurrentView,
                mPreviousView, this.LoadWelcomeView,
                this.SwitchToContactTab, this.SwitchToSmsTab, this.SwitchToAppTab,
                this.handleToMusicTab, this.SwitchToVideoTab, this.SwitchToEBookTab, this.SwitchToPhotoTab,
                this.OpenBackupDialog, this.OpenRestoreDialog, this.ResumeBackup, this.ResumeRestore, this.OnNoDevices, this);
        }

        /// <summary>
        /// Passed to RequestRouter as a callback. It clears known devices, logs the event, and
        /// shows the disconnect view.
        /// </summary>
        private void OnNoDevices()
        {
            ClearKnownDevices();
            LogEx.TRACE("[Form]", "NotificationNoDevices");
            SwitchToDisconnectView();
        }

        /// <summary>
        /// Shows a view of the given type in panelMain and hides the previous one. The restart
        /// label and button are hidden first, and they appear again at the end if no view exists or
        /// its web control is not ready. That also happens after an exception.
        /// </summary>
        private void ShowView(ViewFactory.ViewType type, object arg)
        {
            labelRestart.Visible = false;
            btnRestart.Visible = false;
            try
            {
                // Opening any view other than the task or task-status view hides the task panel,
                // unless the cursor is still over it.
                if (type != ViewFactory.ViewType.TASK && type != ViewFactory.ViewType.TASTSTATUS)
                {
                    HideTaskViewIfCursorOutside();
                }

                // If CreateView throws, mCurrentView keeps the old view and mPreviousView now
                // points to that same view.
                mPreviousView = mCurrentView;
                mCurrentView = ViewFactory.CreateView(
                    type, panelMain, this.RelayMsgToForm, this.EnqueueExternalCall,
                    mFenviliaFolderName, arg,mConnectionRefreshNeeded);
                // The refresh flag applies to a single view creation, so it is cleared as soon as
                // one view has been built.
                mConnectionRefreshNeeded = false;
                if (type == ViewFactory.ViewType.SMS)
                {
                    // The SMS view is also kept in mSmsListView, apart from mCurrentView.
                    mSmsListView = (PCSuit.View.Sms.SMSListView)mCurrentView;
                }
                // The new view is shown before the old one is hidden.
                mCurrentView.Show();

                if (mPreviousView != null)
                {
                    // A welcome view that replaces a welcome view is not hidden.
                    if (type == ViewFactory.ViewType.WELCOME &&
                        mPreviousView is PCSuit.View.Welcome.WelcomeView)
                    {//不隐藏
                    }
                    else
                    {
                        mPreviousView.Hide();
                    }
                }
                // The search key is fetched each time a view is shown.
                mCurrentView.GetSearchKey();
                // Debugging is turned on for each view as it is shown, not once for all views.
                if (mIsJsDebugable)
                {
                    mCurrentView.EnableDebugging();
                }

                //临时解决由部分老电脑上渲染问题导致的webkitbrowser控件有问题的情况，显示webkit重启按钮，这样进入重启分支后进行webkit控件重建
            }
            catch (System.Exception e)
            {
                GlobalException.GetInstance().Handle(e);
            }
            // This runs after the try as well, so a view that failed to build still brings up the
            // restart controls.
            if (mCurrentView == null || mCurrentView.GetWebKitReady() == false)
            {
                labelRestart.Visible = true;
                btnRestart.Visible = true;
            }
        }

        /// <summary>
        /// Builds a view ahead of time without showing it or changing mCurrentView. It uses up the
        /// refresh flag in the same way ShowView does.
        /// </summary>
        private void PreCreateView(ViewFactory.ViewType type, object arg)
        {
            try
            {
                ViewFactory.PreCreateView(
                    type, panelMain, this.RelayMsgToForm, this.EnqueueExternalCall,
                    mFenviliaFolderName, arg, mConnectionRefreshNeeded);
                mConnectionRefreshNeeded = false;
            }
            catch (System.Exception e)
            {
                GlobalException.GetInstance().Handle(e);
            }

        }

        /// <summary>
        /// Shows the welcome tab only when it is not already current. It reloads it with the
        /// component already stored in WelcomeView.CurrentComponent.
        /// </summary>
        private void SwitchToWelcomeTab()
        {
            if (!(mCurrentView is PCSuit.View.Welcome.WelcomeView))
            {
                // The stopwatch is handed to the performance log while it is still running, and it
                // is stopped only after the log entry has been added.
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                this.SetFocusedButton(buttonWelcome);
                LoadWelcomeView((int)PCSuit.View.Welcome.WelcomeView.CurrentComponent);
                //stopwatch
                DALMEVIA.PCSuit.UserLog.Action.Performance.SwitchTabPerformanceLog switchTabPerformanceLog = new DALMEVIA.PCSuit.UserLog.Action.Performance.SwitchTabPerformanceLog(stopwatch);
                switchTabPerformanceLog.type = DALMEVIA.PCSuit.UserLog.Action.Performance.SwitchTabPerformanceLog.TabType.Welcome;
                DALMEVIA.PCSuit.UserActionLog.GetInstance().AddLog(new DALMEVIA.PCSuit.UserLog.LogDataItem(switchTabPerformanceLog.GetClassName(),
                    JsonConvert.SerializeObject(switchTabPerformanceLog)));
                stopwatch.Stop();
            }
        }

        /// <summary>
        /// Shows the welcome view at the component given as an int, which is cast to
        /// WelcomeComponent with no range check. The component is stored in the static
        /// CurrentComponent before ShowView runs. The device display name is passed, or null when
        /// no device is current.
        /// </summary>
        void LoadWelcomeView(int paden)
        {
            View.Welcome.WelcomeComponent pad = (View.Welcome.WelcomeComponent)paden;
            LogEx.TRACE("[Connection]", "ENTER: LoadWelcomeView");
            if (!(mCurrentView is PCSuit.View.Welcome.WelcomeView))
            {
                this.SetFocusedButton(buttonWelcome);
            }

            PCSuit.View.Welcome.WelcomeView.CurrentComponent = pad;

            ShowView(ViewFactory.ViewType.WELCOME,
                (mCurrentDevice != null ? mCurrentDevice.displayName : null));

            // Clearing mPreviousView means the next ShowView will not hide a view through this
            // reference.
            mPreviousView = null;
            mCurrentView.Focus();

            // Welcome data is fetched on a thread-pool thread, and only when mCTS is set.
            if (mCTS != null)
            {
                System.Threading.ThreadPool.QueueUserWorkItem(this.FetchWelcomeViewData);
            }
            LogEx.TRACE("[Connection]", "LEAVE: LoadWelcomeView");
        }

        /// <summary>
        /// Switches to contacts if they are not already shown. The contact engine is started and
        /// focus is set on every call, even when contacts were already current.
        /// </summary>
        private void SwitchToContactTab()
        {
            if (!(mCurrentView is PCSuit.View.Contacts.ContactView))
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                ShowView(ViewFactory.ViewType.CONTACT, null);
                mPreviousView = null;

                this.SetFocusedButton(buttonContacts);
                //stopwatch
                DALMEVIA.PCSuit.UserLog.Action.Performance.SwitchTabPerformanceLog switchTabPerformanceLog = new DALMEVIA.PCSuit.UserLog.Action.Performance.SwitchTabPerformanceLog(stopwatch);
                switchTabPerformanceLog.type = DALMEVIA.PCSuit.UserLog.Action.Performance.SwitchTabPerformanceLog.TabType.Contact;
                DALMEVIA.PCSuit.UserActionLog.GetInstance().AddLog(new DALMEVIA.PCSuit.UserLog.LogDataItem(switchTabPerformanceLog.GetClassName(),
                    JsonConvert.SerializeObject(switchTabPerformanceLog)));
                stopwatch.Stop();
            }
            Facade.StartContactEngine();
            mCurrentView.Focus();
        }

        /// <summary>
        /// Builds the app, music, video and e-book views once. The flag is set before building, so
        /// a later call returns at once, even if one of the builds failed.
        /// </summary>
        void PreloadNetViews()
        {
            if (mNetViewsPreloaded)
                return;
            mNetViewsPreloaded = true;

            PreCreateView(ViewFactory.ViewType.APP, null);
            PreCreateView(ViewFactory.ViewType.MUSIC, null);
            PreCreateView(ViewFactory.ViewType.VIDEO, null);
            PreCreateView(ViewFactory.ViewType.EBOOK, null);
        }
        /// <summary>
        /// Builds the contact, SMS and photo views once, guarded by its own flag in the same way.
        /// </summary>
        void PreloadLocalViews()
        {
            if (mLocalViewsPreloaded)
                return;
            mLocalViewsPreloaded = true;
            PreCreateView(ViewFactory.ViewType.CONTACT, null);
            PreCreateView(ViewFactory.ViewType.SMS, null);
            PreCreateView(ViewFactory.ViewType.PHOTO, null);
        }
        /// <summary>
        /// Local views are built first, then the network views.
        /// </summary>
        private void handlePreloadViews()
        {
            PreloadLocalViews();
            PreloadNetViews();
        }

        /// <summary>
        /// Switches to SMS if it is not already shown. Focus is set in every case.
        /// </summary>
        private void SwitchToSmsTab()
        {
            if (!(mCurrentView is PCSuit.View.Sms.SMSListView))
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                ShowView(ViewFactory.ViewType.SMS, null);
                this.SetFocusedButton(buttonSMS);

                //stopwatch
                DALMEVIA.PCSuit.UserLog.Action.Performance.SwitchTabPerformanceLog switchTabPerformanceLog = new DALMEVIA.PCSuit.UserLog.Action.Performance.SwitchTabPerformanceLog(stopwatch);
                switchTabPerformanceLog.type = DALMEVIA.PCSuit.UserLog.Action.Performance.SwitchTabPerformanceLog.TabType.Sms;
                DALMEVIA.PCSuit.UserActionLog.GetInstance().AddLog(new DALMEVIA.PCSuit.UserLog.LogDataItem(switchTabPerformanceLog.GetClassName(),
                    JsonConvert.SerializeObject(switchTabPerformanceLog)));
                stopwatch.Stop();
            }

            mCurrentView.Focus();
        }

        /// <summary>
        /// Tells the welcome view, if one exists, that focus has left it.
        /// </summary>
        private void LeaveWelcomeView()
        {
            if (ViewFactory.WelcomeView != null)
            {
                ViewFactory.WelcomeView.ViewFocusLeaved();
            }
        }

        /// <summary>
        /// Opens a new modal backup dialog, but only when the connection mode is neither None nor
        /// Usb. Otherwise it only logs. The form stays in mBackupForm after it closes and is passed
        /// on to the routers.
        /// </summary>
        private void OpenBackupDialog()
        {
            if (mConnectionMode != ConnectionMode.None &&
                mConnectionMode != ConnectionMode.Usb)
            {
                mBackupForm = new BackupForm(this.RelayMsgToForm, this.EnqueueExternalCall,mFenviliaFolderName);
                // ShowDialog blocks this method until the dialog closes.
                mBackupForm.ShowDialog();
            }
            else
            {
                LogEx.ERROR("[General]", "Disconnected, should not open Backup dialog! mConnectionMode is " + mConnectionMode.ToString());
            }
        }

        private void OpenRestoreDialog()
        {
            if (mConnectionMode != ConnectionMode.None &&
                mConnectionMode != ConnectionMode.Usb)
            {
                mRestoreForm = new RestoreForm(this.RelayMsgToForm, this.EnqueueExternalCall, mFenviliaFolderName);
                mRestoreForm.ShowDialog();
            }
            else
            {
                LogEx.ERROR("[General]", "Disconnected, should not open Backup dialog! mConnectionMode is " + mConnectionMode.ToString());
            }
        }

        /// <summary>
        /// Opens the backup dialog and first stores the last mission as temporaryMissionInfo,
        /// prefixed with "R|". For example, a mission "abc" is stored as "R|abc". It is written
        /// before ShowDialog, so the setting exists while the dialog runs.
        /// </summary>
        private void ResumeBackup()
        {
            if (mConnectionMode != ConnectionMode.None &&
                mConnectionMode != ConnectionMode.Usb)
            {
                mBackupForm = new BackupForm(this.RelayMsgToForm, this.EnqueueExternalCall,mFenviliaFolderName);
                string lastBRArgv = Config.GetLastBRMission();
                string setInfo="R|"+lastBRArgv;
                 UserSettings.SetKeyValue(UserSettings.Type.temporaryMissionInfo, setInfo);
                mBackupForm.ShowDialog();
            }
            else
            {
                LogEx.ERROR("[General]", "Disconnected, should not open Backup dialog! mConnectionMode is " + mConnectionMode.ToString());
            }
        }

        /// <summary>
        /// Opens the restore dialog after storing the last mission prefixed with "B|". It has the
        /// same connection-mode guard as the other dialog methods.
        /// </summary>
        private void ResumeRestore()
        {
            if (mConnectionMode != ConnectionMode.None &&
                mConnectionMode != ConnectionMode.Usb)
            {
                mRestoreForm = new RestoreForm(this.RelayMsgToForm, this.EnqueueExternalCall, mFenviliaFolderName);
               
                string lastBRArgv = Config.GetLastBRMission();
                string setInfo = "B|"+lastBRArgv;
                UserSettings.SetKeyValue(UserSettings.Type.temporaryMissionInfo, setInfo);

                mRestoreForm.ShowDialog();
            }
            else
            {
                LogEx.ERROR("[General]", "Disconnected, should not open Backup dialog! mConnectionMode is " + mConnectionMode.ToString());
            }
        }

        /// <summary>
        /// Switches to the app view. When switchTo is true, it also sends "appswitchtab" to that
        /// view. The toApptTab message passes true and the toolbar button passes false.
        /// </summary>
        private void SwitchToAppTab(bool switchTo)
        {
            if (!(mCurrentView is AppManagementView))
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                ShowView(ViewFactory.ViewType.APP, null);
                this.SetFocusedButton(buttonApp);

                //stopwatch
                DALMEVIA.PCSuit.UserLog.Action.Performance.SwitchTabPerformanceLog switchTabPerformanceLog = new DALMEVIA.PCSuit.UserLog.Action.Performance.SwitchTabPerformanceLog(stopwatch);
                switchTabPerformanceLog.type = DALMEVIA.PCSuit.UserLog.Action.Performance.SwitchTabPerformanceLog.TabType.App;
                DALMEVIA.PCSuit.UserActionLog.GetInstance().AddLog(new DALMEVIA.PCSuit.UserLog.LogDataItem(switchTabPerformanceLog.GetClassName(),
                    JsonConvert.SerializeObject(switchTabPerformanceLog)));
                stopwatch.Stop();
            }
            mCurrentView.Focus();
            if (switchTo)
            {
                ((AppManagementView)mCurrentView).ProcessRequest("appswitchtab", null);
            }
        }

        /// <summary>
        /// Switches to music if it is not already shown. The music engine is started and focus is
        /// set on every call.
        /// </summary>
        private void handleToMusicTab()
        {
            if (!(mCurrentView is PCSuit.View.Music.MusicView))
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                ShowView(ViewFactory.ViewType.MUSIC, null);
                this.SetFocusedButton(buttonMusic);

                //stopwatch
                DALMEVIA.PCSuit.UserLog.Action.Performance.SwitchTabPerformanceLog switchTabPerformanceLog = new DALMEVIA.PCSuit.UserLog.Action.Performance.SwitchTabPerformanceLog(stopwatch);
                switchTabPerformanceLog.type = DALMEVIA.PCSuit.UserLog.Action.Performance.SwitchTabPerformanceLog.TabType.Music;
                DALMEVIA.PCSuit.UserActionLog.GetInstance().AddLog(new DALMEVIA.PCSuit.UserLog.LogDataItem(switchTabPerformanceLog.GetClassName(),
                    JsonConvert.SerializeObject(switchTabPerformanceLog)));
                stopwatch.Stop();
            }
            Facade.StartMusicEngine();
            mCurrentView.Focus();
        }

        /// <summary>
        /// Switches to video if it is not already shown. The video engine is started and focus is
        /// set on every call.
        /// </summary>
        private void SwitchToVideoTab()
        {
            if (!(mCurrentView is PCSuit.View.Video.VideoView))
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                ShowView(ViewFactory.ViewType.VIDEO, null);
                this.SetFocusedButton(buttonVideo);

                //stopwatch
                DALMEVIA.PCSuit.UserLog.Action.Performance.SwitchTabPerformanceLog switchTabPerformanceLog = new DALMEVIA.PCSuit.UserLog.Action.Performance.SwitchTabPerformanceLog(stopwatch);
                switchTabPerformanceLog.type = DALMEVIA.PCSuit.UserLog.Action.Performance.SwitchTabPerformanceLog.TabType.Video;
                DALMEVIA.PCSuit.UserActionLog.GetInstance().AddLog(new DALMEVIA.PCSuit.UserLog.LogDataItem(switchTabPerformanceLog.GetClassName(),
                    JsonConvert.SerializeObject(switchTabPerformanceLog)));
                stopwatch.Stop();
            }
            Facade.StartVideoEngine();
            mCurrentView.Focus();
        }

        /// <summary>
        /// Sets the task panel's visibility. Each time it is made visible, a new task view is built
        /// into it. Hiding it builds nothing.
        /// </summary>
        private void SetTaskViewVisible(bool isshow)
        {
            taskViewPanel.Visible = isshow;
            if (taskViewPanel.Visible)
            {
                ViewFactory.CreateView(
                    ViewFactory.ViewType.TASK, taskViewPanel, this.RelayMsgToForm, this.EnqueueExternalCall,
                    mFenviliaFolderName, null, false);//每次打开重新创建 
            }
        }
        /// <summary>
        /// Switches to e-books if they are not already shown. The e-book engine is started and
        /// focus is set on every call.
        /// </summary>
        private void SwitchToEBookTab()
        {
            if (!(mCurrentView is PCSuit.View.EBook.EBookView))
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                ShowView(ViewFactory.ViewType.EBOOK, null);
                this.SetFocusedButton(buttonEBook);

                //stopwatch
                DALMEVIA.PCSuit.UserLog.Action.Performance.SwitchTabPerformanceLog switchTabPerformanceLog = new DALMEVIA.PCSuit.UserLog.Action.Performance.SwitchTabPerformanceLog(stopwatch);
                switchTabPerformanceLog.type = DALMEVIA.PCSuit.UserLog.Action.Performance.SwitchTabPerformanceLog.TabType.EBook;
                DALMEVIA.PCSuit.UserActionLog.GetInstance().AddLog(new DALMEVIA.PCSuit.UserLog.LogDataItem(switchTabPerformanceLog.GetClassName(),
                    JsonConvert.SerializeObject(switchTabPerformanceLog)));
                stopwatch.Stop();
            }
            Facade.StartEBookEngine();
            mCurrentView.Focus();
        }

        /// <summary>
        /// Switches to photos if they are not already shown. No engine is started here, unlike the
        /// contact, music, video and e-book switches.
        /// </summary>
        private void SwitchToPhotoTab()
        {
            if (!(mCurrentView is PCSuit.View.Photo.PhotoView))
            {
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                ShowView(ViewFactory.ViewType.PHOTO, null);
                this.SetFocusedButton(buttonPhoto);

                //stopwatch
                DALMEVIA.PCSuit.UserLog.Action.Performance.SwitchTabPerformanceLog switchTabPerformanceLog = new DALMEVIA.PCSuit.UserLog.Action.Performance.SwitchTabPerformanceLog(stopwatch);
                switchTabPerformanceLog.type = DALMEVIA.PCSuit.UserLog.Action.Performance.SwitchTabPerformanceLog.TabType.Photo;
                DALMEVIA.PCSuit.UserActionLog.GetInstance().AddLog(new DALMEVIA.PCSuit.UserLog.LogDataItem(switchTabPerformanceLog.GetClassName(),
                    JsonConvert.SerializeObject(switchTabPerformanceLog)));
                stopwatch.Stop();
            }
            mCurrentView.Focus();
        }

        /// <summary>
        /// Switches to the info view without performance logging.
        /// </summary>
        private void SwitchToInfoTab()
        {
            if (!(mCurrentView is PCSuit.View.Info.InfoView))
            {
                this.ShowView(ViewFactory.ViewType.INFO,null);
                this.SetFocusedButton(buttonInfo);
            }
            mCurrentView.Focus();
        }
        
        /// <summary>
        /// A click on the message notifier opens SMS only when a device is connected and SMS is not
        /// already shown. The icon is hidden in every case.
        /// </summary>
        private void OnMsgNotifierClick(object sender, EventArgs e)
        {
            if (!(mCurrentView is PCSuit.View.Sms.SMSListView) && mDeviceConnected)
            {
                SwitchToSmsTab();
            }
            msgNotifier.Visible = false;
        }

        /// <summary>
        /// The field is nulled after Dispose, so later code must null-check msgNotifier before
        /// using it. The handler is taken off first: hiding the icon closes its balloon, which
        /// (under Mono) calls this handler again.
        /// </summary>
        private void DisposeMsgNotifier(object sender, EventArgs e)
        {
            msgNotifier.BalloonTipClosed -= DisposeMsgNotifier;
            msgNotifier.Visible = false;
            msgNotifier.Dispose();
            msgNotifier = null;
        }
        
        #endregion

        #region BUTTON EVENT HANDLER

        /// <summary>
        /// Welcome needs no connected device, so it always switches and logs the click.
        /// </summary>
        private void OnWelcomeButtonClick(object sender, EventArgs e)
        {
            this.SwitchToWelcomeTab();
            LogButtonClick("welcome");
        }

        /// <summary>
        /// Contacts need a connected device. Without one, the no-devices handling runs and no click
        /// is logged.
        /// </summary>
        private void OnContactButtonClick(object sender, EventArgs e)
        {
            if (DeviceConnected)
            {
                SwitchToContactTab();
                LogButtonClick("contact");
            }
            else
            {
                HandleNoDevicesState();
            }
        }

        /// <summary>
        /// SMS has the same device check as contacts.
        /// </summary>
        private void OnSmsButtonClick(object sender, EventArgs e)
        {
            if (DeviceConnected)
            {
                SwitchToSmsTab();
                LogButtonClick("sms");
            }
            else
            {
                HandleNoDevicesState();
            }
        }

        /// <summary>
        /// The app tab opens without a device check and without sending "appswitchtab".
        /// </summary>
        private void OnAppButtonClick(object sender, EventArgs e)
        {
            this.SwitchToAppTab(false);            
            LogButtonClick("appman");
        }

        /// <summary>
        /// Music opens without a device check, then the click is logged.
        /// </summary>
        private void OnMusicButtonClick(object sender, EventArgs e)
        {
            this.handleToMusicTab();
            LogButtonClick("music");
        }

        #endregion
    }
}
