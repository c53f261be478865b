/*
 * Drives the video page of an embedded web view. Requests from page script arrive in
 * ProcessRequest as action strings with JSON, and are routed to the video list model, the import
 * controller, portal storage, search or local playback. Every answer goes back through
 * ProcessResponse as a serialized Response tagged with an action name. The device video list lives
 * in the shared video cache: queries, deletes and edits are sent asynchronously to the list
 * adapter, and their completion events update the cache and the page. Playing a device video first
 * pulls it into the offline folder with one file transfer task, whose id, local path and task
 * reference are guarded by a single lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using DALMEVIA.PCSuit.Network;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.Model;
using DALMEVIA.PCSuit.Network.ConnectionService.SD;
using DALMEVIA.PCSuit.Properties;
using DALMEVIA.PCSuit.Cache;
using DALMEVIA.PCSuit.Portal;
using System.IO;
using Newtonsoft.Json;
using CoreUtils.TaskMgr;
using CoreUtils.Common;
using CoreUtils.Network.Protocols;
using System.Security.Cryptography;
using DALMEVIA.PCSuit.View.Search;
using System.Text.RegularExpressions;
using DALMEVIA.PCSuit.UserLog.Action;
using DALMEVIA.PCSuit.UserLog;
using Cache;
using VideoBridging;
using VideoModels;
using ThumbnailEvents;
using StatusEvents;
using Requests;
using VideoConversion;
using ProgressEvents;
using PullStatus;
using FileTransferEvents;
using NamedDownloadModels;
using AppInstallation;
using VideoSearch;
namespace DALMEVIA.PCSuit.View.Video
{
    public class VideoView : WebView
    {
        /// <summary>
        /// Shared singleton cache of device videos; RefreshVideos, PlayVideo and the list
        /// completion handlers all read or change it.
        /// </summary>
        private global::Cache.VideoCache mCache = global::Cache.VideoCache.GetInstance();
        private CacheMultiDeviceStatus mDeviceManager = CacheMultiDeviceStatus.GetInstance();
        /// <summary>
        /// Last connection status seen by ContentsChangedCallbackEvent, which rereads it only when
        /// the callback argument is null or empty.
        /// </summary>
        private DeviceConnectionStatus mCurrentStatus = DeviceConnectionStatus.Disconnect;
        /// <summary>
        /// Import controller singleton; InitializeView gives it callbacks back into this view, and
        /// ProcessRequest forwards every task command to it.
        /// </summary>
        private VideoImportController mTaskProvider;
        private VideoListHandleAdapter mVideoQueryModel;
        /// <summary>
        /// Items from the last delete or edit request, held until the matching completion handler
        /// reads them; both operations share this one field.
        /// </summary>
        private List<VideoItem> mProcessingVideoInfos;
        private Dictionary<string, int> mUrl2SubTasks = new Dictionary<string, int>();
        /// <summary>
        /// Mode recorded by DoSwitchMode; the edit completion handler updates the cache only when
        /// this is SD mode, mass storage or ADB.
        /// </summary>
        private DeviceConnectionStatus mCurrentMode = DeviceConnectionStatus.Disconnect;
        /// <summary>
        /// Id of the video being pulled for playback, -1 when none; reset together with
        /// mCurrentTask and mLocalVideoPath under mPullLockObject.
        /// </summary>
        private int mCurrentPlayVideoId = -1;
        private int mCurLocalPortalId;
        private FileTransfer.FileTransferTask mCurrentTask = null;
        private string mLocalVideoPath = null;
        /// <summary>
        /// Guards mCurrentTask, mLocalVideoPath and mCurrentPlayVideoId, which PlayVideo,
        /// PlayVideoCancel and the transfer callbacks can reach from different threads.
        /// </summary>
        private object mPullLockObject = new object();

        //refresh time delay control
        private System.Threading.Timer mTimerQuery = null;

        /// <summary>
        /// Single page handler; SetEventHandler replaces it, and ProcessResponse drops output while
        /// it is null.
        /// </summary>
        private MessageEventHandler EventHandler;

        //Download Hot page

        private BackgroundWorker mBgworker;

        /// <summary>
        /// Runs the feed download for ShowYoukus; its IsBusy flag, checked under a lock on the
        /// worker, keeps runs from overlapping.
        /// </summary>
        private BackgroundWorker mPullFeedWorker;

        private FeedVideo mFeedVideo = new FeedVideo();

        /// <summary>
        /// Static flag set by InitializeView and consumed once, by RetrieveData or by Show when the
        /// page is ready, which then select the hot videos tab and clear it.
        /// </summary>
        public static bool ShowHotVideos { get; set; }

        public VideoView(Panel f, MainForm.MessageHandler h, MainForm.JSExternalCall j, string p)
            : base(f, h, j, p)
        {
            InitializeView();
        }

        public VideoView(Panel f, MainForm.MessageHandler h, MainForm.JSExternalCall j, string p, bool retrievedDataNeeded)
            : base(f, h, j, p, retrievedDataNeeded)
        {
            InitializeView();
        }

        /// <summary>
        /// Wires this view to its singletons: list adapter completion events, import controller
        /// callbacks and the device contents callback. Both constructors call it, so each instance
        /// registers its own handlers; Quit later stops the controller and removes the contents
        /// callback.
        /// </summary>
        private void InitializeView()
        {
            this.AddBranchConfigWatcher();
            mVideoQueryModel = VideoListHandleAdapter.GetInstance();
            mVideoQueryModel.QueryDataCompleted += new EventHandler<ThumbnailTaskEventArgs>(VideoView_QueryVideoListCompletedEvent);
            mVideoQueryModel.DeleteDataCompleted += new EventHandler<TaskStatusEventArgs>(VideoView_DeleteVideoListCompletedEvent);
            mVideoQueryModel.EditDataCompleted += new EventHandler<TaskStatusEventArgs>(VideoView_EditVideoListCompletedEvent);
            mTaskProvider = VideoImportController.GetInstance();
            mTaskProvider.DelayShowFunction = DelayShowViedo;
            mTaskProvider.ProcessResponseCallback = ProcessResponse;
            mTaskProvider.SetLocalPath = SetLocalPath;
            mDeviceManager.AddContentsChangedCallbackEvent(ContentsChangedCallbackEvent);
            ShowHotVideos = true;

            mPullFeedWorker = new BackgroundWorker();
            mPullFeedWorker.DoWork += new DoWorkEventHandler(PullFeedWorker_DoWork);
            mPullFeedWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(PullFeedWorker_RunWorkerCompleted);
        }

        /// <summary>
        /// Setting null before adding keeps at most one handler, so a second call replaces the
        /// first instead of adding to it.
        /// </summary>
        public override void SetEventHandler(MessageEventHandler handler)
        {
            EventHandler = null;
            EventHandler += handler;
        }

        private void ContentsChangedCallbackEvent(string arg)
        {
            // Only a null or empty argument causes a status reread; any other argument is ignored.
            if (string.IsNullOrEmpty(arg))
            {
                DeviceConnectionStatus status = CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();
                if (status != mCurrentStatus)
                    mCurrentStatus = status;
            }       
        }

        //Mainview Call View
        public override void RetrieveData()
        {
            // Reapplies a pending branch config change before anything is sent to the page.
            if (mIsBranchConfigChanged)
            {
                this.BranchConfig_UpdateConfigCompleted(null, null);
            }
            GuidObject guidObj = new GuidObject();
            guidObj.guid = Config.GetGUIDValue();                       
            guidObj.version = Application.ProductVersion;
            // The same guid object goes out under two action names, followed by loaddefault,
            // before the mode and list are sent.
            ProcessResponse(Response.CreateNormalResponse("portalsetguid", guidObj));
            ProcessResponse(Response.CreateNormalResponse("setguid", guidObj));
            ProcessResponse(Response.CreateNormalResponse("loaddefault", null));          
            // Sends the current mode, then starts the portal load; the device list is requested
            // only when some device is connected.
            SwitchMode(mDeviceManager.GetConnectedStatus());            
            PullHotPortal();
            if (mDeviceManager.GetConnectedStatus() != DeviceConnectionStatus.Disconnect)
                ShowVideos(JsonConvert.SerializeObject(VideoListRequest.Default));
            // The hot tab is selected only on the first retrieval after the flag is set, with the
            // busy indicator cleared first.
            if (ShowHotVideos)
            {
                StopBusy();
                SelectHotVideos();
                ShowHotVideos = false;
            }
                
        }
        public override void SynchronizeData()
        {          
        }
        //load data from model to view
        public override void PushDataToView()
        {          
        }

        public override void Refresh()
        {
        }
        public override void Load()
        {
            try
            {
                // Navigation failures, such as an invalid web path, go to the global exception
                // handler instead of propagating.
                mBrowser.Url = new Uri(Path.Combine(mWebpath, @"Video\video.html"));
            }
            catch (Exception e)
            {
                GlobalException.GetInstance().Handle(e);
            }
        }

        public override void Show()
        {
            base.Show();
            // Selecting the tab needs a loaded page; when it is not ready the flag stays set for
            // RetrieveData or a later Show.
            if (ShowHotVideos && mPageReady)
            {
                SelectHotVideos();
                ShowHotVideos = false;
            }
        }


        public void DoOutSearch(string key)
        {
            string strUrl = "http://www.soku.com/search_video/q_{0}";
            string data = null;
            // Fetches an external search results page for the key, trying up to three times and
            // stopping at the first non-empty body.
            for (int i = 0; i < 3; i++)
            {
                data = HttpService.GetHttpResponseContent(string.Format(strUrl, key));
                if (!string.IsNullOrEmpty(data))
                    break;
            }
            if (!string.IsNullOrEmpty(data))
            {
                // Captures the href of the first link inside the first video result block; group 1
                // is empty when nothing matches, and then no task is added.
                string strVUrl = "<div class=\"vCollImg\".*>\\s*<div class=\"videos\">\\s*<ul class=\"video\">\\s*<li class=\"vLink\">\\s*<a href=\"([^\"]+)\"";
                Match currMatch = Regex.Match(data, strVUrl, RegexOptions.Multiline);
                if (!string.IsNullOrEmpty(currMatch.Groups[1].Value))
                {                    
                    // Goes back through ProcessRequest, so the import controller handles the found
                    // link exactly as it would a page request.
                    ProcessRequest("addoutsideinternettask", currMatch.Groups[1].Value);
                }
            }
        }

        public override void DoSearchCore(String key)
        {         
            // Phone-only connections get no search and no response at all.
            if (CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.PurePhone)
            {
                return;
            }
            SearchRequest r = new SearchRequest(key, SearchVertical.VIDEO, 255, null);
            DALMEVIA.PCSuit.View.Search.Facade.Search(r);
            List<VideoSearch.SearchResult> items = new List<VideoSearch.SearchResult>();
            if (r.response != null && r.response.results != null)
            {
                // Results arrive as one flat list with 16 entries per hit: entry 0 holds the path
                // and entry 9 the match list. For 32 entries the loop reads hits at 0 and 16, with
                // matches at 9 and 25.
                for (int i = 0; i < r.response.results.Count; i += 16)
                {
                    String path = (String)r.response.results[i];
                    //match list may be null
                    List<SearchMatch> matches = r.response.results[i + 9] == null ? null :
                        (List<SearchMatch>)r.response.results[i + 9];

                    items.Add(new VideoSearch.SearchResult(path, matches));
                }
            }
            // An empty group is still sent when the search yields nothing, so the page receives a
            // search response whenever the device is not phone-only.
            VideoSearch.SearchResultGroup v = new VideoSearch.SearchResultGroup(key, items);


            ProcessResponse(Response.CreateNormalResponse("search", v));

        }

        //Call 
        public override void Disconnect()
        {
            LogEx.TRACE("[VIDEO]", "Disconnect");
            // Rereads the status after a disconnect so the page switches to whichever mode
            // remains.
            SwitchMode(mDeviceManager.GetConnectedStatus());
        }
        public override void Quit()
        {
            // Stops the import controller and unregisters the contents callback added in
            // InitializeView.
            mTaskProvider.Exit();          
            mDeviceManager.RemoveContentsChangedCallbackEvent(ContentsChangedCallbackEvent);
        }
        public override void ProcessRequest(string action, string json)
        {
            // Unknown actions fall to the default case and are ignored.
            switch (action)
            {
                case "outsearch":
                    {
                        DoOutSearch(json);
                    }
                    break;
                case "showvideos":
                    ShowVideos(json);
                    break;
                case "deletevideos":
                    DeleteVideos(json);
                    break;
                case "editvideos":
                    EditVideos(json);
                    break;
                case "addinternettask":
                case "ifaddrepeatedinternettask":
                case "addoutsideinternettask":
                case "updatetask":
                case "removetask":
                case "removealltask":
                case "starttask":
                case "stoptask":
                case "exit":
                case "addfile":
                case "addfolder":
                    // All task actions, including the one DoOutSearch issues, are passed unchanged
                    // to the import controller.
                    mTaskProvider.HandleCommand(action, json);
                    break;
                case "openlink":
                    OpenLink(json);
                    break;
                case "search":
                    this.DoSearch(json);
                    break;
                case "getsdcardsize":
                    this.GetSDCardSize();
                    break;
                case "portallistdelete":
                    DeletePortal(json);
                    break;
                case "playvideo":
                    PlayVideo(json);
                    break;                
                case "playvideocancel":
                    PlayVideoCancel(json);
                    break;
                case "playlocalvideo":
                    PlayLocalVideo(json);
                    break;
                case "showyoukus":
                    ShowYoukus();
                    break;
                case "formsettingsvideo":
                    MainForm.Api.OpenSetting(Setting.VIDEO);
                    break;
                case "api_install":                    
                    InstallApp(json);
                    break;
                default:
                    break;
            }
        }

        public override void ProcessResponse(Response response)
        {
            // Responses reach the page only when it is loaded and a handler is set; otherwise they
            // are logged and lost, not queued for later.
            if (EventHandler != null && mPageReady)
            {              
                NotifyMainForm(this, EventHandler, null, JsonConvert.SerializeObject(response), null);
            }
            else if(!mPageReady)
            {                
                LogEx.TRACE("[Video]", "Page Not Ready" + JsonConvert.SerializeObject(response));
            }
            else
            {
                LogEx.TRACE("[Video]", "EventHandler Not Set" + JsonConvert.SerializeObject(response));
            }
        }
        #region Json Request Handle
        /// <summary>
        /// With forceRefresh the adapter queries the device asynchronously, and the query
        /// completion handler later sends the list and finishrefresh; without it the cached list
        /// goes out at once. Any exception, including bad JSON, ends the refresh and reports a
        /// fetch error so the page does not stay in its refresh state. A null or empty string sends
        /// nothing.
        /// </summary>
        void ShowVideos(String json) 
        {
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    VideoListRequest request = JsonConvert.DeserializeObject<VideoListRequest>(json);
                    StartAction();
                    ProcessResponse(Response.CreateNormalResponse("startrefresh", null));
                    mSearchkey = string.Empty;
                    if (request.forceRefresh)
                    {
                        //send query command to FileTransferService with the received guid
                        mVideoQueryModel.QueryVideoList();
                    }
                    else
                    {
                        RefreshVideos(false);
                        ProcessResponse(Response.CreateNormalResponse("finishrefresh", null));
                    }
                }
                catch
                {
                    ProcessResponse(Response.CreateNormalResponse("finishrefresh", null));
                    ProcessResponse(Response.CreateErrorResponse("showvideos", ResourcesVideo.Video_Fetch_Failed));
                }
            }
        }

        /// <summary>
        /// Coalesces calls: the first one starts a one-shot 2000 ms timer (period 0 means no
        /// repeat), and later calls in that window find the timer set and add nothing, so a burst
        /// of calls yields one forced refresh.
        /// </summary>
        void DelayShowViedo()
        {
            try
            {
                lock (this)
                {
                    if (mTimerQuery == null)
                        mTimerQuery = new System.Threading.Timer(new System.Threading.TimerCallback(ReqestTimerProc), null, 2000, 0);
                }
            }
            catch (System.Exception ex)
            {
                LogEx.EXCEPT("[Video]", "DelayShowViedo Exception " + ex.Message);
            }
        }

        /// <summary>
        /// Called by the import controller to set the base class local directory.
        /// </summary>
        void SetLocalPath(string path)
        {
            mLocalDir = path;
        }

        /// <summary>
        /// Runs on a thread pool thread when the timer fires; clearing the field afterwards lets
        /// the next DelayShowViedo call schedule a new refresh.
        /// </summary>
        private void ReqestTimerProc(object state)
        {
            ShowVideos("{forceRefresh:true,list:null}");

            lock (this)
            {
                mTimerQuery = null;
            }
        }


        /// <summary>
        /// Sends the whole cached list as showvideos, using VideoListRequest.Default for the other
        /// request fields.
        /// </summary>
        void RefreshVideos(bool forceRefresh) {
            VideoListRequest vr = VideoListRequest.Default;
            vr.videos = mCache.Cache;
            ProcessResponse(Response.CreateNormalResponse("showvideos", vr));
        }

        /// <summary>
        /// On success the cache is replaced with the converted device list. On failure with no list
        /// the cache is emptied so old items disappear, and an error is sent in either failure
        /// case. The refresh ends only when thumbnails are reported finished or invalid; other
        /// thumbnail statuses leave the page in its refresh state.
        /// </summary>
        void VideoView_QueryVideoListCompletedEvent(object sender, ThumbnailTaskEventArgs e)
        {                  
            if (e.statusCode == FileTransferStatusCode.Complete)
            {
                mCache.ReplaceAll(VideoInfoConverter.ConvertToVideoInfos(e.videoList));
                RefreshVideos(true);
            }
            else
            {
                if (e.videoList == null)
                {
                    mCache.ReplaceAll(new List<VideoItem>());
                    RefreshVideos(true);
                }
                ProcessResponse(Response.CreateErrorResponse("showvideos", e.statusString));
            }
            if (e.thumbnailStatus == ImageThumbnailStatus.Finished || e.thumbnailStatus == ImageThumbnailStatus.Invalid)
            {
                FinishAction();
                ProcessResponse(Response.CreateNormalResponse("finishrefresh", null));                             
            }               
        }

        void DeleteVideos(String json)
        {
            if (!string.IsNullOrEmpty(json))
            {
                try
                {                   
                    // Kept until the delete completion handler removes these same items from the
                    // cache.
                    mProcessingVideoInfos = Newtonsoft.Json.JsonConvert.DeserializeObject<List<VideoItem>>(json);
                    StartAction();
                    mVideoQueryModel.DeleteVideoList(VideoInfoConverter.ConvertToVideos(mProcessingVideoInfos,false,false));
                }
                catch
                {
                    ProcessResponse(Response.CreateErrorResponse("deletevideos", ResourcesVideo.Video_Delete_Failed));
                }
            }
        }

        /// <summary>
        /// SD card info is updated whether or not the delete succeeded. A failure is sent as a
        /// normal deletevideos response carrying the status text, and the cache and pending list
        /// are left as they were.
        /// </summary>
        void VideoView_DeleteVideoListCompletedEvent(object sender, TaskStatusEventArgs e)
        {            
            ViewUtils.UpdateSdCardInfo();
            if (e.statusCode == FileTransferStatusCode.Complete)
            {
                mCache.RemoveVideos(mProcessingVideoInfos);
                mProcessingVideoInfos = null;              
                ProcessResponse(Response.CreateNormalResponse("deletevideos", null));                
            }
            else
            {
                ProcessResponse(Response.CreateNormalResponse("deletevideos", e.statusString));                
            }
            FinishAction();
        }

        void EditVideos(String json)
        {
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    mProcessingVideoInfos = Newtonsoft.Json.JsonConvert.DeserializeObject<List<VideoItem>>(json);
                    foreach (VideoItem v in mProcessingVideoInfos)
                    {
                        // Builds the new file name from title and format; title clip with format
                        // mp4 becomes clip.mp4.
                        v.display_name = v.title + "." + v.format;
                    }
                    mVideoQueryModel.EditVideoList(VideoInfoConverter.ConvertToVideos(mProcessingVideoInfos, false, true));
                }
                catch
                {
                    ProcessResponse(Response.CreateErrorResponse("editvideos", ResourcesVideo.Video_Edit_Failed));
                }
            }
        }

        /// <summary>
        /// On success each pending item keeps its directory but takes the new display name as file
        /// name, the cache is updated only in SD, mass storage or ADB mode, and the edited items
        /// are echoed to the page. On failure the pending list is kept and an error is sent.
        /// </summary>
        private void VideoView_EditVideoListCompletedEvent(object sender, TaskStatusEventArgs e)
        {           
            if (e.statusCode == FileTransferStatusCode.Complete)
            {
                foreach (VideoItem v in mProcessingVideoInfos)
                {
                    //Application Core update the file name
                    v.path = Path.Combine(Path.GetDirectoryName(v.path), v.display_name);
                }
                if (mCurrentMode == DeviceConnectionStatus.MassStorage || mCurrentMode == DeviceConnectionStatus.SDMode || mCurrentMode == DeviceConnectionStatus.ADB)
                {
                    mCache.UpdateVideos(mProcessingVideoInfos);
                }
                ProcessResponse(Response.CreateNormalResponse("editvideos", mProcessingVideoInfos));               
                mProcessingVideoInfos = null;                
            }
            else
            {
                ProcessResponse(Response.CreateErrorResponse("editvideos", e.statusString));                             
            }
        }

        /// <summary>
        /// The json is the numeric video id, and int.Parse throws on anything else. A request for
        /// the id already being pulled is ignored; any other active pull is stopped and cleared
        /// first. Paths containing sdcard are copied to the offline folder and played when the copy
        /// finishes, unless a same-size copy is already there; other paths are played directly.
        /// </summary>
        void PlayVideo(String json)
        {
            if (!string.IsNullOrEmpty(json))
            {
                string videoId = json;
                int vID = int.Parse(videoId);
                if (mCurrentTask != null)
                {
                    if (mCurrentPlayVideoId >= 0 && mCurrentPlayVideoId == vID)
                    {
                        return;
                    }
                    else
                    {
                        mCurrentTask.Stop();
                        lock (mPullLockObject)
                        {
                            mCurrentTask = null;
                            mLocalVideoPath = null;
                            mCurrentPlayVideoId = -1;
                        }
                    }
                }
                if (mCache.ContainsId(videoId))
                {
                    VideoItem videoInfo = mCache[videoId];
                    if (string.IsNullOrEmpty(videoInfo.path))
                    {
                        ProcessResponse(Response.CreateNormalResponse("playvideo", ResourcesVideo.Video_Not_Existed));
                        return;
                    }
                    // Also rewrites a backslash sdcard path on the cached item to forward slashes,
                    // which the transfer then uses as its source.
                    if (IsDeviceVideo(ref videoInfo.path))
                    {

                        string offlineFolder = Config.GetOfflineVideoPath();
                        // display_name comes from the cached item, so it may carry relative parts;
                        // a name that resolves outside the offline folder is reported as not
                        // existing.
                        string localVideoPath = Path.Combine(offlineFolder, videoInfo.display_name);
                        if (!IsInsideFolder(offlineFolder, localVideoPath))
                        {
                            ProcessResponse(Response.CreateNormalResponse("playvideo", ResourcesVideo.Video_Not_Existed));
                            return;
                        }
                        mLocalVideoPath = localVideoPath;
                        FileInfo localfile = new FileInfo(mLocalVideoPath);
                        if (localfile.Exists)
                        {
                            // Size is compared as text: a 1048576-byte file matches only a size
                            // string of exactly 1048576, and then the copy plays with no transfer.
                            if (localfile.Length.ToString() == videoInfo.size)
                            {
                                ProcessResponse(Response.CreateNormalResponse("playvideo", mLocalVideoPath));
                                PlayLocalVideo(localfile.FullName);
                                return;
                            }
                        }

                        // The transfer reads the device path and writes the offline copy;
                        // long.Parse throws if the cached size is not numeric.
                        mCurrentTask = new FileTransfer.FileTransferTask(new FileTransferModels.FileTransferTask()
                        {
                            localPath = videoInfo.path,
                            destPath = mLocalVideoPath,
                            fileSize = long.Parse(videoInfo.size),
                            transMode = FileTransferModels.FileTransferTask.Mode.GetFromSDCard,
                            transType = FileTransferModels.FileTransferTask.Type.Video
                        });

                        // Handlers are attached before Start so no event from the new task is
                        // missed.
                        mCurrentTask.TaskFinishedEvent += new EventHandler<TaskEventArgs>(mCurrentTask_TaskFinishedEvent);
                        mCurrentTask.TaskErrorEvent += new EventHandler<TaskEventArgs>(mCurrentTask_TaskErrorEvent);
                        mCurrentTask.TransferProgress += new EventHandler<TaskEventArgs>(mCurrentTask_TaskProgressEvent);

                        ProcessResponse(Response.CreateNormalResponse("playvideostart", null));
                        // The id is recorded before Start so a repeated request for this video
                        // during the pull is ignored.
                        mCurrentPlayVideoId = vID;
                        mCurrentTask.Start();
                        ProcessResponse(Response.CreateNormalResponse("pullvideoprogress", new PullStatusInfo(PullVideoState.PULL, 0, null)));
                    }
                    else
                    {
                        ProcessResponse(Response.CreateNormalResponse("playvideo", videoInfo.path));
                        PlayLocalVideo(videoInfo.path);
                    }
                    return;
                }
                ProcessResponse(Response.CreateNormalResponse("playvideo", ResourcesVideo.Video_Not_Existed));
                return;
            }
            return;
        }

        /// <summary>
        /// Tells the page the user stopped the pull, stops the task and clears the playback state;
        /// with no active pull it does nothing.
        /// </summary>
        void PlayVideoCancel(String json)
        {
            if (mCurrentTask != null)
            {
                ProcessResponse(Response.CreateNormalResponse("pullvideoprogress", new PullStatusInfo(PullVideoState.USERSTOP, 0, null)));
                mCurrentTask.Stop();
                lock (mPullLockObject)
                {
                    mCurrentTask = null;
                    mLocalVideoPath = null;
                    mCurrentPlayVideoId = -1;
                }
            }
        }
        /// <summary>
        /// A missing file produces a message box; otherwise the page is told the pull is complete
        /// at 100 percent and explorer.exe is started with the path in quotes so spaces keep it one
        /// argument.
        /// </summary>
        private void PlayLocalVideo(string path)
        {
            LogEx.TRACE("[Video]", "PlayLocalVideo " + path);
            if (!File.Exists(path))
            {
                LogEx.WARN("[Video]", "PlayLocalVideo not Exists" + path);
                MessageBox.Show(ResourcesVideo.Video_File_Not_Found + path);
                return;
            }
            ProcessResponse(Response.CreateNormalResponse("pullvideoprogress", new PullStatusInfo(PullVideoState.COMPLETE, 100, null)));
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = "explorer.exe";
            startInfo.Arguments = "\"" + path + "\"";
            Process.Start(startInfo);
        }

        /// <summary>
        /// Only TransferProgressEventArgs payloads are forwarded, with their progress value passed
        /// to the page unchanged.
        /// </summary>
        void mCurrentTask_TaskProgressEvent(object sender, TaskEventArgs e)
        {
            if (e != null && e.Args is TransferProgressEventArgs)
            {
                TransferProgressEventArgs progressArg = e.Args as TransferProgressEventArgs;
                ProcessResponse(Response.CreateNormalResponse("pullvideoprogress", new PullStatusInfo(PullVideoState.PULL, progressArg.progress, null)));
            }
        }

        /// <summary>
        /// Events from a task that is no longer current are dropped. The identity is checked again
        /// before clearing because PlayVideo or PlayVideoCancel may replace the task while the lock
        /// is released for Stop and the notification.
        /// </summary>
        void mCurrentTask_TaskErrorEvent(object sender, TaskEventArgs e)
        {
            FileTransfer.FileTransferTask task = sender as FileTransfer.FileTransferTask;
            lock (mPullLockObject)
            {
                if (task == null || task != mCurrentTask)
                    return;
            }
            task.Stop();
            ProcessResponse(Response.CreateNormalResponse("pullvideoprogress", new PullStatusInfo(PullVideoState.ERROR, 0, ResourcesVideo.Video_Pull_Failed)));
            lock (mPullLockObject)
            {
                if (mCurrentTask != task)
                    return;
                mCurrentTask = null;
                mLocalVideoPath = null;
                mCurrentPlayVideoId = -1;
            }
        }

        /// <summary>
        /// Takes the local path under the lock before stopping, since a concurrent PlayVideo or
        /// cancel may null the field. Complete plays the copy, Cancel reports a user stop, and any
        /// other status reports a pull error; a payload of another type sends nothing. State is
        /// cleared only if this task is still current.
        /// </summary>
        void mCurrentTask_TaskFinishedEvent(object sender, TaskEventArgs e)
        {
            LogEx.TRACE("[Video]", "TransferCompleted ");
            FileTransfer.FileTransferTask task = sender as FileTransfer.FileTransferTask;
            string localVideoPath;
            lock (mPullLockObject)
            {
                if (task == null || task != mCurrentTask)
                    return;
                localVideoPath = mLocalVideoPath;
            }
            task.Stop();
            if (e.Args != null && e.Args is ResourceTaskEventArgs)
            {
                ResourceTaskEventArgs statusArg = e.Args as ResourceTaskEventArgs;
                if (statusArg.statusCode == FileTransferStatusCode.Complete)
                {                   
                    PlayLocalVideo(localVideoPath);                  
                }
                else if(statusArg.statusCode == FileTransferStatusCode.Cancel)
                {
                    ProcessResponse(Response.CreateNormalResponse("pullvideoprogress", new PullStatusInfo(PullVideoState.USERSTOP, 0, null)));
                }
                else
                {
                    ProcessResponse(Response.CreateNormalResponse("pullvideoprogress", new PullStatusInfo(PullVideoState.ERROR, 0, ResourcesVideo.Video_Pull_Failed)));
                }
            }
            lock (mPullLockObject)
            {
                if (mCurrentTask != task)
                    return;
                mCurrentTask = null;
                mLocalVideoPath = null;
                mCurrentPlayVideoId = -1;
            }

        }

        /// <summary>
        /// Both paths are made absolute, so parts like .. are resolved, and the base ends with
        /// exactly one separator. With folder C:\Offline, C:\Offline\a.mp4 passes,
        /// C:\Offline\..\a.mp4 resolves to C:\a.mp4 and fails, and C:\OfflineX\a.mp4 fails on the
        /// separator. An empty folder means the current directory, and case is ignored.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            string baseFull = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A forward-slash sdcard path is accepted as is; a backslash one is rewritten through the
        /// ref parameter, so \sdcard\Movies\a.mp4 becomes /sdcard/Movies/a.mp4. Null, empty or
        /// other paths return false.
        /// </summary>
        private Boolean IsDeviceVideo(ref string path)
        {
            if (!String.IsNullOrEmpty(path) && path.Contains("/sdcard/"))
                return true;
            else if (!String.IsNullOrEmpty(path) && path.Contains("\\sdcard\\"))
            {
                path = path.Replace("\\", "/");
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// StartBusy here is paired with StopBusy in the worker's completed handler.
        /// </summary>
        private void ShowYoukus()
        {
            lock (mPullFeedWorker)
            {
                if (mPullFeedWorker.IsBusy)
                    return;
                StartBusy();               
                mPullFeedWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs on the worker thread, so the feed list is sent to the page off the UI thread; an
        /// exception here ends the run, and the completed handler still calls StopBusy.
        /// </summary>
        private void PullFeedWorker_DoWork(object sender, DoWorkEventArgs e)
        {           
            mFeedVideo.NormalizeRss("http://www.youku.com/index/rss_cool_v");
            FeedList items = mFeedVideo.GetFeedList();          
            ProcessResponse(Response.CreateNormalResponse("showyoukus", items));

        }

        private void PullFeedWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            StopBusy();
        }

        /// <summary>
        /// Empty urls are ignored; a malformed one makes the Uri constructor throw.
        /// </summary>
        private void OpenLink(String url)
        {
            if (!string.IsNullOrEmpty(url))
            {
                ViewUtils.OpenLink(new Uri(url));
            }
        }
        /// <summary>
        /// Tells the page a device operation has begun; FinishAction sends the matching end.
        /// </summary>
        private void StartAction()
        {
            ProcessResponse(Response.CreateNormalResponse("startaction", null));
        }
        private void FinishAction()
        {
            ProcessResponse(Response.CreateNormalResponse("finishaction", null));
        }
        #endregion        
        #region Call From MessageCenter 
       
        /// <summary>
        /// Records the mode for the edit completion handler and maps it to a page layout: SD mode
        /// and mass storage share SD, while Disconnect and any unlisted status map to NOSD.
        /// </summary>
        public override void DoSwitchMode(DeviceConnectionStatus mode)
        {
            mCurrentMode = mode;
            switch (mode)
            {
                case DeviceConnectionStatus.SDMode:
                case DeviceConnectionStatus.MassStorage:
                    ProcessResponse(Response.CreateNormalResponse("switchmode", VideoMode.SD));
                    break;
                case DeviceConnectionStatus.ADB:
                    ProcessResponse(Response.CreateNormalResponse("switchmode", VideoMode.ADB));
                    break;
                case DeviceConnectionStatus.PurePhone:
                    ProcessResponse(Response.CreateNormalResponse("switchmode", VideoMode.PUREPHONE));
                    break;
                case DeviceConnectionStatus.Disconnect:
                default:
                    ProcessResponse(Response.CreateNormalResponse("switchmode", VideoMode.NOSD));
                    break;
            }
        }
        public void SelectHotVideos()
        {
            ProcessResponse(Response.CreateNormalResponse("selecthotvideos", null));
        }
        /// <summary>
        /// Exceptions from bad JSON or the download request go to the global handler.
        /// </summary>
        private void InstallApp(String json)
        {
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    NamedDownload download = JsonConvert.DeserializeObject<NamedDownload>(json);
                    AppInstallCoordinator.GetInstance().DownloadApp(download.downloadUrl, download.name, true, AppMarketDownloadLog.SourceType.PelletorDownload);
                }
                catch (Exception ex)
                {
                    GlobalException.GetInstance().Handle(ex);
                }
            }
        }
        private void GetSDCardSize()
        {
            ProcessResponse(Response.CreateNormalResponse("getsdcardsize", ViewUtils.GetSDCardAvaibableSize()));
        }
        #endregion
        #region Download Hot Page
        /// <summary>
        /// Loads portals only on the first page load; the worker is created once and reused.
        /// </summary>
        private void PullHotPortal()
        {
            if (mPagefirstload)
            {
                if (mBgworker == null)
                {
                    mBgworker = new BackgroundWorker();
                    mBgworker.DoWork += new DoWorkEventHandler(mBgworker_DoWork);
                    mBgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(mBgworker_RunWorkerCompleted);
                }
                mBgworker.RunWorkerAsync();
            }
        }

        void mBgworker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                PullLocalPortals();
            }
            catch (Exception ex)
            {
                GlobalException.GetInstance().Handle(ex);
            }
        }

        /// <summary>
        /// Sends null when no local portal list exists, so the page still gets a portallistadd
        /// response. Runs on the worker thread, and directly from AddPortal and DeletePortal.
        /// </summary>
        private void PullLocalPortals()
        {
            List<PortalItem> existedCategories = null;
            PortalManager.GetInstance().GetLocalPortalList(CommonContents.LOCAL_VIDEO_INPUT, ref existedCategories);
            if (existedCategories != null)
            {
                ProcessResponse(Response.CreateNormalResponse("portallistadd", existedCategories));
            }
            else
            {
                ProcessResponse(Response.CreateNormalResponse("portallistadd",null));
            }

        }
        void mBgworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// A missing Title defaults to name before storing; the list is resent only when the
        /// manager returns a positive result.
        /// </summary>
        public void AddPortal(String json)
        {
            try
            {
                PortalItem item = JsonConvert.DeserializeObject<PortalItem>(json);
                if (item.Title == null)
                    item.Title = item.name;
                int ret = PortalManager.GetInstance().AddLocalPortal("video", item);
                if (ret > 0)
                {
                    PullLocalPortals();
                }

            }
            catch (Exception ex)
            {
                GlobalException.GetInstance().Handle(ex);
            }
        }

        /// <summary>
        /// Same pattern as AddPortal: default the Title, delete, and resend the list only on a
        /// positive result, with errors going to the global handler.
        /// </summary>
        public void DeletePortal(String json)
        {
            try
            {
                PortalItem item = JsonConvert.DeserializeObject<PortalItem>(json);
                if (item.Title == null)
                    item.Title = item.name;
                int ret = PortalManager.GetInstance().DelLocalPortal("video", item);
                if (ret > 0)
                {
                    PullLocalPortals();
                }
            }
            catch (Exception ex)
            {
                GlobalException.GetInstance().Handle(ex);
            }
        }
        #endregion
    }
}
