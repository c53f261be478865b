/*
 * Drives the SMS page hosted in a web browser control: the page sends named actions with JSON
 * bodies into ProcessRequest, and results go back as serialized Response objects through
 * ProcessResponse. Reads, refreshes, searches, deletes and read-status changes go through
 * singleton query and non-query adapters, whose callbacks rebuild an SMSPageData with
 * SmsPageBuilder and post it under an action name. Sending turns each number into an SmsSendTask
 * on a shared task manager, collects the sent messages in static lists, and re-queries once all
 * are done or sending is cancelled. The message list, query parameters, sending lists and refresh
 * and cancel flags are static, so every instance shares them. Load must run first, because it
 * fills the adapter and task-manager fields that most handlers check or use.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CoreUtils.Common;
using CoreUtils.Network.TCP;
using CoreUtils.TaskMgr;
using Newtonsoft.Json;
using DALMEVIA.PCSuit.Cache;
using DALMEVIA.PCSuit.CloudServer;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.UserLog;
using DALMEVIA.PCSuit.UserLog.Action.Performance;
using SmsContactMatching;
using SmsEvents;
using SmsExport;
using SmsItems;
using SmsManagement;
using SmsPages;
using SmsTasks;
using DALMEVIA.PCSuit.Adapter.SMS;
using DALMEVIA.PCSuit.Adapter.Utils;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.Properties;
using DALMEVIA.PCSuit.View.Search;
using SMS = DALMEVIA.PCSuit.SMS;
using CacheStatus = DALMEVIA.PCSuit.CacheWatcher.CacheStatus;
using TaskTypeID = DALMEVIA.PCSuit.TaskTypeID;
using DALMEVIA.PCSuit.View.TaskViewer;

namespace DALMEVIA.PCSuit.View.Sms
{
    using CacheStatus = DALMEVIA.PCSuit.CacheWatcher.CacheStatus;
	/// <summary>
	/// The web page drives this view through ProcessRequest, and the page is told about results
	/// through ProcessResponse.
	/// </summary>
	public class SMSListView : WebView
	{
		#region properties
		private const string LogTag = "[SMS]";
		/// <summary>
		/// Timing record for one send batch. SendSmsHandler creates it, and SendSmsRefreshSMSList
		/// writes it to the user action log when sending ends.
		/// </summary>
		private ContentPerformanceLog mPerformanceLog;
		private Stopwatch mSmsStopwatch;
		private static ContactsInfoProvider mInfoProvider = null;
		private static SMSPageData mPageData = new SMSPageData();
		/// <summary>
		/// Filter and sort options for list builds. A "showsms" request replaces it, and each list
		/// callback zeroes its time range after use.
		/// </summary>
		protected static SmsListParam mParam = new SmsListParam("all", "datetime");
		/// <summary>
		/// Latest list returned by any query callback. Each callback overwrites it before building
		/// its page.
		/// </summary>
		protected static  List<SMS> mSmsList = null;
		/// <summary>
		/// Keyed by sent SMS _id, so a repeated task event replaces the earlier entry in
		/// mSendingList instead of adding a second one.
		/// </summary>
		protected static  Dictionary<String,SMS> mSendingDirectory = new Dictionary<String,SMS>();
		/// <summary>
		/// Messages sent in the current batch. SendSmsRefreshSMSListCallBack renders them and then
		/// clears both collections.
		/// </summary>
		protected static  List<SMS> mSendingList = new List<SMS>();
		private static SMSNonQueryAdapter mSmsModel = null;
		private static SMSQueryAdapter mSmsQueryModel = null;
		private static SmsSendTaskManager smsSenderTaskManager = null;
		private static SearchRequest mSearchRequest;
		/// <summary>
		/// Request forwarded from another view. HandleAppRequest keeps it until the page is ready,
		/// so it can be replayed later.
		/// </summary>
		private InterViewRequest mAppRequest;
		private InterViewRequest mContactRequest;
		/// <summary>
		/// Set while group or person data is being rebuilt, so ContactsChangedCallback skips
		/// starting another group refresh during that time.
		/// </summary>
		private static bool isRefreshingGroup = false;
		/// <summary>
		/// Once set, send task events stop posting progress and go straight to the final refresh.
		/// SendSms clears it when a new batch starts.
		/// </summary>
		private static bool isSendingCancel = false;
		/// <summary>
		/// Starts true so the first ready cache status after a query posts "loadcontactfinished"
		/// with "False" once. Each later query status re-arms it.
		/// </summary>
		private static bool mIsNotifyContactsQuerying = true;
		#endregion

		#region Constructor
		public SMSListView(Panel f, 
		                    MainForm.MessageHandler h, 
		                    MainForm.JSExternalCall j,
		                    String p)
			: base(f,h,j,p)
		{
		}

		#endregion


		#region Virtual method defination

		private MessageEventHandler mMessageHandler;
		/// <summary>
		/// Combines and removes delegates directly on mMessageHandler, the same field that
		/// SetEventHandler replaces.
		/// </summary>
		public event MessageEventHandler EventHandler
        {
            add
            {
				mMessageHandler = mMessageHandler + value;
            }
            remove
            {
				mMessageHandler = mMessageHandler - value;
            }
        }
		
		/// <summary>
		/// Drops any earlier subscribers and keeps only the given handler. It also hooks
		/// contact-cache changes, so the group list can refresh when contacts change.
		/// </summary>
		public override  void SetEventHandler(MessageEventHandler handler)
		{
			mMessageHandler = null;
			mMessageHandler += handler;
			CacheContactsSyn.GetInstance().AddContentsChangedCallbackEvent(ContactsChangedCallback);
		}

		/// <summary>
		/// Navigates the browser to the bundled list page and fills the static adapter and
		/// task-manager fields that the other handlers depend on. Any failure goes to the global
		/// exception handler instead of propagating.
		/// </summary>
		public override void Load()
		{
			try {
				this.mBrowser.Url = new Uri(Path.Combine(mWebpath,"Sms\\list.html"));
				mSmsModel = SMSNonQueryAdapter.GetInstance();
				mSmsQueryModel = SMSQueryAdapter.GetInstance();
				mInfoProvider = ContactsInfoProvider.GetInstance();
				smsSenderTaskManager = SmsSendTaskManager.GetInstance();
				smsSenderTaskManager.AllTasksCompleted +=  SmsSenderTaskManager_TaskFinishedEvent;
				Facade.StartSMSEngine();
			} catch (Exception ex)
			{
				GlobalException.GetInstance().Handle(ex);
			}
        }

        /// <summary>
        /// Writes any queued but unsent messages to the unsent cache file, so LoadUnSentSms can
        /// offer them on the next start.
        /// </summary>
        public override void Quit()
        {
        	if(smsSenderTaskManager!=null){
				smsSenderTaskManager.SaveUnsentSms();
			}
        }

        public override void Disconnect()
        {
        	base.Disconnect();
        	if(smsSenderTaskManager!=null){
				smsSenderTaskManager.SaveUnsentSms();
			}
        }
		
        /// <summary>
        /// When a search key is set, the search is re-run through the main form instead of loading
        /// the full list. After either path, a pending app request is replayed and the unsent cache
        /// is checked.
        /// </summary>
        public override void RetrieveData()
        {
			try {
				if(!String.IsNullOrEmpty(mSearchkey)){
                	NotifyMainForm(this,mMessageHandler,"_doSearch_",mSearchkey,null);
				}
				else if (mSmsModel!=null) {
	                try {
	                	//set start
						SetStartProgressState();
						mSmsQueryModel.GetSMSList(RefreshSMSListCallBack);
	                } catch (ConnectionException ex) {
	                	//set finish status
						SetFinishProgressState();
						//error handling
	                    CallbackMessageEventArgs arg = new CallbackMessageEventArgs(this);
	                    arg.Operation = "tcp_error";
	                    arg.ErrCode = ex.Message;
	                    mMessageHandler(arg);
	                }
	            }
                // Runs even when the list query threw a ConnectionException, because that
                // exception is caught in the inner block.
                this.HandleAppRequest(); 
                LoadUnSentSms();
			} catch (Exception ex) {
				LogEx.ERROR(LogTag,ex.Message+ex.StackTrace);
			}
        }

        /// <summary>
        /// RefreshSMSList is used instead of GetSMSList, so a user-started sync asks the adapter to
        /// refresh rather than return what it already holds.
        /// </summary>
        public override void SynchronizeData()
        {
			//refresh sms list via user's operation
        	if (mSmsModel!=null) {
	                try {
	                	//set start
						SetStartProgressState();
						mSmsQueryModel.RefreshSMSList(new GetSMSCallback(RefreshSMSListCallBack));
						LogEx.TRACE(LogTag, "RefreshSMSList");
	                } catch (ConnectionException ex) {
	                	//set finish status
						SetFinishProgressState();
		                //error handling
	                    CallbackMessageEventArgs arg = new CallbackMessageEventArgs(this);
	                    arg.Operation = "tcp_error";
	                    arg.ErrCode = ex.Message;
	                    mMessageHandler(arg);
	                }	
            }
        }

        public override void PushDataToView()
        {
        }

        public override void Refresh()
        {
        	this.Load();
        }

        public override void DoSwitchMode(DeviceConnectionStatus mode)
        {
        }
        #endregion
        #region contacts monitor
        /// <summary>
        /// A null errorCode means the contacts changed successfully. The page then gets a group
        /// rebuild and one notice for the query-to-ready transition of the contacts cache.
        /// </summary>
        public void ContactsChangedCallback(string errorCode)
        {
			if(errorCode==null){
				if(!isRefreshingGroup){
					RefreshGroupContactsCallBack();
				}
				var status = CacheContactsSyn.GetInstance().GetCacheStatus();
				// While the cache is querying, each change posts "True" and re-arms the flag. The
				// first ready status after that posts "False" and disarms it, so later ready
				// statuses stay silent.
				if(status == CacheStatus.CACHE_STATUS_QUERY){
					mIsNotifyContactsQuerying = true;
					LoadContactFinish(true.ToString());
				}else if(status == CacheStatus.CACHE_STATUS_ALREADY && mIsNotifyContactsQuerying){
					mIsNotifyContactsQuerying = false;
					LoadContactFinish(false.ToString());
				}
			}else{
				LogEx.ERROR(LogTag, errorCode+" in SMSListView.cs");
			}
        }
		
		/// <summary>
		/// "startaction" and "finishaction" switch the page's busy indicator. The query callbacks
		/// send "finishaction" only when they receive the ready cache state.
		/// </summary>
		private void SetStartProgressState()
		{
            this.ProcessResponse(Response.CreateNormalResponse("startaction",null));
		}
		private void SetFinishProgressState()
		{
  			 this.ProcessResponse(Response.CreateNormalResponse("finishaction",null));
		}
		
		/// <summary>
		/// Checks the unsent-SMS cache file. A non-empty list posts its count under "smsunsentshow"
		/// so the page can ask about resending, and an empty or null list causes the file to be
		/// deleted.
		/// </summary>
		public void LoadUnSentSms()
		{
			try
			{
				var path = Config.GetExternalCacheUnSentSmsPath();
				if(File.Exists(path))
				{
					var unSendInfos = JsonConvert.DeserializeObject<List<SmsSendItem>>(FileUtil.SafeReadAllFileContent(path));
					// The page's answer to this prompt comes back as the "smsunsentshow" action,
					// which is handled by IsReSend.
					if(unSendInfos !=null && unSendInfos.Count>0 )
					{
						ProcessResponse(Response.CreateNormalResponse("smsunsentshow",unSendInfos.Count));
					}
					else
					{
						LogEx.TRACE(LogTag,"Unsent content is null, delete it");
						FileUtil.SafeFileDelete(path);
					}
				}
			}
			catch(Exception ex)
			{
				LogEx.TRACE(LogTag,ex.Message+ex.StackTrace);
			}
		}
       #endregion
       #region request-response fuctions
       			/// <summary>
       			/// Used after a "showsms" request. While a search key is active, the search is
       			/// re-run instead, so the filtered view is kept.
       			/// </summary>
       			private void ShowSmsList()
       {	
       		if(!String.IsNullOrEmpty(mSearchkey)){
                	NotifyMainForm(this,mMessageHandler,"_doSearch_",mSearchkey,null);
                	return;
				}
	       	if (mSmsQueryModel!=null)
             {
                 try
                 {
                 	//set start
					SetStartProgressState();
 					mSmsQueryModel.GetSMSList(new GetSMSCallback(GetSMSListCallBack));
                 }
                 catch (ConnectionException ex)
                 {
                 	//set finish status
					SetFinishProgressState();
                 	//error handling
                     CallbackMessageEventArgs arg = new CallbackMessageEventArgs(this);
                     arg.Operation = "tcp_error";
                     arg.ErrCode = ex.Message;
                     mMessageHandler(arg);
                 }	
             }
       }
       /// <summary>
       /// The incoming JSON replaces the shared mParam before the query, so its filter and time
       /// range shape the blocks built in GetSMSListCallBack.
       /// </summary>
       private void ShowSmsListRequest(String json)
       {
			mParam = JsonConvert.DeserializeObject<SmsListParam>(json);
			ShowSmsList();
       }
       
		/// <summary>
		/// Builds only the message blocks. Groups, persons and state are nulled so the page keeps
		/// its current side panels. A null list still posts "showsms" with no blocks.
		/// </summary>
		private void GetSMSListCallBack(string errorCode,List<SMS> myList,QuerySmsState state)
		{
			if (myList == null)
			{
				LogEx.TRACE(LogTag,"Error Message: "+errorCode + "; Mylist is null");
			}
			else
			{
				LogEx.TRACE(LogTag,"Mylist "+myList.Count);
			}
			SMSPageData data = new SMSPageData(mParam);
			data.groups = null;
			data.persons = null;
			data.state = null;
            data.queryState = state;
			mSmsList = null;
			mSmsList = myList;
			if (mSmsList != null)
			{
				// The lock is taken on the list instance just assigned, so page building is
				// serialised only with other code that locks that same instance.
				lock (mSmsList)
				{
					SmsPageBuilder.BuildMessageBlocks(data, mSmsList, data.param,mInfoProvider);
				}
			}
			
			ProcessResponse(Response.CreateNormalResponse("showsms",data));
			// Zeroing the time range after the build means a range sent by one "showsms" request
			// does not narrow later list builds.
			mParam.startTimestamp = 0;
			mParam.endTimestamp = 0;
			// Only the ready cache state ends the busy indicator. Other states leave the page
			// showing progress.
			if(state == QuerySmsState.CACHE_STATUS_ALREADY){
				//initial succeed then set normal status
				SetFinishProgressState();
			}
		}
       
		/// <summary>
		/// Starts a query whose callback rebuilds only the person summaries and contact groups for
		/// the "showgroup" response.
		/// </summary>
		private void RefreshGroupContactsCallBack()
		{
			if (mSmsQueryModel!=null)
			{
	        	 //set start
				SetStartProgressState();
				mSmsQueryModel.GetSMSList(new GetSMSCallback(RefreshGroupContactsListCallBack));
	        }
		}
		/// <summary>
		/// Builds person summaries and the contact groups (including a total-count group) but no
		/// message blocks. isRefreshingGroup stays true until a ready-state result arrives.
		/// </summary>
		private void RefreshGroupContactsListCallBack(string errorCode,List<SMS> myList,QuerySmsState state)
		{
			if(myList == null) {
				LogEx.TRACE(LogTag,"Error Message: "+errorCode + "; Mylist is null");
			}
			else{
				LogEx.TRACE(LogTag,"Mylist "+myList.Count);
			}
			SMSPageData data = new SMSPageData();
            data.queryState = state;
			mSmsList = null;
			mSmsList = myList;
			isRefreshingGroup = true;
			if(mSmsList != null) {
				lock (mSmsList)
				{
					SmsPageBuilder.BuildPersonSummaries(data, mSmsList, mInfoProvider);
				}
			}
			//add total count group.
			SmsPageBuilder.LoadContactGroups(data, mInfoProvider);
			ProcessResponse(Response.CreateNormalResponse("showgroup",data));
			if(state == QuerySmsState.CACHE_STATUS_ALREADY){
				//initial succeed then set normal status
				SetFinishProgressState();
				isRefreshingGroup = false;
			}
		}
		
		/// <summary>
		/// Takes a JSON array of SMS ids. An empty array does nothing, so the "startaction" already
		/// posted is not followed by a finish from this path.
		/// </summary>
		private void DelSmsRequest(String json)
		{
			if (mSmsModel!=null && !String.IsNullOrEmpty(json))
			{
				SetStartProgressState();
				List<String> ids = JsonConvert.DeserializeObject<List<String>>(json);
				if(ids.Count>0){
					// The progress callback reports through DeleteSmsProgressCallback, and the
					// completion callback is DeleteSmsCallback.
					mSmsModel.DeleteSMS(ids,new BatcheDeleteSMSCallBack(DeleteSmsCallback),new SMSProgressCallback(DeleteSmsProgressCallback));
				}
			}
		}
		/// <summary>
		/// Used by both "taskcaceldeletingsms" and "delcancel". It calls the non-query adapter
		/// directly, with no null check.
		/// </summary>
		private void SmsCancelRequest()
		{
			mSmsModel.CancelDeletingSMS();
		}
		/// <summary>
		/// After a delete, the list is re-queried with a different callback depending on the
		/// outcome. The error-free, not-succeeded case rebuilds only the groups. Every other case
		/// rebuilds the full list, or re-runs the search while a search key is set.
		/// </summary>
		private void DeleteSmsCallback(bool isSucceed,string error)
		{
			if(mMessageHandler!=null) {
				if(error == null && !isSucceed){
					mSmsQueryModel.GetSMSList(new GetSMSCallback(RefreshGroupContactsListCallBack));
				}else{
					if(String.IsNullOrEmpty(mSearchkey)){
						mSmsQueryModel.GetSMSList(new GetSMSCallback(RefreshSMSListCallBack));
					}else{
						mSmsQueryModel.GetSMSList(new GetSMSCallback(SmsSearchCallBack));
					}
				}
			}
		}

        private void DeleteSmsProgressCallback(TasksData data)
        {
			ProcessResponse(Response.CreateNormalResponse("delprogress", data));
			LogEx.TRACE(LogTag, "title=" + data.title +"; speed = "+ data.speed +"; precentage= "+ data.percentage);
        }
        
        /// <summary>
        /// isRead maps to "1" and "0" for the adapter. If the update throws, the busy indicator is
        /// cleared and the list is reloaded as it stands.
        /// </summary>
        private void UpdateSmsRequest(bool isRead, String json)
        {
			if(mSmsModel!=null && !String.IsNullOrEmpty(json)){
				List<String> ids = JsonConvert.DeserializeObject<List<String>>(json);
				try{
					//set start
					SetStartProgressState();
					mSmsModel.UpdateSMSReadStatus(ids,isRead?"1":"0",new NormalSMSCallBack(UpdateSmsCallBack));
				}catch(Exception){
                	//set finish status
					SetFinishProgressState();
					mSmsQueryModel.GetSMSList(new GetSMSCallback(GetSMSListCallBack));
				}
			}
		}
		/// <summary>
		/// Success rebuilds the groups, so unread counts can change. An error posts a localized
		/// failure under "readsms" and ends the busy state. A null error with no query model
		/// reaches the last branch.
		/// </summary>
		private void UpdateSmsCallBack(string error)
		{
			if(error==null && mSmsQueryModel!=null) {
				mSmsQueryModel.GetSMSList(new GetSMSCallback(RefreshGroupContactsListCallBack));
			} else {
				if(error!=null){
					ProcessResponse(Response.CreateErrorResponse("readsms",Properties.ResourcesSMS.SMS_Update_Failed));
					//make process back to normal status
					SetFinishProgressState();
				}else{
					mSmsQueryModel.GetSMSList(new GetSMSCallback(GetSMSListCallBack));
				}
			}
		}
		/// <summary>
		/// Serves both "initsms" and "refreshsms". It drops any search key and resets the page's
		/// search box before refreshing the full list.
		/// </summary>
		private void SmsSearchRequest()
		{
			mSearchkey = null;
			this.CallJS("page_reset_search", null);
			if (mSmsQueryModel!=null)
             {
				SetStartProgressState();
                 mSmsQueryModel.RefreshSMSList(new GetSMSCallback(RefreshSMSListCallBack));
             }
		}

		/// <summary>
		/// Posts an error response first when errorCode is set, and then still builds and posts
		/// whatever list came back. Person summaries, message blocks and groups all go out in one
		/// "refreshsms" response.
		/// </summary>
		private void RefreshSMSListCallBack(string errorCode,List<SMS> myList,QuerySmsState state)
		{
			if (myList == null)
			{
				LogEx.TRACE(LogTag,"Error Message: "+errorCode + "; Mylist is null");
			}
			else
			{
				LogEx.TRACE(LogTag,"Mylist "+myList.Count);
			}
			if (errorCode != null)
			{
				ProcessResponse(Response.CreateErrorResponse("refreshsms",errorCode));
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
					SmsPageBuilder.BuildPersonSummaries(data, mSmsList, mInfoProvider);
					SmsPageBuilder.BuildMessageBlocks(data, mSmsList, data.param,mInfoProvider);	
				}
			}
			SmsPageBuilder.LoadContactGroups(data, mInfoProvider);
			ProcessResponse(Response.CreateNormalResponse("refreshsms",data));
			if (state == QuerySmsState.CACHE_STATUS_ALREADY)
			{
				//initial succeed then set normal status
				isRefreshingGroup = false;
				SetFinishProgressState();
			}
			mParam.startTimestamp = 0;
			mParam.endTimestamp = 0;
		}
		
		/// <summary>
		/// Asks the adapter for newly arrived messages. Outside a search, they go to the incoming
		/// handler. During a search, they re-run the search callback with a busy indicator.
		/// </summary>
		public void GetNewComingSms()
		{
            if (mSmsQueryModel != null)
			{
	            try
	            {
	            	if (String.IsNullOrEmpty(mSearchkey)) {
	                    mSmsQueryModel.GetSMSListbyNewCame(new GetSMSCallback(NewSmsIncomeCommingCallBack));
	            	}
	            	else
	            	{
						SetStartProgressState();
	                   	mSmsQueryModel.GetSMSListbyNewCame(new GetSMSCallback(SmsSearchCallBack));
	            	}
	            } catch (ConnectionException ex) {
	                CallbackMessageEventArgs arg = new CallbackMessageEventArgs(this);
	                arg.Operation = "tcp_error";
	                arg.ErrCode = ex.Message;
	                mMessageHandler(arg);
	            }
			}
		}
		/// <summary>
		/// Empty or null results post nothing. Otherwise only the first SMS becomes a message
		/// block, while person summaries are built from the whole new list, and the result is
		/// posted as "incomingsms".
		/// </summary>
		private void NewSmsIncomeCommingCallBack(string errorCode, List<SMS> newSmsList,QuerySmsState state)
		{
			if (newSmsList!=null && newSmsList.Count>0){
				if (newSmsList == null)
				{
					LogEx.TRACE(LogTag, "Error Message: " + errorCode + "; Mylist is null");
				}
				else
				{
					LogEx.TRACE(LogTag, "Mylist "+newSmsList.Count);
				}
				List<SMS> p = new List<SMS>();
				SMSPageData data = new SMSPageData(mParam);
                data.queryState = state;
				mSmsList = null;
				mSmsList = newSmsList;
				if (mSmsList != null)
				{
					lock (mSmsList)
					{	
						p.Add(mSmsList[0]);
	                    isRefreshingGroup = true;
	                    SmsPageBuilder.BuildMessageBlocks(data, p, data.param,mInfoProvider);
	                    SmsPageBuilder.BuildPersonSummaries(data, mSmsList, mInfoProvider);
	                    isRefreshingGroup = false;
					}
				}
				ProcessResponse(Response.CreateNormalResponse("incomingsms",data));
			}
		}
		#region send sms
		/// <summary>
		/// When the clear-unsent setting is "True" and the sender is not yet confirmed, the JSON
		/// goes back to the page for confirmation. A confirmed send resets that setting and sends
		/// on a thread-pool thread, so the UI thread is not blocked.
		/// </summary>
		public void SendSmsInterceptor(String msgJson)
		{
			if (String.IsNullOrEmpty(msgJson)) return;
			try
			{
				SmsSender sender = JsonConvert.DeserializeObject<SmsSender>(msgJson);
				if (sender != null)
				{
					// The setting is compared with Boolean.TrueString, so only the exact text
					// "True" triggers the prompt.
					if(Boolean.TrueString.Equals(UserSettings.GetKeyValue(UserSettings.Type.UserSetting_ClearUnsentSMS)) && !sender.isConfirmed)
					{
						CallJS("show_sendsms_confirm", new string[] { msgJson });
					} 
					else 
					{
						UserSettings.SetKeyValue(UserSettings.Type.UserSetting_ClearUnsentSMS, Boolean.FalseString);
						ThreadPool.QueueUserWorkItem(new WaitCallback(SendSmsImpl), sender);
					}
				}
			}
			catch (Exception)
			{
				MessageBox.Show(Properties.ResourcesSMS.SMS_SendNumber_Format_Error);
				SetFinishProgressState();
			}
		}
		
		/// <summary>
		/// Runs on a thread-pool thread. The cast assumes the queued state is an SmsSender, and any
		/// failure is only traced.
		/// </summary>
		private void SendSmsImpl(object sender)
		{
			try
			{
				var smsSender = (SmsSender)sender;
				UserSettings.SetKeyValue(UserSettings.Type.UserSetting_ClearUnsentSMS, Boolean.FalseString);
				var progress = new TasksData()
				{
					id = ((int)TaskTypeID.TasksType.SMS).ToString(),
					type = TaskTypeID.TasksType.SMS,
					title = ResourcesSMS.SMS_Sending_Text,
					speed = "0/"+smsSender.numbers.Count.ToString(),
					percentage = "0",
					isShowCancelIcon = true,
					isShowRetryIcon = false,
					status = TaskTypeID.TasksStatus.TASKS_STATUS_START
				};
				ProcessResponse(Response.CreateNormalResponse("sendprogress", progress));
				SendSmsHandler(smsSender);
			}
			catch (Exception ex)
			{
				LogEx.TRACE(LogTag, ex.Message + ex.StackTrace);
			}
		}
		
		/// <summary>
		/// Public synchronous entry that sends without the confirmation check or the thread-pool
		/// hop used by SendSmsInterceptor.
		/// </summary>
		public void SendSms(String msgJson)
		{
			if (String.IsNullOrEmpty(msgJson)) return;
			try
			{
				SmsSender sender = JsonConvert.DeserializeObject<SmsSender>(msgJson);
				SendSmsHandler(sender);
			}
			catch(Exception)
			{
				MessageBox.Show(Properties.ResourcesSMS.SMS_SendNumber_Format_Error);
			}
		}
		
        /// <summary>
        /// Starts a new stopwatch and performance record for each batch. The record's count is 0
        /// when numbers is null.
        /// </summary>
        private void SendSmsHandler(SmsSender sender)
        {        	
			try
			{
				if (sender != null)
				{
					mSmsStopwatch = new Stopwatch();
					mSmsStopwatch.Start();
					mPerformanceLog = new ContentPerformanceLog(mSmsStopwatch);
					mPerformanceLog.type = OpreationType.SendMessage;
					mPerformanceLog.count = sender.numbers == null ? 0 : sender.numbers.Count;
					SetStartProgressState();
					SendSms(sender.numbers,sender.content,sender.anotherSmsServiceName);
				}
			}
			catch(Exception)
			{
				MessageBox.Show(Properties.ResourcesSMS.SMS_SendNumber_Format_Error);
			}
        }
        
		/// <summary>
		/// Sets up one task per recipient and adds each to the shared manager. Progress and
		/// completion then arrive through the task events.
		/// </summary>
		private void SendSms(List<string> numbers,String messageText,String anotherSmsServiceName)
		{
			isSendingCancel = false;
			var progress = new TasksData()
			{
				id = ((int)TaskTypeID.TasksType.SMS).ToString(),
				type = TaskTypeID.TasksType.SMS,
				title = ResourcesSMS.SMS_Sending_Text,
				speed = "0/"+numbers.Count.ToString(),
				percentage = "0",
				isShowCancelIcon = true,
				isShowRetryIcon = false,
				status = TaskTypeID.TasksStatus.TASKS_STATUS_START
			};
			ProcessResponse(Response.CreateNormalResponse("sendprogress", progress));
			// Example: for numbers A, B and C, the task for A has isBatchSend false, has
			// isFirstofBatch true and carries all three addresses, while B and C have isBatchSend
			// true. A single number gets both flags false and no batchAddress.
			for (int i = 0; i < numbers.Count; i++)
			{
				//add multi sender 
				var sendItem = new SmsSendItem()
				{
					address = numbers[i],
					isBatchSend = i == 0 ? false : true,
					isFirstofBatch = numbers.Count > 1 && i == 0 ? true : false,
					message = messageText,
					isReSend = false,
					reSendSmsId = null,
					anotherSmsServiceName = anotherSmsServiceName
				};
	
				if (sendItem.isFirstofBatch){
					sendItem.batchAddress = new String[numbers.Count];
					numbers.CopyTo(sendItem.batchAddress);
				}
				// Both events are subscribed for every task, so each task's result reaches the
				// shared sending list.
				var sendInfoTask = new SmsSendTask(sendItem);
				sendInfoTask.TaskFinishedEvent += SendSmsTaskFinishedEvent;
				sendInfoTask.TaskErrorEvent += SendSmsTaskErrorEvent;
				smsSenderTaskManager.AddTask(sendInfoTask, true);
			}
		}

        private void SendSmsTaskErrorEvent(object sender, TaskEventArgs e)
        {
			// A failed task saves whatever is still unsent and sets the cancel flag, so later task
			// events stop posting progress and the web page is offered a resend. The error itself is
			// posted unless sending was already cancelled before this event.
			bool wasCancelled = isSendingCancel;
			if (smsSenderTaskManager != null) {
				smsSenderTaskManager.SaveUnsentSms();
				isSendingCancel = true;
				LoadUnSentSms();
			}
			// Assumes the task manager always supplies SmsSendProgressArgs for these events. Any
			// other type would throw here.
			SmsSendProgressArgs taskArgs = (SmsSendProgressArgs)e.Args;
			if (taskArgs.sentSMS != null && taskArgs.sentSMS._id != null){
				lock (mSendingList){
	               	if(!mSendingDirectory.ContainsKey(taskArgs.sentSMS._id)){ 
	               		mSendingDirectory.Add(taskArgs.sentSMS._id,taskArgs.sentSMS);
	               		mSendingList.Add(taskArgs.sentSMS);
	               	} else {
	               		LogEx.ERROR(LogTag,"Duplicated sent sms in SendSmsTaskErrorEvent: " + taskArgs.sentSMS);
	               		var removeItem = new SMS();
	               		mSendingDirectory.TryGetValue(taskArgs.sentSMS._id, out removeItem);
	               		mSendingList.Remove(removeItem);
	               		mSendingDirectory.Remove(taskArgs.sentSMS._id);
	               		mSendingDirectory.Add(taskArgs.sentSMS._id, taskArgs.sentSMS);
	               	}
				}
			}
			if (!wasCancelled)
			{
				ProcessResponse(Response.CreateErrorResponse("sendprogress", ResourcesSMS.SMS_Send_Error));
			}
			// When the last message is counted or the batch has been cancelled, the list is
			// re-queried so the sent messages can be shown.
			if (taskArgs.sentSmsCount == taskArgs.allSmsCount || isSendingCancel)
			{
				SendSmsRefreshSMSList();
			}
        }
        
        /// <summary>
        /// Unlike the error handler, this reads sentSMS._id without a null check, so a finished
        /// task must carry a sent SMS with an id.
        /// </summary>
        private void SendSmsTaskFinishedEvent(object sender, TaskEventArgs e){
			SmsSendProgressArgs taskArgs = (SmsSendProgressArgs)e.Args;
			lock (mSendingList){
               	// A second event for the same id replaces the stored SMS in both the dictionary
               	// and the list, so each id appears once.
               	if(!mSendingDirectory.ContainsKey(taskArgs.sentSMS._id)){ 
               		mSendingDirectory.Add(taskArgs.sentSMS._id,taskArgs.sentSMS);
               		mSendingList.Add(taskArgs.sentSMS);
               	} else {
               		LogEx.ERROR(LogTag,"Duplicated sent sms in SendSmsTaskErrorEvent: " + taskArgs.sentSMS);
               		var removeItem = new SMS();
               		mSendingDirectory.TryGetValue(taskArgs.sentSMS._id, out removeItem);
               		mSendingList.Remove(removeItem);
               		mSendingDirectory.Remove(taskArgs.sentSMS._id);
               		mSendingDirectory.Add(taskArgs.sentSMS._id, taskArgs.sentSMS);
               	}
			}
			// Example: with 2 of 5 sent, the page gets speed "2/5" and the percentage reported by
			// the task.
			if(!isSendingCancel)
			{
				var progress = new TasksData()
				{
					id = ((int)TaskTypeID.TasksType.SMS).ToString(),
					type = TaskTypeID.TasksType.SMS,
					title = ResourcesSMS.SMS_Sending_Text,
					speed = taskArgs.sentSmsCount.ToString()+"/"+taskArgs.allSmsCount.ToString(),
					percentage = taskArgs.sendProgress.ToString(),
					isShowCancelIcon = true,
					isShowRetryIcon = false,
					status = TaskTypeID.TasksStatus.TASKS_STATUS_START
				};
				ProcessResponse(Response.CreateNormalResponse("sendprogress", progress));
			}
			if (taskArgs.sentSmsCount == taskArgs.allSmsCount || isSendingCancel)
			{
				SendSmsRefreshSMSList();
			}
        }
        
        private void SmsSenderTaskManager_TaskFinishedEvent(object sender, EventArgs e)
        {
        }
		
		/// <summary>
		/// Sets the cancel flag before removing the tasks, so events still arriving see it and go
		/// straight to the refresh instead of posting progress.
		/// </summary>
		private void SendSmsCancelRequest()
		{
			isSendingCancel = true;
			if (smsSenderTaskManager != null)
			{
				smsSenderTaskManager.RemoveAll();
			}
           	ProcessResponse(Response.CreateNormalResponse("sendcancel",null));
			SendSmsRefreshSMSList();
			if(this.mSmsStopwatch!=null && this.mSmsStopwatch.IsRunning)
			{
				this.mSmsStopwatch.Stop();
			}
		}
		/// <summary>
		/// Ends a send batch. The performance record gets its elapsed time and is logged unless its
		/// device is "other", the stopwatch stops, and the list is re-queried, as a search if a key
		/// is set.
		/// </summary>
		private void SendSmsRefreshSMSList()
		{
			if (mSmsQueryModel!=null)
            {
                try
                {
					if(mPerformanceLog!=null && mPerformanceLog.type == OpreationType.SendMessage){
	           			mPerformanceLog.RefreshTimeConsume(this.mSmsStopwatch);
	           			//save send performance log
	           			if(mPerformanceLog.device != "other")
	           				UserActionLog.GetInstance().AddLog(new LogDataItem(mPerformanceLog.GetClassName(),JsonConvert.SerializeObject(mPerformanceLog)), false, default(UserActionLog.LogType.ActionLogType));
	           		}
	           		if(this.mSmsStopwatch!=null && this.mSmsStopwatch.IsRunning)
					{
						this.mSmsStopwatch.Stop();
					}
	           		if(String.IsNullOrEmpty(mSearchkey)){
	                    mSmsQueryModel.GetSMSList(new GetSMSCallback(SendSmsRefreshSMSListCallBack));
	           		} else {
	                	//set start
						SetStartProgressState();
						mSmsQueryModel.GetSMSList(new GetSMSCallback(SmsSearchCallBack));
	           		}
                }
                catch (ConnectionException ex)
                {
                    CallbackMessageEventArgs arg = new CallbackMessageEventArgs(this);
                    arg.Operation = "tcp_error";
                    arg.ErrCode = ex.Message;
                    mMessageHandler(arg);
                }	
            }

		}

		/// <summary>
		/// Person summaries come from the full list, but message blocks come only from
		/// mSendingList. Both sending collections are then cleared so the next batch starts empty.
		/// </summary>
		private void SendSmsRefreshSMSListCallBack(string errorCode, List<SMS> myList,QuerySmsState state)
		{
			if (myList == null)
			{
				LogEx.TRACE(LogTag,"Error Message: "+errorCode + "; Mylist is null");
			}
			else
			{
				LogEx.TRACE(LogTag,"Mylist "+myList.Count);
			}
			
			SMSPageData data = new SMSPageData(mParam);
            data.queryState = state;
			mSmsList = null;
			mSmsList = myList;
			if (mSmsList != null) {
				lock (mSmsList) {
					isRefreshingGroup = true;
					SmsPageBuilder.BuildPersonSummaries(data, mSmsList, mInfoProvider);
				}
			}
			if (mSendingList != null) {
				lock (mSendingList) {
					SmsPageBuilder.BuildMessageBlocks(data, mSendingList, data.param,mInfoProvider);
					mSendingList.Clear();
					mSendingDirectory.Clear();
				}
			}
			ProcessResponse(Response.CreateNormalResponse("sendrefreshsms",data));
			if (state == QuerySmsState.CACHE_STATUS_ALREADY)
			{
				//initial succeed then set normal status
				isRefreshingGroup = false;
				SetFinishProgressState();
			}
		}
		
		/// <summary>
		/// A resend task carries only the id of the stored SMS and the service name, with no
		/// address or text. A null body or undeserializable JSON posts a send error.
		/// </summary>
		private void SendSmsReSendRequest(String json)
		{
			if (json!=null)
			{
				SmsReSender sendItem = JsonConvert.DeserializeObject<SmsReSender>(json);
				if (sendItem!=null) 
				{
					var sendInfoTask = new SmsSendTask(new SmsSendItem() { isReSend = true, reSendSmsId = sendItem.id, 
					                                          				anotherSmsServiceName = sendItem.anotherSmsServiceName });
					sendInfoTask.TaskFinishedEvent += SendSmsTaskFinishedEvent;
					sendInfoTask.TaskErrorEvent += SendSmsTaskErrorEvent;
					smsSenderTaskManager.AddTask(sendInfoTask, true);
				}
				else 
				{
					ProcessResponse(Response.CreateErrorResponse("sendprogress", ResourcesSMS.SMS_Send_Error));
				}
			}
			else
			{
				ProcessResponse(Response.CreateErrorResponse("sendprogress", ResourcesSMS.SMS_Send_Error));
			}
		}
		#endregion



		#region export sms
		/// <summary>
		/// Picks the messages for export before the save dialog opens. "All" takes every SMS,
		/// "Person" looks up by contact id, then by number, and anything else uses the id list.
		/// </summary>
		private void ExportSmsRequest(String json)
		{
			if (String.IsNullOrEmpty(json)) return;
			try
			{
				SmsExporter exporter = JsonConvert.DeserializeObject<SmsExporter>(json);
				
				if (exporter != null)
				{
					List<SMS> list = null;
					if (exporter.type == SmsExporter.Type.All)
					{
						list = SmsFinder.GetInstance().GetAllSms();
					}
					else if (exporter.type == SmsExporter.Type.Person && exporter.person != null)
					{
						if (exporter.person.id != null) {
							list = SmsFinder.GetInstance().FindSmsByContactNumber(exporter.person.id);
						} else if (exporter.person.number != null) {
							list = SmsFinder.GetInstance().FindSmsByPhoneNumber(exporter.person.number);
						} else {
							// A person with neither an id nor a number cannot be looked up, so the
							// export stops with an error response.
							ProcessResponse(Response.CreateErrorResponse("exportsms", ResourcesSMS.SMS_Export_Error));
							return;
						}
					}
					else
					{
						list = SmsFinder.GetInstance().FindSmsByIds(exporter.ids);
					}

					String defaultDirectory = CommonUtil.GetCommonImportExportFolderPath();
					// Falls back to the user's Documents folder when no import/export folder is
					// stored.
					defaultDirectory = String.IsNullOrEmpty(defaultDirectory) ? Environment.GetFolderPath(Environment.SpecialFolder.Personal) : defaultDirectory;
					
					// The chosen list goes in as the dialog state, and OnSaveFileCallback receives
					// it back and casts it to List<SMS>.
					FENVILIADialog.SaveFile("TXT Files(*.txt)|*.txt", defaultDirectory, ResourcesSMS.SMS_Export_Text, list, new SaveFileCallback(OnSaveFileCallback));
				}
			}
			catch (Exception)
			{
				ProcessResponse(Response.CreateErrorResponse("exportsms", ResourcesSMS.SMS_Export_Error));
			}
		}

        /// <summary>
        /// The argument named filter is used as the target path: its folder is stored as the next
        /// default, and the messages are written to it. An empty filename array is treated as a
        /// user cancel.
        /// </summary>
        private void OnSaveFileCallback(bool doResult, String[] filenames,string filter,object state)
		{
        	if(doResult){
				if (filenames != null && filenames.Length>0)
				{
					UserSettings.SetKeyValue(UserSettings.Type.Common_ImportExportFolderPath,Path.GetDirectoryName(filter));
					if (SmsExporter2.SaveSmsList((List<SMS>)state, filter)) {
						ProcessResponse(Response.CreateNormalResponse("exportsms", ResourcesSMS.SMS_Export_Success));
					} else {
						ProcessResponse(Response.CreateErrorResponse("exportsms", ResourcesSMS.SMS_Export_Error));
					}
				}
				else
				{
					LogEx.TRACE(LogTag, "User cancel export");
				}
        	} 
        	else 
        	{
				//error callback
				ProcessResponse(Response.CreateErrorResponse("exportsms", ResourcesSMS.SMS_Export_Error));
        	}
		}
       #endregion

		private void ShowSenderRequest(String json)
		{
			if (String.IsNullOrEmpty(json)) return;
			try
			{
				SmsSender sender = JsonConvert.DeserializeObject<SmsSender>(json);
				ProcessResponse(Response.CreateNormalResponse("showsender", sender));
			}
			catch (Exception)
			{
				ProcessResponse(Response.CreateErrorResponse("showsender", null));
			}
		}
		/// <summary>
		/// Maps page actions to handlers. "initsms" and "refreshsms" share one handler, the portal
		/// and contact actions are ignored, unknown actions are logged as errors, and exceptions
		/// from any handler are logged as warnings without being rethrown.
		/// </summary>
		public override void ProcessRequest(string action,string json)
		{
			try {
				switch (action) {
					case "taskcaceldeletingsms":
						SmsCancelRequest();
						break;
					case "initsms":
						SmsSearchRequest();
						break;
					case "showsms":
						ShowSmsListRequest(json);
						break;
					case "selectorgroupshow":
					case "showgroup":
						RefreshGroupContactsCallBack();
						break;
					case "delsms":
						DelSmsRequest(json);
						break;
					case "readsms":
						UpdateSmsRequest(true,json);
						break;
					case "unreadsms":
						UpdateSmsRequest(false,json);
						break;
					case "refreshsms":
						SmsSearchRequest();
						break;
					case "delcancel":
						SmsCancelRequest();
						break;
					case "sendcancel":
						SendSmsCancelRequest();
						break;
					case "sendercontactsearch":
					case "selectorcontactsearch":
						this.SearchContact(action,json);
						break;
					case "globalsendsms":
					case "localsendsms":
						SendSmsInterceptor(json);
						break;
					case "resendsms":
						SendSmsReSendRequest(json);
						break;
					case "exportsms":
						ExportSmsRequest(json);
						break;
					case "showsender":
						ShowSenderRequest(json);
						break;
					case "batchsendsetting":
						RemoveBatchSendReminder();
						break;
					case "batchsendtips":
						OpenBatchSendSmsTips();
						break;
					case "smsunsentshow":
						IsReSend(json);
						break;
					case "phonemmsshow":
						PhoneMmsShow(json);
						break;
					//don't process
					case "portalenter":
					case "portalleave":
					case "addcontact":
					case "showcontact":
						break;
					default :
						LogEx.ERROR("SMS",action);
						break;
				}
			} catch (Exception ex) {
				LogEx.WARN(LogTag,ex.Message+ex.StackTrace);
			}
		}
		
		/// <summary>
		/// Responses go to the main form only when a handler is set and the page has finished
		/// loading. Otherwise they are traced and dropped, not queued.
		/// </summary>
		public override void ProcessResponse(Response response)
		{
			if (mMessageHandler != null && mPageReady) {
				NotifyMainForm(this,mMessageHandler,null,JsonConvert.SerializeObject(response),null);
			} else {
				if (!mPageReady) {
					LogEx.TRACE(LogTag, "Page Not Ready" + JsonConvert.SerializeObject(response));
				}else {
					LogEx.TRACE(LogTag, "EventHandler Not Set" + JsonConvert.SerializeObject(response));
				}
			}

		}

        /// <summary>
        /// A non-empty key is stored and searched. An empty key reloads the plain list but leaves
        /// any earlier mSearchkey in place.
        /// </summary>
        public override void DoSearchCore(string key)
        {
            if (mSmsQueryModel!=null)
            {
                try
                {
                	//set searching status 
					SetStartProgressState();
                	//search won't clear the content var
					if (!String.IsNullOrEmpty(key)) {
                    	mSearchkey = key;
	                    mSmsQueryModel.GetSMSList(new GetSMSCallback(SmsSearchCallBack));
					} else {
						mSmsQueryModel.GetSMSList(new GetSMSCallback(GetSMSListCallBack));
					}
                }
                catch (ConnectionException ex)
                {
                	//set finish status
					SetFinishProgressState();
                    CallbackMessageEventArgs arg = new CallbackMessageEventArgs(this);
                    arg.Operation = "tcp_error";
                    arg.ErrCode = ex.Message;
                    mMessageHandler(arg);
                }	
            }
        }
        
		/// <summary>
		/// Only the ready cache state is handled, and earlier states return with the busy indicator
		/// still on. The page is built with an "all" filter and no sort, and carries the search
		/// request so the page can see the key.
		/// </summary>
		private void SmsSearchCallBack(string errorCode,List<SMS> myList,QuerySmsState state)
		{
			if (myList == null)
			{
				LogEx.TRACE(LogTag,"Error Message: "+errorCode + "; Mylist is null");
			}
			else
			{
				LogEx.TRACE(LogTag,"Mylist "+myList.Count);
			}
			if (state != QuerySmsState.CACHE_STATUS_ALREADY)
			{
				return;
			}
			mSmsList = null;
			mSmsList = myList;
			var param = new SmsListParam("all", null);
			SMSPageData data = new SMSPageData(param);
            // Builds an SMS search request for the current key and runs it through Facade.Search
            // before it is attached to the page data.
            var req  = new SearchRequest(mSearchkey,SearchVertical.SMS,511,null);
            Facade.Search(req);
            data.request = req;
			isRefreshingGroup = true;
			if (mSmsList != null)
			{
				lock (mSmsList)
				{
					SmsPageBuilder.BuildPersonSummaries(data, mSmsList, mInfoProvider);
					SmsPageBuilder.BuildMessageBlocks(data, mSmsList, data.param,mInfoProvider);
				}
			}
			SmsPageBuilder.LoadContactGroups(data, mInfoProvider);
			isRefreshingGroup = false;
			ProcessResponse(Response.CreateNormalResponse("searchsms",data));
			//search finished
			SetFinishProgressState();
		}
		
		/// <summary>
		/// Stores a request from another view for ProcessContactResponse to act on later. A newer
		/// request replaces an unprocessed one.
		/// </summary>
		public void ProcessContactRequest(WebView source,String action,String content)
		{
			mContactRequest = new InterViewRequest(source,action,content);
		}
		/// <summary>
		/// Handles only "showcontactsms", and clears the stored request even when the action is not
		/// recognised.
		/// </summary>
		public void ProcessContactResponse()
		{
			if(mContactRequest != null)
			{
				switch(mContactRequest.Action){
					case "showcontactsms":
						ShowContactSms(mContactRequest.Content);
						break;
				}
			}
			mContactRequest = null;
		}
        
        /// <summary>
        /// Reads the thread id from the JSON and asks the phone to open that MMS. Parse or call
        /// failures are logged and go no further.
        /// </summary>
        private void PhoneMmsShow(String json)
        {
	        try
	        {
		        var dto = JsonConvert.DeserializeObject<SmsMsgDTO>(json);
				MmsQueryAdapter.GetInstance().ShowMmsOnPhone(dto.threadId);
	        }
	        catch (Exception e)
	        {
		        LogEx.ERROR("[SMSListView]", "ShowMmsOnPhone parse failed: " + e.Message);
	        }
        }

		/// <summary>
		/// Turns off the batch-send tip setting and echoes "False" to the page, so the reminder
		/// stays hidden.
		/// </summary>
		private void RemoveBatchSendReminder()
		{
			UserSettings.SetKeyValue(UserSettings.Type.SMS_BatchSendTipsShow, Boolean.FalseString);
			ProcessResponse(Response.CreateNormalResponse("batchsendsetting", Boolean.FalseString));
		}
		
		/// <summary>
		/// Starts a process with a file name taken from a resource string, with no window created.
		/// </summary>
		public static void OpenBatchSendSmsTips()
		{
			new Process(){ StartInfo={ FileName=ResourcesSMS.SMS_BatchSendTips, CreateNoWindow=true } }.Start();
		}
		/// <summary>
		/// Only the exact lowercase "true" resends. The cache file is deleted before the items are
		/// resent, and each one is sent as its own single-number batch through SendSmsHandler. Any
		/// other answer deletes the file.
		/// </summary>
		private void IsReSend(string isTrue)
		{
			try
			{
				var path = Config.GetExternalCacheUnSentSmsPath();
				if("true" == isTrue)
				{
					if(File.Exists(path))
					{
						var unSendInfos = JsonConvert.DeserializeObject<List<SmsSendItem>>(FileUtil.SafeReadAllFileContent(path));
						if(unSendInfos !=null && unSendInfos.Count>0 )
						{
							FileUtil.SafeFileDelete(path);
							foreach(var info in unSendInfos)
							{
								var sender = new SmsSender();
								sender.anotherSmsServiceName = info.anotherSmsServiceName;
								sender.content = info.message;
								sender.numbers = new List<string>();
								sender.numbers.Add(info.address);
								SendSmsHandler(sender);
							}
						}
					}
				}
				else
				{
					FileUtil.SafeFileDelete(path);
				}
			}
			catch(Exception ex)
			{
				LogEx.TRACE(LogTag,ex.Message+ex.StackTrace);
			}
		}
		#endregion

		#region Other Method Defination
		


		private void ShowContactSms(string data)
		{
		}
		
		/// <summary>
		/// The argument is the text of a bool, so the page receives "True" or "False".
		/// </summary>
		private void LoadContactFinish(String isFinshed)
		{
			ProcessResponse(Response.CreateNormalResponse("loadcontactfinished",isFinshed));
		}
		#endregion
		
		#region contact search
		/// <summary>
		/// Runs the contact search from the page JSON and echoes the request object back under the
		/// same action name. Failures post the exception message as an error.
		/// </summary>
		public void SearchContact(String action,String json)
		{
			if (!String.IsNullOrEmpty(json)) {
				try {
					var request = JsonConvert.DeserializeObject<SearchRequest>(json);
					Facade.Search(request);
					ProcessResponse(Response.CreateNormalResponse(action,request));
				} catch (Exception ex) {
					ProcessResponse(Response.CreateErrorResponse(action, ex.Message));
				}
			}
		}
	#endregion
		#region interview
		internal void SetAppRequest(WebView source,String action,String content)
		{
			mAppRequest = new InterViewRequest(source,action,content);
		}
		/// <summary>
		/// Only "appsendsms" is handled. The request is cleared only once the page is ready, so a
		/// request that arrives before the page loads is replayed on a later RetrieveData.
		/// </summary>
		internal void HandleAppRequest()
		{
			if(mAppRequest != null)
			{
				switch(mAppRequest.Action){
					case "appsendsms":
						AppSendSms(mAppRequest.Content);
						break;
				}
				if (mPageReady) {
					mAppRequest = null;
				}
			}
		}
		/// <summary>
		/// Opens the sender panel filled from the forwarded JSON. It does not send anything.
		/// </summary>
		private void AppSendSms(string json)
		{
			if(!String.IsNullOrEmpty(json)){
				var sender = JsonConvert.DeserializeObject<SmsSender>(json);
				ProcessResponse(Response.CreateNormalResponse("showsender", sender));
			}
		}
		#endregion
	}
}
