/*
 * Runs each video import as a pipeline of stages: downloading one or more parts, combining them
 * into one file, converting it, and transferring the result to a device folder. AddTask checks a
 * task's starting state, derives its local and device paths and registers it; StartTask then
 * launches whichever stage matches that state, or resumes a stopped or failed one. Each stage's
 * manager reports through events, and the handlers find the owning ImportTask through dictionaries
 * keyed by that manager's own job id. They advance the task's state, raise ImportStatusUpdated,
 * and start the next stage when one finishes. A finished transfer removes the task from every map,
 * and a static lock and id counter are shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DALMEVIA.PCSuit.Downloading;
using CoreUtils.Common;
using CoreUtils.TaskMgr;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.Network.ConnectionService.SD;
using DALMEVIA.PCSuit.Network;
using System.IO;
using DALMEVIA.PCSuit.Downloading.FlvCore;
using Newtonsoft.Json;
using DALMEVIA.PCSuit.UserLog.Action;
using DALMEVIA.PCSuit.UserLog;
using DALMEVIA.PCSuit.CloudServer;
using DALMEVIA.PCSuit.AddressResolver;
using DALMEVIA.PCSuit.Properties;
using DALMEVIA.PCSuit.Cache;
using VideoConversion;
using ConvertEvents;
using CombineManagement;
using CombineEvents;
using ProgressEvents;
using FileTransferEvents;
using TaskManagement;
using DownloadLog = DALMEVIA.PCSuit.UserLog.Action.DownloadLog;

namespace DALMEVIA.PCSuit.View.Video {
    public class ImportManager
    {
        /// <summary>
        /// Fractions of overall progress assigned to each stage; they add up to 1.0, with download
        /// taking 0.9 and transfer 0.1 while analysis and conversion count for nothing.
        /// </summary>
        public const double ANALYZE_WEIGHT = 0d;
        public const double DOWNLOAD_WEIGHT = 0.9;
        public const double CONVERT_WEIGHT = 0d;
        public const double TRANSFER_WEIGHT = 0.1;
        /// <summary>
        /// Device video folder written with forward slashes; PHONE_VIDEO_PATH2 below is the same
        /// folder written with backslashes.
        /// </summary>
        public const string PHONE_VIDEO_PATH = "/sdcard/Video/";
        public const string PHONE_VIDEO_PATH2 = "\\sdcard\\Video\\";

        /// <summary>
        /// Static, so one lock is shared by every ImportManager; it guards the id counter and many
        /// of the writes to the task maps.
        /// </summary>
        private static object lockObj;
        /// <summary>
        /// Last task id handed out; the static constructor seeds it with 500000, and CurrentTaskID
        /// increments it before returning it.
        /// </summary>
        private static int currentTaskID;
        /// <summary>
        /// Set while RemoveTask runs, so DOWNLOADING events that arrive during removal still update
        /// the part but raise no status notification.
        /// </summary>
        private bool isRemoving;
        /// <summary>
        /// Import tasks by their own tid. StartTask, StopTask and RemoveTask consult this map, and
        /// so does the combine handler, because combine jobs are queued under the tid.
        /// </summary>
        private Dictionary<int, ImportTask> id2ImportTask;
        /// <summary>
        /// Duplicate guard: holds a task's url when it has one, otherwise its fileName, each mapped
        /// to the tid, so url keys and name keys share one key space.
        /// </summary>
        private Dictionary<string, int> url2TaskId;
        /// <summary>
        /// Maps each part's download id back to its import task; several ids point to the same task
        /// when a video is split into parts.
        /// </summary>
        private Dictionary<int, ImportTask> downloadTaskId2ImportTask;
        /// <summary>
        /// Reverse lookups for conversion and transfer job ids, filled when those jobs are queued;
        /// the matching event handlers ignore any job id not found here.
        /// </summary>
        private Dictionary<int, ImportTask> convertTaskId2ImportTask;
        private Dictionary<int, ImportTask> transferTaskId2ImportTask;
        /// <summary>
        /// Per-task download statistics keyed by tid, each holding one part entry per download id.
        /// An entry is sent to the user action log and dropped once all parts finish, or dropped by
        /// RemoveTask.
        /// </summary>
        private Dictionary<int, VideoDownloadLog> downloadLogs;
        private DownloadManager downloadManager;
        private CombineManager combineManager;
        private VideoConversion.ConvertManager convertManager;
        private AutoStartTaskManager transferManager;
        private string tempDirPath;
        /// <summary>
        /// Backing delegate for ImportStatusUpdated; NotifyStateChanged invokes it directly.
        /// </summary>
        private EventHandler<ImportStatusEventArgs> ImportStateChanged;

        /// <summary>
        /// Every read of this property consumes a new id: the first read after start-up returns
        /// 500001, the next 500002, so read it once per task and keep the value.
        /// </summary>
        public static int CurrentTaskID {
            get {
                lock (lockObj) {
                    currentTaskID++;
                }
                return currentTaskID;
            }
        }

        /// <summary>
        /// Replaces the temporary folder for both this manager and the converter. Paths are derived
        /// in AddTask, so only tasks added afterwards use the new folder; unlike the constructor,
        /// this does not check that the folder exists.
        /// </summary>
        public void SetTempDirPath(string tempDirPath) {
            this.tempDirPath = tempDirPath;
            this.convertManager.SetVideoFolder(tempDirPath);
        }

        /// <summary>
        /// Internal event wrapping the private delegate; the Synchronized attribute makes add and
        /// remove lock on this instance, so concurrent subscriptions do not overwrite each other.
        /// </summary>
        internal event EventHandler<ImportStatusEventArgs> ImportStatusUpdated {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                ImportStateChanged += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                ImportStateChanged -= value;
            }
        }

        /// <summary>
        /// Returns the task's fileName as its title, or null when no task is registered under the
        /// tid.
        /// </summary>
        public string GetImportTaskTitle(int taskID) {
            if ( id2ImportTask == null || !this.id2ImportTask.ContainsKey(taskID) ) {
                return null;
            }
            return id2ImportTask[taskID].fileName;
        }


        /// <summary>
        /// Returns the registered ImportTask object itself, so changes the caller makes to it are
        /// seen by the pipeline; null means the tid is unknown.
        /// </summary>
        public ImportTask GetImportTask(int taskID) {
            if ( id2ImportTask == null || !this.id2ImportTask.ContainsKey( taskID ) ) {
                return null;
            }
            return id2ImportTask[taskID];
        }


        /// <summary>
        /// Creates the maps and stage managers, validates the temporary folder, then subscribes to
        /// download, convert and combine events. The combine and transfer managers come from shared
        /// instances, while each ImportManager creates its own download and convert managers; the
        /// convert manager is given the temporary folder and 1.
        /// </summary>
        public ImportManager(string tempDirPath) {
            id2ImportTask = new Dictionary<int, ImportTask>();
            url2TaskId = new Dictionary<string, int>();
            downloadTaskId2ImportTask = new Dictionary<int, ImportTask>();
            convertTaskId2ImportTask = new Dictionary<int, ImportTask>();
            transferTaskId2ImportTask = new Dictionary<int, ImportTask>();
            downloadLogs = new Dictionary<int, VideoDownloadLog>();
            downloadManager = new DownloadManager();
            combineManager = CombineManager.GetInstance();
            transferManager = AutoStartTaskManager.GetInstance();
            // A null or empty path throws ArgumentNullException and a missing folder throws
            // DirectoryNotFoundException. Both happen before any event subscription and before
            // convertManager exists, which is why the finalizer tests each manager for null.
            if (string.IsNullOrEmpty(tempDirPath) ) {
                throw new ArgumentNullException();
            }
            if (!Directory.Exists(tempDirPath) ) {
                throw new DirectoryNotFoundException();
            }
            this.tempDirPath = tempDirPath;
            // Handlers are attached only after validation succeeds. Transfer events are not
            // subscribed here; each transfer job gets its three handlers when it is created.
            downloadManager.DownloadStateChangeListener += new EventHandler<DownloadStateArgs>(this.DownloadManager_DownloadStateChangeListener);
            convertManager = new VideoConversion.ConvertManager(tempDirPath, 1);
            convertManager.ConvertStateChanged2 += new EventHandler<ConvertStateEventArgs>(this.ConvertManager_StateChanged);
            combineManager.StateChanged += new EventHandler<CombineStateEventArgs>(CombineManager_StateChanged);
        }

        /// <summary>
        /// Handles combine events for jobs that MergeParts queued under the import tid, so the tid
        /// map is the lookup and events for unknown tids are ignored. States other than the three
        /// listed produce no update.
        /// </summary>
        void CombineManager_StateChanged(object sender, CombineStateEventArgs e) {
            if (!id2ImportTask.ContainsKey(e.TaskId) ) {
                return;
            }
            ImportTask importTask = id2ImportTask[e.TaskId];
            switch ( e.state ) {
                // Combine progress is forwarded as reported, with zero speed.
                case CombineState.MERGING: {
                        importTask.state = ImportTaskState.MERGING;
                        NotifyStateChanged(importTask, e.progress, 0, ResourcesVideo.Video_Merging);
                        return;
                    }

                case CombineState.ERROR: {
                        importTask.state = ImportTaskState.MERGE_ERROR;
                        NotifyStateChanged(importTask, e.progress, 0, ResourcesVideo.Video_Merge_Error);
                        return;
                    }

                // Once the combined file exists, Step is advanced before notifying so listeners
                // see Merged, and conversion, or a direct transfer when conversion is skipped,
                // starts right away.
                case CombineState.MERGED: {
                        importTask.Step = Step.Merged;
                        importTask.state = ImportTaskState.MERGED;
                        NotifyStateChanged(importTask, 100, 0, ResourcesVideo.Video_Merged);
                        ConvertMergedFile(importTask);
                        return;
                    }
            }
        }

        /// <summary>
        /// Runs when the instance is collected and shuts down the download, convert and combine
        /// managers; the shared transfer manager is not touched here.
        /// </summary>
        ~ImportManager() {
            if ( downloadManager != null ) {
                downloadManager.Exit();
            }
            if ( convertManager != null ) {
                convertManager.Shutdown();
            }
            if ( combineManager != null ) {
                combineManager.Shutdown();
            }
        }

        /// <summary>
        /// Completion handler attached to every transfer job this class creates. It runs under a
        /// lock on the transfer map, and RemoveTask takes that same lock again on this thread,
        /// which Monitor allows because it is re-entrant.
        /// </summary>
        void TransferTask_Finished(object sender, TaskEventArgs e) {
            lock ( transferTaskId2ImportTask ) {
                if ( transferTaskId2ImportTask.ContainsKey(e.TaskID) ) {
                    ImportTask importTask = transferTaskId2ImportTask[e.TaskID];
                    if ( e.Args != null ) {
                        ResourceTaskEventArgs fileTransferTaskStatusArgs = e.Args as ResourceTaskEventArgs;
                        // COMPLETE and the raw code -107 both count as a finished transfer, and
                        // -11 counts as a stop; any other code leaves the task unchanged.
                        if ( fileTransferTaskStatusArgs.statusCode == FileTransferStatusCode.COMPLETE || ( int ) fileTransferTaskStatusArgs.statusCode == -107 ) {
                            importTask.state = ImportTaskState.TRANSFERED;
                            LogEx.TRACE("[Import]", "[ImportTask {0}] Finish Transfer Task {1}");
                            NotifyStateChanged(importTask, 100, 0, ResourcesVideo.Video_Transferred);
                            // A delivered file ends the pipeline: the task and its jobs are
                            // removed from every manager and map, so its tid is unknown
                            // afterwards.
                            RemoveTask(importTask.tid);
                        }
                        else if ( ( int ) fileTransferTaskStatusArgs.statusCode == -11 ) {
                            importTask.state = ImportTaskState.STOPPED;
                            LogEx.TRACE("[Import]", "[ImportTask {0}] Stop Transfer Task {1}");
                            NotifyStateChanged(importTask, 0, 0, ResourcesVideo.Video_Stopped);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each progress report sets TRANSFERING and forwards the job's own progress and speed; the
        /// stage weights are not applied here.
        /// </summary>
        void TransferTask_Progress(object sender, TaskEventArgs e) {
            if ( transferTaskId2ImportTask.ContainsKey(e.TaskID) ) {
                ImportTask importTask = transferTaskId2ImportTask[e.TaskID];
                if ( e.Args != null ) {
                    importTask.state = ImportTaskState.TRANSFERING;
                    TransferProgressEventArgs fileTransferTaskStatusArgs = e.Args as TransferProgressEventArgs;
                    NotifyStateChanged(importTask, fileTransferTaskStatusArgs.progress, fileTransferTaskStatusArgs.speed, ResourcesVideo.Video_Transferring);
                }
            }
        }

        /// <summary>
        /// Follows a conversion job through its states. CONVERTED hands a file to the transfer
        /// stage; the other states only update and report the task. Jobs absent from
        /// convertTaskId2ImportTask are ignored, except for MERGING.
        /// </summary>
        void ConvertManager_StateChanged(object sender, ConvertStateEventArgs e) {
            if ( e.state == ConvertState.CONVERTED ) {
                if ( convertTaskId2ImportTask.ContainsKey(e.TaskId) ) {
                    ImportTask importTask = convertTaskId2ImportTask[e.TaskId];
                    LogEx.TRACE("[Import]", "[ImportTask ] Finish Convert Task " );
                    importTask.state = ImportTaskState.CONVERTED;
                    NotifyStateChanged(importTask, 100, 0, ResourcesVideo.Video_Converted);
                    // The conversion mapping is dropped once the job is done, so later events for
                    // that convert id are ignored; convertTaskId itself keeps its value.
                    lock ( lockObj ) {
                        convertTaskId2ImportTask.Remove(importTask.convertTaskId);
                    }
                    importTask.localConvertedFilePath = e.convertedFile;
                    // The skip decision is taken again here from the merged file's lower-cased
                    // extension and the current settings; when it says to skip, the merged file is
                    // sent instead of the converter's output.
                    string formatSetting = VideoInfoConverter.GetVideoFormatSetting();
                    string localPath = importTask.localConvertedFilePath;
                    string phonePath = importTask.phoneFilePath;
                    string fileName = importTask.fileName + GetVideoFormat(importTask);
                    string s_FormatName = (Path.GetExtension(importTask.localMergedFilePath) ?? "").ToLower();
                    string resolution = VideoInfoConverter.ResolveResolution(importTask.localMergedFilePath);
                    if (VideoInfoConverter.ShouldSkipConversion(formatSetting, s_FormatName, VideoInfoConverter.GetResolutionSetting(), resolution) ) {
                        localPath = importTask.localMergedFilePath;
                    }
                    // The device file name is taken from the file actually being sent and replaces
                    // the last segment of phoneFilePath. Example: phoneFilePath
                    // "/sdcard/Video/clip.mp4" with local file "C:\tmp\clip.flv" becomes
                    // "/sdcard/Video/clip.flv"; a path with no '/' is used unchanged.
                    FileInfo fileInfo = new FileInfo(localPath);
                    fileName = fileInfo.Name;
                    int slashIndex = phonePath.LastIndexOf("/");
                    if ( 0 <= slashIndex ) {
                        phonePath = phonePath.Substring(0, slashIndex + 1) + fileName;
                    }
                    // The transfer job is built in SendtoSDCard mode as a video; its three
                    // handlers route progress, completion and errors back through
                    // transferTaskId2ImportTask.
                    FileTransfer.FileTransferTask transferTask = new FileTransfer.FileTransferTask(new FileTransferModels.FileTransferTask {
                        localPath = localPath, 
                        destPath = phonePath, 
                        fileName = fileName, 
                        fileSize = new FileInfo(localPath).Length, 
                        transMode = FileTransferModels.FileTransferTask.Mode.SendtoSDCard, 
                        transType = FileTransferModels.FileTransferTask.Type.Video
                    });
                    transferTask.TransferProgress += new EventHandler<TaskEventArgs>(TransferTask_Progress);
                    transferTask.TaskFinishedEvent += new EventHandler<TaskEventArgs>(TransferTask_Finished);
                    transferTask.TaskErrorEvent += new EventHandler<TaskEventArgs>(TransferTask_Error);
                    // AddTask returns -1 when the job is not accepted. Only an accepted job is
                    // mapped, so only its events reach the handlers.
                    importTask.transferTaskId = transferManager.AddTask(transferTask, true);
                    if ( importTask.transferTaskId != -1 ) {
                        lock ( lockObj ) {
                            transferTaskId2ImportTask.Add(importTask.transferTaskId, importTask);
                        }
                        LogEx.TRACE("[Import]", "[ImportTask ] Add Transfer Task");
                        return;
                    }
                    // When the job is refused while the device is reported as connected, the
                    // message names the missing SD card; otherwise a general transfer error is
                    // shown. The state is TRANSFER_ERROR either way, which StartTask can retry.
                    if ( CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.Connected ) {
                        importTask.state = ImportTaskState.TRANSFER_ERROR;
                        NotifyStateChanged(importTask, 0, 0, ResourcesVideo.Video_Transfer_NoSDCard);
                        LogEx.TRACE("[Import]", "[ImportTask {0}] Add Transfer Task Error Since No SD Card Found");
                        return;
                    }
                    importTask.state = ImportTaskState.TRANSFER_ERROR;
                    NotifyStateChanged(importTask, 0, 0, ResourcesVideo.Video_Transfer_Error);
                    LogEx.TRACE("[Import]", "[ImportTask {0}] Add Transfer Task Error");
                    return;
                }
            }
            else if ( e.state == ConvertState.ERROR ) {
                // Error, stop and remove states keep the mapping, so a later restart of the same
                // convert id still reaches this task.
                if ( convertTaskId2ImportTask.ContainsKey(e.TaskId) ) {
                    ImportTask importTask = convertTaskId2ImportTask[e.TaskId];
                    importTask.state = ImportTaskState.CONVERT_ERROR;
                    NotifyStateChanged(importTask, 0, 0, ResourcesVideo.Video_Convert_Error);
                    LogEx.TRACE("[Import]", "[ImportTask {0}] Error Convert Task {1}");
                    return;
                }
            }
            else if ( e.state == ConvertState.STOPPING ) {
                if ( convertTaskId2ImportTask.ContainsKey(e.TaskId) ) {
                    ImportTask importTask = convertTaskId2ImportTask[e.TaskId];
                    importTask.state = ImportTaskState.STOPPING;
                    NotifyStateChanged(importTask, 0, 0, ResourcesVideo.Video_Stopping);
                    return;
                }
            }
            else if ( e.state == ConvertState.STOPPED ) {
                if ( convertTaskId2ImportTask.ContainsKey(e.TaskId) ) {
                    ImportTask importTask = convertTaskId2ImportTask[e.TaskId];
                    LogEx.TRACE("[Import]", "[ImportTask {0}] End Stop Convert Task {1}");
                    importTask.state = ImportTaskState.STOPPED;
                    NotifyStateChanged(importTask, 0, 0, ResourcesVideo.Video_Stopped);
                    return;
                }
            }
            else if ( e.state == ConvertState.REMOVING ) {
                if ( convertTaskId2ImportTask.ContainsKey(e.TaskId) ) {
                    ImportTask importTask = convertTaskId2ImportTask[e.TaskId];
                    importTask.state = ImportTaskState.REMOVING;
                    NotifyStateChanged(importTask, 0, 0, ResourcesVideo.Video_Removing);
                    return;
                }
            }
            else if ( e.state == ConvertState.REMOVED ) {
                if ( convertTaskId2ImportTask.ContainsKey(e.TaskId) ) {
                    ImportTask importTask = convertTaskId2ImportTask[e.TaskId];
                    importTask.state = ImportTaskState.REMOVED;
                    NotifyStateChanged(importTask, 0, 0, ResourcesVideo.Video_Removed);
                    LogEx.TRACE("[Import]", "[ImportTask {0}] Remove Convert Task {1}");
                    return;
                }
            }
            else if ( e.state == ConvertState.CONVERTING ) {
                if ( convertTaskId2ImportTask.ContainsKey(e.TaskId) ) {
                    ImportTask importTask = convertTaskId2ImportTask[e.TaskId];
                    importTask.state = ImportTaskState.CONVERTING;
                    NotifyStateChanged(importTask, e.progress, 0, Resources.Task_Convert);
                    return;
                }
            }
            else if ( e.state == ConvertState.MERGING ) {
                // MERGING is reported without a registered task: a temporary ImportTask carries
                // the convert job id as its tid, so listeners get an update keyed by that id and
                // no map changes.
                ImportTask importTask = new ImportTask();
                importTask.tid = e.TaskId;
                importTask.state = ImportTaskState.MERGING;
                NotifyStateChanged(importTask, e.progress, 0, ResourcesVideo.Video_Merging);
            }
        }

        /// <summary>
        /// Error handler for transfer jobs; it sets TRANSFER_ERROR under the shared lock and leaves
        /// the job mapped, so StartTask can restart it by transferTaskId.
        /// </summary>
        void TransferTask_Error(object sender, TaskEventArgs e) {
            if ( transferTaskId2ImportTask.ContainsKey(e.TaskID) ) {
                ImportTask importTask = transferTaskId2ImportTask[e.TaskID];
                lock ( lockObj ) {
                    importTask.state = ImportTaskState.TRANSFER_ERROR;
                }
                LogEx.TRACE("[Import]", "[ImportTask {0}] Error Transfer Task {1}");
                // Uses the same connection check as when queuing: a connected device yields the
                // no-SD-card message, a disconnected one the general error.
                NotifyStateChanged(importTask, 0, 0, CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.Connected ? ResourcesVideo.Video_Transfer_NoSDCard : ResourcesVideo.Video_Transfer_Error);
            }
        }

        /// <summary>
        /// Tracks every download part. e.sid is the part's download id, mapped to its owning task;
        /// per-part fields are updated first, and the task's overall state is then derived from all
        /// its parts.
        /// </summary>
        void DownloadManager_DownloadStateChangeListener(object sender, DownloadStateArgs e) {
            if ( e.state == DownloadState.STARTING ) {
                if ( downloadTaskId2ImportTask.ContainsKey(e.sid) ) {
                    ImportTask importTask = downloadTaskId2ImportTask[e.sid];
                    DownloadTask downloadTask = importTask.GetDownloadTask(e.sid);
                    if ( downloadTask != null ) {
                        // IsRunning is checked before this part's running flag is set, so the
                        // download log is started only when the task reports no running part yet.
                        if ( !importTask.IsRunning() && this.downloadLogs.ContainsKey(importTask.tid) ) {
                            this.downloadLogs[importTask.tid].Start();
                        }
                        downloadTask.running = true;
                        return;
                    }
                }
            }
            else if ( e.state == DownloadState.FINISHED ) {
                // A finished part records its file, progress and speed and is marked both
                // completed and stopped, so StopTask skips it and a restart after a download error
                // does not fetch it again.
                if ( downloadTaskId2ImportTask.ContainsKey(e.sid) ) {
                    ImportTask importTask = downloadTaskId2ImportTask[e.sid];
                    DownloadTask downloadTask = importTask.GetDownloadTask(e.sid);
                    LogEx.TRACE("[Import]", "[ImportTask] Finish Download Task " );
                    if ( downloadTask != null ) {
                        downloadTask.localFilePath = e.localFile;
                        downloadTask.completed = true;
                        downloadTask.stopped = true;
                        downloadTask.progress = e.progress;
                        downloadTask.speed = e.rate;
                        // The log update is best effort: a missing log for the tid or an
                        // unreadable part file throws, and the exception is only traced so the
                        // pipeline still advances.
                        try {
                            Dictionary<int, DownloadLog> parts = downloadLogs[importTask.tid].GetParts();
                            if ( parts.ContainsKey(downloadTask.downloadTaskId) ) {
                                parts[downloadTask.downloadTaskId].size = new FileInfo(downloadTask.localFilePath).Length;
                                parts[downloadTask.downloadTaskId].status = DownloadStatus.Success;
                                parts[downloadTask.downloadTaskId].Stop();
                            }
                        }
                        catch ( Exception ) {
                            LogEx.TRACE("[Video]", "[Log] Finish Download Task not exist");
                        }
                    }
                    // The task leaves the download stage only when every part has completed: the
                    // statistics are sent once and removed, the task becomes DOWNLOADED, and
                    // combining starts.
                    if ( importTask.IsCompleted() ) {
                        if ( downloadLogs.ContainsKey(importTask.tid) ) {
                            downloadLogs[importTask.tid].Finish();
                            downloadLogs[importTask.tid].vstatus = DownloadStatus.Success;
                            UserActionLog.GetInstance().AddLog(new LogDataItem(downloadLogs[importTask.tid].GetClassName(), JsonConvert.SerializeObject(downloadLogs[importTask.tid])), true);
                            downloadLogs.Remove(importTask.tid);
                        }
                        importTask.state = ImportTaskState.DOWNLOADED;
                        NotifyStateChanged(importTask, importTask.GetAverageProgress(), importTask.GetTotalSpeed(), ResourcesVideo.Video_Downloaded);
                        MergeParts(importTask);
                        return;
                    }
                    // While parts are still pending the task stays DOWNLOADING and reports the
                    // average progress and summed speed of its parts.
                    importTask.state = ImportTaskState.DOWNLOADING;
                    NotifyStateChanged(importTask, importTask.GetAverageProgress(), importTask.GetTotalSpeed(), ResourcesVideo.Video_Downloaded);
                    return;
                }
            }
            else if ( e.state == DownloadState.ERROR ) {
                // A failed part stops its log entry and is flagged as errored, then the whole task
                // is stopped, so one failed part halts the other parts too.
                if ( downloadTaskId2ImportTask.ContainsKey(e.sid) ) {
                    ImportTask importTask = downloadTaskId2ImportTask[e.sid];
                    DownloadTask downloadTask = importTask.GetDownloadTask(e.sid);
                    if ( downloadTask != null ) {
                        downloadTask.running = false;
                        if ( downloadLogs.ContainsKey(importTask.tid) && downloadLogs[importTask.tid].GetParts().ContainsKey(downloadTask.downloadTaskId) ) {
                            downloadLogs[importTask.tid].GetParts()[downloadTask.downloadTaskId].Stop();
                        }
                        // errorSended limits error reporting to one log per task, even when
                        // several parts fail; the task url is attached to that single log.
                        if ( !importTask.errorSended ) {
                            if ( downloadLogs.ContainsKey(importTask.tid) && downloadLogs[importTask.tid].GetParts().ContainsKey(downloadTask.downloadTaskId) ) {
                                downloadLogs[importTask.tid].vurl = importTask.url;
                                downloadLogs[importTask.tid].GetParts()[downloadTask.downloadTaskId].status = DownloadStatus.Error;
                                downloadLogs[importTask.tid].GetParts()[downloadTask.downloadTaskId].Finish();
                                downloadLogs[importTask.tid].vstatus = DownloadStatus.Error;
                                downloadLogs[importTask.tid].Finish();
                                UserActionLog.GetInstance().AddLog(new LogDataItem(downloadLogs[importTask.tid].GetClassName(), JsonConvert.SerializeObject(downloadLogs[importTask.tid])), true);
                            }
                            importTask.errorSended = true;
                        }
                        downloadTask.error = true;
                        LogEx.TRACE("[Import]", "[ImportTask] Error Download Task");
                    }
                    // StopTask acts only while the task is DOWNLOADING; the STOPPED events it
                    // triggers are handled below, where IsError decides between DOWNLOAD_ERROR and
                    // STOPPED.
                    StopTask(importTask.tid);
                    return;
                }
            }
            else if ( e.state == DownloadState.PAUSING ) {
                // Pause states are reported with the event's own progress rather than the average
                // over all parts.
                if ( downloadTaskId2ImportTask.ContainsKey(e.sid) ) {
                    ImportTask importTask = downloadTaskId2ImportTask[e.sid];
                    importTask.state = ImportTaskState.PAUSING;
                    NotifyStateChanged(importTask, e.progress, 0, ResourcesVideo.Video_Pausing);
                    return;
                }
            }
            else if ( e.state == DownloadState.PAUSED ) {
                if ( downloadTaskId2ImportTask.ContainsKey(e.sid) ) {
                    ImportTask importTask = downloadTaskId2ImportTask[e.sid];
                    importTask.state = ImportTaskState.PAUSED;
                    NotifyStateChanged(importTask, e.progress, 0, ResourcesVideo.Video_Paused);
                    return;
                }
            }
            else if ( e.state == DownloadState.STOPPED ) {
                // A stopped part is marked idle with zero speed; the task changes state only once
                // IsStopped holds for it, and IsError then picks DOWNLOAD_ERROR over STOPPED.
                if ( downloadTaskId2ImportTask.ContainsKey(e.sid) ) {
                    ImportTask importTask = downloadTaskId2ImportTask[e.sid];
                    DownloadTask downloadTask = importTask.GetDownloadTask(e.sid);
                    if ( downloadTask != null ) {
                        downloadTask.running = false;
                        downloadTask.stopped = true;
                        downloadTask.speed = 0;
                    }
                    LogEx.TRACE("[Import]", "[ImportTask] End Stop Download Task " );
                    if ( importTask.IsStopped() ) {
                        if ( importTask.IsError() ) {
                            importTask.state = ImportTaskState.DOWNLOAD_ERROR;
                            NotifyStateChanged(importTask, 0, 0, ResourcesVideo.Video_Download_Error);
                            return;
                        }
                        importTask.state = ImportTaskState.STOPPED;
                        NotifyStateChanged(importTask, 0, 0, ResourcesVideo.Video_Stopped);
                        return;
                    }
                }
            }
            else if ( e.state == DownloadState.DOWNLOADING && downloadTaskId2ImportTask.ContainsKey(e.sid) ) {
                // Progress for one part updates that part and then reports the task-wide average
                // progress and total speed.
                ImportTask importTask = downloadTaskId2ImportTask[e.sid];
                DownloadTask downloadTask = importTask.GetDownloadTask(e.sid);
                if ( downloadTask != null ) {
                    downloadTask.progress = e.progress;
                    downloadTask.speed = e.rate;
                }
                importTask.state = ImportTaskState.DOWNLOADING;
                // No notification is raised while RemoveTask is running, so listeners get no
                // progress for a task that is being removed.
                if ( !this.isRemoving ) {
                    NotifyStateChanged(importTask, importTask.GetAverageProgress(), importTask.GetTotalSpeed(), ResourcesVideo.Video_Downloading);
                }
            }
        }

        /// <summary>
        /// Runs after the parts have been combined, or directly when there was nothing to combine.
        /// It reports the downloaded video, then either skips conversion and queues the transfer or
        /// queues a conversion job; a null task does nothing.
        /// </summary>
        void ConvertMergedFile(ImportTask task) {
            if ( task == null ) {
                return;
            }
            ReportDownloadedVideo(task);
            string formatSetting = VideoInfoConverter.GetVideoFormatSetting();
            string resolution = VideoInfoConverter.ResolveResolution(task.localMergedFilePath);
            string s_FormatName;
            // The source format comes from the first part, lower-cased; a task with no parts uses
            // "unknown".
            if ( task.downloadTasks != null && task.downloadTasks.Count > 0 ) {
                s_FormatName = task.downloadTasks[0].format.ToLower();
            }
            else {
                s_FormatName = "unknown";
            }
            // When ShouldSkipConversion says so, the task jumps straight to CONVERTED with an
            // empty status message and the transfer job is created here.
            if ( VideoInfoConverter.ShouldSkipConversion(formatSetting, s_FormatName, VideoInfoConverter.GetResolutionSetting(), resolution) ) {
                task.state = ImportTaskState.CONVERTED;
                NotifyStateChanged(task, 100, 0, "");
                FileTransfer.FileTransferTask transferTask = new FileTransfer.FileTransferTask(new FileTransferModels.FileTransferTask {
                    localPath = task.localConvertedFilePath, 
                    destPath = task.phoneFilePath, 
                    fileName = task.fileName + GetVideoFormat(task), 
                    fileSize = new FileInfo(task.localConvertedFilePath).Length, 
                    transMode = FileTransferModels.FileTransferTask.Mode.SendtoSDCard, 
                    transType = FileTransferModels.FileTransferTask.Type.Video
                });

                transferTask.TransferProgress += new EventHandler<TaskEventArgs>(TransferTask_Progress);
                transferTask.TaskFinishedEvent += new EventHandler<TaskEventArgs>(TransferTask_Finished);
                transferTask.TaskErrorEvent += new EventHandler<TaskEventArgs>(TransferTask_Error);
                task.transferTaskId = transferManager.AddTask(transferTask, true);
                if ( task.transferTaskId != -1 ) {
                    lock ( lockObj ) {
                        transferTaskId2ImportTask.Add(task.transferTaskId, task);
                    }
                    LogEx.TRACE("[Import]", "[ImportTask {0}] Add Transfer Task {1}");
                    return;
                }
                if ( CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.Connected ) {
                    task.state = ImportTaskState.TRANSFER_ERROR;
                    NotifyStateChanged(task, 0, 0, ResourcesVideo.Video_Transfer_NoSDCard);
                    LogEx.TRACE("[Import]", "[ImportTask {0}] Add Transfer Task Error Since No SD Card Found");
                    return;
                }
                task.state = ImportTaskState.TRANSFER_ERROR;
                NotifyStateChanged(task, 0, 0, ResourcesVideo.Video_Transfer_Error);
                LogEx.TRACE("[Import]", "[ImportTask {0}] Add Transfer Task Error");
                return;
            }
            // Otherwise a job converting the merged file to the converted path is queued and
            // mapped, so ConvertManager_StateChanged can continue the pipeline when it ends.
            task.convertTaskId = this.convertManager.AddTask(task.localMergedFilePath, task.localConvertedFilePath, true);
            lock ( lockObj ) {
                convertTaskId2ImportTask.Add(task.convertTaskId, task);
            }
            LogEx.TRACE("[Import]", "[ImportTask {0}] Add Convert Task {1}");
        }

        /// <summary>
        /// Entry point for new imports. It assigns a tid if needed, accepts only tasks in NEW,
        /// DOWNLOADED, MERGED or CONVERTED state that have a fileName, derives the temporary and
        /// device paths for the stages still ahead, and registers the task through AddTaskCore.
        /// Returns the tid, -1 when the task is rejected, or -2 when it duplicates a registered
        /// task.
        /// </summary>
        public int AddTask(ImportTask task, bool autoStart) {
            // The whole method runs under lockObj; AddTaskCore and the StartTask it may call take
            // the same lock again, which Monitor allows on the same thread.
            lock ( lockObj ) {
                // A tid of zero or less means unassigned, so a fresh id is drawn; a positive tid
                // supplied by the caller is kept, even when the task is then rejected.
                if ( task.tid <= 0 ) {
                    task.tid = CurrentTaskID;
                }
                if ( task.state != ImportTaskState.NEW && task.state != ImportTaskState.DOWNLOADED && task.state != ImportTaskState.MERGED && task.state != ImportTaskState.CONVERTED ) {
                    return -1;
                }
                if( string.IsNullOrEmpty(task.fileName) ) {
                    return -1;
                }
                // The target extension is fixed up front and shared by the converted file and the
                // device path.
                string videoFormat = GetVideoFormat(task);
                if ( task.state == ImportTaskState.NEW ) {
                    string mergedFormat = null;
                    // For a new task each part's local path is the temporary folder plus the
                    // part's fileName, with its format appended as is, and the merged file takes
                    // the first non-empty part format. Example: folder "C:\tmp", task "clip", one
                    // part "clip" with ".flv", target ".mp4": part and merged path
                    // "C:\tmp\clip.flv", converted path "C:\tmp\clip.mp4".
                    foreach ( DownloadTask current in task.downloadTasks ) {
                        if ( string.IsNullOrEmpty(mergedFormat) ) {
                            mergedFormat = current.format;
                        }
                        current.localFilePath = Path.Combine(tempDirPath, current.fileName) + current.format;
                    }
                    task.localMergedFilePath = Path.Combine(tempDirPath, task.fileName) + mergedFormat;
                    task.localConvertedFilePath = Path.Combine(tempDirPath, task.fileName) + videoFormat;
                    // The device path joins the configured scan folder, file name and extension by
                    // plain concatenation, so any separator must come from the setting itself.
                    task.phoneFilePath = UserSettings.GetKeyValue(UserSettings.Type.Video_Scan_Path) + task.fileName + videoFormat;
                    return AddTaskCore(task, autoStart);
                }
                // A task that arrives already downloaded must carry a local file for every part;
                // its merged file always takes the Video_FLV extension, whatever the part formats
                // are.
                if ( task.state == ImportTaskState.DOWNLOADED ) {
                    foreach ( DownloadTask downloadTask in task.downloadTasks ) {
                        if ( string.IsNullOrEmpty(downloadTask.localFilePath) ) {
                            return -1;
                        }
                    }
                    task.localMergedFilePath = Path.Combine(tempDirPath, task.fileName) + ResourcesVideo.Video_FLV;
                    task.localConvertedFilePath = Path.Combine(tempDirPath, task.fileName) + videoFormat;
                    task.phoneFilePath = UserSettings.GetKeyValue(UserSettings.Type.Video_Scan_Path) + task.fileName + videoFormat;
                    return AddTaskCore(task, autoStart);
                }
                // A merged task keeps its supplied merged path, and a converted one below keeps
                // its converted path; only the paths for later stages are derived.
                if ( task.state == ImportTaskState.MERGED ) {
                    if ( string.IsNullOrEmpty(task.fileName) || string.IsNullOrEmpty(task.localMergedFilePath) ) {
                        return -1;
                    }
                    task.localConvertedFilePath = Path.Combine(tempDirPath, task.fileName) + videoFormat;
                    task.phoneFilePath = UserSettings.GetKeyValue(UserSettings.Type.Video_Scan_Path) + task.fileName + videoFormat;
                    return AddTaskCore(task, autoStart);
                }
                else {
                    if ( task.state == ImportTaskState.CONVERTED ) {
                        if( string.IsNullOrEmpty(task.fileName ) || string.IsNullOrEmpty(task.localConvertedFilePath ) ) {
                            return -1;
                        }
                        task.phoneFilePath = UserSettings.GetKeyValue(UserSettings.Type.Video_Scan_Path) + task.fileName + videoFormat;
                        return AddTaskCore(task, autoStart);
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Registers a prepared task and optionally starts it. A task whose url or fileName is
        /// already a key in url2TaskId counts as a duplicate and is not added.
        /// </summary>
        public int AddTaskCore(ImportTask task, bool autoStart) {
            lock ( lockObj ) {
                if ( ( !string.IsNullOrEmpty(task.url) && url2TaskId.ContainsKey(task.url) ) || ( !string.IsNullOrEmpty(task.fileName) && url2TaskId.ContainsKey(task.fileName) ) ) {
                    ImportTask importTask;
                    // For a duplicate the lookup uses the incoming task's tid: when that tid is
                    // already registered, that task is reset to NEW and restarted. Every duplicate
                    // returns -2.
                    id2ImportTask.TryGetValue(task.tid, out importTask);
                    if ( importTask != null ) {
                        if ( id2ImportTask.ContainsKey( importTask.tid ) ) {
                            id2ImportTask[importTask.tid].state = ImportTaskState.NEW;
                        }
                        StartTask(importTask.tid);
                    }
                    return -2;
                }
                // Add throws if the tid is already registered, so a live tid must not be reused
                // for a different url or name.
                id2ImportTask.Add(task.tid, task);
                if ( !string.IsNullOrEmpty(task.url) ) {
                    url2TaskId.Add(task.url, task.tid);
                }
                else if ( !string.IsNullOrEmpty(task.fileName) ) {
                    url2TaskId.Add(task.fileName, task.tid);
                }
            }
            // Starting happens after registration, so the task is already in id2ImportTask when
            // StartTask looks it up; when AddTask is the caller, lockObj is still held here.
            if ( autoStart ) {
                StartTask(task.tid);
            }
            return task.tid;
        }

        public bool UpdateTask(int tid, string fileName) {
            return false;
        }

        /// <summary>
        /// Launches or resumes a task according to its state and returns whether a stage was set in
        /// motion; an unknown tid returns false. Some branches report the new state at once, others
        /// wait for the stage's own events.
        /// </summary>
        public bool StartTask(int tid) {
            if ( id2ImportTask.ContainsKey(tid) ) {
                LogEx.TRACE("[Import]", "[ImportTask {0}] Start Task");
                ImportTask importTask = id2ImportTask[tid];
                // A stopped task resumes at its latest queued stage: transfer if it has a transfer
                // id, else conversion, else downloads, where every part is reset and only
                // incomplete parts are started again.
                if ( importTask.state == ImportTaskState.STOPPED ) {
                    if ( importTask.transferTaskId != -1 ) {
                        transferManager.Start(importTask.transferTaskId);
                        LogEx.TRACE("[Import]", "[ImportTask {0}] Restart Task from Transfer");
                        importTask.state = ImportTaskState.TRANSFERING;
                        NotifyStateChanged(importTask, 0, 0, ResourcesVideo.Video_Transferring);
                    }
                    else if ( importTask.convertTaskId != -1 ) {
                        LogEx.TRACE("[Import]", "[ImportTask {0}] Restart Task from Convert");
                        convertManager.StartTask(importTask.convertTaskId);
                        importTask.state = ImportTaskState.CONVERTING;
                        NotifyStateChanged(importTask, 0, 0, Resources.Task_Convert);
                    }
                    else {
                        LogEx.TRACE("[Import]", "[ImportTask {0}] Restart Task from Download");
                        foreach ( DownloadTask current in importTask.downloadTasks ) {
                            current.Reset();
                            if ( !current.completed ) {
                                downloadManager.StartTask(current.downloadTaskId);
                            }
                        }
                        if ( downloadLogs.ContainsKey(tid) ) {
                            downloadLogs[tid].ReStart();
                        }
                        importTask.state = ImportTaskState.DOWNLOADING;
                        NotifyStateChanged(importTask, 0, 0, ResourcesVideo.Video_Downloading);
                    }
                    return true;
                }
                string videoFormat = GetVideoFormat(importTask);
                // ERROR is turned into NEW without returning, so the NEW branch below starts the
                // download from scratch.
                if ( importTask.state == ImportTaskState.ERROR ) {
                    importTask.state = ImportTaskState.NEW;
                    LogEx.TRACE("[Import]", "[ImportTask {0}] Restart Error Task from New");
                }
                else {
                    // After a download error only incomplete parts are reset and restarted;
                    // completed parts and their files are kept.
                    if ( importTask.state == ImportTaskState.DOWNLOAD_ERROR ) {
                        importTask.state = ImportTaskState.DOWNLOADING;
                        foreach ( DownloadTask downloadTask in importTask.downloadTasks ) {
                            if ( !downloadTask.completed ) {
                                downloadTask.Reset();
                                downloadManager.StartTask(downloadTask.downloadTaskId);
                            }
                        }
                        if ( downloadLogs.ContainsKey(tid) ) {
                            downloadLogs[tid].ReStart();
                        }
                        LogEx.TRACE("[Import]", "[ImportTask {0}] Restart Error Task from Download");
                        return true;
                    }
                    // A conversion error sends the task back to DOWNLOADED and either restarts its
                    // convert job or queues a fresh one when none exists.
                    if ( importTask.state == ImportTaskState.CONVERT_ERROR ) {
                        importTask.state = ImportTaskState.DOWNLOADED;
                        if ( importTask.convertTaskId == -1 ) {
                            importTask.convertTaskId = convertManager.AddTask(importTask.localMergedFilePath, importTask.localConvertedFilePath, true);
                        }
                        else {
                            convertManager.StartTask(importTask.convertTaskId);
                        }
                        LogEx.TRACE("[Import]", "[ImportTask {0}] Restart Error Task from Convert");
                        return true;
                    }
                    // A transfer error resets the task to CONVERTED and restarts its transfer job,
                    // or creates one when transferTaskId is -1, with the same connection-based
                    // error messages as the first attempt.
                    if ( importTask.state == ImportTaskState.TRANSFER_ERROR ) {
                        importTask.state = ImportTaskState.CONVERTED;
                        if ( importTask.transferTaskId == -1 ) {
                            var transferTask = new FileTransfer.FileTransferTask(new FileTransferModels.FileTransferTask {
                                localPath = importTask.localConvertedFilePath, 
                                destPath = importTask.phoneFilePath, 
                                fileName = importTask.fileName + videoFormat, 
                                fileSize = new FileInfo(importTask.localConvertedFilePath).Length, 
                                transMode = FileTransferModels.FileTransferTask.Mode.SendtoSDCard, 
                                transType = FileTransferModels.FileTransferTask.Type.Video
                            });

                            transferTask.TransferProgress += new EventHandler<TaskEventArgs>(TransferTask_Progress);
                            transferTask.TaskFinishedEvent += new EventHandler<TaskEventArgs>(TransferTask_Finished);
                            transferTask.TaskErrorEvent += new EventHandler<TaskEventArgs>(TransferTask_Error);
                            importTask.transferTaskId = transferManager.AddTask(transferTask, true);
                            if ( importTask.transferTaskId != -1 ) {
                                lock ( lockObj ) {
                                    transferTaskId2ImportTask.Add(importTask.transferTaskId, importTask);
                                }
                                LogEx.TRACE("[Import]", "[ImportTask {0}] Add Transfer Task {1}");
                            }
                            else if ( CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.Connected ) {
                                importTask.state = ImportTaskState.TRANSFER_ERROR;
                                NotifyStateChanged(importTask, 0, 0, ResourcesVideo.Video_Transfer_NoSDCard);
                                LogEx.TRACE("[Import]", "[ImportTask {0}] Add Transfer Task Error Since No SD Card Found");
                            }
                            else {
                                importTask.state = ImportTaskState.TRANSFER_ERROR;
                                NotifyStateChanged(importTask, 0, 0, ResourcesVideo.Video_Transfer_Error);
                                LogEx.TRACE("[Import]", "[ImportTask {0}] Add Transfer Task Error");
                            }
                        }
                        else {
                            transferManager.Start(importTask.transferTaskId);
                        }
                        LogEx.TRACE("[Import]", "[ImportTask {0}] Restart Error Task from Transfer");
                        return true;
                    }
                }
                // A new task starts its download stage: its download log is reset or created, then
                // each part is queued, logged and mapped.
                if ( importTask.state == ImportTaskState.NEW ) {
                    lock ( lockObj ) {
                        importTask.state = ImportTaskState.DOWNLOADING;
                    }
                    VideoDownloadLog videoDownloadLog;
                    if ( downloadLogs.ContainsKey(importTask.tid) ) {
                        downloadLogs[importTask.tid].Reset();
                    }
                    else {
                        videoDownloadLog = new VideoDownloadLog();
                        downloadLogs.Add(importTask.tid, videoDownloadLog);
                    }
                    foreach ( DownloadTask downloadTask in importTask.downloadTasks ) {
                        // Each part is added with autostart off and started only after it is in
                        // downloadTaskId2ImportTask, so its first state events already find the
                        // owning task.
                        downloadTask.downloadTaskId = downloadManager.AddVideoTask(downloadTask.remoteFilePath, importTask.url, downloadTask.localFilePath, false);
                        DownloadLog downloadLog = new DownloadLog();
                        downloadLog.type = DownloadType.Video;
                        downloadLog.url = "";
                        downloadLog.format = downloadTask.format;
                        // Log entries are keyed by download id; an id seen before replaces its old
                        // entry instead of throwing.
                        if ( downloadLogs[importTask.tid].GetParts().ContainsKey(downloadTask.downloadTaskId) ) {
                            downloadLogs[importTask.tid].GetParts()[downloadTask.downloadTaskId] = downloadLog;
                        }
                        else {
                            downloadLogs[importTask.tid].GetParts().Add(downloadTask.downloadTaskId, downloadLog);
                        }
                        lock ( lockObj ) {
                            downloadTaskId2ImportTask.Add(downloadTask.downloadTaskId, importTask);
                        }
                        downloadManager.StartTask(downloadTask.downloadTaskId);
                        LogEx.TRACE("[Import]", "[ImportTask {0}] Add Download Task {1}");
                    }
                    return true;
                }
                // A downloaded task, or one whose combine step failed, goes back through
                // MergeParts; false is returned even though combining or conversion may now be
                // running.
                if ( importTask.state == ImportTaskState.DOWNLOADED || importTask.state == ImportTaskState.MERGE_ERROR ) {
                    MergeParts(importTask);
                    return false;
                }
                // A merged task sets Step to Merged and queues conversion straight away, without
                // the skip check that ConvertMergedFile applies.
                if ( importTask.state == ImportTaskState.MERGED ) {
                    importTask.Step = Step.Merged;
                    importTask.convertTaskId = convertManager.AddTask(importTask.localMergedFilePath, importTask.localConvertedFilePath, true);
                    lock ( lockObj ) {
                        convertTaskId2ImportTask.Add(importTask.convertTaskId, importTask);
                    }
                    return true;
                }
                else {
                    // A converted task sets Step to Converted and queues the transfer; true is
                    // returned even when the transfer was refused and the task became
                    // TRANSFER_ERROR.
                    if ( importTask.state == ImportTaskState.CONVERTED ) {
                        importTask.Step = Step.Converted;
                        var transferTask = new FileTransfer.FileTransferTask(new FileTransferModels.FileTransferTask {
                            localPath = importTask.localConvertedFilePath, 
                            destPath = importTask.phoneFilePath, 
                            fileName = importTask.fileName + videoFormat, 
                            fileSize = new FileInfo(importTask.localConvertedFilePath).Length, 
                            transMode = FileTransferModels.FileTransferTask.Mode.SendtoSDCard, 
                            transType = FileTransferModels.FileTransferTask.Type.Video
                        });
                        transferTask.TransferProgress += new EventHandler<TaskEventArgs>(TransferTask_Progress);
                        transferTask.TaskFinishedEvent += new EventHandler<TaskEventArgs>(TransferTask_Finished);
                        transferTask.TaskErrorEvent += new EventHandler<TaskEventArgs>(TransferTask_Error);
                        importTask.transferTaskId = transferManager.AddTask(transferTask, true);
                        if ( importTask.transferTaskId != -1 ) {
                            lock ( lockObj ) {
                                transferTaskId2ImportTask.Add(importTask.transferTaskId, importTask);
                            }
                            LogEx.TRACE("[Import]", "[ImportTask {0}] Add Transfer Task {1}");
                        }
                        else if ( CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.Connected ) {
                            importTask.state = ImportTaskState.TRANSFER_ERROR;
                            NotifyStateChanged(importTask, 0, 0, ResourcesVideo.Video_Transfer_NoSDCard);
                            LogEx.TRACE("[Import]", "[ImportTask {0}] Add Transfer Task Error Since No SD Card Found");
                        }
                        else {
                            importTask.state = ImportTaskState.TRANSFER_ERROR;
                            NotifyStateChanged(importTask, 0, 0, ResourcesVideo.Video_Transfer_Error);
                            LogEx.TRACE("[Import]", "[ImportTask {0}] Add Transfer Task Error");
                        }
                        return true;
                    }
                    // States such as DOWNLOADING, CONVERTING or TRANSFERING fall through to false,
                    // so starting a task that is already running does nothing.
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Collects the distinct local files of the parts in order and decides whether a combine
        /// step is needed. Any part whose file is missing puts the task in MERGE_ERROR, which
        /// StartTask can retry.
        /// </summary>
        void MergeParts(ImportTask task) {
            LogEx.TRACE("[ImportManager]", "Enter MergeParts");
            List<string> list = new List<string>();
            foreach ( DownloadTask current in task.downloadTasks ) {
                // Duplicate paths are dropped, so parts that share one file count once.
                if ( !string.IsNullOrEmpty(current.localFilePath) && File.Exists(current.localFilePath) ) {
                    if ( !list.Contains(current.localFilePath) ) {
                        list.Add(current.localFilePath);
                    }
                }
                else {
                    task.state = ImportTaskState.MERGE_ERROR;
                    NotifyStateChanged(task, 0, 0, ResourcesVideo.Video_Merge_Error);
                    return;
                }
            }
            // Two or more files go to the combine manager under the import tid, and the task
            // continues in CombineManager_StateChanged. Example: three part files give one combine
            // job, while one file, or no parts at all, skips combining and goes straight to
            // ConvertMergedFile.
            if ( list.Count > 1 ) {
                combineManager.AddTask(task.tid, list.ToArray(), task.localMergedFilePath);
                task.state = ImportTaskState.MERGING;
                NotifyStateChanged(task, 0, 0, ResourcesVideo.Video_Merging);
                return;
            }
            ConvertMergedFile(task);
        }

        /// <summary>
        /// Asks the active stage to stop; unknown tids and unlisted states are ignored. When a
        /// download, conversion or transfer job is asked to stop, the final state usually arrives
        /// through that stage's events, while a task with no job to stop is marked STOPPED here.
        /// </summary>
        public void StopTask(int tid) {
            if ( id2ImportTask.ContainsKey(tid) ) {
                ImportTask importTask = id2ImportTask[tid];
                LogEx.TRACE("[Import]", "[ImportTask {0}] Stop Task");
                // Parts are scanned from last to first and only unstopped, distinct download ids
                // are collected, so finished parts are not stopped again.
                if ( importTask.state == ImportTaskState.DOWNLOADING ) {
                    List<int> list = new List<int>();
                    for ( int i = importTask.downloadTasks.Count - 1; i >= 0; i-- ) {
                        var downloadTask = importTask.downloadTasks[i];
                        LogEx.TRACE("[Import]", "[ImportTask {0}] Begin Stop Download Task {1}");
                        if ( !importTask.downloadTasks[i].stopped && !list.Contains(downloadTask.downloadTaskId) ) {
                            list.Add(downloadTask.downloadTaskId);
                        }
                    }
                    if ( downloadLogs.ContainsKey(tid) ) {
                        downloadLogs[tid].Stop();
                    }
                    downloadManager.StopTasks(list);
                    return;
                }
                if ( importTask.state == ImportTaskState.CONVERTING ) {
                    LogEx.TRACE("[Import]", "[ImportTask {0}] Begin Stop Convert Task {1}");
                    convertManager.StopTask(importTask.convertTaskId);
                    return;
                }
                // A transfer that the manager agrees to stop is marked STOPPED here; when Stop
                // returns false nothing changes.
                if ( importTask.state == ImportTaskState.TRANSFERING ) {
                    LogEx.TRACE("[Import]", "[ImportTask {0}] Begin Stop Transfer Task {1}");
                    bool stopped = transferManager.Stop(importTask.transferTaskId);
                    if ( stopped ) {
                        importTask.state = ImportTaskState.STOPPED;
                        NotifyStateChanged(importTask, 0, 0, ResourcesVideo.Video_Stopped);
                        return;
                    }
                }
                else {
                    // Between download and transfer a task has no running download; if a
                    // conversion job exists it is stopped, otherwise the task is simply marked
                    // STOPPED.
                    if ( importTask.state == ImportTaskState.DOWNLOADED || importTask.state == ImportTaskState.MERGED ) {
                        if ( importTask.convertTaskId != -1 ) {
                            LogEx.TRACE("[Import]", "Enter ConvertManager: Stop Task" + importTask.convertTaskId);
                            convertManager.StopTask(importTask.convertTaskId);
                            return;
                        }
                        importTask.state = ImportTaskState.STOPPED;
                        NotifyStateChanged(importTask, 0, 0, ResourcesVideo.Video_Stopped);
                        return;
                    }
                    else if ( importTask.state == ImportTaskState.CONVERTED ) {
                        // A converted task stops its transfer job when one exists, leaving the
                        // state change to the transfer handlers; without one it is marked STOPPED
                        // here.
                        if ( importTask.transferTaskId != -1 ) {
                            transferManager.Stop(importTask.transferTaskId);
                            return;
                        }
                        importTask.state = ImportTaskState.STOPPED;
                        NotifyStateChanged(importTask, 0, 0, ResourcesVideo.Video_Stopped);
                        return;
                    }
                    else if ( importTask.state == ImportTaskState.MERGING ) {
                        // While combining, a set convertTaskId leads to stopping the combine job
                        // for this tid; otherwise the task is marked STOPPED without calling the
                        // combine manager.
                        if ( importTask.convertTaskId != -1 ) {
                            LogEx.TRACE("[Import]", "Enter Merge: Stop Task" + importTask.convertTaskId);
                            combineManager.StopTask(importTask.tid);
                            return;
                        }
                        importTask.state = ImportTaskState.STOPPED;
                        NotifyStateChanged(importTask, 0, 0, ResourcesVideo.Video_Stopped);
                    }
                }
            }
        }

        /// <summary>
        /// Removes a task and every job it owns from the stage managers and from all maps,
        /// releasing its url or name so the same video can be added again. isRemoving is cleared on
        /// both the normal and the exception path before the exception is thrown again.
        /// </summary>
        public void RemoveTask(int tid) {
            try {
                isRemoving = true;
                if ( id2ImportTask.ContainsKey(tid) ) {
                    ImportTask importTask = id2ImportTask[tid];
                    string url = importTask.url;
                    string fileName = importTask.fileName;
                    LogEx.TRACE("[Import]", "[ImportTask {0}] Remove Task");
                    List<int> list = new List<int>();
                    // Every part id goes to the download manager, including -1 for parts never
                    // queued, but only real ids are removed from the reverse map.
                    foreach ( DownloadTask current in importTask.downloadTasks ) {
                        list.Add(current.downloadTaskId);
                        if ( current.downloadTaskId != -1 ) {
                            lock ( downloadTaskId2ImportTask ) {
                                downloadTaskId2ImportTask.Remove(current.downloadTaskId);
                            }
                            LogEx.TRACE("[Import]", "[ImportTask {0}] Remove Download Task {1}");
                        }
                    }
                    if ( downloadLogs.ContainsKey(tid) ) {
                        downloadLogs.Remove(tid);
                    }
                    // The combine job is removed by tid whether or not one was ever created.
                    downloadManager.RemoveTasks(list);
                    combineManager.RemoveTask(tid);
                    if ( importTask.convertTaskId != -1 ) {
                        convertManager.Remove(importTask.convertTaskId);
                        lock ( convertTaskId2ImportTask ) {
                            convertTaskId2ImportTask.Remove(importTask.convertTaskId);
                        }
                        LogEx.TRACE("[Import]", "[ImportTask {0}] Remove Convert Task {1}");
                    }
                    if ( importTask.transferTaskId != -1 ) {
                        transferManager.Remove(importTask.transferTaskId);
                        lock ( transferTaskId2ImportTask ) {
                            transferTaskId2ImportTask.Remove(importTask.transferTaskId);
                        }
                        LogEx.TRACE("[Import]", "[ImportTask {0}] Remove Transfer Task {1}");
                    }
                    // Only one key is released: the url when present and mapped, otherwise the
                    // fileName, matching how AddTaskCore registered it.
                    lock ( lockObj ) {
                        if ( !string.IsNullOrEmpty(url) && url2TaskId.ContainsKey(url) ) {
                            url2TaskId.Remove(url);
                        }
                        else if ( !string.IsNullOrEmpty(fileName) && url2TaskId.ContainsKey(fileName) ) {
                            url2TaskId.Remove(fileName);
                        }
                        id2ImportTask.Remove(tid);
                    }
                }
                isRemoving = false;
            }
            catch ( Exception ex ) {
                isRemoving = false;
                throw ex;
            }
        }

        /// <summary>
        /// Clears every queued download, conversion and combine job and empties all maps and logs,
        /// keeping the managers usable; transfer jobs are not removed here.
        /// </summary>
        public void RemoveAll() {
            downloadManager.RemoveAll();
            convertManager.ClearAll();
            combineManager.ClearTasks();
            lock ( lockObj ) {
                id2ImportTask.Clear();
                url2TaskId.Clear();
                downloadTaskId2ImportTask.Clear();
                transferTaskId2ImportTask.Clear();
                convertTaskId2ImportTask.Clear();
                downloadLogs.Clear();
            }
        }

        /// <summary>
        /// Shuts the manager down: downloads exit, all transfer jobs are removed, and the convert
        /// and combine managers are shut down before the maps are cleared. Download logs are not
        /// cleared here.
        /// </summary>
        public void Exit() {
            downloadManager.Exit();
            transferManager.RemoveAll();
            convertManager.Shutdown();
            combineManager.Shutdown();
            lock ( lockObj ) {
                id2ImportTask.Clear();
                url2TaskId.Clear();
                downloadTaskId2ImportTask.Clear();
                transferTaskId2ImportTask.Clear();
                convertTaskId2ImportTask.Clear();
            }
        }

        /// <summary>
        /// Raises the status event with the task's current state and Step; with no subscribers it
        /// returns without building the arguments.
        /// </summary>
        void NotifyStateChanged(ImportTask task, double progress, double speed, string message) {
            if ( ImportStateChanged == null ) {
                return;
            }
            ImportStatusEventArgs importStatusEventArgs = new ImportStatusEventArgs {
                taskId = task.tid, 
                progress = progress, 
                speed = speed, 
                state = task.state, 
                message = message, 
                Step = task.Step
            };
            ImportStateChanged(this, importStatusEventArgs);
        }

        /// <summary>
        /// Sends one report for a finished download to the server, but only when the resolver's
        /// index holds an entry for the task's url, filling in the merged file's size and duration.
        /// </summary>
        static void ReportDownloadedVideo(ImportTask task) {
            Dictionary<string, VideoDownloaded> downloadIndex = CloudAddressResolver.DictOriginalUrl2VideoDownloaded;
            // A task without a url has no entry in the index.
            if ( downloadIndex == null || task.url == null || !downloadIndex.ContainsKey(task.url) ) {
                return;
            }
            // Reads the merged file, so this must run after the parts have been combined.
            var fileInfo = new FileInfo(task.localMergedFilePath);
            long length = fileInfo.Length;
            string duration = VideoManager.RetrieveDuration(task.localMergedFilePath);
            var videoDownloaded = downloadIndex[task.url];
            videoDownloaded.Size = length;
            videoDownloaded.Duration = duration;
            videoDownloaded.Time = DateTime.Now;
            videoDownloaded.OriginalUrl = task.url;
            // The entry is removed before sending, so each url is reported at most once even if
            // conversion is retried.
            downloadIndex.Remove(task.url);
            string data = JsonConvert.SerializeObject(videoDownloaded);
            var value = new DataContentItem {
                content = data,
                type =  DataContentItem.DataType.Download_Video,
            };
            UserActionLog.GetInstance().SendDataToServer(value);
        }

        /// <summary>
        /// Returns the configured target extension, or, when the setting equals Video_NoTran, the
        /// source extension: the first part's format when there are parts, else the extension of
        /// localConvertedFilePath. Example: setting Video_NoTran with a first part of ".flv"
        /// returns ".flv".
        /// </summary>
        public static string GetVideoFormat(ImportTask task) {
            string format = VideoInfoConverter.GetVideoFormatSetting();
            if ( format.Equals(ResourcesVideo.Video_NoTran) ) {
                format = Path.GetExtension(task.localConvertedFilePath);
                if ( task.downloadTasks.Count > 0 ) {
                    format = task.downloadTasks[0].format;
                }
            }
            return format;
        }

        /// <summary>
        /// Creates the shared lock and seeds the id counter before any instance or static member is
        /// used.
        /// </summary>
        static ImportManager() {
            lockObj = new object();
            currentTaskID = 500000;
        }
    }
}
