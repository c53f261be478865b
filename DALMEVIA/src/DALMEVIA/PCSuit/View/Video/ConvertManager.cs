/*
 * Queues video conversion tasks and runs each one on its own background thread, with at most
 * maxConcurrentTask running at once. AddTask gives each task an increasing id and stores it in
 * requestQueue. StartTask starts a worker thread registered in workers when a slot is free. Each
 * worker reads the format and resolution from UserSettings, picks an output path and calls
 * VideoManager.Convert unless the format is Video_NoTran. It then reports the outcome and pulls
 * the next NEW task through StartMoreTask. Both dictionaries and the task states are shared under
 * lockObj. Every state change and progress update is raised through the ConvertStateChanged event,
 * often on a worker thread.
 */
#define DEBUG
#define LOG
#define UI

using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Diagnostics;
using DALMEVIA.PCSuit.Downloading.FlvCore;
using DALMEVIA.PCSuit.Properties;
using CoreUtils.Common;

namespace DALMEVIA.PCSuit.View.Video
{
    /// <summary>
    /// A task starts in state NEW, which is the only state StartMoreTask will pick up.
    /// </summary>
    class ConvertTask
    {
        public int tid;
        public string originalFile;
        public string convertedFile;

        public ConvertState state = ConvertState.NEW;

        public ConvertTask()
        {
        }
    }


    class ConvertManager
    {
        /// <summary>
        /// Both generated names and unique-name searches go into this folder. SetVideoFolder swaps
        /// it without creating it, unlike the constructor.
        /// </summary>
        string videoFolder;

        public void SetVideoFolder(string videoFolder)
        {
            this.videoFolder = videoFolder;
        }


        /// <summary>
        /// VideoManager progress events carry no task id, so they are credited to whichever task a
        /// worker stored here last.
        /// </summary>
        ConvertTask currentTask;

        internal event EventHandler<ConvertStateChanged> ConvertStateChanged;

        /// <summary>
        /// Interlocked.Increment increments before returning, so the first task id is 100001.
        /// </summary>
        private int currentTaskId = 100000;
        private Object lockObj = new Object();

        /// <summary>
        /// Holds every task not yet finished or removed, keyed by tid. Converted tasks are deleted,
        /// while failed and stopped ones stay.
        /// </summary>
        private Dictionary<int, ConvertTask> requestQueue =
            new Dictionary<int, ConvertTask>();
        /// <summary>
        /// Its count, compared with maxConcurrentTask, decides whether a new thread may start.
        /// </summary>
        private Dictionary<int, Thread> workers =
            new Dictionary<int, Thread>();

        private int maxConcurrentTask = 1;
        private VideoManager convert = new VideoManager();

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="videoFolder">存放文件夹</param>
        /// <param name="concurrentTask">同时允许启动的任务数</param>
        public ConvertManager(string videoFolder, int concurrentTask)
        {
            // Null or empty throws ArgumentNullException; a missing folder is created.
            if (string.IsNullOrEmpty(videoFolder))
            {
                throw new ArgumentNullException();
            }

            if (!Directory.Exists(videoFolder))
            {
                Directory.CreateDirectory(videoFolder);
            }
            this.videoFolder = videoFolder;
            this.maxConcurrentTask = concurrentTask;

            convert.ConvertProgressEventHandler += ConvertProgressEventHandler;
            convert.CombineProgressEventHandler += CombineProgressEventHandler;
        }

        private void CombineProgressEventHandler(object sender, ProgressEvent e)
        {
            // The sender is cast straight to int as the task id. Only progress strictly between 0
            // and 100 is reported, so 0 and 100 produce no event. The event is built from a
            // throwaway MERGING task, so its convertedFile is null.
            int tid = (int)sender;
            if (e.progress > 0 && e.progress < 100)
            {
                ConvertTask task = new ConvertTask();
                task.tid = tid;
                task.state = ConvertState.MERGING;
                OnStateChanged(task, e.progress);
            }
        }

        ~ConvertManager()
        {
            // Clears the queues, stops VideoManager and closes the Trace listeners when the
            // manager is collected.
            RemoveAll();
            convert.Stop();
            Trace.Close();
        }



        #region public interface

        /// <summary>
        /// Returns the new tid. With autoStart false the task waits as NEW until StartTask or
        /// StartMoreTask picks it up.
        /// </summary>
        public int AddTask(string originalFile, string convertedFile,
            bool autoStart)
        {
            ConvertTask task = new ConvertTask();
            task.tid = Interlocked.Increment(ref currentTaskId);
            task.originalFile = originalFile;
            task.convertedFile = convertedFile;

            lock (lockObj)
            {
                requestQueue.Add(task.tid, task);
            }

            if (autoStart)
            {
                StartTask(task.tid);
            }

            return task.tid;
        }

        /// <summary>
        /// Resets the task to NEW. If every slot is busy nothing else happens, and the task stays
        /// queued for StartMoreTask. An unknown tid throws TaskNotExistedException. A tid that
        /// already has a worker makes workers.Add throw.
        /// </summary>
        public void StartTask(int tid)
        {
            lock (lockObj)
            {
                if (requestQueue.ContainsKey(tid))
                {
                    ConvertTask task = requestQueue[tid];
                    task.state = ConvertState.NEW;

                    if (workers.Count < maxConcurrentTask)
                    {
                        Thread workerThread = new Thread(ConvertWorkerThread);
                        workerThread.IsBackground = true;
                        workers.Add(task.tid, workerThread);
                        workerThread.Start(task);
                    }
                }
                else
                {
                    throw new TaskNotExistedException(tid);
                }
            }
        }

        /// <summary>
        /// Worker body, running on its own background thread, with the ConvertTask passed as the
        /// thread argument.
        /// </summary>
        private void ConvertWorkerThread(object state)
        {
            ConvertTask task = state as ConvertTask;
            task.state = ConvertState.CONVERTING;

            Trace.WriteLine(String.Format("[ConvertTask {0}] : Start Task", task.tid));
            OnStateChanged(task);

            if (!string.IsNullOrEmpty(task.originalFile) &&
                File.Exists(task.originalFile))
            {
                // Falls back to MP4 and low resolution when the settings hold no value.
                string convertFormat = UserSettings.GetKeyValue(UserSettings.Type.Video_ConvertFormat)
                    ?? ResourcesVideo.Video_MP4;
                string resolution = UserSettings.GetKeyValue(UserSettings.Type.Video_Resolution)
                    ?? ResourcesVideo.Video_Resolution_Low;
                var convertFormatInInt = GetVideoFormat(convertFormat);
                //生成新的文件名
                if (string.IsNullOrEmpty(task.convertedFile))
                {
                    // The format string itself is used as the extension. For Video_NoTran the
                    // source's own extension is kept. The name is a 32-hex-digit GUID.
                    string extension = convertFormat;
                    if (convertFormat.Equals(ResourcesVideo.Video_NoTran))
                    {
                        extension = Path.GetExtension(task.originalFile);
                    }
                    task.convertedFile = Path.Combine(videoFolder, Guid.NewGuid().ToString("N") + extension);

                }
                else if (File.Exists(task.convertedFile) && !convertFormat.Equals(ResourcesVideo.Video_NoTran))
                {
                    // An existing target is replaced by a free name in videoFolder, not in the
                    // target's own folder. Video_NoTran skips this step.
                    task.convertedFile =
                        GetUniqueConvertedFile(task.convertedFile, convertFormat);
                }

                //进行转码
                currentTask = task;

                // For Video_NoTran, Convert is never called, and the task goes straight to the
                // CONVERTED branch.
                if (!convertFormat.Equals(ResourcesVideo.Video_NoTran) && !convert.Convert(task.originalFile,
                    task.convertedFile, convertFormatInInt, resolution))
                {
                    // A failed task leaves workers but stays in requestQueue as ERROR. It is not
                    // NEW, so StartMoreTask will not pick it again unless StartTask resets it.
                    lock (lockObj)
                    {
                        task.state = ConvertState.ERROR;
                    }
                    Trace.WriteLine(String.Format("[ConvertTask {0}] : Stop Task", task.tid));

                    OnStateChanged(task);
                    lock (lockObj)
                    {
                        workers.Remove(task.tid);
                    }
                }
                else//转换完成退出线程
                {
                    // A successful task leaves both dictionaries, so its tid can no longer be
                    // stopped or removed.
                    lock (lockObj)
                    {
                        task.state = ConvertState.CONVERTED;
                    }

                    Trace.WriteLine(String.Format("[ConvertTask {0}] : Finish Task", task.tid));
                    OnStateChanged(task);
                    lock (lockObj)
                    {
                        workers.Remove(task.tid);
                        requestQueue.Remove(task.tid);
                    }
                }

                // After success or failure the freed slot is offered to the next NEW task.
                StartMoreTask();
            }
            else//文件不存在?程序退出
            {

                // If the source is missing the task is marked ERROR and kept in requestQueue.
                // StartMoreTask is not called on this path, so queued tasks wait for another
                // trigger.
                task.state = ConvertState.ERROR;
                Trace.WriteLine(String.Format("[ConvertTask {0}] : Exit with Error and Put to Request Queue", task.tid));

                OnStateChanged(task);
                lock (lockObj)
                {
                    workers.Remove(task.tid);
                    requestQueue[task.tid] = task;
                }
            }
        }

        /// <summary>
        /// Picks the first NEW task with no worker, in Dictionary enumeration order, which is not
        /// guaranteed to follow tid order. StartTask is called while lockObj is held; C# locks are
        /// reentrant, so its nested lock on the same object does not deadlock.
        /// </summary>
        private void StartMoreTask()
        {
            ConvertTask task;
            lock (lockObj)
            {
                task = null;

                if (workers.Count < maxConcurrentTask)
                {
                    if (requestQueue.Count > 0)
                    {
                        foreach (KeyValuePair<int, ConvertTask> item in requestQueue)
                        {
                            if (item.Value.state == ConvertState.NEW && !workers.ContainsKey(item.Key))
                            {
                                task = item.Value;
                                break;
                            }
                        }
                    }

                    if (task != null)
                    {
                        StartTask(task.tid);
                    }
                    else
                    {
                        Trace.WriteLine("[ConvertManager] Idle");
                    }
                }
                else
                {
                    Trace.WriteLine(String.Format("[ConvertManager] No enough workers (Currently {0})", workers.Count));
                }
            }
        }

        void ConvertProgressEventHandler(object sender, ProgressEvent e)
        {
            // Progress is forwarded only while the current task is CONVERTING, so late events
            // after an error or finish are dropped.
            if ((currentTask != null) && currentTask.state == ConvertState.CONVERTING)
            {
                OnStateChanged(currentTask, e.progress);
            }
        }

        /// <summary>
        /// A CONVERTING task is only told to stop through VideoManager, and its state change is
        /// left to its worker. Any other task becomes STOPPED, which StartMoreTask skips. Then the
        /// method sleeps 200 ms while still holding lockObj and tries to fill the slot. An unknown
        /// tid throws.
        /// </summary>
        public void StopTask(int tid)
        {
            lock (lockObj)
            {
                if (requestQueue.ContainsKey(tid))
                {
                    ConvertTask task = requestQueue[tid];
                    Trace.WriteLine(String.Format("[ConvertTask {0}] : Stopping", task.tid));
                    if (task.state == ConvertState.CONVERTING)
                    {
                        convert.Stop();
                    }
                    else
                    {
                        lock (lockObj)
                        {
                            task.state = ConvertState.STOPPED;
                        }
                        OnStateChanged(task);
                        Trace.WriteLine(String.Format("[ConvertTask {0}] : Stopped", task.tid));

                        //Wait for convert thread release
                        Thread.Sleep(200);
                        StartMoreTask();
                    }
                }
                else
                {
                    throw new TaskNotExistedException(tid);
                }
            }
        }

        public void StopAllTask()
        {
            // Holding lockObj for the whole loop stops workers from removing requestQueue entries
            // while the keys are being enumerated.
            lock (lockObj)
            {
                foreach (int tid in requestQueue.Keys)
                {
                    StopTask(tid);
                }
            }
        }

        public void PauseTask(int tid)
        {
            throw new NotImplementedException();
        }

        public void ResumeTask(int tid)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Stops the task first, then announces REMOVING and drops it from requestQueue; its
        /// workers entry, if any, stays. An unknown tid is ignored here, unlike StopTask.
        /// </summary>
        public void RemoveTask(int tid)
        {
            lock (lockObj)
            {
                if (requestQueue.ContainsKey(tid))
                {
                    ConvertTask task = requestQueue[tid];
                    StopTask(task.tid);
                    task.state = ConvertState.REMOVING;
                    OnStateChanged(task);
                    Trace.WriteLine(String.Format("[ConvertTask {0}] : Removing", task.tid));
                    requestQueue.Remove(tid);
                    Trace.WriteLine(String.Format("[ConvertTask {0}] : Removed", task.tid));
                }
            }
        }

        public void RemoveAll()
        {
            // Clears both dictionaries and stops the current conversion. Worker threads still
            // running later call Remove on keys that are gone, which does nothing.
            lock (lockObj)
            {
                Trace.WriteLine("Removing All");

                requestQueue.Clear();
                workers.Clear();

                convert.Stop();
                Trace.WriteLine("Removed All");
            }
        }

        public void Exit()
        {
            RemoveAll();
        }
        #endregion

        /// <summary>
        /// Returns true only when VideoManager reports VideoCombineState.Success.
        /// </summary>
        public bool Combine(int tid, string[] fileParts, string file)
        {
            return convert.CombineFlv(tid, fileParts, file) == VideoCombineState.Success;
        }

        /// <summary>
        /// Copies tid, output path and state into fresh args. Handlers run synchronously on the
        /// calling thread, which may be a worker or a caller holding lockObj.
        /// </summary>
        void OnStateChanged(ConvertTask task)
        {
            ConvertStateChanged eventArgs = new ConvertStateChanged();
            eventArgs.tid = task.tid;
            eventArgs.convertedFile = task.convertedFile;
            eventArgs.state = task.state;
            if (null != ConvertStateChanged)
            {
                ConvertStateChanged(this, eventArgs);
            }
        }

        /// <summary>
        /// Same as the one-argument overload but also carries progress; the other overload leaves
        /// progress at 0.
        /// </summary>
        void OnStateChanged(ConvertTask task, int progress)
        {
            ConvertStateChanged eventArgs = new ConvertStateChanged();
            eventArgs.tid = task.tid;
            eventArgs.convertedFile = task.convertedFile;
            eventArgs.state = task.state;
            eventArgs.progress = progress;
            if (null != ConvertStateChanged)
            {
                ConvertStateChanged(this, eventArgs);
            }
        }

        /// <summary>
        /// For name clip and format F it tries clipF, then clip(1)F, clip(2)F and so on until a
        /// free path turns up in videoFolder. Only the file name of rawConvertedFile is kept; its
        /// folder is dropped.
        /// </summary>
        string GetUniqueConvertedFile(string rawConvertedFile, string convertFormat)
        {
            string fileName = Path.GetFileNameWithoutExtension(rawConvertedFile);
            string currentFilePath = Path.Combine(videoFolder, fileName + convertFormat);
            if (!File.Exists(currentFilePath))
            {
                return currentFilePath;
            }
            int i = 1;
            while (true)
            {
                currentFilePath = Path.Combine(videoFolder,
                    fileName + "(" + i + ")" + convertFormat);
                if (!File.Exists(currentFilePath))
                {
                    return currentFilePath;
                }
                i++;
            }
        }

 
        /// <summary>
        /// Maps the format setting to VideoManager's enum. Anything unmatched, including Video_MP4
        /// and Video_NoTran, maps to Convert_MP4.
        /// </summary>
        static VideoManager.VideoFormat GetVideoFormat(string convertFormat)
        {
            if (convertFormat.Equals(ResourcesVideo.Video_M3GP))
            {
                return VideoManager.VideoFormat.Convert_3gp_MP4;
            }
            else if (convertFormat.Equals(ResourcesVideo.Video_AVI))
            {
                return VideoManager.VideoFormat.Convert_XVID_AVI;
            }
            else if (convertFormat.Equals(ResourcesVideo.Video_MP4_Libx264))
            {
                return VideoManager.VideoFormat.Convert_Libx264_MP4;
            }
            return VideoManager.VideoFormat.Convert_MP4;
        }
    }
    /// <summary>
    /// Carries a snapshot of a task's state; progress is 0 except for progress updates.
    /// </summary>
    class ConvertStateChanged : EventArgs
    {
        public int tid;
        public string convertedFile;
        public ConvertState state;
        public int progress;
    }

    /// <summary>
    /// Thrown by StartTask and StopTask when the tid is not in requestQueue; TaskID carries that
    /// tid.
    /// </summary>
    class TaskNotExistedException : Exception
    {
        public int TaskID { get; set; }

        public TaskNotExistedException(int taskId)
        {
            TaskID = taskId;
        }

        public TaskNotExistedException(int taskId, string message)
            :
            base(message)
        {
            TaskID = taskId;
        }

        public TaskNotExistedException(int taskID, string message, Exception innerException)
            :
            base(message, innerException)
        {
            TaskID = taskID;
        }
    }
}
