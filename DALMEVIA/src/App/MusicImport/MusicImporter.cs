/*
 * Lets the user pick music files or a whole folder through dialogs, queues each file found as a
 * selected task, and reports the selection to the script side through the command callback. A
 * folder is scanned on a BackgroundWorker: OnFolderSelected sends a start event and launches the
 * scan, the worker saves the folder and walks it, and completion sends the gathered list. The
 * overrides turn each added SongItem into a LOCAL MusicImportTask held in mImporttasklist,
 * mImportidlist and mToimportlist, guarded mostly by locking mImporttasklist. They also start the
 * first startable READY local task, remove tasks on forwarded requests, and after a failure reset
 * every local task to READY before trying again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Adapter.Music;
using DALMEVIA.PCSuit.Adapter.Utils;
using DALMEVIA.PCSuit.Properties;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Music;
using CommandDelegates;
using ImportProgressDelegates;
using ErrorDelegates;
using MusicImport;
using MusicImport.Models;
using LogEx = CoreUtils.Common.LogEx;
using DALMEVIA.PCSuit.View.TaskViewer;
using ImportStatus = DALMEVIA.PCSuit.Adapter.Music.ImportStatus;

namespace App.MusicImport
{
    internal class MusicImporter : MusicImportService
    {
        /// <summary>
        /// The dialog filter has a description before the bar and semicolon-separated patterns
        /// after it; they are the same six extensions that FindMusicFiles searches one at a time.
        /// </summary>
        private const string MUSIC_TYPE_FILTTER = "Music|*.mp3;*.wma;*.aac;*.ogg;*.wav;*.m4a";


        /// <summary>
        /// There is a single worker, so only one folder scan can run at a time; OnFolderSelected
        /// drops a new folder while a scan is running.
        /// </summary>
        private readonly BackgroundWorker mBgworker;

        internal MusicImporter(CommandHandler jsCallback)
            : base(jsCallback)
        {
            // DoWork runs on a thread-pool thread, so the scan and its AddSelectedTask calls
            // happen off the UI thread.
            mBgworker = new BackgroundWorker();
            this.mBgworker.DoWork += new DoWorkEventHandler(this.OnScanFolderDoWork);
            this.mBgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.OnScanFolderCompleted);
        }

        /// <summary>
        /// Clears any earlier selection, then opens the multi-file dialog; the list is sent later
        /// from OnFilesSelected, not from here.
        /// </summary>
        internal void ImportFiles(string action, string json)
        {
            this.ResetSelectedList();
            this.SelectMusicFiles();
        }

        /// <summary>
        /// Clears any earlier selection, then opens the folder dialog; the list is sent from
        /// OnFolderSelected or after the scan.
        /// </summary>
        internal void ImportFolder(string action, string json)
        {
            this.ResetSelectedList();
            this.SelectMusicFolder();
        }

        private void SelectMusicFiles()
        {
            string folderpath = null;
            string savedPath = UserSettings.GetKeyValue(UserSettings.Type.Music_FilePath);
            // The saved path is used as the dialog's start only if it names an existing file;
            // otherwise null is passed.
            if (!string.IsNullOrEmpty(savedPath) && File.Exists(savedPath))
            {
                folderpath = savedPath;
            }
            FENVILIADialog.SelectMultiFiles(MUSIC_TYPE_FILTTER, folderpath, new SelectMultiFileCallback(this.OnFilesSelected));
        }

        /// <summary>
        /// If the dialog succeeded with at least one file, the path is saved, each file is queued
        /// with its size, and the list is sent once. Success with a null or empty array sends
        /// nothing, and a cancelled dialog shows an error box.
        /// </summary>
        private void OnFilesSelected(bool ok, string[] files, string path)
        {
            if (ok)
            {
                if (files != null && files.Length > 0)
                {
                    UserSettings.SetKeyValue(UserSettings.Type.Music_FilePath, path);
                    for (int i = 0; i < files.Length; i++)
                    {
                        FileInfo fileInfo = new FileInfo(files[i]);
                        this.AddSelectedTask(files[i], fileInfo.Length, null);
                    }
                    this.SendSelectedList("music_import_local_files");
                }
            }
            else
            {
                MessageBox.Show(Resources.Error_Select_Folder);
            }
        }

        private void SelectMusicFolder()
        {
            string startFolder;
            string keyValue = UserSettings.GetKeyValue(UserSettings.Type.Music_FolderPath);
            // Unlike the file path, the saved folder is used without checking that it still
            // exists; with nothing saved, the user's My Music folder is the start.
            if (!string.IsNullOrEmpty(keyValue))
            {
                startFolder = keyValue;
            }
            else
            {
                startFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
            }
            FENVILIADialog.SelectFolder(startFolder, null, new SelectFolderCallback(this.OnFolderSelected));
        }

        private void OnFolderSelected(bool ok, string folder, object userdata)
        {
            if (ok)
            {
                if (folder != null)
                {
                    // While a scan is running the new folder is ignored silently, with no start
                    // event and no list sent.
                    if (this.mBgworker.IsBusy)
                    {
                        return;
                    }
                    // The start event goes out before the scan begins; the matching list is sent
                    // by OnScanFolderCompleted when the worker ends.
                    this.mJscallback("music_import_local_files_start", "{}");
                    this.mBgworker.RunWorkerAsync(folder);
                }
                else
                {
                    // Success with no folder sends the current selection, which ImportFolder has
                    // just reset, straight away.
                    this.SendSelectedList("music_import_local_files");
                }
            }
            else
            {
                MessageBox.Show(Resources.Error_Select_Folder);
            }
        }

        private void OnScanFolderDoWork(object sender, DoWorkEventArgs e)
        {
            // Concatenating with an empty string turns the argument into a string, so a null
            // argument becomes an empty string.
            string folder = "" + e.Argument;
            // The folder is saved from the worker thread before the scan starts, so it is kept
            // even if the scan finds nothing.
            UserSettings.SetKeyValue(UserSettings.Type.Music_FolderPath, folder);
            // The trailing backslash meets FindMusicFiles' precondition; for example, "C:\Music"
            // is scanned as "C:\Music\".
            this.FindMusicFiles(folder + "\\");
        }

        private void OnScanFolderCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // FindMusicFiles catches its own exceptions, so this runs after a normal finish and
            // sends whatever was queued, even if some folders failed.
            this.SendSelectedList("music_import_local_files");
        }

        /// <summary>
        /// Walks the tree depth-first, so every subfolder's files are queued before this folder's
        /// own files. folder must end with a backslash, because paths are built by appending names to
        /// it.
        /// </summary>
        private void FindMusicFiles(string folder)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(folder);
            try
            {
                // An exception while listing this folder's subfolders skips all of its own files.
                // A failure inside a subfolder is caught by that recursive call, so sibling
                // folders are still scanned.
                DirectoryInfo[] directories = directoryInfo.GetDirectories();
                for (int i = 0; i < directories.Length; i++)
                {
                    DirectoryInfo subdirectory = directories[i];
                    // The folder string already ends with a backslash. The subfolder's name and a
                    // new backslash are appended, so "C:\Music\" plus "Rock" becomes
                    // "C:\Music\Rock\".
                    this.FindMusicFiles(directoryInfo + subdirectory.ToString() + "\\");
                }
                // Each extension is searched separately, so a folder's files are queued grouped by
                // type: all mp3 files first, then wma, aac, ogg, wav and m4a.
                FileInfo[] mp3Files = directoryInfo.GetFiles("*.mp3");
                for (int i = 0; i < mp3Files.Length; i++)
                {
                    FileInfo mp3File = mp3Files[i];
                    this.AddSelectedTask(directoryInfo + mp3File.ToString(), mp3File.Length, null);
                }
                FileInfo[] wmaFiles = directoryInfo.GetFiles("*.wma");
                for (int i = 0; i < wmaFiles.Length; i++)
                {
                    FileInfo wmaFile = wmaFiles[i];
                    this.AddSelectedTask(directoryInfo + wmaFile.ToString(), wmaFile.Length, null);
                }
                FileInfo[] aacFiles = directoryInfo.GetFiles("*.aac");
                for (int i = 0; i < aacFiles.Length; i++)
                {
                    FileInfo aacFile = aacFiles[i];
                    this.AddSelectedTask(directoryInfo + aacFile.ToString(), aacFile.Length, null);
                }
                FileInfo[] oggFiles = directoryInfo.GetFiles("*.ogg");
                for (int i = 0; i < oggFiles.Length; i++)
                {
                    FileInfo oggFile = oggFiles[i];
                    this.AddSelectedTask(directoryInfo + oggFile.ToString(), oggFile.Length, null);
                }
                FileInfo[] wavFiles = directoryInfo.GetFiles("*.wav");
                for (int i = 0; i < wavFiles.Length; i++)
                {
                    FileInfo wavFile = wavFiles[i];
                    this.AddSelectedTask(directoryInfo + wavFile.ToString(), wavFile.Length, null);
                }
                FileInfo[] m4aFiles = directoryInfo.GetFiles("*.m4a");
                for (int i = 0; i < m4aFiles.Length; i++)
                {
                    FileInfo m4aFile = m4aFiles[i];
                    this.AddSelectedTask(directoryInfo + m4aFile.ToString(), m4aFile.Length, null);
                }
            }
            catch (Exception ex)
            {
                // The exception is only logged; files already queued from this folder or its
                // subfolders stay queued.
                LogEx.WARN("[Music]", "[music-import]FindFile Exception " + ex.Message);
            }
        }

        /// <summary>
        /// Copies the song's tags into the item info and queues the file. Only when a task id comes
        /// back is a ready, paused task view entry added, carrying the whole song serialised as
        /// JSON.
        /// </summary>
        public void AddFileToTaskView(SongItem song)
        {
            MusicFileItemInfo musicFileItemInfo = new MusicFileItemInfo();
            musicFileItemInfo.album = song.album;
            musicFileItemInfo.artist = song.artist;
            musicFileItemInfo.title = song.title;
            musicFileItemInfo.duration = song.duration;
            long taskId = this.AddSelectedTask(song.filename, song.filesize, musicFileItemInfo);
            // A result of -1 from AddSelectedTask is treated as no task added, and no task view
            // entry is made.
            if (taskId == -1L)
            {
                return;
            }
            ViewFactory.TasksView.AddTask(new TasksData
            {
                type = TaskTypeID.TasksType.music_local_to_device,
                id = taskId.ToString(),
                isShowCancelIcon = true,
                isShowRetryIcon = false,
                status = TaskTypeID.TasksStatus.ready,
                title = this.FindTask(taskId).Item.caption,
                message = Resources.Task_Wait_Device,
                state = Resources.Task_Paused,
                percentage = null,
                speed = null,
                dataContent = new TaskContent
                {
                    isSuccessFinished = false,
                    path = JsonConvert.SerializeObject(song),
                    title = song.caption,
                    type = TaskContent.Type.music_local_to_device
                }
            });
        }

        /// <summary>
        /// Rejects a null item, an id of zero or below, or an id already listed, logging a warning
        /// each time. Otherwise it builds a LOCAL task that shares the importer's transfer manager
        /// and music data and reports progress and completion back here.
        /// </summary>
        protected override void OnItemAdded(SongItem item)
        {
            if (item == null)
            {
                LogEx.WARN("[Music]", "[music-import]AddImportTask warning : item is null");
                return;
            }
            long id = item.id;
            lock (mImporttasklist)
            {
                if (id <= 0L || mImporttasklist.ContainsKey(id))
                {
                    LogEx.WARN("[Music]", "[music-import]AddImportTask warning : id exist #" + id);
                    return;
                }
            }
            MusicImportTask musicImportTask = new MusicImportTask(item);
            musicImportTask.Transfer = mTransferManager;
            musicImportTask.Usicdata = mMusicdata;
            musicImportTask.Progresscall = new ImportProgressHandler(this.UpdateTaskProgress);
            musicImportTask.Finishedcall = new ErrorCodeHandler(this.OnTranslateFinished);
            musicImportTask.ID = id;
            musicImportTask.Type = TaskType.LOCAL;
            // The id is added to all three collections under one lock, so they gain it together.
            lock (mImporttasklist)
            {
                mImporttasklist.Add(id, musicImportTask);
                mImportidlist.Add(id);
                mToimportlist.Add(id);
            }
        }

        /// <summary>
        /// Walks the ids in order and returns true once one LOCAL READY task has started. A READY
        /// task whose start fails is marked FAILED, reported finished with code 1, and the walk
        /// goes on. Tasks in other statuses are passed over, and false means nothing started.
        /// </summary>
        protected override bool CanStartImport()
        {
            bool started = false;
            // A copy of mImportidlist taken under the lock is enumerated, so tasks removed on
            // another thread during this loop do not disturb it.
            List<long> ids;
            lock (mImporttasklist)
            {
                ids = new List<long>(mImportidlist);
            }
            foreach (long current in ids)
            {
                MusicImportTask musicImportTask;
                lock (mImporttasklist)
                {
                    musicImportTask = (MusicImportTask)mImporttasklist[current];
                    // Non-local tasks are skipped while the lock is held; a null entry falls
                    // through to the warning below.
                    if (musicImportTask != null && musicImportTask.Type != TaskType.LOCAL)
                    {
                        continue;
                    }
                }
                if (musicImportTask == null)
                {
                    LogEx.WARN("[Music]", "[music-import]StartFirstTask warning : task is null id #" + current);
                }
                else
                {
                    if (musicImportTask.Status == TaskStatus.READY)
                    {
                        started = musicImportTask.StartTransfer(true);
                        // Status becomes TRANSLATE when the transfer started and FAILED when it
                        // did not.
                        musicImportTask.Status = ((!started) ? TaskStatus.FAILED : TaskStatus.TRANSLATE);
                        if (started)
                        {
                            ImportProgress importProgress = new ImportProgress();
                            importProgress.message = Resources.Task_to_Import;
                            importProgress.speed = -1L;
                            importProgress.percent = -1L;
                            importProgress.caption = musicImportTask.Item.caption;
                            this.ShowLocalTaskProgress(current, importProgress);
                        }
                        else
                        {
                            LogEx.WARN("[Music]", "[music-import]StartFirstTask warning : task start failed id #" + current);
                            this.ShowLocalTaskFinished(current, 1L, ResourcesMusic.Music_Import_Error_Local);
                        }
                    }
                    // started is set true only by a successful start, so the loop stops right
                    // after the first task that starts.
                    if (started)
                    {
                        break;
                    }
                }
            }
            if (!started)
            {
                LogEx.WARN("[Music]", "[music-import]StartFirstTask warning : no task started");
            }
            return started;
        }

        /// <summary>
        /// Reads the song id from the JSON. If the id is listed, a transferring task is stopped
        /// first, then the task is completed with code 0, removed and reported removed. The removal
        /// event is also sent when the id is not listed.
        /// </summary>
        protected override void OnRequestForwarded(string json)
        {
            SongItem songItem = JsonConvert.DeserializeObject<SongItem>(json);
            long id = songItem.id;
            if (mImportidlist.Contains(id))
            {
                MusicImportTask musicImportTask = (MusicImportTask)mImporttasklist[id];
                bool wasTransferring = musicImportTask.Status == TaskStatus.TRANSLATE;
                if (wasTransferring)
                {
                    musicImportTask.Stop();
                }
                this.CompleteTask(id, 0);
                musicImportTask.RemoveTask();
                this.ShowLocalTaskRemoved(songItem.id);
                // If the removed task was transferring, the importer is marked free so another
                // task can be started.
                if (wasTransferring)
                {
                    this.mImportstatus = ImportStatus.FREE;
                }
            }
            this.ShowLocalTaskRemoved(songItem.id);
        }

        /// <summary>
        /// After any failure, every local task is set back to READY and the counters are rebuilt.
        /// Then, if the importer is free or busy, a new start is tried, and the status becomes BUSY
        /// only when a task actually starts.
        /// </summary>
        protected override void OnTaskFailed(long id)
        {
            this.ResetAllTasks();
            if (this.mImportstatus == ImportStatus.FREE || this.IsImportBusy())
            {
                if (this.CanStartImport())
                {
                    this.mImportstatus = ImportStatus.BUSY;
                    return;
                }
                else
                {
                    LogEx.WARN("[Music]", "[music-import]ImportStartOne warning : StartFirstTask error");
                }
            }
        }

        /// <summary>
        /// Under the lock, both counters are zeroed and each LOCAL task is set to READY and counted
        /// in both. For example, three local tasks and one other task leave mImportcount and
        /// mTotalcount at 3.
        /// </summary>
        protected void ResetAllTasks()
        {
            lock (mImporttasklist)
            {
                this.mImportcount = 0L;
                this.mTotalcount = 0L;
                foreach (long current in mImportidlist)
                {
                    // An id with no entry, or with a null entry, is handed to RemoveTask rather
                    // than counted.
                    if (!mImporttasklist.ContainsKey(current))
                    {
                        LogEx.WARN("[Music]", "[music-import]ResetAllTask warning : task id not exist #" + current);
                        this.RemoveTask(current);
                    }
                    else
                    {
                        MusicImportTask musicImportTask = (MusicImportTask)mImporttasklist[current];
                        if (musicImportTask == null)
                        {
                            LogEx.WARN("[Music]", "[music-import]ResetAllTask warning : task is null id #" + current);
                            this.RemoveTask(current);
                        }
                        else
                        {
                            if (musicImportTask.Type == TaskType.LOCAL)
                            {
                                musicImportTask.Status = TaskStatus.READY;
                                this.mImportcount += 1L;
                                this.mTotalcount += 1L;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when none of the listed ids maps to a LOCAL task, and also when the id
        /// list is empty.
        /// </summary>
        protected override bool ShouldForceFinish()
        {
            lock (mImporttasklist)
            {
                foreach (long current in mImportidlist)
                {
                    MusicImportTask musicImportTask = (MusicImportTask)mImporttasklist[current];
                    if (musicImportTask != null && musicImportTask.Type == TaskType.LOCAL)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
