/*
 * Serves the web page of the photo screen: the page sends named actions with JSON or plain text to
 * ProcessRequest, each action is carried out against the phone's photo library, the shared caches,
 * file transfers or local dialogs, and every result goes back as a serialized Response through
 * ProcessResponse. That method only forwards a response once the page is ready and a handler is
 * set. Photos pulled from the device are written to the external photo folder and handed to a
 * per-request callback. Exports run through the shared auto-start transfer manager, and their
 * batch progress is tracked in mCurrentExportTask. Imports go through the import manager, whose
 * transferred files are added to the photo cache and whose delayed-show callback schedules one
 * cache refresh two seconds later. Edits are rendered locally, uploaded to the device under a free
 * name, and then the list is refreshed.
 */
using System;
using System.Collections.Generic; 
using System.Drawing;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Threading;
using CoreUtils.Common;
using Newtonsoft.Json;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.UserLog.Action.Performance;
using CoreUtils.TaskMgr;
using DALMEVIA.PCSuit.Network.ConnectionService.SD;
using DALMEVIA.PCSuit.Adapter.Utils;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.View.Photo.Import;
using CoreUtils.Consts;
using DALMEVIA.PCSuit.DataStruct;
using TaskManagement;
using DALMEVIA.PCSuit.Adapter.WeiBo;

namespace DALMEVIA.PCSuit.View.Photo
{
    /// <summary>
    /// Both constructors subscribe the same handlers on shared singletons, so every instance that
    /// is created adds its own subscriptions to the adapter and the import manager.
    /// </summary>
    public class PhotoView : WebView
    {
        #region Fields
        /// <summary>
        /// Static, so it is shared by all instances: only the first finished query in the process
        /// that runs while the device is RECONNECTED marks its performance log as first.
        /// </summary>
        private static bool isFirstQuery = true;

        private ContentPerformanceLog mPerformanceLog = null;

        /// <summary>
        /// A new stopwatch is made only when a refresh starts while the status is RECONNECTED;
        /// otherwise the field keeps whatever it held before, or null.
        /// </summary>
        private Stopwatch mPhotoStopwatch;

        /// <summary>
        /// Backing field for the page message handler. SetEventHandler replaces it, and the
        /// ViewMessage accessors add to it or remove from it.
        /// </summary>
        private MessageEventHandler EventHandler;

        private readonly ImageListHandleAdapter mImageListHandleAdapter;

        /// <summary>
        /// Overwritten by each pull that GetPhoto starts; earlier pulls keep running and still
        /// reach their own callbacks through the lambda attached to them.
        /// </summary>
        private FileTransfer.FileTransferTask mCurrentTask = null;

        private PhoneImage mPullImage = null;

        private string mLocalImagePath = null;

        private object mPullLockObject = new object();

        /// <summary>
        /// Subscribers are combined into the same delegate that SetEventHandler sets, so a later
        /// SetEventHandler call drops them.
        /// </summary>
        private event MessageEventHandler ViewMessage
        {
            add { EventHandler += value; }
            remove { EventHandler -= value; }
        }

        #region Import

        /// <summary>
        /// Static and never reset, so ids for import candidates keep counting across calls and
        /// instances; two imports of 3 and 2 files get ids 0 to 2 and then 3 to 4.
        /// </summary>
        private static int mLocalImportIndex = 0;

        /// <summary>
        /// Set by a field initializer, so the singleton is in place before either constructor body
        /// subscribes to it.
        /// </summary>
        private PhotoBridging.PhotoImportManager mImportManager = PhotoBridging.PhotoImportManager.GetInstance();

        /// <summary>
        /// Shared queue for export and upload transfers; AddTask returns an id, and the code treats
        /// -1 as a task that was not queued.
        /// </summary>
        private AutoStartTaskManager mTransferManager = null;

        private PhotoMaker mPhotoMaker = null;

        /// <summary>
        /// Non-null while a delayed refresh is pending; it is read and cleared only under
        /// lock(this), so bursts of import notifications collapse into one refresh.
        /// </summary>
        private System.Threading.Timer mTimerQuery = null;

        /// <summary>
        /// Holds the task ids of the current export batch; it is cleared when a new batch starts,
        /// when the batch is cancelled and on any export error other than a user cancel.
        /// </summary>
        private ExportTask mCurrentExportTask = new ExportTask();

        #endregion

        #endregion

        #region Construct
        /// <summary>
        /// Order matters only in that the adapter singleton must be fetched before its four events
        /// are subscribed. DelayShowFunction is assigned with = rather than +=, so it is set to
        /// this instance's DelayShowPhotos instead of being combined with earlier callbacks.
        /// </summary>
        public PhotoView(Panel f, MainForm.MessageHandler h, MainForm.JSExternalCall j, string p) : base(f, h, j, p)
        {
            AddBranchConfigWatcher();

            mImageListHandleAdapter = ImageListHandleAdapter.GetInstance();

            mImageListHandleAdapter.QueryDataCompleted += mImageListHandleAdapter_QueryDataCompleted;
            mImageListHandleAdapter.DeleteDataCompleted += mImageListHandleAdapter_DeleteDataCompleted;
            mImageListHandleAdapter.EditDataCompleted += mImageListHandleAdapter_EditDataCompleted;
            mImageListHandleAdapter.SetWallpaperCompleted += mImageListHandleAdapter_SetWallpaperCompleted;

            mImportManager.ImportStateChanged += new EventHandler<Photos.ImportProgressEvents.ImportProgressEventArgs>(mImportManager_TransferTaskChanged);
            mImportManager.DelayShowFunction = new PhotoBridging.PhotoImportManager.DelayShowCallback(this.DelayShowPhotos);
            mTransferManager = AutoStartTaskManager.GetInstance();
            mPhotoMaker = new PhotoMaker();
        }

        /// <summary>
        /// Same wiring as the first constructor; the only difference is retrievedDataNeeded, which
        /// goes to the base class. The two bodies have to be kept in step by hand.
        /// </summary>
        public PhotoView(Panel f, MainForm.MessageHandler h, MainForm.JSExternalCall j, string p, bool retrievedDataNeeded) : base(f, h, j, p, retrievedDataNeeded)
        {
            AddBranchConfigWatcher();

            mImageListHandleAdapter = ImageListHandleAdapter.GetInstance();

            mImageListHandleAdapter.QueryDataCompleted += mImageListHandleAdapter_QueryDataCompleted;
            mImageListHandleAdapter.DeleteDataCompleted += mImageListHandleAdapter_DeleteDataCompleted;
            mImageListHandleAdapter.EditDataCompleted += mImageListHandleAdapter_EditDataCompleted;
            mImageListHandleAdapter.SetWallpaperCompleted += mImageListHandleAdapter_SetWallpaperCompleted;

            mImportManager.ImportStateChanged += new EventHandler<Photos.ImportProgressEvents.ImportProgressEventArgs>(mImportManager_TransferTaskChanged);
            mImportManager.DelayShowFunction = new PhotoBridging.PhotoImportManager.DelayShowCallback(this.DelayShowPhotos);
            mTransferManager = AutoStartTaskManager.GetInstance();
            mPhotoMaker = new PhotoMaker();
        }
        #endregion

        #region Override From WebView
        /// <summary>
        /// Clears the field before adding, so only the given handler remains and anything added
        /// through ViewMessage is dropped.
        /// </summary>
        public override void SetEventHandler(MessageEventHandler handler)
        {
            EventHandler = null;
            EventHandler += handler;
        }

        /// <summary>
        /// Only navigates; ProcessResponse drops responses until the base class reports the page as
        /// ready through mPageReady.
        /// </summary>
        public override void Load()
        {
            mBrowser.Url = new Uri(Path.Combine(mWebpath, @"Photo\photo.html"));
        }

        /// <summary>
        /// Applies a pending branch configuration change before anything else, then passes the
        /// current connection status to SwitchMode.
        /// </summary>
        public override void RetrieveData()
        {
            if (mIsBranchConfigChanged)
            {
                BranchConfig_UpdateConfigCompleted(null, null);
            }

            SwitchMode(DALMEVIA.PCSuit.CacheMultiDeviceStatus.GetInstance().GetConnectedStatus()); 
        }

        /// <summary>
        /// Forced refresh: the caches are cleared and the full list is queried again from the
        /// device.
        /// </summary>
        public override void SynchronizeData()
        {
            RetrieveData(true);
        }

        public override void PushDataToView()
        {
        }

        public override void Refresh()
        {
        }

        public override void Disconnect()
        {
        }

        /// <summary>
        /// Each action name is matched exactly and in a case-sensitive way; unknown names are
        /// ignored without a response. The json argument is passed on unparsed, and each handler
        /// reads it in its own shape, whether that is a plain id, a path or a JSON list.
        /// </summary>
        public override void ProcessRequest(string action, string json)
        {
            switch (action)
            {
                case "refreshphotos":
                    RefreshPhotos();
                    break;
                case "showphoto":
                    ShowPhoto(json);
                    break;
                case "loadphoto":
                    LoadPhoto(json);
                    break;
                case "deletephotos":
                    DeletePhotos(json);
                    break;
                case "importfiles":
                    ImportFiles();
                    break;
                case "importfolder":
                    ImportFolder();
                    break;
                case "importconfirm":
                    ImportCofirm(json);
                    break;
                case "cleanupphotos":
                    CleanupPhotos();
                    break;
                case "exportfile":
                    ExportPhoto(json);
                    break;
                case "exportfiles":
                    ExportMulti(json);
                    break;
                case "cancelexportfiles":
                    CancelExport();
                    break;
                case "copyphoto":
                    CopyPhoto(json);
                    break;
                case "rotatephoto":
                    RotatePhoto(json);
                    break;
                case "cropphoto":
                    CropPhoto(json);
                    break;
                case "savephoto":
                    SavePhoto(json);
                    break;
                case "savecropphoto":
                    SaveCropPhoto(json);
                    break;
                case "setwallpaper":
                    SetWallpaper(json);
                    break;
                case "editphotos":
                    EditPhotos(json);
                    break;
                case "weiboscreenshowchecklogin":
                    Task_Weibo_Check(json);
                    break;
                case "weiboscreenshowlogin":
                    Task_Weibo_Login(json);
                    break;
                case "weiboscreenshowlogout":
                    Task_Weibo_Logout(json);
                    break;
                case "weiboscreenshowsend":
                    Task_Weibo_Send(json);
                    break;
                case "openlink":
                    OpenLinkInBrowser(json);
                    break;
                case "getsdcardsize":
                    GetSDCardSize();
                    break;
                case "api_openlink":
                    MainFormAPI_OpenLink(json);
                    break;
                case "api_setting":
                    MainFormAPI_Setting(json);
                    break;
                case "api_switchTab":
                    MainFormAPI_SwitchTab(json);
                    break;
                case "api_download":
                    MainFormAPI_Download(json);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Responses that cannot be delivered are logged and dropped, not queued. This method is
        /// also called from background workers, timer ticks and transfer callbacks, so it runs on
        /// many threads.
        /// </summary>
        public override void ProcessResponse(Response response)
        {
            if (this.EventHandler != null && mPageReady)
            {
                NotifyMainForm(this, this.EventHandler, null, JsonConvert.SerializeObject(response), null);
            }
            else
            {
                if (!mPageReady)
                {
                    LogEx.TRACE("[Image]", ("Page Not Ready" + JsonConvert.SerializeObject(response)));
                }
                else
                {
                    LogEx.TRACE("[Image]", ("EventHandler Not Set" + JsonConvert.SerializeObject(response)));
                }
            }
        }

        #endregion

        #region Functions For CS
        #region JS Call

        /// <summary>
        /// refresh
        /// </summary>
        void RefreshPhotos()
        {
            // The page's refresh button always means a full reload from the device, never a cache
            // refresh.
            RetrieveData(true);
        }

        /// <summary>
        /// isForceRefresh:true : need getting mImageList
        /// isForceRefresh:false : refreshing from cache
        /// </summary>
        /// <param name="isForceRefresh"></param>
        void RetrieveData(bool isForceRefresh)
        {
            // With a null adapter nothing happens, not even StartAction. The stopwatch timing of a
            // refresh starts only for a RECONNECTED device. StartAction is sent before the query
            // so the page shows activity, and the query result comes back through
            // QueryDataCompleted.
            if (mImageListHandleAdapter != null)
            {
                if (DALMEVIA.PCSuit.CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.RECONNECTED)
                {
                    mPhotoStopwatch = new Stopwatch();
                    mPhotoStopwatch.Start();
                }
                StartAction();
                if (isForceRefresh)
                {
                    // With a forced refresh the three caches are cleared and cleanupphotos is sent
                    // first, so the page empties its list before the new query's data arrives.
                    CleanupPhotos();
                    mImageListHandleAdapter.QueryImageList(isForceRefresh);
                }
                else
                {
                    mImageListHandleAdapter.QueryImageList(isForceRefresh);
                }
            }
        }

        /// <summary>
        /// QueryImageListDataCompleted
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void mImageListHandleAdapter_QueryDataCompleted(object sender, PhoneImageQueryEventArgs e)
        {
            // Any status other than FT_TRANSERVED sends a refreshphotos error and stops the
            // timing; the list is not forwarded in that case.
            if (e.statusCode != FileTransferStatusCode.FT_TRANSERVED)
            {
                ProcessResponse(Response.CreateErrorResponse("refreshphotos", null));
                if (mPhotoStopwatch != null && mPhotoStopwatch.IsRunning)
                {
                    mPhotoStopwatch.Stop();
                }
                return;
            }

            // Only a query event whose thumbnails are Finished sends finishaction and writes the
            // performance log; an event in any other thumbnail state still forwards its list
            // below.
            if (e.thumbnailStatus == ImageThumbnailStatus.Finished)
            {
                FinishAction();
                if (DALMEVIA.PCSuit.CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.RECONNECTED)
                {
                    mPerformanceLog = new ContentPerformanceLog(mPhotoStopwatch);
                    mPerformanceLog.type = OpreationType.photo;
                    if (isFirstQuery)
                    {
                        isFirstQuery = false;
                        mPerformanceLog.first = true;
                    }
                    // A null image list is logged with a count of 0.
                    mPerformanceLog.count = (e.imageList == null) ? 0 : e.imageList.Count;
                    // Performance entries for a device reported as "other" are not written to the
                    // user action log.
                    if (mPerformanceLog.device != "other")
                    {
                        DALMEVIA.PCSuit.UserActionLog.GetInstance().AddLog(new DALMEVIA.PCSuit.UserLog.LogDataItem(mPerformanceLog.GetClassName(), JsonConvert.SerializeObject(mPerformanceLog)), false, DALMEVIA.PCSuit.UserActionLog.LogType.ActionLogType.DEFALT);
                    }
                    if (mPhotoStopwatch != null && mPhotoStopwatch.IsRunning)
                    {
                        mPhotoStopwatch.Stop();
                    }
                }
            }
            // Runs for every successful query event, whatever its thumbnail state.
            JS_RefreshPhotosData(e);
        }

        /// <summary>
        /// Call JS method refreshPhotos(data)
        /// </summary>
        /// <param name="e"></param>
        private void JS_RefreshPhotosData(PhoneImageQueryEventArgs e)
        {
            // The photo cache takes the queried list and returns the list that is sent, so the
            // page gets what FeedData returns; the response carries the whole event args object,
            // not just the list.
            e.imageList = DALMEVIA.PCSuit.Cache.CachePhotoSyn.GetInstance().FeedData(e.imageList);
            ProcessResponse(Response.CreateNormalResponse("refreshphotos", e));
        }

        /// <summary>
        /// Returns a path made only of ASCII characters when the source has other characters. The
        /// regex removes every character outside 0 to 127, so a shorter result means the path has
        /// such characters. For example, a path ending in "Straße.jpg" loses one character, so the
        /// file is copied to the photo folder as "&lt;photoId&gt;_&lt;ticks&gt;.jpg". Pure ASCII
        /// paths, and paths whose copy fails, are returned unchanged.
        /// </summary>
        private string CopyLocalFileWithUnicodePath(string photoId, string localPath)
        {
            string rawExportName = System.Text.RegularExpressions.Regex.Replace(localPath, "[^\\u0000-\\u007F]", "");
            if (rawExportName.Length != localPath.Length)
            {
                // The tick count makes the name unique for each call, so every request for a
                // non-ASCII file makes one more copy.
                string exportPath = System.IO.Path.Combine(CoreUtils.Common.Config.GetExternalPhotoPath(), (photoId + "_"
                    + DateTime.Now.Ticks + System.IO.Path.GetExtension(localPath)));
                try
                {
                    System.IO.File.Copy(localPath, exportPath);
                    return exportPath;
                }
                catch(System.Exception e)
                {
                    CoreUtils.Common.LogEx.ERROR("[Image]", e.Message + e.StackTrace);
                    return localPath;
                }
            }
            return localPath;
        }

        /// <summary>
        /// Callback that gets the resolved image, or null, when GetPhoto can answer.
        /// </summary>
        private delegate void ImageCallback(PhoneImage p);

        /// <summary>
        /// Finds a local file for a cached image in this order: an existing local_Path, a path that
        /// is not on the phone but exists on disk, a matching file already in the photo folder, and
        /// finally a pull from the device. An empty id returns without calling the handler, and so
        /// does a request whose target file is already being pulled. An id that is not in the
        /// cache, or whose image has no path, gets handler(null).
        /// </summary>
        private void GetPhoto(string id, ImageCallback handler)
        {
            if (string.IsNullOrEmpty(id))
            {
                return;
            }

            PhoneImage image = DALMEVIA.PCSuit.Cache.CachePhotoSyn.GetInstance().GetImageById(id);

            if (image != null && !string.IsNullOrEmpty(image.path))
            {
                if (!string.IsNullOrEmpty(image.local_Path) && System.IO.File.Exists(image.local_Path))
                {
                    // The cached image's local_Path is replaced by the ASCII copy when one is
                    // made, so the next request for it finds the copy first.
                    string local = CopyLocalFileWithUnicodePath(image._id, image.local_Path);
                    image.local_Path = local;
                    handler(image);
                    return;
                }
                // image.path is passed by ref, so this call may change the cached image's path
                // before the existence check and the later use of the path.
                if (!ViewUtils.IsPhonePath(ref image.path) && System.IO.File.Exists(image.path))
                {
                    string path = CopyLocalFileWithUnicodePath(image._id, image.path);
                    image.local_Path = path;
                    handler(image);
                    return;
                }
                // Default target for a pull is "<photo folder>\<_id><extension of the phone
                // path>", so repeated requests for one photo point to the same file.
                string localPath = System.IO.Path.Combine(CoreUtils.Common.Config.GetExternalPhotoPath(),
                    image._id + System.IO.Path.GetExtension(image.path));
                // A pull already pending for this target path ends this request without any
                // callback; only the earlier request's handler answers.
                if (DALMEVIA.PCSuit.Cache.CachePullImageSyn.GetInstance().Contains(localPath))
                {
                    CoreUtils.Common.LogEx.TRACE("[Image]", ("Find Redundant Request" + localPath));
                    return;
                }
                else
                {
                    CoreUtils.Common.LogEx.TRACE("[Image]", ("Normal Request" + localPath));
                }

                System.IO.FileInfo file = new System.IO.FileInfo(localPath);
                if (file.Exists)
                {
                    // The size is compared as text against the byte length, so an image with size
                    // "20480" reuses a file of 20480 bytes. A size in any other form never matches
                    // and forces a new pull.
                    if (file.Length.ToString() == image.size)
                    {
                        image.local_Path = file.FullName;
                        handler(image);
                        return;
                    }
                }

                // A file that exists with the wrong length is kept, and the new pull goes to
                // "<_id>_<ticks><ext>" instead of overwriting it.
                if (file.Exists)
                {
                    localPath = System.IO.Path.Combine(CoreUtils.Common.Config.GetExternalPhotoPath(),
                        image._id + "_" + DateTime.Now.Ticks + System.IO.Path.GetExtension(image.path));
                }

                // If the size text cannot be parsed, TryParse leaves the length at 0 for the
                // transfer.
                long len = 0;
                long.TryParse(image.size, out len);
                // Only the latest pull is kept in mCurrentTask. Its completion hands the image,
                // carried in argObj, to this request's handler.
                mCurrentTask = new FileTransfer.FileTransferTask(new FileTransferModels.FileTransferTask()
                {
                    localPath = image.path,
                    destPath = localPath,
                    fileSize = len,
                    argObj = image,
                    transMode = FileTransferModels.FileTransferTask.Mode.GetFromSDCard,
                    transType = FileTransferModels.FileTransferTask.Type.Photo
                });
                // The lambda captures this request's handler, so each pull answers the method that
                // asked for it, whichever task mCurrentTask points to at that moment.
                mCurrentTask.TaskFinishedEvent += (sender, e) => mCurrentPullTask_TaskFinishedEvent(sender, e, handler);
                // Errors are reported to the page as loadphoto errors, even when the pull was
                // started by showphoto.
                mCurrentTask.TaskErrorEvent += new EventHandler<TaskEventArgs>(mCurrentPullTask_TaskErrorEvent);
                mCurrentTask.TransferProgress += new EventHandler<TaskEventArgs>(mCurrentPullTask_TaskProgressChanged);
                // The pull is started directly and is not queued on the shared transfer manager as
                // exports and uploads are.
                mCurrentTask.Start();
                file = null;
            }
            else
            {
                // The handler receives null when the id is missing from the cache or the cached
                // image has no path.
                handler(null);
            }
        }

        /// <summary>
        /// The action's argument is the photo id as a plain string, not JSON.
        /// </summary>
        void ShowPhoto(string id)
        {
            GetPhoto(id, GetShowCompleted);
        }

        /// <summary>
        /// Tells CachePullImageSyn that the path has been fetched, then answers showphoto; a null
        /// image is answered too, with a null payload.
        /// </summary>
        void GetShowCompleted(PhoneImage pi)
        {
            if (pi != null)
            {
                DALMEVIA.PCSuit.Cache.CachePullImageSyn.GetInstance().FetchImageComplete(pi.local_Path);
            }
            ProcessResponse(Response.CreateNormalResponse("showphoto", pi));
        }

        /// <summary>
        /// Same lookup as ShowPhoto; only the completion callback differs, and it answers with the
        /// loadphoto action.
        /// </summary>
        void LoadPhoto(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return;
            }
            GetPhoto(id, LoadPhotoCompleted);
        }

        /// <summary>
        /// Calls FetchImageComplete with the image's local path before answering loadphoto.
        /// </summary>
        void LoadPhotoCompleted(PhoneImage pi)
        {
            DALMEVIA.PCSuit.Cache.CachePullImageSyn.GetInstance().FetchImageComplete(pi.local_Path);
            ProcessResponse(Response.CreateNormalResponse("loadphoto", pi));
        }

        /// <summary>
        /// Progress of a pull is not reported to the page.
        /// </summary>
        void mCurrentPullTask_TaskProgressChanged(object sender, TaskEventArgs e)
        {
        }

        /// <summary>
        /// The event arguments are cast to ResourceTaskEventArgs for logging, and the error text
        /// sent to the page is e.ToString().
        /// </summary>
        void mCurrentPullTask_TaskErrorEvent(object sender, TaskEventArgs e)
        {
            LogEx.TRACE("[Image]", "TransferError:" + JsonConvert.SerializeObject((FileTransferEvents.ResourceTaskEventArgs)e.Args));
            ProcessResponse(Response.CreateErrorResponse("loadphoto", e.ToString()));
        }

        /// <summary>
        /// Only a finished transfer with status FT_TRANSERVED answers the page, through the handler
        /// of the request that started the pull. Any other status is ignored here; errors arrive
        /// through the error event.
        /// </summary>
        void mCurrentPullTask_TaskFinishedEvent(object sender, TaskEventArgs e, ImageCallback handler)
        {
            LogEx.TRACE("[Image]", "TransferCompleted ");
            if (e.Args != null)
            {
                FileTransferEvents.ResourceTaskEventArgs transferedTaskEventArgs = e.Args as FileTransferEvents.ResourceTaskEventArgs;
                if (transferedTaskEventArgs.statusCode == FileTransferStatusCode.FT_TRANSERVED)
                {
                    string destPath = transferedTaskEventArgs.taskItem.destPath;
                    // argObj is the PhoneImage that GetPhoto attached when it created the task;
                    // its local_Path is pointed at the downloaded file before the handler runs.
                    PhoneImage p = (PhoneImage)transferedTaskEventArgs.taskItem.argObj;
                    p.local_Path = destPath;
                    handler(p);
                }
            }
        }

        #region Delete

        /// <summary>
        /// The argument is a JSON list of photo ids. The images are looked up before they are
        /// deleted from the cache, because the lookup needs them to be present. They are removed
        /// from the cache right away, before the device confirms the delete.
        /// </summary>
        void DeletePhotos(string json)
        {
            if (string.IsNullOrEmpty(json) || mImageListHandleAdapter == null)
            {
                return;
            }
            StartAction();
            List<string> idlist = JsonConvert.DeserializeObject<List<string>>(json);
            List<PhoneImage> imagelist = DALMEVIA.PCSuit.Cache.CachePhotoSyn.GetInstance().GetImagesByIds(idlist);
            DALMEVIA.PCSuit.Cache.CachePhotoSyn.GetInstance().DeleteData(idlist);
            mImageListHandleAdapter.DeleteImageList(imagelist);
        }

        /// <summary>
        /// On failure the error is sent and a forced refresh rebuilds the list from the device, so
        /// photos removed from the cache in advance come back. finishaction is sent last on both
        /// paths.
        /// </summary>
        void mImageListHandleAdapter_DeleteDataCompleted(object sender, PhoneImageStatusEventArgs e)
        {
            if (e.statusCode == FileTransferStatusCode.FT_TRANSERVED)
            {
                ProcessResponse(Response.CreateNormalResponse("deletephotos", null));
            }
            else
            {
                ProcessResponse(Response.CreateErrorResponse("deletephotos", e.statusString));
                RetrieveData(true);
            }
            FinishAction();
        }

        #endregion

        #region Export/Import

        /// <summary>
        /// Falls back to the user's Personal (documents) folder when no common import/export folder
        /// has been stored.
        /// </summary>
        private string GetLastOperateFolder()
        {
            string exportFolderPath = CommonUtil.GetCommonImportExportFolderPath();
            exportFolderPath = string.IsNullOrEmpty(exportFolderPath) ? Environment.GetFolderPath(Environment.SpecialFolder.Personal) : exportFolderPath;
            return exportFolderPath;
        }

        /// <summary>
        /// Stores the folder that later dialogs open in, through GetLastOperateFolder.
        /// </summary>
        private void UpdateLastOperateFolderPath(string path)
        {
            UserSettings.SetKeyValue(UserSettings.Type.Common_ImportExportFolderPath, path);
        }

        /// <summary>
        /// A null array gives an empty list, which FeedDataComplete turns into an empty result
        /// rather than null.
        /// </summary>
        private List<Photos.Files.PhotoFile> FeedData(string[] lp)
        {
            List<FileInfo> selectfileslist = new List<FileInfo>();
            if (lp != null)
            {
                for (int i = 0; i < lp.Length; i++)
                {
                    selectfileslist.Add(new FileInfo(lp[i]));
                }
            }
            return this.FeedDataComplete(selectfileslist);
        }

        /// <summary>
        /// Returns null only for a null input. Each file gets a new id from the static counter, its
        /// extension, full path, byte length and base name as title, and an empty thumbnail path.
        /// Reading info.Length needs each file to exist.
        /// </summary>
        List<Photos.Files.PhotoFile> FeedDataComplete(List<FileInfo> infoList)
        {
            if (infoList == null)
            {
                return null;
            }
            List<Photos.Files.PhotoFile> lp = new List<Photos.Files.PhotoFile>();
            FileInfo info;
            string savePath = CoreUtils.Common.Config.GetExternalPhotoPath();
            string thumbPath = "";
            for (int i = 0; i < infoList.Count; i++)
            {
                info = infoList[i];
                lp.Add(new Photos.Files.PhotoFile()
                {
                    id = (mLocalImportIndex++).ToString()
                    ,
                    extension = info.Extension
                    ,
                    fullPath = info.FullName
                    ,
                    thumbnailPath = thumbPath
                    ,
                    size = info.Length
                    ,
                    title = Path.GetFileNameWithoutExtension(info.Name)
                }
                );
            }
            return lp;
        }

        /// <summary>
        /// The dialog opens in the last used folder and answers asynchronously through
        /// SelectImportFilesCallback.
        /// </summary>
        void ImportFiles()
        {
            string filter = GetFilter();
            string folderPath = GetLastOperateFolder();
            DALMEVIA.PCSuit.Adapter.Utils.FENVILIADialog.SelectMultiFiles(filter, folderPath,
                this.SelectImportFilesCallback);
        }

        /// <summary>
        /// Builds a WinForms file filter from the photo extension list. If the list were ".jpg" and
        /// ".png", the result would be "Photo Files(*.jpg;*.png;)|*.jpg;*.png;", with the same
        /// pattern shown as label and used as filter.
        /// </summary>
        private static string GetFilter()
        {
            StringBuilder importFileExtF = new StringBuilder();
            foreach (string s in CoreUtils.Consts.MediaFormats.Photo.extensions)
            {
                importFileExtF.Append("*" + s + ";");
            }

            string filter = string.Format("Photo Files({0})|{0}", importFileExtF.ToString());
            return filter;
        }

        /// <summary>
        /// A progress response goes out at once, and the file list is built on a background worker
        /// that answers from its own thread.
        /// </summary>
        void SelectImportFilesCallback(bool result, string[] selectFiles, string parameter)
        {
            if (result)
            {
                ProcessResponse(Response.CreateProgressResponse("importfiles", null));
                BackgroundWorker bgWorker = new BackgroundWorker();
                bgWorker.DoWork += new DoWorkEventHandler(ImportSelectFilesBackgroundWorkerDoWork);
                bgWorker.RunWorkerAsync(selectFiles);
            }
            else
            {
                LogEx.TRACE("[Image]", "SelectImportFilesCallback failed!");
                ProcessResponse(Response.CreateErrorResponse("importfiles", DALMEVIA.PCSuit.Properties.Resources.Error_Select_Folder));
            }
        }

        /// <summary>
        /// The folder of the first selected file is remembered for the next dialog; an empty or
        /// null selection sends nothing.
        /// </summary>
        void ImportSelectFilesBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            string[] folderPath = (string[])(e.Argument);
            if (folderPath != null && folderPath.Length > 0)
            {
                UpdateLastOperateFolderPath(System.IO.Path.GetDirectoryName(folderPath[0]));
                List<Photos.Files.PhotoFile> finalLp = FeedData(folderPath);
                Response response = Response.CreateNormalResponse("importfiles", finalLp);
                ProcessResponse(response);
            }
        }

        /// <summary>
        /// The folder dialog opens in the last used folder; its answer comes through
        /// SelectImportFolderCallback.
        /// </summary>
        void ImportFolder()
        {
            string folderPath = GetLastOperateFolder();
            DALMEVIA.PCSuit.Adapter.Utils.FENVILIADialog.SelectFolder(folderPath, null, new DALMEVIA.PCSuit.Adapter.Utils.SelectFolderCallback(SelectImportFolderCallback));
        }

        void SelectImportFolderCallback(bool result, string folderPath, object parameter)
        {
            if (result)
            {
                // Progress and error messages for a folder import use the importfolder action,
                // while the worker sends its file list under importfiles.
                ProcessResponse(Response.CreateProgressResponse("importfolder", null));
                BackgroundWorker bgWorker = new BackgroundWorker();
                bgWorker.DoWork += new DoWorkEventHandler(ImportFolderBackgroundWorkerDoWork);
                bgWorker.RunWorkerAsync(folderPath);
            }
            else
            {
                LogEx.TRACE("[Image]", "SelectImportFolderCallback failed!");
                ProcessResponse(Response.CreateErrorResponse("importfolder", DALMEVIA.PCSuit.Properties.Resources.Error_Select_Folder));
            }
        }

        /// <summary>
        /// Collects the photo files in the folder through LocalDiskConnectionHelper using the photo
        /// extension list, and answers with the candidate list under importfiles. Any exception
        /// goes to GlobalException and no response is sent.
        /// </summary>
        void ImportFolderBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                string folderPath = (string)(e.Argument);

                if (!string.IsNullOrEmpty(folderPath))
                {
                    UpdateLastOperateFolderPath(folderPath);
                    List<FileInfo> fileinfolist = new List<FileInfo>();
                    LocalDiskConnectionHelper ldch = new LocalDiskConnectionHelper();
                    ldch.GetFiles(folderPath, CoreUtils.Consts.MediaFormats.Photo.extensions, true, false, ref fileinfolist);
                    List<Photos.Files.PhotoFile> finalLp = FeedDataComplete(fileinfolist);

                    Response response = Response.CreateNormalResponse("importfiles", finalLp);
                    ProcessResponse(response);
                }
            }
            catch (Exception ecp)
            {
                GlobalException.GetInstance().Handle(ecp);
            }
        }

        /// <summary>
        /// The argument is a JSON list of photo ids; an empty or null list opens no dialog. The
        /// list is passed through the dialog as its parameter and comes back to
        /// SelectExportPhotosFolderCallback.
        /// </summary>
        void ExportMulti(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return;
            }

            List<string> list = JsonConvert.DeserializeObject<List<string>>(json);
            if (list != null && list.Count > 0)
            {
                string folderPath = GetLastOperateFolder();
                DALMEVIA.PCSuit.Adapter.Utils.FENVILIADialog.SelectWritableFolder(folderPath, list, SelectExportPhotosFolderCallback);
            }
        }

        /// <summary>
        /// The argument is a JSON list read as [destination, source], and the save dialog opens
        /// only if the source exists on disk. It proposes the source's file name, and the whole
        /// list travels through the dialog as otherData.
        /// </summary>
        void ExportPhoto(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return;
            }

            List<string> list = JsonConvert.DeserializeObject<List<string>>(json);
            string destPath = list[0];
            string sourcePath = list[1];

            if (!string.IsNullOrEmpty(sourcePath) && File.Exists(sourcePath))
            {
                string folderPath = GetLastOperateFolder();
                DALMEVIA.PCSuit.Adapter.Utils.FENVILIADialog.SaveFile(GetFilter(), folderPath,
                    System.IO.Path.GetFileName(sourcePath), list, SelectExportPhotoAsCallback);
            }
        }

        /// <summary>
        /// parameter is treated as the chosen destination path and otherData as the list from
        /// ExportPhoto, whose second element is the source. An empty destination returns without a
        /// response. File.Copy does not overwrite, so copying onto an existing file throws and is
        /// reported as an exportfiles error. A successful copy is reported as progress "100".
        /// </summary>
        void SelectExportPhotoAsCallback(bool result, string[] selectFiles, string parameter, object otherData)
        {
            try
            {
                string destPath = parameter;
                string sourcePath;
                if (result)
                {
                    if(!string.IsNullOrEmpty(destPath))
                        UserSettings.SetKeyValue(UserSettings.Type.Common_ImportExportFolderPath, System.IO.Path.GetDirectoryName(destPath));
                    else
                        return;
                    List<string> list = (List<string>)otherData;
                    sourcePath = list[1];
                    Response response;
                    try
                    {
                        System.IO.File.Copy(sourcePath, destPath);
                        response = Response.CreateProgressResponse("exportfiles", "100");
                    }
                    catch(Exception e)
                    {
                        CoreUtils.Common.LogEx.ERROR("[Image]", e.Message + e.StackTrace);
                        response = Response.CreateErrorResponse("exportfiles", e.Message);
                    }
                    
                    ProcessResponse(response);
                }
                else
                {
                    ProcessResponse(Response.CreateErrorResponse("exportfiles", DALMEVIA.PCSuit.Properties.Resources.Error_Select_Folder));
                }
            }
            catch (Exception e)
            {
                GlobalException.GetInstance().Handle(e);
                ProcessResponse(Response.CreateErrorResponse("exportfiles", e.Message));
            }
        }

        /// <summary>
        /// Starts a multi-photo export into the chosen folder. An empty folder path returns without
        /// a response. The previous batch's ids are cleared before the new tasks are queued, so
        /// events from the old batch no longer count. A cancelled or failed folder choice is
        /// answered with the unauthorized-access error text.
        /// </summary>
        private void SelectExportPhotosFolderCallback(bool result, string folderPath, object parameter)
        {
            try
            {
                if (result)
                {
                    if (!string.IsNullOrEmpty(folderPath))
                        UserSettings.SetKeyValue(UserSettings.Type.Common_ImportExportFolderPath, folderPath);
                    else
                        return;

                    mCurrentExportTask.Clear();
                    List<string> list = parameter as List<string>;
                    if (list != null && list.Count > 0)
                    {
                        List<PhoneImage> selectList = DALMEVIA.PCSuit.Cache.CachePhotoSyn.GetInstance().GetImagesByIds(list);
                        if (selectList != null && selectList.Count > 0)
                        {
                            // Progress "0" is sent once, before any task is queued, and only when
                            // at least one id was found in the cache.
                            ProcessResponse(Response.CreateProgressResponse("exportfiles", "0"));
                            // Case-insensitive, like Windows file names, so "A.jpg" and "a.jpg" in
                            // one batch get different targets.
                            HashSet<string> takenPaths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                            foreach (PhoneImage image in selectList)
                            {
                                // GetFileName removes any directory part from display_name, so
                                // every export lands directly in the chosen folder.
                                string displayName = System.IO.Path.GetFileName(image.display_name);
                                string fileName = System.IO.Path.GetFileNameWithoutExtension(displayName);
                                string extension = System.IO.Path.GetExtension(displayName);
                                string destPath = System.IO.Path.Combine(folderPath, displayName);
                                long ix = 1;
                                // Adds " (n)" until the name is free on disk and not taken by an
                                // earlier photo of this batch. For example, if "a.jpg" exists, the
                                // file becomes "a (1).jpg", then "a (2).jpg".
                                while (System.IO.File.Exists(destPath) || takenPaths.Contains(destPath))
                                {
                                    destPath = System.IO.Path.Combine(folderPath, fileName
                                        + " (" + ix + ")" + extension);
                                    ix++;
                                }
                                takenPaths.Add(destPath);
                                RealCallTransferExportPhotoTask(image, destPath);
                            }
                        }
                    }
                }
                else
                {
                    LogEx.TRACE("[Image]", "SelectExportPhotosFolderCallback failed!");
                    ProcessResponse(Response.CreateErrorResponse("exportfiles", DALMEVIA.PCSuit.Properties.Resources.Failed_UnauthorizedException));
                }
            }
            catch (Exception e)
            {
                GlobalException.GetInstance().Handle(e);
            }
        }

        /// <summary>
        /// Queues one device-to-PC transfer on the shared transfer manager. The task id is recorded
        /// for the batch only when AddTask returns an id other than -1; progress and finished
        /// events of unrecorded tasks fail the Exists checks and are ignored.
        /// </summary>
        private void RealCallTransferExportPhotoTask(PhoneImage p, string localPath)
        {
            long len = 0;
            // A size that cannot be parsed leaves the transfer size at 0.
            long.TryParse(p.size, out len);

            FileTransfer.FileTransferTask tmpTask = new FileTransfer.FileTransferTask(new FileTransferModels.FileTransferTask()
            {
                destPath = localPath,
                localPath = p.path,
                fileName = p.title,
                fileSize = len,
                argObj = p,
                transMode = FileTransferModels.FileTransferTask.Mode.GetFromSDCard,
                transType = FileTransferModels.FileTransferTask.Type.Photo
            });
            tmpTask.TaskFinishedEvent += new EventHandler<TaskEventArgs>(mCurrentExportTask_TaskFinishedEvent);
            tmpTask.TransferProgress += new EventHandler<TaskEventArgs>(mCurrentExportTask_TaskProgressChanged);
            tmpTask.TaskErrorEvent += new EventHandler<TaskEventArgs>(mCurrentExportTask_TaskErrorEvent);
            int id = mTransferManager.AddTask(tmpTask, true);
            if (id != -1)
            {
                mCurrentExportTask.Add(id);
            }
        }

        /// <summary>
        /// Removes the batch's tasks that GetReadyTasks returns, from the last to the first, and
        /// then forgets the whole batch. Events that arrive later fail the Exists checks and are
        /// not sent to the page.
        /// </summary>
        private void CancelExport()
        {
            List<int> readyTasks = mCurrentExportTask.GetReadyTasks();
            readyTasks.Reverse();
            foreach (int id in readyTasks)
            {
                mTransferManager.Remove(id);
            }
            mCurrentExportTask.Clear();
        }

        /// <summary>
        /// Errors caused by a user cancel are silent. Any other error is logged and sent with its
        /// status string and full arguments, and the whole batch is forgotten, so later progress of
        /// the remaining tasks is not reported.
        /// </summary>
        void mCurrentExportTask_TaskErrorEvent(object sender, TaskEventArgs e)
        {
            FileTransferEvents.ResourceTaskEventArgs ttea = e.Args as FileTransferEvents.ResourceTaskEventArgs;
            if (ttea.statusCode != FileTransferStatusCode.FT_USER_CANCEL)
            {
                LogEx.TRACE("[Image]", "ExportError:" + JsonConvert.SerializeObject(e.Args as FileTransferEvents.ResourceTaskEventArgs));
                Response response = Response.CreateErrorResponse("exportfiles", (e.Args as FileTransferEvents.ResourceTaskEventArgs).statusString, e.Args as FileTransferEvents.ResourceTaskEventArgs);
                ProcessResponse(response);
                mCurrentExportTask.Clear();
            }
        }

        /// <summary>
        /// The progress sent is the batch's overall value from GetProgress, not the progress of the
        /// single task that raised the event.
        /// </summary>
        void mCurrentExportTask_TaskProgressChanged(object sender, TaskEventArgs e)
        {
            if (mCurrentExportTask.Exists(e.TaskID))
            {
                Response response = Response.CreateProgressResponse("exportfiles", mCurrentExportTask.GetProgress().ToString());
                ProcessResponse(response);
            }
        }

        /// <summary>
        /// Points the exported image's local_Path at the exported file, marks the task finished,
        /// then sends the batch progress.
        /// </summary>
        void mCurrentExportTask_TaskFinishedEvent(object sender, TaskEventArgs e)
        {
            if (mCurrentExportTask.Exists(e.TaskID))
            {
                FileTransferModels.FileTransferTask ec = (e.Args as FileTransferEvents.ResourceTaskEventArgs).taskItem;
                (ec.argObj as PhoneImage).local_Path = ec.destPath;
                mCurrentExportTask.Finish(e.TaskID);
                Response response = Response.CreateProgressResponse("exportfiles", mCurrentExportTask.GetProgress().ToString());
                ProcessResponse(response);
            }
        }

        /// <summary>
        /// The argument is a JSON list of PhotoFile objects, usually the candidates sent by
        /// importfiles; each fullPath is queued as a local file import. startaction is sent even if
        /// the list parses to null.
        /// </summary>
        void ImportCofirm(string json)
        {
            if (!string.IsNullOrEmpty(json))
            {
                StartAction();
                List<Photos.Files.PhotoFile> localPaths = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Photos.Files.PhotoFile>>(json);
                if (localPaths != null)
                {
                    foreach (Photos.Files.PhotoFile l in localPaths)
                    {
                        mImportManager.AddLocalFileTask(l.fullPath, true);
                    }
                }
            }
        }

        /// <summary>
        /// Add a transferred import to the photo cache
        /// </summary>
        ///<param name="sender"></param>
        ///<param name="e"></param>
        void mImportManager_TransferTaskChanged(object sender, Photos.ImportProgressEvents.ImportProgressEventArgs e)
        {
            // Only TRANSFERRED states are handled, and only when the local file still exists.
            if (e.State == ImportTaskState.TRANSFERRED)
            {
                FileInfo file = new FileInfo(e.LocalFilePath);
                if (file.Exists)
                {
                    // The phone path is formed as the photo save directory plus the file name.
                    // Both the thumbnail and the local path point at the imported local file, so a
                    // cache-only refresh can show the photo before the device is queried again. No
                    // _id is set here.
                    PhoneImage image = new PhoneImage()
                    {
                        datetaken = DateTime.Now,
                        title = Path.GetFileNameWithoutExtension(e.LocalFilePath),
                        path = Path.Combine(CoreUtils.Consts.MediaFormats.Photo.saveDir, Path.GetFileName(e.LocalFilePath)),
                        size = TypeConvert.SetBytesSizetoSizeString(file.Length),
                        thumbnail_Path = e.LocalFilePath,
                        local_Path = e.LocalFilePath,
                        display_name = Path.GetFileName(e.LocalFilePath)
                    };
                    List<PhoneImage> imageList = new List<PhoneImage>();
                    imageList.Add(image);
                    // The single-item list is merged into the photo cache; the page sees it after
                    // the next refresh, which DelayShowPhotos schedules.
                    DALMEVIA.PCSuit.Cache.CachePhotoSyn.GetInstance().FeedData(imageList);
                }
            }
        }

        #endregion

        #region Edit Photos

        /// <summary>
        /// The argument is a JSON list of whole PhoneImage objects holding the changed values,
        /// passed as they are to the adapter.
        /// </summary>
        void EditPhotos(string json)
        {
            if (!string.IsNullOrEmpty(json))
            {
                StartAction();
                List<PhoneImage> changedImageList = JsonConvert.DeserializeObject<List<PhoneImage>>(json);
                mImageListHandleAdapter.EditImageList(changedImageList);
            }
        }

        /// <summary>
        /// finishaction is sent before the result. On success the whole status event args are
        /// returned to the page.
        /// </summary>
        void mImageListHandleAdapter_EditDataCompleted(object sender, PhoneImageStatusEventArgs e)
        {
            FinishAction();
            if (e.statusCode == FileTransferStatusCode.FT_TRANSERVED)
            {
                ProcessResponse(Response.CreateNormalResponse("editphotos", e));
            }
            else
            {
                ProcessResponse(Response.CreateErrorResponse("editphotos", e.statusString));
            }
        }

        #endregion

        #region PhotoComunity

        /// <summary>
        /// Delay To Show Photos
        /// </summary>
        void DelayShowPhotos()
        {
            try
            {
                lock (this)
                {
                    if (mTimerQuery == null)
                    {
                        mTimerQuery = new System.Threading.Timer(Tick, null, 2000, 0);
                    }
                }
            }
            catch (Exception e)
            {
                LogEx.EXCEPT("[Video]", "DelayShowViedo Exception " + e.Message);
            }
        }

        /// <summary>
        /// Tick
        /// </summary>
        /// <param name="o"></param>
        private void Tick(object o)
        {
            // Runs on a thread-pool thread. The refresh is from the cache and comes before the
            // timer field is cleared, so requests arriving during the refresh are still dropped.
            RetrieveData(false);
            Monitor.Enter(this);
            mTimerQuery = null;
            Monitor.Exit(this);
        }

        #endregion

        #region Cleanup

        /// <summary>
        /// Clears the photo, thumbnail and pull caches, then tells the page to empty its list.
        /// </summary>
        void CleanupPhotos()
        {
            DALMEVIA.PCSuit.Cache.CachePhotoSyn.GetInstance().Clear();
            DALMEVIA.PCSuit.Cache.CacheThumbnailSyn.GetInstance().Clear();
            DALMEVIA.PCSuit.Cache.CachePullImageSyn.GetInstance().Clear();
            ProcessResponse(Response.CreateNormalResponse("cleanupphotos", null));
        }

        #endregion

        #region CopyRotateCropSave
        /// <summary>
        /// The argument is a local file path; a missing file or empty path sends no response. The
        /// image is copied to the Windows clipboard as a bitmap.
        /// </summary>
        void CopyPhoto(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                FileInfo file = new FileInfo(path);
                if (file.Exists)
                {
                    using (System.Drawing.Image image = System.Drawing.Image.FromFile(file.FullName))
                    {
                        //通过剪切板 发送图片       
                        Clipboard.SetImage(image);
                        ProcessResponse(Response.CreateNormalResponse("copyphoto", null));
                        image.Dispose();
                    }
                }
                file = null;
            }
        }

        /// <summary>
        /// Progress is sent right away, and the cropping runs on a background worker.
        /// </summary>
        void CropPhoto(string json)
        {
            if (!string.IsNullOrEmpty(json))
            {
                ProcessResponse(Response.CreateProgressResponse("cropphoto", null));
                BackgroundWorker bgWorker = new BackgroundWorker();
                bgWorker.DoWork += new DoWorkEventHandler(CropPhotoBackgroundWorkerDoWork);
                bgWorker.RunWorkerAsync(json);
            }
        }

        /// <summary>
        /// The JSON is read as ImageCropInfo, and PhotoMaker renders the crop to a local file. The
        /// answer is a four-item array: photo id, cropped local path, the phone directory with a
        /// trailing backslash, and a file name that is not yet in the photo cache. Any exception
        /// sends a cropphoto error.
        /// </summary>
        private void CropPhotoBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            string json = e.Argument as string;
            string[] myresult = new string[4];
            try
            {
                Photos.Cropping.ImageCropInfo parameter = JsonConvert.DeserializeObject<Photos.Cropping.ImageCropInfo>(json);
                string cropImagePath = mPhotoMaker.MakePhoto(parameter.src, parameter.width, parameter.height, parameter.StartX,
                                                       parameter.StartY, parameter.EndX, parameter.EndY, false);

                PhoneImage image = DALMEVIA.PCSuit.Cache.CachePhotoSyn.GetInstance().GetImageById(parameter.id);
                string dirPath = System.IO.Path.GetDirectoryName(image.path);
                string name = System.IO.Path.GetFileNameWithoutExtension(image.path);
                string extension = System.IO.Path.GetExtension(image.path);
                // GetNameNotExist checks only the photo cache, so the suggested name can still
                // match a device file that is not cached.
                string destImagePath = GetNameNotExist(dirPath, name, extension);

                myresult[0] = parameter.id;
                myresult[1] = cropImagePath;
                myresult[2] = dirPath + @"\";
                myresult[3] = System.IO.Path.GetFileName(destImagePath);

                FinishAction();
                ProcessResponse(Response.CreateNormalResponse("cropphoto", myresult));
            }
            catch (Exception ec)
            {
                Console.WriteLine("Error: rotate photo failed. param: " + json + " error: " + ec.Message);
                ProcessResponse(Response.CreateErrorResponse("cropphoto", ec.Message));
            }
        }

        /// <summary>
        /// Unlike CropPhoto, an empty argument still starts the worker; the worker then answers
        /// with an array of nulls.
        /// </summary>
        void RotatePhoto(string json)
        {
            ProcessResponse(Response.CreateProgressResponse("rotatephoto", null));
            BackgroundWorker bgWorker = new BackgroundWorker();
            bgWorker.DoWork += new DoWorkEventHandler(RotatePhotoBackgroundWorkerDoWork);
            bgWorker.RunWorkerAsync(json);
        }

        /// <summary>
        /// The argument is a JSON list [orientation, photo id, image path]. A non-numeric
        /// orientation throws and is answered as an error. If the id is not cached, or has no local
        /// path or image path, the normal response is sent anyway with a null second item.
        /// Otherwise the image is read from the given path and saved rotated beside the photo
        /// folder copies.
        /// </summary>
        private void RotatePhotoBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            string json = e.Argument as string;
            string[] myresult = new string[2];
            try
            {
                if (!string.IsNullOrEmpty(json))
                {
                    List<string> para = JsonConvert.DeserializeObject<List<string>>(json);
                    int orientation = int.Parse(para[0]);
                    string photoid = para[1];
                    string photopath = para[2];
                    myresult[0] = photoid;
                    PhoneImage image = DALMEVIA.PCSuit.Cache.CachePhotoSyn.GetInstance().GetImageById(photoid);
                    if (image != null && !String.IsNullOrEmpty(image.local_Path)
                        && !string.IsNullOrEmpty(photopath))
                    {
                        using (System.Drawing.Image img = System.Drawing.Image.FromFile(photopath))
                        {
                            //rotate photo
                            string saveDir = CoreUtils.Common.Config.GetExternalPhotoPath();
                            string saveName = System.IO.Path.GetFileNameWithoutExtension(image.local_Path);
                            string saveExtension = System.IO.Path.GetExtension(image.local_Path);
                            // The rotated image is a separate object from the source image, so
                            // both are disposed by their own using blocks.
                            using (Image rotateImg = PhotoMaker.RotateImage(img, orientation))
                            {
                                // The saved name comes from local_Path, not from the image path
                                // that was read: a local_Path ending in "42.png" gives "<photo
                                // folder>\42_<ticks>.png", with the format chosen by
                                // PhotoMaker.GetFormatFromFileName from local_Path.
                                myresult[1] = System.IO.Path.Combine(saveDir, saveName + "_"
                                    + DateTime.Now.Ticks + saveExtension);
                                rotateImg.Save(myresult[1], PhotoMaker.GetFormatFromFileName(image.local_Path));//Set image'same format with local image
                            }
                        }
                    }
                }

                ProcessResponse(Response.CreateNormalResponse("rotatephoto", myresult));
            }
            catch (Exception ec)
            {
                Console.WriteLine("Error: rotate photo failed. param: " + json + " error: " + ec.Message);
                ProcessResponse(Response.CreateErrorResponse("rotatephoto", ec.Message));
            }
        }

        /// <summary>
        /// Same signature as EventHandler&lt;TaskEventArgs&gt;, so the callbacks can be wrapped
        /// into the transfer events.
        /// </summary>
        private delegate void TaskCallback(object sender, TaskEventArgs e);

        /// <summary>
        /// Queues an upload of a local file to the device path backupPath on the shared transfer
        /// manager. The first callback is attached to the finished event and the second to the
        /// error event. Either callback may be null. Exceptions, such as reading the length of a
        /// missing source file, are written to the console, and then no callback ever runs.
        /// </summary>
        private void BackupAndSaveAsPhoto(string sourcePath, string backupPath,
             TaskCallback backupTaskFinishedHandler, TaskCallback saveAsTaskFinishedHandler)
        {
            try
            {
                if (!string.IsNullOrEmpty(sourcePath) && !string.IsNullOrEmpty(backupPath))
                {
                    FileInfo sourcefile = new FileInfo(sourcePath);
                    FileInfo backupfile = new FileInfo(backupPath);

                    FileTransfer.FileTransferTask task = new FileTransfer.FileTransferTask(new FileTransferModels.FileTransferTask()
                    {
                        fileName = backupfile.Name,
                        localPath = sourcefile.FullName,
                        destPath = backupPath,
                        fileSize = sourcefile.Length,
                        transMode = FileTransferModels.FileTransferTask.Mode.SendtoSDCard,
                        transType = FileTransferModels.FileTransferTask.Type.Photo
                    });

                    if (backupTaskFinishedHandler != null)
                    {
                        task.TaskFinishedEvent += new EventHandler<TaskEventArgs>(backupTaskFinishedHandler);
                    }
                    if (saveAsTaskFinishedHandler != null)
                    {
                        task.TaskErrorEvent += new EventHandler<TaskEventArgs>(saveAsTaskFinishedHandler);
                    }
                    mTransferManager.AddTask(task, true);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: save photo failed. src: " + sourcePath + " dest: " + backupPath + " error: " + e.Message);
            }
        }

        /// <summary>
        /// The upload target sits next to the image's phone path under a name that GetNameNotExist
        /// finds free in the cache. If "a.jpg" is cached, the edit goes to "a-1.jpg" and the
        /// phone's "a.jpg" stays as it is.
        /// </summary>
        private void TransferAndBackupDownloadedPhoto(PhoneImage p, string localpath,
            TaskCallback backupTaskFinishedHandler, TaskCallback saveAsTaskFinishedHandler)
        {
            if (p != null && !String.IsNullOrEmpty(localpath))
            {
                string dirPath = System.IO.Path.GetDirectoryName(p.path);
                string name = System.IO.Path.GetFileNameWithoutExtension(p.path);
                string extension = System.IO.Path.GetExtension(p.path);
                string destImagePath = GetNameNotExist(dirPath, name, extension);
                BackupAndSaveAsPhoto(localpath, destImagePath, backupTaskFinishedHandler,
                    saveAsTaskFinishedHandler);
            }
        }

        /// <summary>
        /// Like TransferAndBackupDownloadedPhoto, but the target directory and name come from
        /// originPath instead of a cached image.
        /// </summary>
        private void TransferAndBackupUploadPhoto(String edtedPath, String originPath,
            TaskCallback backupTaskFinishedHandler, TaskCallback saveAsTaskFinishedHandler)
        {
            if (!string.IsNullOrEmpty(edtedPath) && !string.IsNullOrEmpty(originPath))
            {
                string dirPath = System.IO.Path.GetDirectoryName(originPath);
                string name = System.IO.Path.GetFileNameWithoutExtension(originPath);
                string extension = System.IO.Path.GetExtension(originPath);
                string destImagePath = GetNameNotExist(dirPath, name, extension);
                BackupAndSaveAsPhoto(edtedPath, destImagePath, backupTaskFinishedHandler,
                    saveAsTaskFinishedHandler);
            }
        }

        /// <summary>
        /// Unlike the two helpers above, this uploads onto the image's own phone path, after
        /// pointing its local_Path at the given file.
        /// </summary>
        private void SaveOriginalAndSaveAsPhoto(PhoneImage p, string localpath,
            TaskCallback backupTaskFinishedHandler, TaskCallback saveAsTaskFinishedHandler)
        {
            if (p != null && !String.IsNullOrEmpty(localpath))
            {
                p.local_Path = localpath;
                BackupAndSaveAsPhoto(p.local_Path, p.path, backupTaskFinishedHandler,
                    saveAsTaskFinishedHandler);
            }
        }

        /// <summary>
        /// save edited photo
        /// </summary>
        /// <param name="json"></param>
        void SavePhoto(string json)
        {
            try
            {
                if (!string.IsNullOrEmpty(json))
                {
                    StartAction();
                    List<string> ziplist = JsonConvert.DeserializeObject<List<string>>(json);
                    string myphotoid = ziplist[0];
                    string mylocalpath = ziplist[1];
                    PhoneImage myimage = DALMEVIA.PCSuit.Cache.CachePhotoSyn.GetInstance().GetImageById(myphotoid);

                    TransferAndBackupDownloadedPhoto(myimage, mylocalpath, uiFinishedSavePhoto, (sender, e) => { ProcessResponse(Response.CreateErrorResponse("savephoto", null)); FinishAction(); });
                }
            }
            catch (Exception ec)
            {
                Console.WriteLine("Error: save photo failed. param: " + json + " error: " + ec.Message);
            }
        }

        /// <summary>
        /// The argument is a JSON list. Its first element is passed as the local file to upload,
        /// and the second gives the directory and base name for the device target. Success is
        /// answered by uiFinishBackupCropPhoto.
        /// </summary>
        void SaveCropPhoto(string json)
        {
            try
            {
                if (!string.IsNullOrEmpty(json))
                {
                    StartAction();
                    List<string> ziplist = JsonConvert.DeserializeObject<List<string>>(json);
                    string myphotoid = ziplist[0];
                    string mylocalpath = ziplist[1];
                    TransferAndBackupUploadPhoto(myphotoid, mylocalpath, uiFinishBackupCropPhoto, (sender, e) => { ProcessResponse(Response.CreateErrorResponse("savecropphoto", null)); FinishAction(); });
                }
            }
            catch (Exception e)
            {
                GlobalException.GetInstance().Handle(e);
            }
        }

        /// <summary>
        /// No savephoto success response is sent; the page learns of the result through
        /// finishaction and the refreshed list.
        /// </summary>
        private void uiFinishedSavePhoto(object sender, TaskEventArgs e)
        {
            FinishAction();
            RetrieveData(false);
        }

        /// <summary>
        /// Unlike the plain save, a crop save sends an explicit savecropphoto success before
        /// finishaction and the cache refresh.
        /// </summary>
        private void uiFinishBackupCropPhoto(object sender, TaskEventArgs e)
        {
            ProcessResponse(Response.CreateNormalResponse("savecropphoto", null));
            FinishAction();
            RetrieveData(false);
        }

        /// <summary>
        /// finishaction is sent first on both paths, and failures log the whole status event.
        /// </summary>
        void mImageListHandleAdapter_SetWallpaperCompleted(object sender, PhoneImageStatusEventArgs e)
        {
            FinishAction();
            if (e.statusCode == FileTransferStatusCode.FT_TRANSERVED)
            {
                ProcessResponse(Response.CreateNormalResponse("setwallpaper", null));
            }
            else
            {
                LogEx.TRACE("[Image]", "SetWallpaperError:" + JsonConvert.SerializeObject(e));
                ProcessResponse(Response.CreateErrorResponse("setwallpaper", null));
            }
        }

        /// <summary>
        /// The path is a path on the phone, passed to the adapter, whose SetWallpaperCompleted
        /// event answers the page.
        /// </summary>
        void SetWallPhoto(string path)
        {
            mImageListHandleAdapter.SetWallPaper(path);
        }

        /// <summary>
        /// The argument is a JSON list [photo id, local path]. A local path that differs from the
        /// cached local_Path is treated as an edit: it is uploaded under a free name, and the
        /// wallpaper is then set from that upload. Otherwise the wallpaper is set straight from the
        /// phone path. An id that is not in the cache ends in the catch block, which answers with a
        /// setwallpaper error.
        /// </summary>
        void SetWallpaper(string json)
        {
            try
            {
                if (!string.IsNullOrEmpty(json))
                {
                    // The context carries the image and this view into the upload's finished
                    // callback, which receives only the sender and the event args.
                    WallpaperContext context = new WallpaperContext();
                    context.Owner = this;
                    ProcessResponse(Response.CreateProgressResponse("setwallpaper", null));
                    List<string> ziplist = JsonConvert.DeserializeObject<List<string>>(json);
                    string myphotoid = ziplist[0];
                    string mylocalpath = ziplist[1];
                    context.phoneImage = DALMEVIA.PCSuit.Cache.CachePhotoSyn.GetInstance().GetImageById(myphotoid);

                    if (!string.IsNullOrEmpty(mylocalpath) && mylocalpath != context.phoneImage.local_Path)
                    {
                        TransferAndBackupDownloadedPhoto(context.phoneImage, mylocalpath, context.OnSaveForWallpaper, (sender, e) => { FinishAction(); ProcessResponse(Response.CreateErrorResponse("setwallpaper", null)); });
                    }
                    else
                    {
                        SetWallPhoto(context.phoneImage.path);
                    }
                }
            }
            catch (Exception ec)
            {
                Console.WriteLine("Error: save photo failed. param: " + json + " error: " + ec.Message);
                ProcessResponse(Response.CreateErrorResponse("setwallpaper", ec.Message));
            }
        }
        #endregion

        #region Weibo
        /// <summary>
        /// SinaOAuth.IsLogin returns a JSON string when logged in; it is parsed into LoginMessage.
        /// The answer uses the weiboscreenshowlogin action, the same as an explicit login, so the
        /// page handles both in one place.
        /// </summary>
        void Task_Weibo_Check(string json)
        {
            string loginstr = SinaOAuth.IsLogin();
            if (!string.IsNullOrEmpty(loginstr))
            {
                LoginMessage myloginstr = Newtonsoft.Json.JsonConvert.DeserializeObject<LoginMessage>(loginstr);
                ProcessResponse(Response.CreateNormalResponse("weiboscreenshowlogin", myloginstr));
            }
            else
            {
                ProcessResponse(Response.CreateErrorResponse("weiboscreenshowlogin", null));
            }
        }

        /// <summary>
        /// Login runs on a background worker so the network call does not block the caller's
        /// thread.
        /// </summary>
        void Task_Weibo_Login(string json)
        {
            BackgroundWorker bgWorker = new BackgroundWorker();
            bgWorker.DoWork += new DoWorkEventHandler(LoginBackgroundWorkerDoWork);
            bgWorker.RunWorkerAsync(json);
        }

        /// <summary>
        /// Exactly one response is sent per call: success returns early, and every other path falls
        /// through to one error response. Its text is SinaOAuth's error message for an empty
        /// result, a fixed text for an exception, or a fixed text for an empty argument.
        /// </summary>
        private void LoginBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            string json = e.Argument as string;
            string error = DALMEVIA.PCSuit.Properties.ResourcesWeibo.WeiBo_Login_Unknown;
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    WeiBoLoginParameter weibologinparameter = Newtonsoft.Json.JsonConvert.DeserializeObject<WeiBoLoginParameter>(json);
                    string result = SinaOAuth.Login(weibologinparameter.username, weibologinparameter.password, weibologinparameter.remember);
                    if (!string.IsNullOrEmpty(result))
                    {
                        LoginMessage myloginstr = Newtonsoft.Json.JsonConvert.DeserializeObject<LoginMessage>(result);
                        ProcessResponse(Response.CreateNormalResponse("weiboscreenshowlogin", myloginstr));
                        return;
                    }
                    else
                    {
                        error = SinaOAuth.ErrorMessage;
                    }
                }
                catch (Exception ec)
                {
                    LogEx.EXCEPT("[Image]", "WeiBo Login Except : " + ec.Message);
                    error = DALMEVIA.PCSuit.Properties.ResourcesWeibo.WeiBo_Login_Except;
                }
            }
            else
            {
                error = DALMEVIA.PCSuit.Properties.ResourcesWeibo.WeiBo_Login_Null;
            }
            ProcessResponse(Response.CreateErrorResponse("weiboscreenshowlogin", error));
        }

        /// <summary>
        /// No response is sent for logout.
        /// </summary>
        void Task_Weibo_Logout(string json)
        {
            SinaOAuth.Logout();
        }

        void Task_Weibo_Send(string json)
        {
            BackgroundWorker bgWorker = new BackgroundWorker();
            bgWorker.DoWork += new DoWorkEventHandler(SendBackgroundWorkerDoWork);
            bgWorker.RunWorkerAsync(json);
        }

        /// <summary>
        /// Same result pattern as login. The share info supplies the status text and the file to
        /// upload; the third argument to StatusUpload is always false here.
        /// </summary>
        private void SendBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            string json = e.Argument as string;
            string error = DALMEVIA.PCSuit.Properties.ResourcesWeibo.WeiBo_Send_Unknown;
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    Sharing.Weibo.WeiboShareInfo sendparameter = Newtonsoft.Json.JsonConvert.DeserializeObject<Sharing.Weibo.WeiboShareInfo>(json);
                    string result = SinaOAuth.StatusUpload(sendparameter.weibostatus, sendparameter.filename, false);
                    if (!string.IsNullOrEmpty(result))
                    {
                        StatusMessage mysendstr = Newtonsoft.Json.JsonConvert.DeserializeObject<StatusMessage>(result);
                        ProcessResponse(Response.CreateNormalResponse("weiboscreenshowsend", mysendstr));
                        return;
                    }
                    else
                    {
                        error = SinaOAuth.ErrorMessage;
                    }
                }
                catch (Exception ec)
                {
                    LogEx.EXCEPT("[Image]", "WeiBo Send Except : " + ec.Message);
                    error = DALMEVIA.PCSuit.Properties.ResourcesWeibo.WeiBo_Send_Except;
                }
            }
            else
            {
                error = DALMEVIA.PCSuit.Properties.ResourcesWeibo.WeiBo_Send_Null;
            }
            ProcessResponse(Response.CreateErrorResponse("weiboscreenshowsend", error));
        }

        #endregion

        /// <summary>
        /// new Uri throws for a relative or malformed address, and it is not caught here, unlike
        /// MainFormAPI_OpenLink.
        /// </summary>
        private static void OpenLinkInBrowser(string url)
        {
            if (!string.IsNullOrEmpty(url))
            {
                Uri uri = new Uri(url);
                ViewUtils.OpenLink(uri);
            }
        }

        /// <summary>
        /// startaction and finishaction are page messages that wrap long operations; several
        /// completion handlers send finishaction on their own paths.
        /// </summary>
        private void StartAction()
        {
            ProcessResponse(Response.CreateNormalResponse("startaction", null));
        }

        private void FinishAction()
        {
            ProcessResponse(Response.CreateNormalResponse("finishaction", null));
        }

        private void GetSDCardSize()
        {
            // The size is whatever ViewUtils reports and is passed to the page without formatting.
            ProcessResponse(Response.CreateNormalResponse("getsdcardsize", ViewUtils.GetSDCardAvaibableSize()));
        }

        /// <summary>
        /// Picks a device path not present in the photo cache, with forward slashes turned into
        /// backslashes to match the cache's keys. For dir "\sdcard\DCIM", name "a" and ".jpg", a
        /// cached "a.jpg" leads to "a-1.jpg", then "a-2.jpg", up to "a-999.jpg". Only the cache is
        /// checked, not the device.
        /// </summary>
        private string GetNameNotExist(string dirPath, string name, string extension)
        {
            string destPath = System.IO.Path.Combine(dirPath, name + extension).Replace("/", "\\");

            #region To check the path exist or not
            if (DALMEVIA.PCSuit.Cache.CachePhotoSyn.GetInstance().Contains(destPath))
            {
                for (int i = 1; i < 1000; i++)
                {
                    string fname = String.Format("{0}-{1}{2}", name, i, extension).Replace("/", "\\");
                    string fpath = System.IO.Path.Combine(dirPath, fname);

                    if (!DALMEVIA.PCSuit.Cache.CachePhotoSyn.GetInstance().Contains(fpath))
                    {
                        return fpath;
                    }
                }
                // When all 999 suffixes are taken, the name gets "_" plus a time stamp made of
                // year, hour, minute and second; the format string starts with a space, so the
                // name holds "_ " before the digits.
                return System.IO.Path.Combine(dirPath, String.Format("{0}_{1}{2}",
                    name, DateTime.Now.ToString(" yy-HH-mm-ss"), extension)).Replace("/", "\\");
            }
            #endregion

            return destPath;
        }
        #endregion
        #endregion

        #region For Mode Switch

        /// <summary>
        /// The three listed statuses tell the page the mode and refresh from the cache; every other
        /// status tells the page and clears all photo caches.
        /// </summary>
        public override void DoSwitchMode(DeviceConnectionStatus mode)
        {
            switch (mode)
            {
                case DeviceConnectionStatus.UNINITIALIZED:
                case DeviceConnectionStatus.AUTHENTIATED:
                case DeviceConnectionStatus.RECONNECTED:
                    ProcessResponse(Response.CreateNormalResponse("SwitchMode", mode));
                    RetrieveData(false);
                    break;
                default:
                    ProcessResponse(Response.CreateNormalResponse("SwitchMode", mode));
                    CleanupPhotos();
                    break;
            }
        }

        #endregion

        #region @PcMenu api

        /// <summary>
        /// Any failure, including a malformed address, is swallowed with no response.
        /// </summary>
        private void MainFormAPI_OpenLink(string url)
        {
            try
            {
                Uri uri = new Uri(url);
                ViewUtils.OpenLink(uri);
            }
            catch 
            {
            }
        }

        private void MainFormAPI_Setting(string target)
        {
            // The target argument is not read; this opens the main form's settings on the photo
            // page.
            MainForm.Api.OpenSetting(Setting.PHOTO);
        }

        /// <summary>
        /// Only numeric text is used. Casting an int to an enum does not check the range, so any
        /// number reaches SwitchTab, and exceptions from it are swallowed.
        /// </summary>
        private void MainFormAPI_SwitchTab(string tab)
        {
            if (!string.IsNullOrEmpty(tab))
            {
                int index = 0;
                if (int.TryParse(tab, out index))
                {
                    try
                    {
                        MainForm.Api.SwitchTab((CommonApi.Tabs)index);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// The argument is a JSON list of WebLinkInfo. A title without an extension takes the url's
        /// extension, so a title "sunset" with a url ending in "/p.jpg" becomes "sunset.jpg". Each
        /// file is queued as a web import into "&lt;download folder&gt;Photo\&lt;renamed
        /// title&gt;", through the path that CacheDownloadFileName.DownloadStart returns. An
        /// exception stops the loop, and items queued before it stay queued.
        /// </summary>
        private void MainFormAPI_Download(string json)
        {
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    List<Sharing.Links.WebLinkInfo> downlist = JsonConvert.DeserializeObject<List<Sharing.Links.WebLinkInfo>>(json);
                    foreach (Sharing.Links.WebLinkInfo api in downlist)
                    {
                        if (System.IO.Path.GetExtension(api.title) == "")
                        {
                            api.title += System.IO.Path.GetExtension(api.url);
                        }
                        mImportManager.AddWebTask(api.url, null, DALMEVIA.PCSuit.Cache.CacheDownloadFileName.GetInstance()
                            .DownloadStart(CommonUtil.GetCommonDownloadFolder()
                            + @"Photo\" + ViewUtils.SmartRename(api.title)), true);
                    }
                }
                catch (Exception e)
                {
                    GlobalException.GetInstance().Handle(e);
                }
            }
        }
        #endregion

        /// <summary>
        /// Holds per-request state for a wallpaper edit, because the transfer callback gets only
        /// the sender and the event args.
        /// </summary>
        private sealed class WallpaperContext
        {
            public PhoneImage phoneImage;

            public PhotoView Owner;

            /// <summary>
            /// Attached to the upload's finished event; the upload's error event gets the lambda in
            /// SetWallpaper instead.
            /// </summary>
            public void OnSaveForWallpaper(object sender, TaskEventArgs e)
            {
                // The list is refreshed from the cache before the wallpaper is set on the uploaded
                // edit's phone path.
                Owner.RetrieveData(false);
                // destPath is the free device path that GetNameNotExist chose for the uploaded
                // edit.
                Owner.SetWallPhoto((e.Args as FileTransferEvents.ResourceTaskEventArgs).taskItem.destPath);
            }
        }
    }
}
