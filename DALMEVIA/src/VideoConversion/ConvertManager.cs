/*
 * Queues video conversion requests under increasing ids and runs them on background threads, at
 * most maxConcurrentTask at a time. Each worker reads the format and resolution settings, chooses
 * a target path and resolution, and calls VideoManager.Convert unless the settings allow skipping
 * it. It reports each state change through ConvertStateChanged2. requestQueue and workers are
 * shared between callers and workers and are changed under lockObj. A finished or failed worker
 * frees its slot and calls StartNextTask, which launches a task still in NEW state; progress from
 * the single shared converter is routed to currentTask.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.IO;
using System.Diagnostics;
using DALMEVIA.PCSuit.View.Video;
using DALMEVIA.PCSuit.Downloading.FlvCore;
using DALMEVIA.PCSuit.Properties;
using CoreUtils.Common;
using ConvertEvents;
using ConvertTasks;
using TaskExceptions;
using ConvertTask = ConvertTasks.ConvertTask;


namespace VideoConversion
{
    /// <summary>
    /// The Task management class
    /// </summary>
    class ConvertManager
    {

        /// <summary>
        /// Ids come from Interlocked.Increment, so the first task gets 100001, the next 100002, and
        /// so on.
        /// </summary>
        private int currentTaskId = 100000;
        private object lockObj = new object();
        //key: tid
        private Dictionary<int, ConvertTask> requestQueue = new Dictionary<int, ConvertTask>();
        /// <summary>
        /// Holds one entry per task whose thread has been started; its Count is what limits
        /// concurrency, so each exit path of a worker removes its own entry to free the slot.
        /// </summary>
        private Dictionary<int, Thread> workers = new Dictionary<int, Thread>();

        /// <summary>
        /// Overwritten by the constructor; with a value of zero or less, StartTask never launches a
        /// thread and tasks only wait in the queue.
        /// </summary>
        private int maxConcurrentTask = 1;
        private string videoFolder = null;
        /// <summary>
        /// One converter instance is shared by every worker, so calling Stop on it affects
        /// whichever conversion is currently running.
        /// </summary>
        private VideoManager convert = new VideoManager();

        //当前任务
        private ConvertTask currentTask = null;

        /// <summary>
        /// Changes the folder used for generated target names and by Flv_GetAvailableTargetVideo; a
        /// worker reads it only when it reaches those steps.
        /// </summary>
        public void SetVideoFolder(string folder)
        {
            videoFolder = folder;
        }


        /// <summary>
        /// Raised synchronously on the thread that calls SendFeedback or SendProgressFeedback,
        /// which may be a worker thread or a caller that holds lockObj.
        /// </summary>
        internal event EventHandler<ConvertStateEventArgs> ConvertStateChanged2;

        public void StopCombining()
        {
            convert.StopCombine();
        }

        /// <summary>
        /// Rejects a null or empty folder with ArgumentNullException, creates the folder when
        /// missing, and subscribes to the converter's progress events so they can reach
        /// ConvertStateChanged2.
        /// </summary>
        public ConvertManager(string convertFolder, int maxConcurrentTasks)
        {
            if (string.IsNullOrEmpty(convertFolder))
            {
                throw new ArgumentNullException();
            }

            if (!Directory.Exists(convertFolder))
            {
                Directory.CreateDirectory(convertFolder);
            }

            this.videoFolder = convertFolder;
            this.maxConcurrentTask = maxConcurrentTasks;
            convert.ConvertProgressEventHandler += 
                new EventHandler<ProgressEvent>(convert_ConvertProgressEventHandler);
        }


        /// <summary>
        /// On finalization clears both collections, stops the converter and closes the Trace
        /// listeners.
        /// </summary>
        ~ConvertManager()
        {
            ClearAll();
            convert.Stop();
            System.Diagnostics.Trace.Close();
        }

        /// <summary>
        /// Add a new convert request
        /// </summary>
        /// <param name="originalFile">including the path</param>
        /// <param name="convertedFile">including the path</param>
        /// <param name="run">if true, put the task into queue and start the convert thread; else if false, just put to queue</param>
        /// <returns>the id of the new task</returns>
        public int AddTask(string originalFile, string convertedFile, bool run)
        {
            ConvertTask task = new ConvertTask();
            // Interlocked keeps ids unique even when AddTask runs on several threads at once,
            // before the lock is taken, so the Add below never meets a duplicate key.
            task.TaskId = Interlocked.Increment(ref currentTaskId);
            task.originalFile = originalFile;
            task.convertedFile = convertedFile;

            lock (lockObj)
            {
                requestQueue.Add(task.TaskId, task);
            }

            // When run is false the task is only stored; it starts on a later StartTask call, or
            // through StartNextTask if its state is NEW.
            if (run)
            {
                StartTask(task.TaskId);
            }
            return task.TaskId;
        }

        /// <summary>
        /// Run/Start a @ConvertTask out of the queue with taskId
        /// </summary>
        /// <param name="taskId"></param>
        public void StartTask(int taskId)
        {
 
            // Marks the task NEW even when no slot is free, so it waits in the queue until a
            // finishing worker's StartNextTask picks it up. Unknown ids raise
            // TaskNotFoundException.
            lock (lockObj)
            {
                if (requestQueue.ContainsKey(taskId))
                {
                    ConvertTask task = requestQueue[taskId];
                    task.state = ConvertState.NEW;
                    if (workers.Count < maxConcurrentTask)
                    {
                        Thread thread = new Thread(new ParameterizedThreadStart(ConvertWorkerThread));
                        thread.IsBackground = true;

                        // The slot is claimed before the thread starts, so the worker's own
                        // removal of this entry cannot run ahead of the Add.
                        workers.Add(task.TaskId, thread);

                        thread.Start(task);
                    }
                }
                else
                {
                    throw new TaskNotFoundException(taskId);
                }
            }
        }

        /// <summary>
        /// Runs one task from start to end on a background thread; the task arrives as the thread
        /// argument.
        /// </summary>
        private void ConvertWorkerThread(object state)
        {
            try
            {

                ConvertTask task = state as ConvertTask;
                task.state = ConvertState.CONVERTING;
                Trace.WriteLine(string.Format("[ConvertTask {0}] : Start Task", task.TaskId));
                // Subscribers see CONVERTING before the source file is even checked.
                SendFeedback(task);

                //check the file exist or not
                if (!string.IsNullOrEmpty(task.originalFile) && File.Exists(task.originalFile))
                {
                    //format
                    string format = VideoInfoConverter.GetVideoFormatSetting();
                    // Both settings are read once per task, so a settings change affects only
                    // tasks that start afterwards.
                    string video_resolution = VideoInfoConverter.GetResolutionSetting();
                    VideoManager.VideoFormat videoFormat = VideoInfoConverter.ParseVideoFormat(format);

                    //file type
                    string fileType = Path.GetExtension(task.originalFile) ?? "".ToLower();

                    //本地视频的分辨率
                    string video_resolution_selected = VideoInfoConverter.ResolveResolution(task.originalFile);
                    //converted(target) file
                    if (string.IsNullOrEmpty(task.convertedFile))
                    {
                        // With no target given, the file is named with a 32-digit hex Guid plus
                        // the configured format extension, or the source extension when the format
                        // setting is Video_NoTran.
                        task.convertedFile = Path.Combine(this.videoFolder,                            
                            !format.Equals(ResourcesVideo.Video_NoTran) ? Guid.NewGuid().ToString("N")+ format : Guid.NewGuid().ToString("N")+ fileType);
                    }
                    //check the converted(target) file exist or not
                    else if (File.Exists(task.convertedFile) && VideoInfoConverter.ShouldSkipConversion(format, fileType, video_resolution, video_resolution_selected) == false)
                    {
                        // When a conversion will run, an existing target is not overwritten; a
                        // free name in videoFolder is chosen instead.
                        task.convertedFile = Flv_GetAvailableTargetVideo(task.convertedFile, !format.Equals(ResourcesVideo.Video_NoTran) ? format : fileType);
                    }

                    // Progress events from the shared converter are forwarded for this task from
                    // now on; with several workers, the last one to reach this line receives them
                    // all.
                    currentTask = task;
                    format = format ?? "";

                    string target_resolution;
                    // Current keeps the source resolution, Custom uses the default setting, and
                    // any other choice uses the screen resolution, or Video_Resolution_Default
                    // when that is null.
                    if (video_resolution.Equals(ResourcesVideo.Video_Resolution_Current))
                    {
                        target_resolution = video_resolution_selected;
                    }
                    else if (video_resolution.Equals(ResourcesVideo.Video_Resolution_Custom))
                    {
                        target_resolution = VideoInfoConverter.GetDefaultResolution();
                    }
                    else
                    {
                        target_resolution = VideoInfoConverter.GetScreenResolution() ?? ResourcesVideo.Video_Resolution_Default;
                    }
                    // FitResolution takes the target by ref and may change it, with the source
                    // resolution as the reference.
                    VideoInfoConverter.FitResolution(ref target_resolution, video_resolution_selected);

                    //没有【不转换的选项 - mp4】，且转换失败，就退出任务
                    if (!VideoInfoConverter.ShouldSkipConversion(format, fileType, video_resolution, video_resolution_selected) &&
                        !convert.Convert(task.originalFile, task.convertedFile, videoFormat, target_resolution))
                    {
                        // Conversion ran and returned false: the task becomes ERROR but stays in
                        // requestQueue. Because StartNextTask only picks NEW tasks, it is not
                        // retried until StartTask is called for it again.
                        lock (lockObj)
                        {
                            task.state = ConvertState.ERROR;
                        }

                        Trace.WriteLine(string.Format("[ConvertTask {0}] : Stop Task", task.TaskId));
                        SendFeedback(task);
                        lock (lockObj)
                        {
                            workers.Remove(task.TaskId);
                        }
                    }
                    else
                    {
                        //set the converted state to the task
                        lock (lockObj)
                        {
                            // Also reached when ShouldSkipConversion is true; the short-circuit
                            // then skips Convert and the target path is reported as it stands.
                            task.state = ConvertState.CONVERTED;
                        }
                        Trace.WriteLine(string.Format("[ConvertTask {0}] : Finish Task", task.TaskId));
                        SendFeedback(task);

                        //remove
                        lock (lockObj)
                        {
                            workers.Remove(task.TaskId);
                            // Only a task that finished is dropped from requestQueue; failed tasks
                            // remain so they can be restarted.
                            requestQueue.Remove(task.TaskId);
                        }
                    }

                    // Runs after this worker's slot was released, so a waiting NEW task can take
                    // it.
                    StartNextTask();
                }
                else
                {
                    // Reached when the source path is empty or the file does not exist.
                    task.state = ConvertState.ERROR;
                    Trace.WriteLine(string.Format("[ConvertTask {0}] : Exit with Error and Put to Request Queue", task.TaskId));
                    SendFeedback(task);
                    lock (lockObj)
                    {
                        workers.Remove(task.TaskId);
                        if (!requestQueue.ContainsKey(task.TaskId))
                        {
                            // The task is put back if it was removed while the worker ran.
                            requestQueue.Add(task.TaskId, task);
                        }
                    }
                    StartNextTask();
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged; the task is then marked ERROR, so a later stop does not stop
                // the shared converter, and its worker entry is released so the slot can serve the next task.
                LogEx.ERROR("ConvertManager", "ConvertWorkerThread failed " + ex.Message + ex.StackTrace);
                // task was declared inside the try, so the argument is cast again here. If the
                // exception came after the worker entry was already removed, the second Remove
                // simply returns false.
                ConvertTask failedTask = state as ConvertTask;
                if (failedTask != null)
                {
                    lock (lockObj)
                    {
                        failedTask.state = ConvertState.ERROR;
                        workers.Remove(failedTask.TaskId);
                    }
                    StartNextTask();
                }
            }
        }

        /// <summary>
        /// Under lockObj, starts the first NEW task the dictionary enumerates, if a slot is free.
        /// StartTask takes lockObj again, which the same thread is allowed to do.
        /// </summary>
        private void StartNextTask()
        {
            lock (lockObj)
            {
                ConvertTask task = null;
                if (workers.Count < maxConcurrentTask)
                {
                    if (requestQueue.Count > 0)
                    {                        
                        foreach (KeyValuePair<int, ConvertTask> entry in requestQueue)
                        {
                            if (entry.Value.state == ConvertState.NEW)
                            {
                                task = entry.Value;
                                break;
                            }
                        }
                    }
                    

                    if (task != null)
                    {
                        StartTask(task.TaskId);
                    }
                    else
                    {
                        Trace.WriteLine("[ConvertManager] Idle");
                    }
                }
                else
                {
                     Trace.WriteLine(string.Format("[ConvertManager] No enough workers (Currently {0})", workers.Count));
                }
            }
        }

        /// <summary>
        /// Runs on whatever thread the converter raises it on. It reads currentTask without the
        /// lock and drops events unless that task is CONVERTING, for example after the task has
        /// finished.
        /// </summary>
        void convert_ConvertProgressEventHandler(object sender, ProgressEvent e)
        {
            if (currentTask != null && currentTask.state == ConvertState.CONVERTING)
            {
                SendProgressFeedback(currentTask, e.progress);
            }
        }


        /// <summary>
        /// Stop a task
        /// </summary>
        /// <param name="taskId"></param>
        /// <exception cref="TaskNotFoundException">no Task of taskId</exception>
        public void StopTask(int taskId)
        {
            // For a running task this only stops the shared converter; the worker sets the final
            // state and frees the slot once Convert returns. Any other task is marked STOPPED at
            // once and reported. After a 200 ms pause with lockObj still held, another NEW task
            // may be started.
            lock (lockObj)
            {
                if (requestQueue.ContainsKey(taskId))
                {
                    ConvertTask task = requestQueue[taskId];
                    Trace.WriteLine(string.Format("[ConvertTask {0}] : Stopping", task.TaskId));
                    if (task.state == ConvertState.CONVERTING)
                    {
                        convert.Stop();

                    }
                    else
                    {
                        // Re-entering lockObj on the same thread is allowed, so this inner lock
                        // never blocks.
                        lock (lockObj)
                        {
                            task.state = ConvertState.STOPPED;
                        }
                        SendFeedback(task);
                        Trace.WriteLine(string.Format("[ConvertTask {0}] : Stopped", task.TaskId));

                        Thread.Sleep(200);
                        StartNextTask();
                    }
                }
                else
                {
                    throw new TaskNotFoundException(taskId);
                }
            }
        }

        /// <summary>
        /// Stop all tasks
        /// </summary>
        public void StopAllTasks()
        {
            // NEW tasks are marked STOPPED first, so the StartNextTask call inside each StopTask
            // finds nothing to launch while the queue is being stopped.
            lock (lockObj)
            {
                foreach (ConvertTask queued in requestQueue.Values)
                {
                    if (queued.state == ConvertState.NEW)
                    {
                        queued.state = ConvertState.STOPPED;
                    }
                }
                // StopTask adds and removes no entries, so enumerating Keys while calling it is
                // allowed. Each task that is not running costs a 200 ms pause in turn.
                foreach (int taskId in requestQueue.Keys)
                {
                    StopTask(taskId);
                }
            }
        }

        /// <summary>
        /// Unknown ids are ignored here, unlike in StopTask. The task is stopped and reported as
        /// REMOVING before it leaves requestQueue; a running worker keeps its own reference and
        /// still frees its workers slot when it ends.
        /// </summary>
        public void Remove(int taskId)
        {
            lock (lockObj)
            {
                if (requestQueue.ContainsKey(taskId))
                {
                    ConvertTask task = requestQueue[taskId];
                    StopTask(task.TaskId);
                    task.state = ConvertState.REMOVING;
                    SendFeedback(task);

                    Trace.WriteLine(string.Format("[ConvertTask {0}] : Removing", task.TaskId));

                    requestQueue.Remove(taskId);

                    Trace.WriteLine(string.Format("[ConvertTask {0}] : Removed", task.TaskId));
                }
            }
        }

        /// <summary>
        /// Empties both collections and stops the converter without waiting for worker threads;
        /// their later workers.Remove calls then find nothing to remove.
        /// </summary>
        public void ClearAll()
        {
            lock (lockObj)
            {
                Trace.WriteLine("Removing All");
                if (requestQueue != null)
                {
                    requestQueue.Clear();
                }
                if (workers != null)
                {
                    workers.Clear();
                }

                if (convert != null)
                {
                    convert.Stop();
                }

                Trace.WriteLine("Removed All");
            }
        }

        /// <summary>
        /// Stops every task before clearing, so tasks that are not running are reported as STOPPED
        /// before the collections are emptied.
        /// </summary>
        public void Shutdown()
        {
            StopAllTasks();
            ClearAll();
        }
        

        /// <summary>
        /// Copies the task's id, target path and state into new event arguments, leaving progress
        /// at 0; nothing is raised when there are no subscribers.
        /// </summary>
        private void SendFeedback(ConvertTask task)
        {
            ConvertStateEventArgs state = new ConvertStateEventArgs();
            state.TaskId = task.TaskId;
            state.convertedFile = task.convertedFile;
            state.state = task.state;
            if (ConvertStateChanged2 != null)
            {
                ConvertStateChanged2(this, state);
            }
        }

        /// <summary>
        /// Same as SendFeedback, but carries the converter's percentage in progress.
        /// </summary>
        private void SendProgressFeedback(ConvertTask task, int percent)
        {
            ConvertStateEventArgs state = new ConvertStateEventArgs();
            state.TaskId = task.TaskId;
            state.convertedFile = task.convertedFile;
            state.state = task.state;
            state.progress = percent;
            if (ConvertStateChanged2 != null)
            {
                ConvertStateChanged2(this, state);
            }
        }

        /// <summary>
        /// 根据指定的文件类型在视频目录中得到可用的输出文件名。
        /// 例如，文件为 video.flv，文件类型为.mp4，则返回 视频目录\video.mp4，
        /// 如果该文件已经存在则返回 视频目录\video(1).mp4
        /// </summary>
        /// <param name="targetFileName">指定输出的文件名</param>
        /// <param name="targetFileExt">指定的扩展名，如".avi"</param>
        /// <returns>可用的输出文件名</returns>
        private string Flv_GetAvailableTargetVideo(string targetFileName, string targetFileExt)
        {
            // Only the bare name of the given path is kept and its extension replaced. For
            // example, D:\a\clip.flv with .mp4 gives videoFolder\clip.mp4, or else clip(1).mp4,
            // clip(2).mp4 and so on while those files exist.
            string currFileName = Path.GetFileNameWithoutExtension(targetFileName);
            string newPath = Path.Combine(videoFolder, currFileName + targetFileExt);
            if (!File.Exists(newPath))
            {
                return newPath;
            }

            // Numbering starts at 1, and the loop ends at the first number whose file does not
            // exist.
            int i = 1;
            while (true)
            {
                newPath = Path.Combine(videoFolder, currFileName + "(" + i + ")" + targetFileExt);
                if (!File.Exists(newPath))
                {
                    return newPath;
                }
                i++;
            }
        }
        
    }
}
