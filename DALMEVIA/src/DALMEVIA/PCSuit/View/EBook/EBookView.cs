/*
 * Runs the eBook page of a web-hosted view. The page sends an action name plus JSON to
 * ProcessRequest, which dispatches it to a handler. Every result goes back through
 * ProcessResponse, which serializes a Response and forwards it only when the page is ready and a
 * handler is set. Listing, editing and deleting are asynchronous calls on a shared local adapter,
 * and its completion events return to this view. Imports go through a shared import manager, while
 * exports and previews become transfer tasks on an auto-start task manager, linked back to book
 * records and Tasks view entries by task ID. Files picked in the dialogs are remembered, and a
 * later import request is honoured only for those paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.Security.Principal;
using System.Web;
//
using Newtonsoft.Json;
//
using DALMEVIA.PCSuit.Adapter.Utils;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.Network.ConnectionService.SD;
using DALMEVIA.PCSuit.Properties;
using DALMEVIA.PCSuit.View.EBook.Import;
using DALMEVIA.PCSuit.View.Search;
using DALMEVIA.PCSuit.Cache;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.UserLog;
using DALMEVIA.PCSuit.UserLog.Action;
using DALMEVIA.PCSuit.UserLog.Action.Performance;
using DALMEVIA.PCSuit.CloudServer;
using CoreUtils.Common;
using CoreUtils.Consts;
using CoreUtils.TaskMgr;
//
using System.Runtime.CompilerServices;
using TaskManagement;
using BookImportModels;
using EBookImportEvents;
using App.Transfer.EBookListEvents;
using App.Transfer.EBookEvents;
using App.Transfer.DeletedEBookEvents;
using EBookBridging;
using BookSearchModels;
using SearchModels;
using FileModels;
using ImportExportModels;
using ProgressEvents;
using FileTransferEvents;
using RequestModels;
using LinkModels;
using DownloadModels;
using DownloadRequestModels;
using NamedDownloadModels;
using DALMEVIA.PCSuit.View.TaskViewer;
using AppInstallation;

namespace DALMEVIA.PCSuit.View.EBook
{
    using EBook = DALMEVIA.PCSuit.DataStruct.EBook;
    /// <summary>
    /// Page-backed eBook view that loads EBook\ebook.html and exchanges named Response messages
    /// with it.
    /// </summary>
    public class EBookView : WebView
    {
        #region members..

        /// <summary>
        /// Static, so it is shared by every instance: only the first successful list query made
        /// while connected, across all views, gets its performance log marked as first.
        /// </summary>
        static bool isFirstQuery = true;

        /// <summary>
        /// Rebuilt on each successful list query while the device status is SUCCESS, then
        /// serialized into the user action log.
        /// </summary>
        ContentPerformanceLog mPerformanceLog;

        /// <summary>
        /// Started by RefreshBooksList or QueryEBookList only when the device status is SUCCESS,
        /// and stopped when the list result arrives; it stays null or stale otherwise.
        /// </summary>
        Stopwatch mEBookStopwatch;

        /// <summary>
        /// The single handler ProcessResponse sends serialized responses through; SetEventHandler
        /// replaces it rather than adding to it.
        /// </summary>
        MessageEventHandler EventHandler;

        /// <summary>
        /// Add and remove are synchronized, so for this instance member they lock on the view while
        /// changing the shared EventHandler delegate.
        /// </summary>
        private event MessageEventHandler MessageReceived
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                EventHandler += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                EventHandler -= value;
            }
        }

        /// <summary>
        /// Shared adapter instance; its Query, Edit and Delete completion events are routed to this
        /// view's handlers in the constructors.
        /// </summary>
        EBookSync.EBookAdapter mLocalAdapter;
        /// <summary>
        /// Shared task manager that runs export and preview transfers; AddTask returns the task ID
        /// used as the key for the tracking collections, or -1 on rejection.
        /// </summary>
        AutoStartTaskManager mTransferManager;

        /// <summary>
        /// Static counter for FileEntry IDs handed to the page, so IDs stay distinct across every
        /// dialog selection and every view instance, for example 5, 6, 7 for three files when it
        /// starts at 5.
        /// </summary>
        static int localAddEBookIndex = 0;

        //key 为taskId value 为正在传输的EBook对象
        Dictionary<int, BookImportTask> mTransferingEBookList;

        /// <summary>
        /// IDs of transfers created with ratio set, which are mirrored as entries in the Tasks
        /// view; progress, finish and error handlers check it before touching that view.
        /// </summary>
        System.Collections.Generic.List<int> mTransferInTaskList;
        #endregion members...        
        
        #region both constructors, used when Is need check normally and check not need
        /// <summary>
        /// Both constructors wire the same state; they differ only in the retrievedDataNeeded flag
        /// passed to the base view.
        /// </summary>
        public EBookView(Panel f, MainForm.MessageHandler h, MainForm.JSExternalCall j, string p)
            : base(f, h, j, p)
        {
            mTransferInTaskList = new List<int>();
            mImportTasks = new List<int>();
            // Obtained through GetInstance, so the import-state handler is attached to a shared
            // manager and receives events for imports and downloads started anywhere.
            mImportManager = ImportManager2.GetInstance();
            AddBranchConfigWatcher();
            mLocalAdapter = EBookSync.EBookAdapter.GetInstance();
            // Handlers are attached to the shared adapter, so list, edit and delete results
            // requested by any caller are delivered to this view.
            mLocalAdapter.QueryCompleted += OnEBookListQuery;//EBookListQuery
            mLocalAdapter.EditCompleted += OnEBookInfoEdit;//EBookInfoEdit
            mLocalAdapter.DeleteCompleted += OnEBookInfoMultiDelete;//EBookInfoMultiDelete
            mTransferManager = AutoStartTaskManager.GetInstance();
            mTransferInTaskList = new List<int>();
            mTransferingEBookList = new Dictionary<int, BookImportTask>();
            mImportManager.ImportStateChanged2 += OnImportStateChanged;
        }

        /// <summary>
        /// Same wiring as the other constructor, additionally passing retrievedDataNeeded to the
        /// base view.
        /// </summary>
        public EBookView(Panel f, MainForm.MessageHandler h, MainForm.JSExternalCall j, string p, bool retrievedDataNeeded)
            : base(f, h, j, p, retrievedDataNeeded)
        {
            mTransferInTaskList = new List<int>();
            mImportTasks = new List<int>();
            mImportManager = ImportManager2.GetInstance();
            AddBranchConfigWatcher();
            mLocalAdapter = EBookSync.EBookAdapter.GetInstance();
            mLocalAdapter.QueryCompleted += OnEBookListQuery;//EBookListQuery
            mLocalAdapter.EditCompleted += OnEBookInfoEdit;//EBookInfoEdit
            mLocalAdapter.DeleteCompleted += OnEBookInfoMultiDelete;//EBookInfoMultiDelete
            mTransferManager = AutoStartTaskManager.GetInstance();
            mTransferInTaskList = new List<int>();
            mTransferingEBookList = new Dictionary<int, BookImportTask>();
            mImportManager.ImportStateChanged2 += OnImportStateChanged;
        }

        /// <summary>
        /// Reacts only to the TRANSFERRED state, when a file has landed locally, and announces it
        /// to the page as a finished import with progress 100.
        /// </summary>
        void OnImportStateChanged(object sender, EBookImportProgressArgs e)
        {
            if (e.State == EBookImportTaskState.TRANSFERRED)
            {
                FileInfo fileInfo = new FileInfo(e.LocalFilePath);
                // Nothing is reported if the file is gone by the time the event arrives.
                if (fileInfo.Exists)
                {
                    // Closes the bookkeeping opened by DownloadStart in the ApiDownload handlers
                    // for this file path.
                    CacheDownloadFileName.GetInstance().DownloadComplete(e.LocalFilePath);
                    EBook item = new EBook
                    {
                        date_modified = DateTime.Now.ToString(),
                        sizeLong = fileInfo.Length,
                        title = Path.GetFileNameWithoutExtension(e.LocalFilePath),
                        path = System.IO.Path.Combine(MediaFormats.EBook.saveDir, Path.GetFileName(e.LocalFilePath)),
                        size = TypeConvert.SetBytesSizetoSizeString(fileInfo.Length),
                        extension = fileInfo.Extension,
                        displayName = Path.GetFileName(e.LocalFilePath),
                        type = EBook.Type.Recent
                    };

                    // Skips books the cache already holds, so a repeated transfer of the same file
                    // does not add a second record.
                    if (!CacheEBookSyn.GetInstance().Contains(item))
                    {
                        BookImportTask importTask = new BookImportTask()
                        {
                            ebook = item,
                            isImport = true,
                            progress = 100
                        };
                        // AddEBook's return value replaces the record, so the page receives
                        // whatever the adapter stored.
                        importTask.ebook = mLocalAdapter.AddEBook(importTask.ebook);
                        Response response = Response.CreateNormalResponse("ImportExportBooks", importTask);
                        ProcessResponse(response);
                    }
                }
            }
        }
        #endregion both constructors, used when Is need check normally and check not need

        #region override methods...
        /// <summary>
        /// Maps the connection status to a page mode. The three connected states show the normal
        /// mode and immediately start a list query, bracketed by startaction and the finishaction
        /// sent when the query completes. LIMIT_MODE shows the no-SD mode, and every other status
        /// is treated as offline.
        /// </summary>
        public override void DoSwitchMode(DeviceConnectionStatus mode)
        {
            switch (mode)
            {
                case DeviceConnectionStatus.SUCCESS:
                case DeviceConnectionStatus.SD_MODE:
                case DeviceConnectionStatus.SD_MODE_SUCCESS:
                    ProcessResponse(Response.CreateNormalResponse("SwitchMode", EBookMode.NORMAL));
                    NotifyStartAction();
                    QueryEBookList();
                    break;
                case DeviceConnectionStatus.LIMIT_MODE:
                    ProcessResponse(Response.CreateNormalResponse("SwitchMode", EBookMode.NOSD));
                    break;
                default:
                    ProcessResponse(Response.CreateNormalResponse("SwitchMode", EBookMode.OFFLINE));
                    break;
            }
        }

        /// <summary>
        /// On success the page receives deletedUnsuccessList, the items that could not be deleted;
        /// a null or failed event produces the generic delete-failed error instead.
        /// </summary>
        void OnEBookInfoMultiDelete(object sender, DeletedEBookListEventArgs e)
        {
            if (e != null && e.statusCode == FileTransferStatusCode.SUCCESS)
            {
                Response response = Response.CreateNormalResponse("DeleteEbookList", e.deletedUnsuccessList);
                ProcessResponse(response);
            }
            else
            {
                Response errorResponse = Response.CreateErrorResponse("DeleteEbookList", ResourcesEBook.Delete_Failed);
                ProcessResponse(errorResponse);
            }
        }

        /// <summary>
        /// Success echoes the edited item to the page; otherwise an edit-failed error is sent
        /// together with the item.
        /// </summary>
        void OnEBookInfoEdit(object sender, EBookStatusEventArgs e)
        {
            if (e != null && e.statusCode == FileTransferStatusCode.SUCCESS)
            {
                Response response = Response.CreateNormalResponse("UpdateEbook", e.item);
                ProcessResponse(response);
            }
            else
            {
                Response errorResponse = Response.CreateErrorResponse("UpdateEbook", ResourcesEBook.Edit_Failed, e.item);
                ProcessResponse(errorResponse);
            }
        }

        /// <summary>
        /// Completion of LoadEBooksAsync. It forwards the list or an error to the page, logs
        /// performance only while the device status is SUCCESS, and always stops the stopwatch and
        /// sends finishaction, closing the startaction sent when the query began.
        /// </summary>
        void OnEBookListQuery(object sender, EBookListStatusEventArgs e)
        {
            if (e != null && e.statusCode == FileTransferStatusCode.SUCCESS)
            {
                if (CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.SUCCESS)
                {
                    mPerformanceLog = new ContentPerformanceLog(mEBookStopwatch);
                    mPerformanceLog.type = OpreationType.UpdateEBooks;
                    if (isFirstQuery)
                    {
                        isFirstQuery = false;
                        mPerformanceLog.first = true;
                    }
                    // A null list is logged as a count of 0, but the null list itself is still
                    // forwarded to the page.
                    mPerformanceLog.count = e.eBookList == null ? 0 : e.eBookList.Count;
                    // Performance entries for the device value "other" are built but never written
                    // to the action log.
                    if (mPerformanceLog.device != "other")
                    {
                        UserActionLog.GetInstance().AddLog(new LogDataItem(mPerformanceLog.GetClassName(),
                                       JsonConvert.SerializeObject(mPerformanceLog)), false, UserActionLog.LogType.ActionLogType.UserAction);
                    }

                }
                Response response = Response.CreateNormalResponse("GetAllBookListAction", e.eBookList);
                ProcessResponse(response);
            }
            else if (e != null)
            {
                Response response = Response.CreateErrorResponse("GetAllBookListAction", e.statusString, e.eBookList);
                ProcessResponse(response);
            }
            else
            {
                Response response = Response.CreateErrorResponse("GetAllBookListAction", ResourcesEBook.Query_Failed);
                ProcessResponse(response);
            }
            // Guarded because the stopwatch is only created when the query was started while
            // connected.
            if (mEBookStopwatch != null && mEBookStopwatch.IsRunning)
            {
                mEBookStopwatch.Stop();
            }
            NotifyFinishAction();
        }

        /// <summary>
        /// Clearing first means at most this one handler receives responses, even if
        /// SetEventHandler is called repeatedly.
        /// </summary>
        public override void SetEventHandler(MessageEventHandler handler)
        {
            EventHandler = null;
            EventHandler += handler;
        }

        /// <summary>
        /// Reapplies branch configuration if it changed, then tells the page to refresh, pushes the
        /// current connection mode and finally sends loaddefault; the page sees these messages in
        /// that order.
        /// </summary>
        public override void RetrieveData()
        {
            if (mIsBranchConfigChanged)
            {
                // Null sender and arguments are passed because the handler is invoked directly
                // here rather than by its event.
                BranchConfig_UpdateConfigCompleted(null, null);
            }

            ProcessResponse(Response.CreateNormalResponse("RefreshBooksList", null));

            SwitchMode(CacheMultiDeviceStatus.GetInstance().GetConnectedStatus());
            ProcessResponse(Response.CreateNormalResponse("loaddefault", null));
        }

        void NotifyStartAction()
        {
            ProcessResponse(Response.CreateNormalResponse("startaction", null));
        }

        void NotifyFinishAction()
        {
            ProcessResponse(Response.CreateNormalResponse("finishaction", null));
        }

        /// <summary>
        /// Reloads the adapter's data and re-evaluates the mode; any list query the mode switch
        /// starts is reported back through OnEBookListQuery.
        /// </summary>
        public override void SynchronizeData()
        {
            mLocalAdapter.Refresh();
            SwitchMode(CacheMultiDeviceStatus.GetInstance().GetConnectedStatus());
            NotifyStartAction();
        }

        /// <summary>
        /// Page-initiated reload: the adapter is refreshed before the async load, so the load reads
        /// refreshed data, and the result arrives in OnEBookListQuery.
        /// </summary>
        void RefreshBooksList()
        {
            if (CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.SUCCESS)
            {
                mEBookStopwatch = new Stopwatch();
                mEBookStopwatch.Start();
            }
            mLocalAdapter.Refresh();

            mLocalAdapter.LoadEBooksAsync();

            NotifyStartAction();
        }

        public override void PushDataToView()
        {
        }

        public override void Load()
        {
            // The page path is relative to the web root given to the constructor.
            this.mBrowser.Url = new Uri(Path.Combine(mWebpath, @"EBook\ebook.html"));
        }

        public override void Refresh()
        {
        }

        /// <summary>
        /// Search runs only while the device is connected. An empty key falls back to loading the
        /// whole list.
        /// </summary>
        public override void DoSearchCore(string key)
        {
            if (CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.LIMIT_MODE
                || CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.OFFLINE)
            {
                return;
            }

            if (!string.IsNullOrEmpty(key))
            {
                // The arguments after the key and the EBOOK vertical are passed through unchanged.
                SearchRequest request =
                    new SearchRequest(key, SearchVertical.EBOOK, 1023, null);
                Search.Facade.Search(request);

                List<BookSearchMatch> items = new List<BookSearchMatch>();
                int i;
                EBook book;
                List<SearchMatch> list;
                if (request.response != null && request.response.results != null)
                {
                    // Results come back as one flat list with 20 slots per match: fields sit at
                    // even offsets and slot 3 holds the match details. The second match therefore
                    // starts at index 20, with its title at 22 and its match list at 23.
                    for (i = 0; i < request.response.results.Count; i += 20)
                    {
                        book = new EBook();
                        book._id = (string)request.response.results[i];
                        book.title = (string)request.response.results[i + 2];
                        book.date_modified = (string)request.response.results[i + 4];
                        book.date_taken = (string)request.response.results[i + 6];
                        book.displayName = (string)request.response.results[i + 8];
                        book.extension = (string)request.response.results[i + 10];
                        book.path = (string)request.response.results[i + 12];
                        book.size = (string)request.response.results[i + 14];
                        book.sizeLong = (long)request.response.results[i + 16];
                        book.type = (EBook.Type)request.response.results[i + 18];
                        // A null slot gives a match with no detail list rather than an error.
                        list = request.response.results[i + 3] == null ? null : (List<SearchMatch>)request.response.results[i + 3];
                        items.Add(new BookSearchMatch(book, list));
                    }
                }
                // An empty result list still produces a LocalSearch response, so the page always
                // receives an answer for a non-empty key.
                SearchResultGroup result = new SearchResultGroup(key, items);
                ProcessResponse(Response.CreateNormalResponse("LocalSearch", result));
            }
            else
            {
                //没有输入关键字，按普通搜索处理
                QueryEBookList();
            }
        }

        /// <summary>
        /// Sends Offline only when the cached status is OFFLINE; in every other state it does
        /// nothing.
        /// </summary>
        void NotifyOffline()
        {
            if (CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.OFFLINE)
            {
                ProcessResponse(Response.CreateNormalResponse("Offline", null));
            }
        }

        public override void Quit()
        {
            // Leaving the view clears every task held by the shared import manager, not only those
            // this view queued.
            mImportManager.RemoveAllTasks();
        }

        public override void Disconnect()
        {
        }

        /// <summary>
        /// Dispatches page actions by exact, case-sensitive name; unknown actions are ignored
        /// without a response.
        /// </summary>
        public override void ProcessRequest(string action, string json)
        {
            switch (action)
            {
                case "RefreshBooksList":
                    RefreshBooksList();
                    break;
                case "GetAllBookListAction":
                    QueryEBookList();
                    break;
                case "UpdateEbook":
                    UpdateEbook(json);
                    break;
                case "DeleteEbookList":
                    DeleteEbookList(json);
                    break;
                case "ImportMultiFiles":
                    ImportMultiFiles();
                    break;
                case "ImportDirectoryFiles":
                    ImportDirectoryFiles();
                    break;
                case "ImportExportBooks":
                    ImportExportBooks(json);
                    break;
                case "PreviewEBook":
                    PreviewEBook(json);
                    break;
                case "api_download":
                    ApiDownload(json);
                    break;
                case "api_download2":
                    ApiDownload2(json);
                    break;
                case "api_download3":
                    ApiDownload3(json);
                    break;
                case "api_install":
                    ApiInstall(json);
                    break;
                case "api_openlink":
                    ApiOpenLink(json);
                    break;
                case "api_setting":
                    ApiSetting(json);
                    break;
                case "api_switchTab":
                    ApiSwitchTab(json);
                    break;
                case "getsdcardsize":
                    GetSDCardSize();
                    break;
            }
        }

        /// <summary>
        /// Responses are sent only when both a handler is set and the page is ready. Otherwise they
        /// are trace-logged with the reason and dropped, not queued, so messages sent before the
        /// page loads are lost.
        /// </summary>
        public override void ProcessResponse(Response response)
        {
            if (EventHandler != null && mPageReady)
            {
                NotifyMainForm(this, EventHandler, null, JsonConvert.SerializeObject(response), null);
            }
            else
            {
                if (!mPageReady)
                {
                    LogEx.TRACE("[EBookLocalLog]", "Page Not Ready" + JsonConvert.SerializeObject(response));
                }
                else
                {
                    LogEx.TRACE("[EBookLocalLog]", "EventHandler Not Set" + JsonConvert.SerializeObject(response));
                }
            }
        }
        #endregion override methods...
        #region mod_audio related methods
        /// <summary>
        /// Opens a multi-select dialog at the last import or export folder, falling back to the
        /// user's Personal folder.
        /// </summary>
        private void ImportMultiFiles()
        {
            string downloadFolder = CommonUtil.GetCommonImportExportFolderPath();
            downloadFolder = string.IsNullOrEmpty(downloadFolder) ? System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) : downloadFolder;

            string fileList = null;
            // fileList starts as null, and concatenating onto null yields a string. Extensions
            // ".txt" and ".epub" would give "*.txt;*.epub;", used both in the filter label and as
            // the pattern.
            foreach (string item in MediaFormats.EBook.extensions)
            {
                fileList += "*" + item + ";";
            }
            FENVILIADialog.SelectMultiFiles("EBook Files(" + fileList + ")|" + fileList, downloadFolder, OnImportFilesSelected);
        }

        /// <summary>
        /// Turns the dialog selection into FileEntry records for the page. Each chosen path is also
        /// remembered, so that ImportExportBooks will later accept it.
        /// </summary>
        private void OnImportFilesSelected(bool suc, string[] fileFullPathList, string file)
        {
            if (suc == true)
            {
                if (fileFullPathList != null && fileFullPathList.Length > 0)
                {
                    // The folder of the first chosen file becomes the default folder for the next
                    // import or export dialog.
                    UserSettings.SetKeyValue(UserSettings.Type.Common_ImportExportFolderPath, Path.GetDirectoryName(fileFullPathList[0]));
                    List<FileEntry> fList = new List<FileEntry>();
                    if (fileFullPathList != null)
                    {
                        for (int i = 0; i < fileFullPathList.Length; i++)
                        {
                            FileEntry entry = new FileEntry();
                            fList.Add(entry);

                            System.IO.FileInfo info = new FileInfo(fileFullPathList[i]);
                            entry.fullPath = info.FullName;
                            RememberSelectedImportFile(info.FullName);
                            // The post-increment hands out the current counter value and advances
                            // it, so each entry in a selection gets its own ID.
                            entry.Id = (localAddEBookIndex++).ToString();
                            entry.size = info.Length;
                            entry.extension = info.Extension;
                            entry.title = System.IO.Path.GetFileNameWithoutExtension(info.Name);
                        }
                    }
                    Response response = Response.CreateNormalResponse("ImportMultiFiles", fList);
                    ProcessResponse(response);
                }
                else
                {
                    // An empty selection with success is logged only; the page gets no response.
                    LogEx.TRACE("[Contact]", "User cancel export");
                }
            }
            else//还是要抛出消息
            {
                // A failed dialog still answers the page with an error, so it is not left waiting.
                Response errorResponse = Response.CreateErrorResponse("ImportMultiFiles", Resources.Error_Select_Folder);
                ProcessResponse(errorResponse);
            }
        }

        /// <summary>
        /// Same starting-folder rule as ImportMultiFiles, but the user picks a whole folder.
        /// </summary>
        private void ImportDirectoryFiles()
        {
            string downloadFolder = CommonUtil.GetCommonImportExportFolderPath();
            downloadFolder = string.IsNullOrEmpty(downloadFolder) ? System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) : downloadFolder;

            FENVILIADialog.SelectFolder(downloadFolder, null, new SelectFolderCallback(OnImportFolderSelected));
        }

        /// <summary>
        /// Collects files with eBook extensions under the chosen folder and reports them to the
        /// page with the same ImportMultiFiles message as the file dialog. Every found path is
        /// remembered for import, and exceptions go to the global handler.
        /// </summary>
        private void OnImportFolderSelected(bool suc, string folder, object args)
        {
            try
            {
                if (suc == true)
                {
                    if (!string.IsNullOrEmpty(folder))
                    {
                        UserSettings.SetKeyValue(UserSettings.Type.Common_ImportExportFolderPath, folder);

                        List<System.IO.FileInfo> fileFullPathList = new List<System.IO.FileInfo>();
                        var helper = new LocalDiskConnectionHelper();
                        // The list is filled by reference; the two boolean options are passed as
                        // given.
                        helper.GetFiles(folder, MediaFormats.EBook.extensions, true, false, ref fileFullPathList);

                        List<FileEntry> fList = new List<FileEntry>();
                        for (int i = 0; i < fileFullPathList.Count; i++)
                        {
                            FileInfo info = fileFullPathList[i];
                            FileEntry entry = new FileEntry();
                            fList.Add(entry);
                            entry.Id = (localAddEBookIndex++).ToString();
                            entry.extension = info.Extension;
                            entry.fullPath = info.FullName;
                            RememberSelectedImportFile(info.FullName);
                            entry.size = info.Length;
                            entry.title = System.IO.Path.GetFileNameWithoutExtension(info.Name);
                        }
                        Response response = Response.CreateNormalResponse("ImportMultiFiles", fList);
                        ProcessResponse(response);
                    }
                    else
                    {
                        LogEx.TRACE("[EBookLocalLog]", "User cancel export");
                    }
                }
                else
                {
                    Response errorResponse = Response.CreateErrorResponse("ImportMultiFiles", Resources.Error_Select_Folder);
                    ProcessResponse(errorResponse);
                }
            }
            catch (Exception ex)
            {
                GlobalException.GetInstance().Handle(ex);
            }
        }

        /// <summary>
        /// The page sends an ImportExportJob. For an import, only paths the user picked in this
        /// view's dialogs are queued on the import manager, and anything else is skipped with a
        /// trace. For an export, a writable-folder dialog opens and its callback receives the
        /// requested IDs.
        /// </summary>
        private void ImportExportBooks(string json)
        {
            if (json != null)
            {
                ImportExportJob m = JsonConvert.DeserializeObject<ImportExportJob>(json);
                if (!m.isExport)
                {
                    if (m != null && m.importFileList != null)
                    {
                        foreach (FileEntry item in m.importFileList)
                        {
                            if (item == null || !IsSelectedImportFile(item.fullPath))
                            {
                                LogEx.TRACE("[EBookLocalLog]", "Import file was not selected by user");
                                continue;
                            }
                            // Each accepted path becomes its own local-file task, in list order.
                            mImportManager.AddLocalFileTask(item.fullPath, true);
                        }
                    }
                }
                else
                {
                    string downloadFolder = CommonUtil.GetCommonImportExportFolderPath();
                    downloadFolder = string.IsNullOrEmpty(downloadFolder) ? System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) : downloadFolder;
                    // exportIds travels as the dialog's callback argument and reappears as args in
                    // OnExportFolderSelected.
                    FENVILIADialog.SelectWritableFolder(downloadFolder, m.exportIds, new SelectFolderCallback(OnExportFolderSelected));
                }
            }
        }

        /// <summary>
        /// Paths are recorded as full names from FileInfo, and all access to the set happens under
        /// a lock on it.
        /// </summary>
        private void RememberSelectedImportFile(string fullPath)
        {
            lock (mSelectedImportFiles)
            {
                mSelectedImportFiles.Add(fullPath);
            }
        }

        /// <summary>
        /// The candidate is normalized with GetFullPath before lookup, and the set ignores case, so
        /// differently cased or relative forms of a picked file still match. Null, empty or
        /// malformed paths return false instead of throwing.
        /// </summary>
        private bool IsSelectedImportFile(string fullPath)
        {
            if (string.IsNullOrEmpty(fullPath))
            {
                return false;
            }
            try
            {
                string normalized = Path.GetFullPath(fullPath);
                lock (mSelectedImportFiles)
                {
                    return mSelectedImportFiles.Contains(normalized);
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Exports books to the chosen folder as transfers from the SD card. No IDs, or an empty
        /// array, means every cached book is exported.
        /// </summary>
        private void OnExportFolderSelected(bool suc, string folder, object args)
        {
            try
            {
                if (suc == true)
                {
                    if (folder != null)
                    {
                        UserSettings.SetKeyValue(UserSettings.Type.Common_ImportExportFolderPath, folder);
                    }
                    else
                    {
                        // A successful dialog with no folder ends silently, with no transfer and
                        // no message.
                        return;
                    }

                    string[] idList = ((string[])args);
                    List<EBook> allEBooks = CacheEBookSyn.GetInstance().GetEBooks();
                    if (null == idList || 0 == idList.Length)
                    {
                        if (allEBooks != null)
                        {
                            foreach (EBook item in allEBooks)
                            {
                                // The destination is folder, backslash, display name; books with
                                // the same display name get the same target path.
                                var destFilePath = folder + "\\" + item.displayName;
                                // Exports pass isImport false and ratio false, so they produce no
                                // Tasks view entries and are not added to the adapter when they
                                // finish.
                                AddTransferTask(false, item.path, destFilePath, item.title, item.extension, item.sizeLong, FileTransferModels.FileTransferTask.Mode.GetFromSDCard, false);
                            }
                        }
                        return;
                    }
                    foreach (string id in idList)
                    {
                        EBook book = mLocalAdapter.GetEBook(id);
                        var destFilePath = folder + "\\" + book.displayName;
                        AddTransferTask(false, book.path, destFilePath, book.title, book.extension, book.sizeLong, FileTransferModels.FileTransferTask.Mode.GetFromSDCard, false);
                    }
                }
                else
                {
                    LogEx.TRACE("[EBookLocalLog]", "SelectFolderCallback failed!");
                    System.Windows.Forms.MessageBox.Show(Resources.Failed_UnauthorizedException);
                }
            }
            catch (Exception ex)
            {
                GlobalException.GetInstance().Handle(ex);
            }
        }

        /// <summary>
        /// Creates a transfer task, hooks its events and queues it. On success the task ID is
        /// mapped to a BookImportTask that describes the destination copy. When ratio is set, the
        /// ID is also tracked and shown as queued in the Tasks view.
        /// </summary>
        private void AddTransferTask(bool isImport, string local, string savePath, string fileName, string extension, long size, FileTransferModels.FileTransferTask.Mode mode, bool ratio)
        {
            FileTransfer.FileTransferTask transferTask = new FileTransfer.FileTransferTask(
                new FileTransferModels.FileTransferTask()
                {
                    destPath = savePath,
                    localPath = local,
                    fileName = fileName,
                    fileSize = size,
                    transMode = mode,
                    transType = FileTransferModels.FileTransferTask.Type.EBook
                });
            transferTask.TaskFinishedEvent += OnTransferFinished;//onDownloadEBookSuccess
            transferTask.TransferProgress += OnTransferProgress;//onDownloadEBookProgress
            transferTask.TaskErrorEvent += OnTransferError;//onDownloadEBookError
            // The second argument is passed as given; the returned ID keys both tracking
            // collections, and -1 means the task was not accepted.
            int taskId = mTransferManager.AddTask(transferTask, true);
            EBook book = new EBook
            {
                date_modified = DateTime.Now.ToString(),
                sizeLong = size,
                title = fileName,
                path = savePath,
                size = TypeConvert.SetBytesSizetoSizeString(size),
                extension = extension,
                displayName = fileName + extension,
                type = EBook.Type.Recent
            };

            BookImportTask importTask = new BookImportTask();
            importTask.ebook = book;
            importTask.isImport = isImport;

            if (-1 != taskId)
            {
                // The dictionary is locked because transfer events read and remove entries under
                // the same lock.
                lock (mTransferingEBookList)
                {
                    mTransferingEBookList.Add(taskId, importTask);
                }
            }
            else
            {
                // A rejected task is shown at once as failed with a retry icon, under ID "-1".
                ViewFactory.TasksView.AddTask(new TasksData
                {
                    type = TaskTypeID.TasksType.EBook,
                    id = taskId.ToString(),
                    title = fileName,
                    state = Resources.Task_Failed,
                    message = Resources.Task_Failed,
                    isShowRetryIcon = true,
                    status = TaskTypeID.TasksStatus.Failure
                });
            }

            if (ratio)
            {
                mTransferInTaskList.Add(taskId);
                ViewFactory.TasksView.AddTask(new TasksData
                {
                    type = TaskTypeID.TasksType.EBook,
                    id = taskId.ToString(),
                    title = fileName,
                    state = Resources.Task_Queuing,
                    message = Resources.Task_to_Import,
                    isShowCancelIcon = true,
                    status = TaskTypeID.TasksStatus.Queuing
                });
            }
        }

        /// <summary>
        /// Reports the failure to the page with the task's status string. If the task was shown in
        /// the Tasks view, it is removed from the tracked list and its entry is switched to failed
        /// with retry.
        /// </summary>
        private void OnTransferError(object sender, CoreUtils.TaskMgr.TaskEventArgs e)
        {
            Response errorResponse = Response.CreateErrorResponse("ImportExportBooks", ((ResourceTaskEventArgs)e.Args).statusString, (ResourceTaskEventArgs)e.Args);
            ProcessResponse(errorResponse);

            bool result = false;
            lock (mTransferInTaskList)
            {
                if (mTransferInTaskList != null && mTransferInTaskList.Contains(e.TaskID))
                {
                    result = true;
                    mTransferInTaskList.Remove(e.TaskID);
                }
            }

            if (result)
            {
                ViewFactory.TasksView.UpdateTask(new TasksData
                {
                    type = TaskTypeID.TasksType.EBook,
                    id = e.TaskID.ToString(),
                    state = Resources.Task_Failed,
                    isShowRetryIcon = true,
                    status = TaskTypeID.TasksStatus.Failure,
                });
            }
        }

        /// <summary>
        /// Turns one task's percentage into overall progress across the manager's queue: progress /
        /// total + (current - 1) * 100 / total. With 4 tasks, the second one at 40 gives 10 + 25 =
        /// 35. Events whose arguments are not progress arguments report 0.
        /// </summary>
        private void OnTransferProgress(object sender, CoreUtils.TaskMgr.TaskEventArgs e)
        {
            int currentIndex;
            int totalCount;
            int successCount;
            AutoStartTaskManager.GetInstance().GetProgress(out currentIndex, out totalCount, out successCount);
            int progress = 0;
            if (e.Args is TransferProgressEventArgs)
            {
                progress = Convert.ToInt32(((TransferProgressEventArgs)e.Args).progress / totalCount + (double)((currentIndex - 1) * 100) / (double)totalCount);
            }

            BookImportTask progressTask = new BookImportTask { progress = progress };
            lock (mTransferingEBookList)
            {
                if (mTransferingEBookList.ContainsKey(e.TaskID))
                {
                    // isImport is copied from the tracked record, so the page can tell imports
                    // from exports; untracked IDs report false.
                    progressTask.isImport = mTransferingEBookList[e.TaskID].isImport;
                }
            }
            Response response = Response.CreateNormalResponse("ImportExportBooks", progressTask);
            ProcessResponse(response);

            bool isTransferIn = false;
            lock (mTransferInTaskList)
            {
                if (mTransferInTaskList.Contains(e.TaskID))
                {
                    isTransferIn = true;
                }
            }

            if (isTransferIn)
            {
                // Tracked transfers have their Tasks view entry refreshed with the percentage and
                // a cancel icon.
                ViewFactory.TasksView.AddTask(
                    new TasksData
                    {
                        type = TaskTypeID.TasksType.EBook,
                        id = e.TaskID.ToString(),
                        percentage = progress.ToString(),
                        isShowCancelIcon = true,
                        isShowRetryIcon = false,
                        state = progress.ToString() + "%",
                        message = Resources.Task_to_Import,
                        status = TaskTypeID.TasksStatus.Progress
                    });
            }
        }

        /// <summary>
        /// Takes the task's record out of the tracking dictionary first, whatever the outcome. A
        /// success status, or the raw status code -107, counts as finished; anything else, or
        /// arguments of another type, falls through to the error path.
        /// </summary>
        private void OnTransferFinished(object sender, CoreUtils.TaskMgr.TaskEventArgs e)
        {
            BookImportTask finishedTask = null;

            lock (mTransferingEBookList)
            {
                if (mTransferingEBookList.ContainsKey(e.TaskID))
                {
                    finishedTask = mTransferingEBookList[e.TaskID];
                    mTransferingEBookList.Remove(e.TaskID);
                }
            }
            int currentIndex;
            int totalCount;
            int successCount;
            if (e != null && e.Args is ResourceTaskEventArgs)
            {
                if (((ResourceTaskEventArgs)e.Args).statusCode == FileTransferStatusCode.SUCCESS ||
                    (int)((ResourceTaskEventArgs)e.Args).statusCode == -107)
                {
                    AutoStartTaskManager.GetInstance().GetProgress(out currentIndex, out totalCount, out successCount);
                    if (finishedTask != null)
                    {
                        // progress is overwritten with the manager's success count, a number of
                        // tasks rather than a percentage.
                        finishedTask.progress = successCount;
                    }
                    bool isTransferIn = false;
                    lock (mTransferInTaskList)
                    {
                        //尝试从传输列表中删除
                        if (mTransferInTaskList.Contains(e.TaskID))
                        {
                            isTransferIn = true;
                            mTransferInTaskList.Remove(e.TaskID);
                        }
                    }

                    // Only imports are added to the adapter; exports just report the finished
                    // record, which may be null if the ID was untracked.
                    if (finishedTask != null && finishedTask.isImport)
                    {
                        finishedTask.ebook = mLocalAdapter.AddEBook(finishedTask.ebook);
                    }

                    Response response = Response.CreateNormalResponse("ImportExportBooks", finishedTask);
                    ProcessResponse(response);
                    if (isTransferIn)
                    {
                        ViewFactory.TasksView.UpdateTask(
                            new TasksData
                            {
                                type = TaskTypeID.TasksType.EBook,
                                id = e.TaskID.ToString(),
                                percentage = "100",
                                state = Resources.Task_Finished,
                                status = TaskTypeID.TasksStatus.Finished

                            });
                    }
                    // Returning here keeps a successful task from also reaching the error response
                    // below.
                    return;
                }
            }
            // The failure response carries no message.
            Response errorResponse = Response.CreateErrorResponse("ImportExportBooks", null);
            ProcessResponse(errorResponse);

            bool result = false;
            // The ID is checked but left in the transfer-in list on this path; only the Tasks view
            // entry changes to failed.
            lock (mTransferInTaskList)
            {
                if (mTransferInTaskList.Contains(e.TaskID))
                {
                    result = true;
                }
            }

            if (result)
            {
                ViewFactory.TasksView.UpdateTask(
                    new TasksData
                    {
                        type = TaskTypeID.TasksType.EBook,
                        id = e.TaskID.ToString(),
                        isShowRetryIcon = true,
                        isShowCancelIcon = true,
                        state = Resources.Task_Failed,
                        message = Resources.Task_Failed,
                        status = TaskTypeID.TasksStatus.Failure
                    });
            }
        }

        /// <summary>
        /// Loads the list asynchronously; the result and the stopwatch stop both happen in
        /// OnEBookListQuery.
        /// </summary>
        private void QueryEBookList()
        {
            if (CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.SUCCESS)
            {
                mEBookStopwatch = new Stopwatch();
                mEBookStopwatch.Start();
            }
            mLocalAdapter.LoadEBooksAsync();
        }

        /// <summary>
        /// The page's JSON is deserialized into EditEBookData, and the result arrives through
        /// OnEBookInfoEdit.
        /// </summary>
        void UpdateEbook(string json)
        {
            if (json != null)
            {
                EditEBookData m = JsonConvert.DeserializeObject<EditEBookData>(json);
                mLocalAdapter.EditEBookAsync(m);
            }
        }

        /// <summary>
        /// The page sends an array of book IDs; per-item failures come back through
        /// OnEBookInfoMultiDelete.
        /// </summary>
        void DeleteEbookList(string json)
        {
            if (json != null)
            {
                string[] itemIdList = JsonConvert.DeserializeObject<string[]>(json);

                mLocalAdapter.DeleteEBooksAsync(itemIdList);
            }
        }

        /// <summary>
        /// The JSON here is the raw book ID, not a JSON document. A cached copy in the offline
        /// folder is opened directly with the shell; otherwise it is pulled from the SD card first
        /// and opened when the pull finishes.
        /// </summary>
        private void PreviewEBook(string json)
        {
            if (!string.IsNullOrEmpty(json))
            {
                EBook book = mLocalAdapter.GetEBook(json);

                if (book != null && !string.IsNullOrEmpty(book.path))
                {
                    string name = System.IO.Path.GetFileName(book.path);
                    string destFile = Path.Combine(CoreUtils.Common.Config.GetOfflineEBookPath(), name);

                    if (File.Exists(destFile))
                    {
                        Process.Start(new ProcessStartInfo { FileName = destFile });
                        ProcessResponse(Response.CreateNormalResponse("PreviewEBook", null));
                    }
                    else
                    {
                        // Only one preview pull exists at a time: the previous task is removed
                        // from the manager and unhooked, so its late events no longer reach the
                        // preview handlers.
                        if (mPullTask != null)
                        {
                            AutoStartTaskManager.GetInstance().Remove(mPullTask.TaskID);
                            mPullTask.TaskErrorEvent -= OnPreviewError;
                            mPullTask.TaskFinishedEvent -= OnPreviewFinished;
                            mPullTask.TransferProgress -= OnPreviewProgress;
                        }

                        // The pull copies from the book's device path to the offline cache file
                        // that the next preview of the same book will find.
                        mPullTask = new FileTransfer.FileTransferTask(
                                   new FileTransferModels.FileTransferTask()
                                   {
                                       localPath = book.path,
                                       destPath = destFile,
                                       fileName = name,
                                       fileSize = book.sizeLong,
                                       transMode = FileTransferModels.FileTransferTask.Mode.GetFromSDCard,
                                       transType = FileTransferModels.FileTransferTask.Type.EBook
                                   });

                        mPullTask.TaskErrorEvent += OnPreviewError;
                        mPullTask.TaskFinishedEvent += OnPreviewFinished;
                        mPullTask.TransferProgress += OnPreviewProgress;

                        AutoStartTaskManager.GetInstance().AddTask(mPullTask, true);
                    }
                }
            }
        }

        /// <summary>
        /// Forwards the raw transfer percentage of the preview pull to the page.
        /// </summary>
        void OnPreviewProgress(object sender, CoreUtils.TaskMgr.TaskEventArgs e)
        {
            if (e != null && e.Args != null && e.Args is TransferProgressEventArgs)
            {
                var progressArgs = e.Args as TransferProgressEventArgs;
                ProcessResponse(Response.CreateNormalResponse("PreviewEBookProgress", progressArgs.progress));
            }
        }

        /// <summary>
        /// Opens the destination of the current mPullTask, which is the latest preview request
        /// because earlier pulls are unhooked when replaced.
        /// </summary>
        void OnPreviewFinished(object sender, CoreUtils.TaskMgr.TaskEventArgs e)
        {
            ProcessResponse(Response.CreateNormalResponse("PreviewEBook", null));

            Process.Start(new ProcessStartInfo { FileName = mPullTask.TaskItem.destPath });
        }

        void OnPreviewError(object sender, CoreUtils.TaskMgr.TaskEventArgs e)
        {
            ProcessResponse(Response.CreateErrorResponse("PreviewEBook", null));
        }

        /// <summary>
        /// Sends the available SD card size as reported by ViewUtils.
        /// </summary>
        private void GetSDCardSize()
        {
            Response response = Response.CreateNormalResponse("getsdcardsize", ViewUtils.GetSDCardAvaibableSize());
            ProcessResponse(response);
        }
        #endregion mod_audio related methods
        #region mod_appcenter related methods

        /// <summary>
        /// Writes a category-click entry for the given category to the user action log.
        /// </summary>
        void LogCategoryClick(String s)
        {
            AppMarketCategoryClickLog clickLog = new AppMarketCategoryClickLog(s);
            UserActionLog.GetInstance().AddLog(new LogDataItem(clickLog.GetClassName(),
                            JsonConvert.SerializeObject(clickLog)), false);
        }

        /// <summary>
        /// Downloads a link into the common download folder's EBook subfolder under a renamed
        /// title. The path returned by DownloadStart is the one used, and OnImportStateChanged
        /// later closes it with DownloadComplete.
        /// </summary>
        private void ApiDownload(string json)
        {
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    LinkItem link = JsonConvert.DeserializeObject<LinkItem>(json);
                    mImportManager.AddDownloadWithReferral(link.url, null,
                                CacheDownloadFileName.GetInstance().DownloadStart(CommonUtil.GetCommonDownloadFolder() + "EBook\\" + ViewUtils.SmartRename(link.title)), true);
                }
                catch (Exception ex)
                {
                    GlobalException.GetInstance().Handle(ex);
                }
            }
        }

        /// <summary>
        /// Same as ApiDownload, but the request also carries a referral URL passed to the import
        /// manager.
        /// </summary>
        private void ApiDownload2(string json)
        {
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    DownloadItem download = JsonConvert.DeserializeObject<DownloadItem>(json);
                    mImportManager.AddDownloadWithReferral(download.downloadUrl, download.referralUrl,
                                CacheDownloadFileName.GetInstance().DownloadStart(CommonUtil.GetCommonDownloadFolder() + "EBook\\" + ViewUtils.SmartRename(download.title)), true);
                }
                catch (Exception ex)
                {
                    GlobalException.GetInstance().Handle(ex);
                }
            }
        }

        /// <summary>
        /// Unlike the other download actions there is no empty check; any failure, including
        /// deserialization of missing JSON, goes to the global exception handler.
        /// </summary>
        private void ApiDownload3(string json)
        {
            try
            {
                DownloadRequest download = JsonConvert.DeserializeObject<DownloadRequest>(json);
                mImportManager.CreateDownloadTask(download.userAgent, download.downloadUrl, download.referralUrl,
                    CacheDownloadFileName.GetInstance().DownloadStart(CommonUtil.GetCommonDownloadFolder() + "EBook\\" + ViewUtils.SmartRename(download.title)), true);
            }
            catch (Exception ex)
            {
                GlobalException.GetInstance().Handle(ex);
            }
        }


        /// <summary>
        /// Hands the named download to the app install coordinator with source type OTHER.
        /// </summary>
        private void ApiInstall(string json)
        {
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    NamedDownload download = JsonConvert.DeserializeObject<NamedDownload>(json);
                    AppInstallCoordinator.GetInstance().DownloadApp(download.downloadUrl, download.name, true, AppMarketDownloadLog.SourceType.OTHER);
                }
                catch (Exception ex)
                {
                    GlobalException.GetInstance().Handle(ex);
                }
            }
        }


        /// <summary>
        /// The JSON is the link itself; an invalid URI or a failure to open it is ignored without a
        /// response.
        /// </summary>
        private void ApiOpenLink(string json)
        {
            try
            {
                Uri m = new System.Uri(json);
                ViewUtils.OpenLink(m);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Ignores its argument and opens the eBook settings page.
        /// </summary>
        private void ApiSetting(string json)
        {
            MainForm.Api.OpenSetting(Setting.EBOOK);
        }

        /// <summary>
        /// Non-numeric input is ignored, and failures from switching to the given tab index are
        /// swallowed.
        /// </summary>
        private void ApiSwitchTab(string json)
        {
            if (!string.IsNullOrEmpty(json))
            {
                int tabIndex = 0;
                if (int.TryParse(json, out tabIndex))
                {
                    try
                    {
                        MainForm.Api.SwitchTab((CommonApi.Tabs)tabIndex);
                    }
                    catch
                    {
                    }
                }
            }
        }

        #endregion mod_appcenter related methods
        #region fields, properties, nested types
        /// <summary>
        /// The current preview pull task; PreviewEBook replaces it and OnPreviewFinished reads its
        /// destination path.
        /// </summary>
        private FileTransfer.FileTransferTask mPullTask;

        /// <summary>
        /// Files the user picked in the import dialogs, compared ignoring case; ImportExportBooks
        /// only accepts paths found here.
        /// </summary>
        private readonly HashSet<string> mSelectedImportFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        private System.Collections.Generic.List<int> mImportTasks;
        /// <summary>
        /// Shared import manager from GetInstance, used for local imports, downloads and removing
        /// all tasks on quit.
        /// </summary>
        private ImportManager2 mImportManager;
        private BackgroundWorker mBgworker;
        #endregion fields, properties, nested types
    }
}
