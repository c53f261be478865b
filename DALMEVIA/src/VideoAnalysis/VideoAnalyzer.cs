/*
 * Tracks URL analysis tasks. A caller adds a URL, which gets a task id that is reused for the same
 * URL. StartAnalyze then hands the URL to the shared CloudAddressResolver and maps the resolver's
 * id back to the task. Resolver results arrive in ResloveEventHandler, which builds VideoDetail
 * lists, raises StateChanged once per video and drops the task. URLs that end in a known video
 * extension are instead completed on a thread-pool thread by ResolveDirectAddress. The maps share
 * lockObj, and task ids come from a static counter that all instances share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DALMEVIA.PCSuit.AddressResolver;
using CoreUtils.Common;
using DALMEVIA.PCSuit.View.Video;
using DALMEVIA.PCSuit.Properties;
using AnalysisEvents;
using AnalysisModels;
using Details;
using Downloads;
using FileNaming;
using AnalyzeTask = AnalysisModels.AnalyzeTask;

namespace VideoAnalysis
{
    class VideoAnalyzer
    {
        /// <summary>
        /// Process-wide resolver instance: the constructor subscribes to its results and the
        /// finalizer unsubscribes.
        /// </summary>
        private CloudAddressResolver addressResolver;

        private readonly object lockObj = new object();

        /// <summary>
        /// Active tasks by task id. RemoveTask, ClearTasks and ResetTasks empty it; a URL found
        /// here is rejected by AddTaskFromRequest.
        /// </summary>
        private readonly Dictionary<int, AnalyzeTask> id2AnalyzeTask = new Dictionary<int, AnalyzeTask>();

        /// <summary>
        /// Resolver id to task, filled by StartAnalyze. This is the only way a resolver result is
        /// tied back to its task, so a task missing from here ignores RESOLVED results.
        /// </summary>
        private readonly Dictionary<int, AnalyzeTask> addressResolveTaskId2AnalyzeTask =
            new Dictionary<int, AnalyzeTask>();

        /// <summary>
        /// Outlives the task. RemoveTask deletes its entry only when asked, and the clear methods
        /// leave it alone, so ContainsUrl stays true for finished URLs.
        /// </summary>
        private readonly Dictionary<int, string> taskId2url = new Dictionary<int, string>();

        /// <summary>
        /// Never shrinks, so a URL keeps the same task id for the life of the object, even after
        /// its task is removed.
        /// </summary>
        private readonly Dictionary<string, int> _dictUrl2Tid = new Dictionary<string, int>();

        /// <summary>
        /// Suffixes that mark a URL as a direct video file; StartAnalyze sends those URLs through
        /// ResolveDirectAddress.
        /// </summary>
        private static readonly string[] VideoExtension = new[] { ".mp4", ".3gp", ".flv", ".rmvb", ".wmv", ".avi", ".f4v" };

        /// <summary>
        /// Static, so ids are unique across all analyzers. The first new URL gets 1 and the next
        /// gets 2.
        /// </summary>
        private static int currentTaskId = 1;

        private EventHandler<AnalyzeStateEventArgs> AnalyzeStateChanged;

        internal event EventHandler<AnalyzeStateEventArgs> StateChanged
        {
            add
            {
                AnalyzeStateChanged += value;
            }

            remove
            {
                AnalyzeStateChanged -= value;
            }
        }


        /// <summary>
        /// Also overwrites the shared resolver's GUID from config each time an analyzer is created.
        /// </summary>
        public VideoAnalyzer()
        {
            addressResolver = CloudAddressResolver.GetInstance();
            addressResolver.EventHandler += ResloveEventHandler;
            addressResolver.GUID = Config.GetGUIDValue();
        }
        ~VideoAnalyzer()
        {
            addressResolver.EventHandler -= ResloveEventHandler;
        }

        /// <summary>
        /// Scans every value in taskId2url, so it can report a URL whose task has already finished
        /// or been cleared.
        /// </summary>
        public bool ContainsUrl(string url)
        {
            return taskId2url.ContainsValue(url);
        }

        /// <summary>
        /// Handles resolver results. A RESOLVED result with videos marks the task FINISHED, raises
        /// one completion per video and removes the task while keeping its URL. A RESOLVED result
        /// with no videos raises RESOLVE_ERROR and keeps the task so that StartAnalyze can retry
        /// it. An ERROR result raises RESOLVE_ERROR for the matching task. Results with any other
        /// state, or for ids no longer mapped, are ignored.
        /// </summary>
        private void ResloveEventHandler(object sender, ResolveResultArgs e)
        {
            if (e.state == ResolveResultArgs.ResolveState.RESOLVED)
            {
                var existed = false;

                lock (lockObj)
                {
                    existed = addressResolveTaskId2AnalyzeTask.ContainsKey(e.sid);
                }
                LogEx.TRACE("[Video]", "ResloveEventHandler existed : " + existed);

                if (existed)
                {
                    var vTask = addressResolveTaskId2AnalyzeTask[e.sid];
                    LogEx.TRACE("[Video]", "ResloveEventHandler videoList Count : " + (e.videoList == null ? 0 : e.videoList.Count));
                    if (e.videoList != null && e.videoList.Count > 0)
                    {
                        lock (lockObj)
                        {
                            vTask.state = AnalyzeState.FINISHED;
                        }
                        if (e.videoList != null)
                        {
                            foreach (var v in e.videoList)
                            {
                                var parsedVideoList = new List<VideoDetail>();
                                // Sanitized once per video, so every part of that video shares the
                                // same base title.
                                var filteredTitle = FileNameSanitizer.SanitizeNameOrDefault(v.title);
                                LogEx.TRACE("[Video]", "ResloveEventHandler newTitle : " + filteredTitle);
                                LogEx.TRACE("[Video]", "ResloveEventHandler videoParts.Count : " + v.videoParts.Count);
                                // A single part keeps the plain title, while several parts are
                                // numbered from 1; for example, a title Clip with 3 parts gives
                                // Clip.Part1, Clip.Part2 and Clip.Part3.
                                if (v.videoParts.Count == 1)
                                {
                                    var videoInfo = new VideoDetail();
                                    videoInfo.title = filteredTitle;
                                    videoInfo.path = v.videoParts[0];

                                    // Only VideoFormat.MP4 maps to Video_MP4; every other format
                                    // is labelled Video_FLV.
                                    switch (v.format)
                                    {
                                        case VideoFormat.MP4:
                                            {
                                                videoInfo.format = ResourcesVideo.Video_MP4;
                                                break;
                                            }
                                        default:
                                            {
                                                videoInfo.format = ResourcesVideo.Video_FLV;
                                                break;
                                            }
                                    }
                                    parsedVideoList.Add(videoInfo);
                                }
                                else
                                {
                                    var part = 1;
                                    foreach (var i in v.videoParts)
                                    {
                                        var videoInfo = new VideoDetail();
                                        videoInfo.title = string.Format("{0}.Part{1}", filteredTitle, part++);
                                        videoInfo.path = i;
                                        LogEx.TRACE("[Video]", "ResloveEventHandler videoInfo.title : " + videoInfo.title);
                                        LogEx.TRACE("[Video]", "ResloveEventHandler videoInfo.path : " + videoInfo.path);
                                        switch (v.format)
                                        {
                                            case VideoFormat.MP4:
                                                {
                                                    videoInfo.format = ResourcesVideo.Video_MP4;
                                                    break;
                                                }
                                            default:
                                                {
                                                    videoInfo.format = ResourcesVideo.Video_FLV;
                                                    break;
                                                }
                                        }
                                        parsedVideoList.Add(videoInfo);
                                    }

                                }

                                // Raised once per video in the result, with that video's parts
                                // only.
                                OnCompleted(vTask, filteredTitle, parsedVideoList);

                            }
                        }

                        // Passing false keeps taskId2url, so ContainsUrl still reports this URL.
                        // The call removes both the task entry and its resolver-id entry.
                        RemoveTask(vTask.TaskId, false);
                    }
                    else
                    {
                        lock (lockObj)
                        {
                            // The task stays in both maps in this state, which lets the
                            // RESOLVE_ERROR branch of StartAnalyze restart it.
                            vTask.state = AnalyzeState.RESOLVE_ERROR;
                            LogEx.WARN("[Video]", "ResloveEventHandler RESOLVED RESOLVE_ERROR : " + e.state);
                        }
                        OnStateChanged(vTask);
                    }
                }
            }
            else if (e.state == ResolveResultArgs.ResolveState.ERROR)
            {
                // The error id is looked up in the resolver id map first; the task id map only
                // matches a task whose own resolver id it is.
                if (addressResolveTaskId2AnalyzeTask.ContainsKey(e.sid))
                {
                    var vTask = addressResolveTaskId2AnalyzeTask[e.sid];
                    vTask.state = AnalyzeState.RESOLVE_ERROR;
                    LogEx.WARN("[Video]", "ResloveEventHandler ERROR RESOLVE_ERROR : " + e.state);
                    OnStateChanged(vTask);
                }

                else if (id2AnalyzeTask.ContainsKey(e.sid) && id2AnalyzeTask[e.sid].addressResolveTaskId == e.sid)
                {
                    var vTask = id2AnalyzeTask[e.sid];
                    vTask.state = AnalyzeState.RESOLVE_ERROR;
                    LogEx.WARN("[Video]", "ResloveEventHandler ERROR RESOLVE_ERROR : " + e.state);
                    OnStateChanged(vTask);
                }
            }

        }

        /// <summary>
        /// Returns the id ever given to the URL, even after its task was removed; unknown URLs give
        /// UnAssignedTaskId (-1).
        /// </summary>
        public int GetTaskIdByUrl(string url)
        {
            if (_dictUrl2Tid.ContainsKey(url))
            {
                return _dictUrl2Tid[url];
            }
            else
            {
                return AnalyzeTask.UnAssignedTaskId;
            }
        }

        /// <summary>
        /// Like AddTaskByUrl, but it also carries the request's title, which ResolveDirectAddress
        /// uses. It returns -1 when the URL already has an active task. Once the task has been
        /// removed, adding the URL again yields its old id from _dictUrl2Tid.
        /// </summary>
        public int AddTaskFromRequest(DownloadTask2 online_tp, bool startParseImmediately)
        {
            var url = online_tp.url;
            lock (lockObj)
            {
                if (!string.IsNullOrEmpty(url))
                {
                    foreach (var v in id2AnalyzeTask.Values)
                    {
                        if (v.url == url)
                            return AnalyzeTask.UnAssignedTaskId;
                    }

                    var tp = new AnalyzeTask
                    {
                        url = url,
                        title = online_tp.title
                    };

                    if (_dictUrl2Tid.ContainsKey(url))
                    {
                        tp.TaskId = _dictUrl2Tid[url];
                    }
                    else
                    {
                        tp.TaskId = currentTaskId;
                        _dictUrl2Tid.Add(url, currentTaskId);
                        // Incremented only after the current value was handed out and recorded, so
                        // the next new URL gets the following number.
                        System.Threading.Interlocked.Increment(ref currentTaskId);
                    }

                    // If a task with this id is already present, the stored task is kept and the
                    // newly built object is discarded, though its id is still returned.
                    if( !id2AnalyzeTask.ContainsKey(tp.TaskId) )
                    {
                        id2AnalyzeTask.Add(tp.TaskId, tp);
                    }

                    if (!taskId2url.ContainsKey(tp.TaskId))
                    {
                        taskId2url.Add(tp.TaskId, url);
                    }

                    
                    if (startParseImmediately)
                    {
                        // StartAnalyze takes lockObj again while it is already held here; Monitor
                        // locks are re-entrant on the same thread, so this does not block.
                        StartAnalyze(tp.TaskId);
                    }

                    return tp.TaskId;
                }
                else
                {
                    return AnalyzeTask.UnAssignedTaskId;
                }
            }

        }

        /// <summary>
        /// Has no duplicate check: a URL that is already active returns its existing id, and
        /// StartAnalyze then acts on the stored task, not on the new object.
        /// </summary>
        public int AddTaskByUrl(string url, bool startParseImmediately)
        {

            lock (lockObj)
            {
                if (!string.IsNullOrEmpty(url))
                {
                    var tp = new AnalyzeTask
                    {
                        url = url,
                    };

                    if (_dictUrl2Tid.ContainsKey(url))
                    {
                        tp.TaskId = _dictUrl2Tid[url];
                    }
                    else
                    {
                        tp.TaskId = currentTaskId;
                        _dictUrl2Tid.Add(url, currentTaskId);
                        System.Threading.Interlocked.Increment(ref currentTaskId);
                    }

                    if( !id2AnalyzeTask.ContainsKey(tp.TaskId) )
                    {
                        id2AnalyzeTask.Add(tp.TaskId, tp);
                    }

                    if (!taskId2url.ContainsKey(tp.TaskId))
                    {
                        taskId2url.Add(tp.TaskId, url);
                    }

                    if (startParseImmediately)
                    {
                        StartAnalyze(tp.TaskId);
                    }

                    return tp.TaskId;
                }
                else
                {
                    return AnalyzeTask.UnAssignedTaskId;
                }
            }
        }

        /// <summary>
        /// Starts or retries analysis. It returns true only for a known task in NEW or
        /// RESOLVE_ERROR state, and false for unknown ids or tasks that are RESOLVING or FINISHED.
        /// Each start obtains a new resolver id and maps it to the task before raising RESOLVING.
        /// </summary>
        public bool StartAnalyze(int tid)
        {

            if (id2AnalyzeTask.ContainsKey(tid))
            {
                var vTask = id2AnalyzeTask[tid];
                if (vTask.state == AnalyzeState.NEW)
                {
                    lock (lockObj)
                    {
                        //判断是否是直接下载的地址
                        var isDirectFlag = false;
                        foreach (var item in VideoExtension)
                        {
                            // Matching ignores case, so a URL ending in a.MP4 counts as direct,
                            // but one ending in a.mp4?x=1 does not, because the query string
                            // breaks the suffix match.
                            if (vTask.url.ToLower().EndsWith(item, StringComparison.CurrentCultureIgnoreCase))
                            {
                                isDirectFlag = true;
                                break;
                            }
                        }


                        if (isDirectFlag)
                        {
                            // Even a direct URL gets a resolver id; that id is the key
                            // ResolveDirectAddress uses to find the task again.
                            vTask.addressResolveTaskId = addressResolver.GetFlvDirectAddress(vTask.url);
                            vTask.state = AnalyzeState.RESOLVING;
                            addressResolveTaskId2AnalyzeTask.Add(vTask.addressResolveTaskId, vTask);

                            OnStateChanged(vTask);
                            // Queued after the RESOLVING event has been raised, so listeners get
                            // RESOLVING before this task's completion.
                            ThreadPool.QueueUserWorkItem(ResolveDirectAddress, vTask.addressResolveTaskId);
                        }
                        else
                        {
                            vTask.addressResolveTaskId = addressResolver.GetFlvAddress(vTask.url);
                            vTask.state = AnalyzeState.RESOLVING;
                            addressResolveTaskId2AnalyzeTask.Add(vTask.addressResolveTaskId, vTask);

                            OnStateChanged(vTask);
                        }
                    }
                    return true;
                }
                else if (vTask.state == AnalyzeState.RESOLVE_ERROR)
                {
                    lock (lockObj)
                    {
                        //判断是否是直接下载的地址
                        var isDirectFlag = false;
                        foreach (var item in VideoExtension)
                        {
                            if (vTask.url.ToLower().EndsWith(item, StringComparison.CurrentCultureIgnoreCase))
                            {
                                isDirectFlag = true;
                                break;
                            }
                        }


                        if (isDirectFlag)
                        {
                            // A retry adds the new resolver id to
                            // addressResolveTaskId2AnalyzeTask, so resolver events for it are
                            // matched by that map.
                            vTask.addressResolveTaskId = addressResolver.GetFlvDirectAddress(vTask.url);
                            vTask.state = AnalyzeState.RESOLVING;
                            addressResolveTaskId2AnalyzeTask[vTask.addressResolveTaskId] = vTask;
                            OnStateChanged(vTask);
                            ThreadPool.QueueUserWorkItem(ResolveDirectAddress, vTask.addressResolveTaskId);
                        }
                        else
                        {
                            vTask.addressResolveTaskId = addressResolver.GetFlvAddress(vTask.url);
                            vTask.state = AnalyzeState.RESOLVING;
                            addressResolveTaskId2AnalyzeTask[vTask.addressResolveTaskId] = vTask;
                            OnStateChanged(vTask);
                        }
                    }
                    // Only the retry path adds a row to the tasks view, showing the task id, the
                    // URL as title, and 0% analyzing.
                    DALMEVIA.PCSuit.ViewFactory.TasksView.AddTask(new DALMEVIA.PCSuit.View.TaskViewer.TasksData
                    {
                        type = DALMEVIA.PCSuit.TaskTypeID.TasksType.VIDEO,
                        id = tid.ToString(),
                        status = DALMEVIA.PCSuit.TaskTypeID.TasksStatus.ANALYZING,
                        title = vTask.url,
                        state = "0%",
                        message = ResourcesVideo.Video_Add_Task_Analyzing,
                        percentage = null,
                        isShowCancelIcon = true,
                        speed = null,
                    });

                    return true;
                }
            }

            return false;
        }

        public void UnsupportedTaskOpOne(int tid)
        {
            throw new NotFiniteNumberException();
        }

        public void UnsupportedTaskOpTwo(int tid)
        {
            throw new NotFiniteNumberException();
        }

        public void UnsupportedTaskOpThree(int tid)
        {
            throw new NotFiniteNumberException();
        }

        /// <summary>
        /// Removes the task and the map entry for its current resolver id. Only when
        /// isDelTaskId2Url is true does it also forget the URL for ContainsUrl. _dictUrl2Tid is
        /// kept either way, and an unknown tid does nothing.
        /// </summary>
        public void RemoveTask(int tid, bool isDelTaskId2Url)
        {
            lock (lockObj)
            {
                if (isDelTaskId2Url)
                {
                    if (taskId2url.ContainsKey(tid))
                    {
                        taskId2url.Remove(tid);
                    }
                }

                if (id2AnalyzeTask.ContainsKey(tid))
                {
                    var vTask = id2AnalyzeTask[tid];
                    id2AnalyzeTask.Remove(tid);

                    if (vTask.addressResolveTaskId != AnalyzeTask.UnAssignedTaskId)
                    {
                        addressResolveTaskId2AnalyzeTask.Remove(vTask.addressResolveTaskId);
                    }
                }
            }
        }

        /// <summary>
        /// Drops active tasks and resolver mappings but keeps both URL maps, so ids and ContainsUrl
        /// survive. Results that arrive later for cleared tasks find no task and are ignored.
        /// </summary>
        public void ClearTasks()
        {
            lock (lockObj)
            {
                id2AnalyzeTask.Clear();
                addressResolveTaskId2AnalyzeTask.Clear();
            }
        }

        /// <summary>
        /// Performs the same two clears as ClearTasks.
        /// </summary>
        public void ResetTasks()
        {
            lock (lockObj)
            {
                id2AnalyzeTask.Clear();
                addressResolveTaskId2AnalyzeTask.Clear();
            }
        }

        /// <summary>
        /// Title is not set and videos is null. Handlers run synchronously on the caller's thread,
        /// which can be the resolver's callback thread or a thread that holds lockObj.
        /// </summary>
        private void OnStateChanged(AnalyzeTask vTask)
        {
            var e = new AnalyzeStateEventArgs();
            e.tid = vTask.TaskId;
            e.state = vTask.state;
            e.url = vTask.url;
            e.videos = null;
            LogEx.TRACE("[Video]", "Video parse OnStateChanged : " + vTask.state);
            if (AnalyzeStateChanged != null)
                AnalyzeStateChanged(this, e);
        }

        /// <summary>
        /// Sets the task itself to FINISHED as well as reporting FINISHED in the event, so the
        /// task's state matches what listeners see.
        /// </summary>
        private void OnCompleted(AnalyzeTask vTask, string title, List<VideoDetail> videos)
        {
            var e = new AnalyzeStateEventArgs();
            e.tid = vTask.TaskId;
            e.url = vTask.url;
            e.title = title;
            vTask.state = AnalyzeState.FINISHED;
            e.state = AnalyzeState.FINISHED;
            e.videos = videos;

            LogEx.TRACE("[Video]", "Video parse OnCompleted : " + title);
            if (AnalyzeStateChanged != null)
                AnalyzeStateChanged(this, e);
        }
    
        /// <summary>
        /// Runs on a thread-pool thread with the resolver id as its state. It returns quietly if
        /// the task was removed or cleared in the meantime, and otherwise completes the task with a
        /// single VideoDetail whose path is the URL itself.
        /// </summary>
        private void ResolveDirectAddress(object state)
        {
            var taskId = (int)state;

            AnalyzeTask vTask;
            lock (lockObj)
            {
                if (!addressResolveTaskId2AnalyzeTask.TryGetValue(taskId, out vTask))
                {
                    return;
                }
            }

            var videos = new List<VideoDetail>();
            var v = new VideoDetail();
            var filteredTitle = FileNameSanitizer.SanitizeFileName(vTask.title);

            //title 为空
            if (string.IsNullOrEmpty(filteredTitle))
            {
                v.title = DALMEVIA.PCSuit.StringUtil.LastJustAfter(vTask.url, "/", ".");
            }
            else
            {
                v.title = filteredTitle;
            }

            v.path = vTask.url;
            // Only .flv, .mp4 and .3gp get a format. The other accepted suffixes, .rmvb, .wmv,
            // .avi and .f4v, leave format as an empty string.
            v.format = vTask.url.EndsWith(".flv", StringComparison.CurrentCultureIgnoreCase) ? ResourcesVideo.Video_FLV
                : vTask.url.EndsWith(".mp4", StringComparison.CurrentCultureIgnoreCase) ? ResourcesVideo.Video_MP4
                : vTask.url.EndsWith(".3gp", StringComparison.CurrentCultureIgnoreCase) ? ResourcesVideo.Video_M3GP
                : "";

            videos.Add(v);
            OnCompleted(vTask, v.title, videos);
            // Passing false keeps taskId2url, so the URL still counts for ContainsUrl after
            // completion.
            RemoveTask(vTask.TaskId, false);
        }
    }
}
