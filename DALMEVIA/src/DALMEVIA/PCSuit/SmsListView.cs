/*
 * Backs the SMS list page of an embedded HTML view: the page sends action strings with JSON into
 * ProcessRequest, which hands them to handlers that call the SMS query and non-query adapters.
 * Most adapter calls answer through callbacks that may fire several times per query, each with a
 * QuerySmsState. Each callback builds an SMSPageData with SMSViewHelper and sends it back to the
 * page as a serialized Response through ProcessResponse. Requests that fetch the list bracket
 * their work with "startaction" and "finishaction" responses, and most of them close the bracket
 * only on the End state. Load must run first, since it fills the static adapters that later calls
 * check for null. Message sending is split into one task per recipient; the task events gather the
 * sent messages in shared static collections and trigger one list reload when the batch is done or
 * cancelled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;
using CoreUtils.Common;
using CoreUtils.Network.TCP;
using DALMEVIA.PCSuit.Adapter.Contacts;
using DALMEVIA.PCSuit.Adapter.SMS;
using DALMEVIA.PCSuit.Adapter.Utils;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.Properties;
using DALMEVIA.PCSuit.View;
using DALMEVIA.PCSuit.View.Search;
using DALMEVIA.PCSuit.View.TaskViewer;
using DALMEVIA.PCSuit.Portal;
using System.ComponentModel;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// Most state is static, so every instance of this view shares one parameter set, one cached
    /// list, one sending buffer and the same two flags.
    /// </summary>
    public class SMSListView : WebView
    {
        #region variable
        /// <summary>
        /// Contact lookup that SMSViewHelper uses to attach contacts to messages and build groups;
        /// it is assigned in Load.
        /// </summary>
        private static ContactsInfoProvider mInfoProvider = null;
        /// <summary>
        /// Declared but not read or written by any method in this class.
        /// </summary>
        private static SearchRequest mSearchRequest;
        /// <summary>
        /// Pending request from another view; ProcessAppResponse consumes it during RetrieveData.
        /// </summary>
        private InterViewRequest mAppRequest = null;
        /// <summary>
        /// Pending contact request stored by ProcessContactRequest and always cleared by
        /// ProcessContactResponse.
        /// </summary>
        private InterViewRequest mContactRequest = null;

        /// <summary>
        /// Not read by any method in this class; each callback builds its own SMSPageData.
        /// </summary>
        private static SMSPageData mPageData = new SMSPageData();
        /// <summary>
        /// Current list filter and sort, starting as "all" ordered by "datetime". ShowSms(string)
        /// replaces it from page JSON, and the callbacks clear its time window after use.
        /// </summary>
        protected static SmsListParam mParam = new SmsListParam("all", "datetime");
        /// <summary>
        /// The most recent list delivered by any query callback. It is replaced on every callback
        /// and used as the lock object while view data is generated from it.
        /// </summary>
        protected static List<SMS> mSmsList = null;
        /// <summary>
        /// Index of sent messages by _id for the current send batch. It is read and written only
        /// while holding the lock on mSendingList.
        /// </summary>
        protected static Dictionary<string, SMS> mSendingDirectory = new Dictionary<string, SMS>();
        /// <summary>
        /// Messages reported by send-task events in arrival order. SendSmsRefreshCallback renders
        /// them as the view list and then empties both collections.
        /// </summary>
        protected static List<SMS> mSendingList = new List<SMS>();
        /// <summary>
        /// Adapter for changes such as delete and read status. Its null check in RetrieveData,
        /// SynchronizeData, DeleteSms and SetReadFlag stands for "Load has run".
        /// </summary>
        private static SMSNonQueryAdapter mSmsModel = null;
        private static SMSQueryAdapter mSmsQueryModel = null;
        /// <summary>
        /// Queue that runs the per-recipient send tasks; SendSmsCancel empties it through
        /// RemoveAll.
        /// </summary>
        private static SMSSendTaskManager smsSenderTaskManager = null;

        /// <summary>
        /// Created lazily in InitializePortal and reused for later first loads.
        /// </summary>
        private BackgroundWorker mBgworker;
        private readonly PortalManager mPortalMan;
        #endregion

        #region Event&Delegate
        /// <summary>
        /// True while a query callback is rebuilding counts or groups, so ContactsChangedCallback
        /// skips its own group reload.
        /// </summary>
        private static bool isRefreshingGroup = false;
        /// <summary>
        /// Set by SendSmsCancel and cleared at the start of each SendSMSTask; while set, task
        /// events stop posting progress and go straight to the reload.
        /// </summary>
        private static bool isSendingCancel = false;

        /// <summary>
        /// Sink for all responses to the main form. While it is null, ProcessResponse drops every
        /// response and DeleteSmsCallback does nothing.
        /// </summary>
        private MessageEventHandler mMessageHandler;
        // Constructor
        public SMSListView(Panel f, MainForm.MessageHandler h, MainForm.JSExternalCall j, string p)
            : base(f, h, j, p)
        {
            // Portal lists for the page come from this shared manager in the background worker.
            mPortalMan = PortalManager.GetInstance();
        }

        /// <summary>
        /// Subscriptions are synchronized on the instance. SetEventHandler writes the field
        /// directly and does not take that lock.
        /// </summary>
        public event MessageEventHandler EventHandler
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { mMessageHandler += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { mMessageHandler -= value; }
        }

        /// <summary>
        /// Replaces any earlier subscribers with the single given handler and subscribes to
        /// contact-cache changes, so that contact edits refresh the group panel.
        /// </summary>
        public override void SetEventHandler(MessageEventHandler handler)
        {
            mMessageHandler = null;
            mMessageHandler += handler;
            CacheContactsSyn.GetInstance().AddContentsChangedCallbackEvent(ContactsChangedCallback);
        }
        #endregion

        #region from View.Page
        /// <summary>
        /// Points the browser at Sms\list.html under the web path and fills the static adapters and
        /// the send manager from their singletons. Any exception goes to the global handler, so the
        /// adapters may stay null and later calls then skip their work.
        /// </summary>
        public override void Load()
        {
            try
            {
                mBrowser.Url = new Uri(Path.Combine(mWebpath, @"Sms\list.html"));

                mSmsModel = SMSNonQueryAdapter.GetInstance();
                mSmsQueryModel = SMSQueryAdapter.GetInstance();
                mInfoProvider = ContactsInfoProvider.GetInstance();

                smsSenderTaskManager = SMSSendTaskManager.GetInstance();
                // This handler has an empty body; batch completion is found in the per-task events
                // by comparing sent and total counts.
                smsSenderTaskManager.AllTaskFinished += SendSmsAllTaskFinished;
                Facade.StartSMSEngine();
            }
            catch (Exception e)
            {
                GlobalException.GetInstance().Handle(e);
            }
        }

        /// <summary>
        /// Nothing to release when the page is left.
        /// </summary>
        public override void Quit()
        {
        }

        /// <summary>
        /// A stored search key turns the load into a search through the main form. Otherwise it
        /// fetches the list, and in both cases it then replays any request left by another view.
        /// </summary>
        public override void RetrieveData()
        {
            InitializePortal();

            if (!string.IsNullOrEmpty(mSearchkey))
            {
                NotifyMainForm(this, mMessageHandler, "_doSearch_", mSearchkey, null);
            }
            else if (mSmsModel != null)
            {
                try
                {
                    StartAction();
                    // Results arrive in RefreshSmsCallback, possibly in several chunks; that
                    // callback sends "finishaction" on the End chunk.
                    mSmsQueryModel.GetSMSList(RefreshSmsCallback);
                }
                catch (ConnectionException ce)
                {
                    // The adapter threw before any callback could run, so the busy indicator is
                    // closed here and the error text goes to the handler as "tcp_error".
                    FinishAction();
                    CallbackMessageEventArgs arg1 = new CallbackMessageEventArgs(this);
                    arg1.Operation = "tcp_error";
                    arg1.ErrCode = ce.Message;
                    mMessageHandler(arg1);
                }
            }
            // Runs after the list request so that a request passed from another view, such as
            // sending from an app, is seen after the page data starts loading.
            ProcessAppResponse();
        }

        /// <summary>
        /// Same as the plain list path of RetrieveData but uses RefreshSMSList, and it ignores the
        /// search key.
        /// </summary>
        public override void SynchronizeData()
        {
            if (mSmsModel != null)
            {
                try
                {
                    StartAction();
                    mSmsQueryModel.RefreshSMSList(RefreshSmsCallback);
                    LogEx.TRACE("[SMS]", "RefreshSMSList");
                }
                catch (ConnectionException ce)
                {
                    FinishAction();
                    CallbackMessageEventArgs arg1 = new CallbackMessageEventArgs(this);
                    arg1.Operation = "tcp_error";
                    arg1.ErrCode = ce.Message;
                    mMessageHandler(arg1);
                }
            }
        }

        public override void PushDataToView()
        {
        }

        /// <summary>
        /// A refresh reloads the page URL and fetches the singletons again. It also adds
        /// SendSmsAllTaskFinished to the send manager again on each call.
        /// </summary>
        public override void Refresh()
        {
            Load();
        }

        /// <summary>
        /// A null errorCode means the contact cache changed without error. The group panel is then
        /// rebuilt unless a list callback is already rebuilding groups.
        /// </summary>
        public void ContactsChangedCallback(string errorCode)
        {
            if (errorCode == null)
            {
                if (!isRefreshingGroup)
                {
                    ShowContactGroup();
                }
            }
            else
            {
                LogEx.ERROR("[SMS]", errorCode + " in SMSListView.cs");
            }
        }
        #endregion

        #region EventResponse
        /// <summary>
        /// Tells the page to show its busy state; each call is meant to be matched by FinishAction,
        /// usually from the End chunk of a callback.
        /// </summary>
        private void StartAction()
        {
            ProcessResponse(Response.CreateNormalResponse("startaction", null));
        }

        private void FinishAction()
        {
            ProcessResponse(Response.CreateNormalResponse("finishaction", null));
        }

        #region Portal & search
        /// <summary>
        /// Loads portal items only on the first page load, off the UI thread. RunWorkerAsync throws
        /// if the previous run is still busy.
        /// </summary>
        private void InitializePortal()
        {
            if (!mPagefirstload)
            {
                return;
            }

            if (mBgworker == null)
            {
                mBgworker = new BackgroundWorker();
                mBgworker.DoWork += BgworkerDoWork;
                mBgworker.RunWorkerCompleted += BgworkerRunWorkerCompleted;
            }
            mBgworker.RunWorkerAsync();
        }

        private void BgworkerDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                List<PortalItem> items = new List<PortalItem>();
                // Fills items by reference with the remote portal entries for "sms", then sends
                // them as "renderportal". ProcessResponse runs on the worker thread here.
                mPortalMan.GetRemotePortalList("sms", ref items);
                ProcessResponse(Response.CreateNormalResponse("renderportal", items));
            }
            catch( Exception ex)
            {
                GlobalException.GetInstance().Handle(ex);
            }
        }

        private void BgworkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
           
        }
        #endregion

        /// <summary>
        /// Shows the list with the current mParam, or runs the active search instead. A
        /// ConnectionException closes the busy indicator and is reported as "tcp_error".
        /// </summary>
        private void ShowSms()
        {
            if (!string.IsNullOrEmpty(mSearchkey))
            {
                NotifyMainForm(this, mMessageHandler, "_doSearch_", mSearchkey, null);
            }
            else if (mSmsQueryModel != null)
            {
                try
                {
                    StartAction();
                    mSmsQueryModel.GetSMSList(ShowSmsCallback);
                }
                catch (ConnectionException ce)
                {
                    FinishAction();
                    CallbackMessageEventArgs arg1 = new CallbackMessageEventArgs(this);
                    arg1.Operation = "tcp_error";
                    arg1.ErrCode = ce.Message;
                    mMessageHandler(arg1);
                }
            }
        }

        private void ShowSms(string json)
        {
            // The page's JSON replaces the shared parameters completely, including any time window
            // it sets.
            mParam = JsonConvert.DeserializeObject<SmsListParam>(json);
            ShowSms();
        }

        /// <summary>
        /// Builds only the message list view. Groups, persons and state are nulled so that the page
        /// redraws only the list part, and each chunk is posted under "showsms".
        /// </summary>
        private void ShowSmsCallback(String errorMessage, List<SMS> myList, QuerySmsState state)
        {
            if (myList == null)
            {
                LogEx.TRACE("[SMS]", "Error Message: " + errorMessage + "; Mylist is null");
            }
            else
            {
                LogEx.TRACE("[SMS]", "Mylist " + myList.Count);
            }
            SMSPageData data = new SMSPageData(mParam);
            data.groups = null;
            data.persons = null;
            data.state = null;
            data.queryState = state;
            // Each callback replaces the shared list and then locks the new list object, so that
            // generation does not run against a list another callback is swapping in.
            mSmsList = null;
            mSmsList = myList;
            if (mSmsList != null)
            {
                lock (mSmsList)
                {
                    SMSViewHelper.GenerateViewList(data, mSmsList, data.param, mInfoProvider);
                }
            }
            ProcessResponse(Response.CreateNormalResponse("showsms", data));
            // The time window applies to one query only and is cleared after its last chunk.
            // Zeroing it means a later query that does not set new parameters renders without
            // the window.
            if (state == QuerySmsState.End)
            {
                mParam.startTimestamp = 0;
                mParam.endTimestamp = 0;
                FinishAction();
            }

        }

        /// <summary>
        /// Reloads the full list to rebuild the per-contact counts and the group panel. A
        /// ConnectionException from GetSMSList closes the busy indicator and is reported to the
        /// handler.
        /// </summary>
        private void ShowContactGroup()
        {
            if (mSmsQueryModel != null)
            {
                try
                {
                    StartAction();
                    mSmsQueryModel.GetSMSList(ShowContactGroupCallback);
                }
                catch (ConnectionException ce)
                {
                    FinishAction();
                    CallbackMessageEventArgs arg1 = new CallbackMessageEventArgs(this);
                    arg1.Operation = "tcp_error";
                    arg1.ErrCode = ce.Message;
                    mMessageHandler(arg1);
                }
            }
        }

        /// <summary>
        /// Rebuilds per-contact counts from the full list plus the contact groups and posts them as
        /// "showgroup". isRefreshingGroup stays true from the first chunk until the End chunk.
        /// </summary>
        private void ShowContactGroupCallback(String errorMessage, List<SMS> myList, QuerySmsState state)
        {
            if (myList == null)
            {
                LogEx.TRACE("[SMS]", "Error Message: " + errorMessage + "; Mylist is null");
            }
            else
            {
                LogEx.TRACE("[SMS]", "Mylist " + myList.Count);
            }
            SMSPageData data = new SMSPageData();
            data.queryState = state;
            mSmsList = null;
            mSmsList = myList;
            // Set before generating, so a contact change arriving during the query does not start
            // a second group reload.
            isRefreshingGroup = true;
            if (mSmsList != null)
            {
                lock (mSmsList)
                {
                    SMSViewHelper.GenerateCountsList(data, mSmsList, mInfoProvider);
                }
            }
            // Groups come from the contact provider alone, so they are posted even when the list
            // is null.
            SMSViewHelper.GenerateGroups(data, mInfoProvider);
            ProcessResponse(Response.CreateNormalResponse("showgroup", data));
            if (state == QuerySmsState.End)
            {
                FinishAction();
                isRefreshingGroup = false;
            }
        }

        /// <summary>
        /// Parses the page JSON as a list of message ids and starts an adapter delete. Progress
        /// goes through ShowSmsProgressCallback and the outcome through DeleteSmsCallback.
        /// </summary>
        private void DeleteSms(string json)
        {
            if (mSmsModel != null && !string.IsNullOrEmpty(json))
            {
                StartAction();
                List<string> ids = JsonConvert.DeserializeObject<List<string>>(json);
                if (ids.Count > 0)
                {
                    mSmsModel.DeleteSMS(ids, DeleteSmsCallback, ShowSmsProgressCallback);
                }
            }
        }

        /// <summary>
        /// Used by both "delcancel" and "taskcaceldeletingsms"; it needs Load to have set
        /// mSmsModel.
        /// </summary>
        private void DeleteSmsCancel()
        {
            mSmsModel.CancelDeletingSMS();
        }

        /// <summary>
        /// A clean delete reloads counts and groups. A cancel or an error reloads the full view:
        /// the list when there is no search key, otherwise the search results, so the page shows
        /// what is actually left on the device.
        /// </summary>
        private void DeleteSmsCallback(bool isCancel, string errorCode)
        {
            if (mMessageHandler != null)
            {
                if (errorCode == null && !isCancel)
                {
                    mSmsQueryModel.GetSMSList(ShowContactGroupCallback);
                }
                else
                {
                    if (string.IsNullOrEmpty(mSearchkey))
                    {
                        mSmsQueryModel.GetSMSList(RefreshSmsCallback);
                    }
                    else
                    {
                        mSmsQueryModel.GetSMSList(SearchSmsCallback);
                    }
                }
            }
        }
        /// <summary>
        /// Forwards the delete task's progress to the page as "delprogress" and logs title, speed
        /// and percentage.
        /// </summary>
        private void ShowSmsProgressCallback(TasksData progress)
        {
            ProcessResponse(Response.CreateNormalResponse("delprogress", progress));
            LogEx.TRACE("[SMS]", "title=" + progress.title + "; speed = " + progress.speed + "; precentage= " + progress.percentage);
        }

        /// <summary>
        /// Sends the read status as "1" for read and "0" for unread. Example: ids ["5","9"] with
        /// isRead true update both messages to "1".
        /// </summary>
        private void SetReadFlag(bool isRead, string json)
        {
            if (mSmsModel != null && !string.IsNullOrEmpty(json))
            {
                List<string> ids = JsonConvert.DeserializeObject<List<string>>(json);

                try
                {
                    StartAction();
                    mSmsModel.UpdateSMSReadStatus(ids, isRead ? "1" : "0", SetReadFlagCallback);
                }
                catch (Exception ex)
                {
                    // If the update throws, the busy indicator is closed and the plain list is
                    // reloaded so the page matches the device again.
                    FinishAction();
                    mSmsQueryModel.GetSMSList(ShowSmsCallback);
                }
            }
        }

        /// <summary>
        /// Success only refreshes counts and groups, since read state affects the per-contact
        /// counts. Failure reloads the list view through ShowSmsCallback.
        /// </summary>
        private void SetReadFlagCallback(string errorCode)
        {
            if (errorCode == null && mSmsQueryModel != null)
            {
                mSmsQueryModel.GetSMSList(ShowContactGroupCallback);
            }
            else if (mSmsQueryModel != null)
            {
                mSmsQueryModel.GetSMSList(ShowSmsCallback);
            }
        }

        /// <summary>
        /// Serves both "initsms" and "refreshsms": it drops any search, clears the page's search
        /// box, and reloads list, counts and groups together.
        /// </summary>
        private void RefreshSms()
        {
            mSearchkey = null;
            CallJS("page_reset_search");
            if (mSmsQueryModel != null)
            {
                StartAction();
                mSmsQueryModel.RefreshSMSList(RefreshSmsCallback);
            }
        }

        /// <summary>
        /// Full redraw: counts, the filtered view list and groups in one "refreshsms" response per
        /// chunk.
        /// </summary>
        private void RefreshSmsCallback(String errorMessage, List<SMS> myList, QuerySmsState state)
        {
            if (myList == null)
            {
                LogEx.TRACE("[SMS]", "Error Message: " + errorMessage + "; Mylist is null");
            }
            else
            {
                LogEx.TRACE("[SMS]", "Mylist " + myList.Count);
            }
            SMSPageData data = new SMSPageData(mParam);
            data.queryState = state;
            mSmsList = null;
            mSmsList = myList;
            isRefreshingGroup = true;
            if (mSmsList != null)
            {
                lock (mSmsList)
                {
                    SMSViewHelper.GenerateCountsList(data, mSmsList, mInfoProvider);
                    SMSViewHelper.GenerateViewList(data, mSmsList, data.param, mInfoProvider);
                }
            }
            SMSViewHelper.GenerateGroups(data, mInfoProvider);
            ProcessResponse(Response.CreateNormalResponse("refreshsms", data));
            if (state == QuerySmsState.End)
            {
                isRefreshingGroup = false;
                FinishAction();
            }
            // Unlike ShowSmsCallback, the time window is cleared after every chunk, so only the
            // first chunk of a multi-chunk result uses it.
            mParam.startTimestamp = 0;
            mParam.endTimestamp = 0;
        }

        /// <summary>
        /// Fetches newly arrived messages. Without a search key they are pushed as an incoming
        /// message; with one, the search is run again with a busy indicator. A ConnectionException
        /// here sends no "finishaction", even on the search path where StartAction already ran.
        /// </summary>
        public void GetNewComingSms()
        {
            if (mSmsQueryModel != null)
            {
                try
                {
                    if (string.IsNullOrEmpty(mSearchkey))
                    {
                        mSmsQueryModel.GetSMSListbyNewCame(GetNewComingSmsCallback);
                    }
                    else
                    {
                        StartAction();
                        mSmsQueryModel.GetSMSListbyNewCame(SearchSmsCallback);
                    }
                }
                catch (ConnectionException ce)
                {
                    CallbackMessageEventArgs arg1 = new CallbackMessageEventArgs(this);
                    arg1.Operation = "tcp_error";
                    arg1.ErrCode = ce.Message;
                    mMessageHandler(arg1);
                }
            }
        }
        /// <summary>
        /// An empty or null result posts nothing. Otherwise only the first message of the new list
        /// becomes the view list, while counts are rebuilt from the whole new list and sent as
        /// "incomingsms".
        /// </summary>
        private void GetNewComingSmsCallback(String errorMessage, List<SMS> newSmsList, QuerySmsState state)
        {
            if (newSmsList != null && newSmsList.Count > 0)
            {
                if (newSmsList == null)
                {
                    LogEx.TRACE("[SMS]", "Error Message: " + errorMessage + "; Mylist is null");
                }
                else
                {
                    LogEx.TRACE("[SMS]", "Mylist " + newSmsList.Count);
                }

                List<SMS> list = new List<SMS>();
                SMSPageData data = new SMSPageData(mParam);
                data.queryState = state;
                mSmsList = null;
                mSmsList = newSmsList;
                if (mSmsList != null)
                {
                    lock (mSmsList)
                    {
                        // Only index 0 is taken, which is safe because the outer check needs Count
                        // > 0.
                        list.Add(mSmsList[0]);
                        isRefreshingGroup = true;
                        SMSViewHelper.GenerateViewList(data, list, data.param, mInfoProvider);
                        SMSViewHelper.GenerateCountsList(data, mSmsList, mInfoProvider);
                        isRefreshingGroup = false;
                    }
                }
                ProcessResponse(Response.CreateNormalResponse("incomingsms", data));

            }
        }
        /// <summary>
        /// Entry for "globalsendsms" and "localsendsms". When the confirm setting holds
        /// Boolean.TrueString and the request is not yet confirmed, the same JSON goes back to the
        /// page's confirm dialog, which can then resend it with isConfirmed set.
        /// </summary>
        public void SendSmsInterceptor(string msgJson)
        {
            if (string.IsNullOrEmpty(msgJson))
            {
                return;
            }

            try
            {
                SmsSender sender = JsonConvert.DeserializeObject<SmsSender>(msgJson);

                if (sender != null)
                {
                    if (Boolean.TrueString.Equals(UserSettings.GetKeyValue(UserSettings.Type.SmsComfirmFlag)) && !sender.isConfirmed)
                    {
                        CallJS("show_sendsms_confirm", msgJson);
                    }
                    else
                    {
                        // Each send that goes ahead stores the confirm flag as false, so later
                        // sends skip the dialog until the setting is set to true again.
                        UserSettings.SetKeyValue(UserSettings.Type.SmsComfirmFlag, false.ToString());
                        SendSms(sender);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including JSON that does not parse, shows the number-format error
                // and closes the busy indicator.
                MessageBox.Show(ResourcesSMS.SMS_SendNumber_Format_Error);
                FinishAction();
            }
        }

        /// <summary>
        /// Sends without the confirmation check. A parse failure shows the format error but sends
        /// no "finishaction".
        /// </summary>
        public void SendSms(string msgJson)
        {
            if (string.IsNullOrEmpty(msgJson))
            {
                return;
            }
            try
            {
                SmsSender sender = JsonConvert.DeserializeObject<SmsSender>(msgJson);
                SendSms(sender);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ResourcesSMS.SMS_SendNumber_Format_Error);
            }
        }

        /// <summary>
        /// Opens the busy indicator before queuing; it is closed by SendSmsRefreshCallback once the
        /// batch reloads.
        /// </summary>
        private void SendSms(SmsSender smsSender)
        {
            try
            {
                if (smsSender != null)
                {
                    StartAction();
                    SendSMSTask(smsSender.numbers, smsSender.content);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ResourcesSMS.SMS_SendNumber_Format_Error);
            }
        }

        /// <summary>
        /// Queues one task per recipient number with the same text and time of creation. The first
        /// progress message reads "0/N"; for three numbers it is "0/3" at 0 percent.
        /// </summary>
        private void SendSMSTask(List<string> numbers, string content)
        {
            // Cleared per batch so that a cancel from an earlier batch does not stop this batch's
            // progress updates.
            isSendingCancel = false;
            TasksData sendingData = new TasksData
            {
                id = "2",
                type = TaskTypeID.TasksType.Sms,
                title = ResourcesSMS.SMS_Sending_Text,
                speed = "0/" + numbers.Count.ToString(),
                percentage = "0",
                isShowCancelIcon = true,
                isShowRetryIcon = false,
                status = TaskTypeID.TasksStatus.Success
            };
            ProcessResponse(Response.CreateNormalResponse("sendprogress", sendingData));
            foreach (var i in numbers)
            {
                SMSSendTask task = new SMSSendTask(
                    new SMSSendTaskStruct()
                    {
                        address = i,
                        message = content,
                        date = DateTime.Now,
                        isReSend = false,
                        reSendSmsId = null
                    }
                );
                // Both events feed the shared sending buffer; which of them fires decides whether
                // the progress entry shows Success or Failed.
                task.TaskFinishedEvent += SendSmsTaskFinishedEvent;
                task.TaskErrorEvent += SendSmsTaskErrorEvent;
                smsSenderTaskManager.AddTask(task, true);
            }
        }

        /// <summary>
        /// Runs for a recipient whose send failed. The reported SMS is still added to the sending
        /// buffer so it appears in the refreshed view, and progress is posted with status Failed.
        /// </summary>
        private void SendSmsTaskErrorEvent(object sender, TaskEventArgs e)
        {
            SmsSentArgs smsEventArgs = (SmsSentArgs)e.Args;

            // mSendingList is the lock for both collections, and SendSmsRefreshCallback clears
            // them under the same lock.
            lock (mSendingList)
            {
                // The first report of an id goes into both the dictionary and the list; a repeated
                // id is logged and handled in the else branch.
                if (!mSendingDirectory.ContainsKey(smsEventArgs.sentSMS._id))
                {
                    mSendingDirectory.Add(smsEventArgs.sentSMS._id, smsEventArgs.sentSMS);
                    mSendingList.Add(smsEventArgs.sentSMS);
                }
                else
                {
                    LogEx.ERROR("[SMS]", "Duplicated sent sms in SendSmsTaskErrorEvent: " + smsEventArgs.sentSMS);
                    SMS sentSms = new SMS();
                    mSendingDirectory.TryGetValue(smsEventArgs.sentSMS._id, out sentSms);
                    mSendingList.Remove(sentSms);
                    mSendingDirectory.Remove(smsEventArgs.sentSMS._id);
                    mSendingDirectory.Add(smsEventArgs.sentSMS._id, smsEventArgs.sentSMS);
                }
            }
            if (!isSendingCancel)
            {
                TasksData sendingData = new TasksData
                {
                    id = "2",
                    type = TaskTypeID.TasksType.Sms,
                    title = ResourcesSMS.SMS_Sending_Text,
                    speed = smsEventArgs.sentSmsCount.ToString()+"/"+smsEventArgs.allSmsCount.ToString(),
                    percentage = smsEventArgs.sendProgress.ToString(),
                    isShowCancelIcon = true,
                    isShowRetryIcon = false,
                    status = TaskTypeID.TasksStatus.Failed
                };
                ProcessResponse(Response.CreateNormalResponse("sendprogress", sendingData));
            }

            // The batch ends when the sent count reaches the total, for example 3 of 3, or at once
            // after a cancel. Either way the list is reloaded through SendSmsCallback.
            if (smsEventArgs.sentSmsCount == smsEventArgs.allSmsCount || isSendingCancel)
            {
                SendSmsCallback(null);
            }
        }

        /// <summary>
        /// Same bookkeeping as SendSmsTaskErrorEvent for a recipient whose send succeeded, with
        /// progress status Success.
        /// </summary>
        private void SendSmsTaskFinishedEvent(object sender, TaskEventArgs e)
        {
            SmsSentArgs smsEventArgs = (SmsSentArgs)e.Args;

            lock (mSendingList)
            {
                if (!mSendingDirectory.ContainsKey(smsEventArgs.sentSMS._id))
                {
                    mSendingDirectory.Add(smsEventArgs.sentSMS._id, smsEventArgs.sentSMS);
                    mSendingList.Add(smsEventArgs.sentSMS);
                }
                else
                {
                    LogEx.ERROR("[SMS]", "Duplicated sent sms in SendSmsTaskErrorEvent: " + smsEventArgs.sentSMS);
                    SMS sentSms = new SMS();
                    mSendingDirectory.TryGetValue(smsEventArgs.sentSMS._id, out sentSms);
                    mSendingList.Remove(sentSms);
                    mSendingDirectory.Remove(smsEventArgs.sentSMS._id);
                    mSendingDirectory.Add(smsEventArgs.sentSMS._id, smsEventArgs.sentSMS);
                }
            }
            if (!isSendingCancel)
            {
                TasksData sendingData = new TasksData
                {
                    id = "2",
                    type = TaskTypeID.TasksType.Sms,
                    title = ResourcesSMS.SMS_Sending_Text,
                    speed = smsEventArgs.sentSmsCount.ToString()+"/"+smsEventArgs.allSmsCount.ToString(),
                    percentage = smsEventArgs.sendProgress.ToString(),
                    isShowCancelIcon = true,
                    isShowRetryIcon = false,
                    status = TaskTypeID.TasksStatus.Success
                };
                ProcessResponse(Response.CreateNormalResponse("sendprogress", sendingData));
            }

            if (smsEventArgs.sentSmsCount == smsEventArgs.allSmsCount || isSendingCancel)
            {
                SendSmsCallback(null);
            }
        }

        private void SendSmsAllTaskFinished(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Sets the flag before clearing the queue, so task events that still arrive skip progress
        /// and only trigger a reload. It then tells the page "sendcancel" and reloads at once.
        /// </summary>
        private void SendSmsCancel()
        {
            isSendingCancel = true;
            smsSenderTaskManager.RemoveAll();
            ProcessResponse(Response.CreateNormalResponse("sendcancel", null));
            SendSmsCallback(null);
        }

        /// <summary>
        /// Reloads after a batch. Without a search key the sent messages are shown through
        /// SendSmsRefreshCallback; with one, the search runs again. errorCode is not used.
        /// </summary>
        private void SendSmsCallback(string errorCode)
        {
            if (mSmsQueryModel != null)
            {
                try
                {
                    if (string.IsNullOrEmpty(mSearchkey))
                    {
                        mSmsQueryModel.GetSMSList(SendSmsRefreshCallback);
                    }
                    else
                    {
                        StartAction();
                        mSmsQueryModel.GetSMSList(SearchSmsCallback);
                    }
                }
                catch (ConnectionException ce)
                {
                    CallbackMessageEventArgs arg1 = new CallbackMessageEventArgs(this);
                    arg1.Operation = "tcp_error";
                    arg1.ErrCode = ce.Message;
                    mMessageHandler(arg1);
                }
            }
        }

        /// <summary>
        /// Counts come from the full device list, while the view list is built only from the
        /// messages collected during sending. Both sending collections are emptied after they are
        /// rendered, and the result is posted as "sendrefreshsms".
        /// </summary>
        private void SendSmsRefreshCallback(String errorMessage, List<SMS> myList, QuerySmsState state)
        {
            if (myList == null)
            {
                LogEx.TRACE("[SMS]", "Error Message: " + errorMessage + "; Mylist is null");
            }
            else
            {
                LogEx.TRACE("[SMS]", "Mylist " + myList.Count);
            }
            SMSPageData data = new SMSPageData(mParam);
            data.queryState = state;
            mSmsList = null;
            mSmsList = myList;
            if (mSmsList != null)
            {
                lock (mSmsList)
                {
                    // Set inside the null check, so a null list leaves the flag unchanged until
                    // the End chunk clears it.
                    isRefreshingGroup = true;
                    SMSViewHelper.GenerateCountsList(data, mSmsList, mInfoProvider);
                }
            }
            if (mSendingList != null)
            {
                lock (mSendingList)
                {
                    SMSViewHelper.GenerateViewList(data, mSendingList, data.param, mInfoProvider);
                    mSendingList.Clear();
                    mSendingDirectory.Clear();
                }
            }
            ProcessResponse(Response.CreateNormalResponse("sendrefreshsms", data));
            if (state == QuerySmsState.End)
            {
                isRefreshingGroup = false;
                FinishAction();
            }
        }

        /// <summary>
        /// Queues a resend that names the existing message by id, with no address or text, and
        /// reuses the normal send events for progress and reload.
        /// </summary>
        private void ReSendSMS(string id)
        {
            SMSSendTask task = new SMSSendTask(
                    new SMSSendTaskStruct()
                    {
                        date = DateTime.Now,
                        isReSend = true,
                        reSendSmsId = id
                    }
                );
            task.TaskFinishedEvent += SendSmsTaskFinishedEvent;
            task.TaskErrorEvent += SendSmsTaskErrorEvent;
            smsSenderTaskManager.AddTask(task, true);
        }
        #endregion

        #region export
        /// <summary>
        /// Picks the messages to export. "All" takes every message; "Person" uses the contact id if
        /// given, else the number, and reports an error if it has neither. Any other type uses the
        /// explicit id list.
        /// </summary>
        private void ExportSms(string msgJson)
        {
            if (string.IsNullOrEmpty(msgJson))
            {
                return;
            }

            try
            {
                SmsExporter exporter = JsonConvert.DeserializeObject<SmsExporter>(msgJson);
                if (exporter != null)
                {
                    List<SMS> smslist = null;
                    if (exporter.type == SmsExporter.Type.All)
                    {
                        smslist = SmsInfoProvider.GetInstance().GetSmsList();
                    }
                    else if (exporter.type == SmsExporter.Type.Person && exporter.person != null)
                    {
                        if (exporter.person.id != null)
                        {
                            smslist = SmsInfoProvider.GetInstance().GetSmsListByContactId(exporter.person.id);
                        }
                        else if (exporter.person.number != null)
                        {
                            smslist = SmsInfoProvider.GetInstance().GetSmsListByNumber(exporter.person.number);
                        }
                        else
                        {
                            ProcessResponse(Response.CreateErrorResponse("exportsms", ResourcesSMS.SMS_Export_Error));
                            return;
                        }
                    }
                    else
                    {
                        smslist = SmsInfoProvider.GetInstance().GetSmsList(exporter.ids);
                    }

                    string path = UserSettings.GetKeyValue(UserSettings.Type.BackType);
                    // The save dialog starts in the last export directory, or in the user's
                    // Personal folder when none has been stored.
                    path = string.IsNullOrEmpty(path) ? Environment.GetFolderPath(Environment.SpecialFolder.Personal) : path;
                    // The chosen messages travel through the dialog as the callback parameter and
                    // come back as paraForCallback.
                    FENVILIADialog.SaveFile("TXT Files(*.txt)|*.txt", path, ResourcesSMS.SMS_Export_Text, smslist, ExportSelectDirFileCallback);
                }
            }
            catch (Exception ex)
            {
                ProcessResponse(Response.CreateErrorResponse("exportsms", ResourcesSMS.SMS_Export_Error));
            }
        }

        /// <summary>
        /// An empty or null selection means the dialog was dismissed, and nothing is posted.
        /// Otherwise the directory of the chosen file is saved for next time and the export result
        /// is posted as "exportsms".
        /// </summary>
        private void ExportSelectDirFileCallback(string[] filenames, string filename, object paraForCallback)
        {
            if (filenames != null && filenames.Length > 0)
            {
                UserSettings.SetKeyValue(UserSettings.Type.BackType, Path.GetDirectoryName(filename));
                if (SmsImportExport.Export(paraForCallback as List<SMS>, filename))
                {
                    ProcessResponse(Response.CreateNormalResponse("exportsms", ResourcesSMS.SMS_Export_Success));
                }
                else
                {
                    ProcessResponse(Response.CreateErrorResponse("exportsms", ResourcesSMS.SMS_Export_Error));
                }
            }
        }
        #endregion

        #region contact

        /// <summary>
        /// Echoes the parsed sender back to the page as "showsender"; a parse failure returns an
        /// error response with no payload.
        /// </summary>
        private void ShowSender(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return;
            }
            try
            {
                SmsSender sender = JsonConvert.DeserializeObject<SmsSender>(json);
                ProcessResponse(Response.CreateNormalResponse("showsender", sender));
            }
            catch (Exception ex)
            {
                ProcessResponse(Response.CreateErrorResponse("showsender", null));
            }
        }

        #endregion

        #region filter
        /// <summary>
        /// Routes page actions to handlers. Some actions share a handler, such as "initsms" and
        /// "refreshsms". The portal and contact actions are accepted but do nothing, and any
        /// unknown action is only logged.
        /// </summary>
        public override void ProcessRequest(string action, string json)
        {
            switch (action)
            {
                case "taskcaceldeletingsms":
                    DeleteSmsCancel();
                    break;
                case "initsms":
                    RefreshSms();
                    break;
                case "showsms":
                    ShowSms(json);
                    break;
                case "selectorgroupshow":
                case "showgroup":
                    ShowContactGroup();
                    break;
                case "delsms":
                    DeleteSms(json);
                    break;
                case "readsms":
                    SetReadFlag(true, json);
                    break;
                case "unreadsms":
                    SetReadFlag(false, json);
                    break;
                case "refreshsms":
                    RefreshSms();
                    break;
                case "delcancel":
                    DeleteSmsCancel();
                    break;
                case "sendcancel":
                    SendSmsCancel();
                    break;
                case "sendercontactsearch":
                case "selectorcontactsearch":
                    SearchContact(action, json);
                    break;
                case "globalsendsms":
                case "localsendsms":
                    SendSmsInterceptor(json);
                    break;
                case "resendsms":
                    ReSendSMS(json);
                    break;
                case "exportsms":
                    ExportSms(json);
                    break;
                case "showsender":
                    ShowSender(json);
                    break;
                case "portalenter":
                    break;
                case "portalleave":
                    break;
                case "addcontact":
                    break;
                case "showcontact":
                    break;
                default:
                    LogEx.ERROR("SMS", action);
                    break;
            }
        }

        /// <summary>
        /// Responses are sent only when a handler is set and the page reports it is ready; earlier
        /// responses are dropped, not queued.
        /// </summary>
        public override void ProcessResponse(Response response)
        {
            if (mMessageHandler != null)
            {
                if (mPagealready)
                {
                    NotifyMainForm(this, mMessageHandler, null, JsonConvert.SerializeObject(response), null);
                }
            }
        }


        /// <summary>
        /// An empty key reloads the plain list but leaves any stored mSearchkey in place. A
        /// non-empty key is stored first so that later reloads keep searching with it.
        /// </summary>
        public override void DoSearchCore(string key)
        {
            if (mSmsQueryModel != null)
            {
                try
                {
                    StartAction();
                    if (string.IsNullOrEmpty(key))
                    {
                        mSmsQueryModel.GetSMSList(ShowSmsCallback);
                    }
                    else
                    {
                        mSearchkey = key;
                        mSmsQueryModel.GetSMSList(SearchSmsCallback);
                    }

                }
                catch (ConnectionException ce)
                {
                    FinishAction();
                    CallbackMessageEventArgs arg1 = new CallbackMessageEventArgs(this);
                    arg1.Operation = "tcp_error";
                    arg1.ErrCode = ce.Message;
                    mMessageHandler(arg1);
                }
            }
        }

        /// <summary>
        /// Ignores every chunk except End, then shows the whole list with counts, groups and the
        /// search request attached as "searchsms". The busy indicator is always closed here.
        /// </summary>
        private void SearchSmsCallback(String errorMessage, List<SMS> myList, QuerySmsState state)
        {
            if (myList == null)
            {
                LogEx.TRACE("[SMS]", "Error Message: " + errorMessage + "; Mylist is null");
            }
            else
            {
                LogEx.TRACE("[SMS]", "Mylist " + myList.Count);
            }

            if (state != QuerySmsState.End)
            {
                return;
            }

            mSmsList = null;
            mSmsList = myList;
            SMSPageData data = new SMSPageData(mParam);
            // The search request uses the stored key on the SMS vertical with a fixed mask;
            // Facade.Search fills it before it is attached to the page data.
            SearchRequest request = new SearchRequest(mSearchkey,
                SearchVertical.SMS, 0x1ff, null);
            Facade.Search(request);
            data.request = request;
            isRefreshingGroup = true;
            if (mSmsList != null)
            {
                lock (mSmsList)
                {
                    SMSViewHelper.GenerateCountsList(data, mSmsList, mInfoProvider);
                    SMSViewHelper.GenerateViewList(data, mSmsList, data.param, mInfoProvider);
                }
            }
            SMSViewHelper.GenerateGroups(data, mInfoProvider);
            isRefreshingGroup = false;
            ProcessResponse(Response.CreateNormalResponse("searchsms", data));
            FinishAction();
        }
        #endregion
        #region JsRequestOperator
        /// <summary>
        /// Stores a request from another view; ProcessContactResponse acts on it later.
        /// </summary>
        public void ProcessContactRequest(WebView source, string action, string content)
        {
            mContactRequest = new InterViewRequest(source, action, content);
        }

        /// <summary>
        /// Handles only "showcontactsms" and always clears the stored request, whatever its action.
        /// </summary>
        public void ProcessContactResponse()
        {
            if (mContactRequest != null)
            {
                string action = mContactRequest.Action;
                switch (action)
                {
                    case "showcontactsms":
                        {
                            ShowSMSFromContact(mContactRequest.Content);
                        }
                        break;
                    default:
                        break;
                }
            }
            mContactRequest = null;
        }

        private void ShowSMSFromContact(string personId)
        {
        }
        #endregion
        #region JsRequestContact
        /// <summary>
        /// Runs the contact search described by the JSON and echoes the request back under the same
        /// action name. A parse or search failure returns the exception message as an error.
        /// </summary>
        public void SearchContact(string action, string json)
        {
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    SearchRequest request = JsonConvert.DeserializeObject<SearchRequest>(json);
                    Facade.Search(request);
                    ProcessResponse(Response.CreateNormalResponse(action, request));
                }
                catch (Exception ex)
                {
                    ProcessResponse(Response.CreateErrorResponse(action, ex.Message));
                }
            }
        }
        #endregion

        public override void DoSwitchMode(DeviceConnectionStatus mode)
        {
        }
        #region Jsrequest
        /// <summary>
        /// Stores a request from another app view; RetrieveData replays it through
        /// ProcessAppResponse.
        /// </summary>
        internal void ProcessAppRequest(WebView source, string action, string content)
        {
            mAppRequest = new InterViewRequest(source, action, content);
        }

        /// <summary>
        /// Only "do_sendsms" is handled. The request is cleared only once the page is ready, so a
        /// request that came in before the page loaded is replayed on the next RetrieveData.
        /// </summary>
        internal void ProcessAppResponse()
        {
            if (mAppRequest != null)
            {
                string action = mAppRequest.Action;
                switch (action)
                {
                    case "do_sendsms":
                        {
                            SendSMSFromApp(mAppRequest.Content);
                        }
                        break;
                    default:
                        break;
                }
                if (mPagealready)
                {
                    mAppRequest = null;
                }
            }
        }

        /// <summary>
        /// Opens the page's send form filled from the app's sender JSON instead of sending at once.
        /// Unlike ShowSender, a parse failure here is not caught.
        /// </summary>
        private void SendSMSFromApp(string argv)
        {
            if (!string.IsNullOrEmpty(argv))
            {
                SmsSender sender = JsonConvert.DeserializeObject<SmsSender>(argv);
                ProcessResponse(Response.CreateNormalResponse("showsender", sender));
            }
        }
        #endregion
    }
}
