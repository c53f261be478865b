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
        private const string MUSIC_TYPE_FILTTER = "Music|*.mp3;*.wma;*.aac;*.ogg;*.wav;*.m4a";


        private readonly BackgroundWorker mBgworker;

        internal MusicImporter(CommandHandler d)
            : base(d)
        {
            // Handlers are attached once here. The same worker is reused for every folder scan.
            mBgworker = new BackgroundWorker();
            this.mBgworker.DoWork += new DoWorkEventHandler(this.OnScanFolderDoWork);
            this.mBgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.OnScanFolderCompleted);
        }

        internal void ImportFiles(string d, string e)
        {
            // The previous selection is cleared before each new pick, so the list sent back holds
            // only this pick's files.
            this.ResetSelectedList();
            this.SelectMusicFiles();
        }

        internal void ImportFolder(string d, string e)
        {
            this.ResetSelectedList();
            this.SelectMusicFolder();
        }

        private void SelectMusicFiles()
        {
            string folderpath = null;
            // A saved location is used only if it still exists on disk. Otherwise the dialog opens
            // with no start folder.
            string text = UserSettings.GetKeyValue(UserSettings.Type.Music_FilePath);
            if (!string.IsNullOrEmpty(text) && File.Exists(text))
            {
                folderpath = text;
            }
            FENVILIADialog.SelectMultiFiles(MUSIC_TYPE_FILTTER, folderpath, new SelectMultiFileCallback(this.OnFilesSelected));
        }

        private void OnFilesSelected(bool ok, string[] files, string path)
        {
            if (ok)
            {
                if (files != null && files.Length > 0)
                {
                    // The chosen location is saved only after at least one file was picked.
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
            string text;
            string keyValue = UserSettings.GetKeyValue(UserSettings.Type.Music_FolderPath);
            if (!string.IsNullOrEmpty(keyValue))
            {
                text = keyValue;
            }
            else
            {
                // With no saved folder, the dialog starts in the user's Music folder.
                text = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
            }
            FENVILIADialog.SelectFolder(text, null, new SelectFolderCallback(this.OnFolderSelected));
        }

        private void OnFolderSelected(bool ok, string folder, object userdata)
        {
            if (ok)
            {
                if (folder != null)
                {
                    if (this.mBgworker.IsBusy)
                    {
                        return;
                    }
                    // Tells the page a scan has begun, so it can wait for the list sent when the
                    // worker completes.
                    this.mJscallback("music_import_local_files_start", "{}");
                    this.mBgworker.RunWorkerAsync(folder);
                }
                else
                {
                    // When no folder is returned, the current selected list is sent unchanged.
                    this.SendSelectedList("music_import_local_files");
                }
            }
            else
            {
                MessageBox.Show(Resources.Error_Select_Folder);
            }
        }

        /// <summary>
        /// Runs on the worker thread. "" + e.Argument turns a null argument into an empty string
        /// instead of throwing.
        /// </summary>
        private void OnScanFolderDoWork(object d, DoWorkEventArgs e)
        {
            string text = "" + e.Argument;
            UserSettings.SetKeyValue(UserSettings.Type.Music_FolderPath, text);
            // The trailing backslash is what lets FindMusicFiles append child names directly.
            this.FindMusicFiles(text + "\\");
        }

        /// <summary>
        /// Raised after the scan finishes, even if it ended early, so the collected list is always
        /// sent to the page.
        /// </summary>
        private void OnScanFolderCompleted(object d, RunWorkerCompletedEventArgs e)
        {
            this.SendSelectedList("music_import_local_files");
        }

        /// <summary>
        /// Walks the tree depth-first, so every subfolder's files are queued before this folder's
        /// own files. d must end with a backslash, because paths are built by appending names to
        /// it.
        /// </summary>
        private void FindMusicFiles(string d)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(d);
            try
            {
                DirectoryInfo[] directories = directoryInfo.GetDirectories();
                for (int i = 0; i < directories.Length; i++)
                {
                    DirectoryInfo directoryInfo2 = directories[i];
                    // A DirectoryInfo's string form is the path it was created from, here ending
                    // in a backslash. For example "C:\Music\" plus "Rock" plus "\" gives
                    // "C:\Music\Rock\".
                    this.FindMusicFiles(directoryInfo + directoryInfo2.ToString() + "\\");
                }
                // The extensions are scanned in the same order as MUSIC_TYPE_FILTTER, so a
                // folder's files end up grouped by type in that order.
                FileInfo[] files = directoryInfo.GetFiles("*.mp3");
                for (int i = 0; i < files.Length; i++)
                {
                    FileInfo fileInfo = files[i];
                    this.AddSelectedTask(directoryInfo + fileInfo.ToString(), fileInfo.Length, null);
                }
                FileInfo[] files2 = directoryInfo.GetFiles("*.wma");
                for (int i = 0; i < files2.Length; i++)
                {
                    FileInfo fileInfo2 = files2[i];
                    this.AddSelectedTask(directoryInfo + fileInfo2.ToString(), fileInfo2.Length, null);
                }
                FileInfo[] files3 = directoryInfo.GetFiles("*.aac");
                for (int i = 0; i < files3.Length; i++)
                {
                    FileInfo fileInfo3 = files3[i];
                    this.AddSelectedTask(directoryInfo + fileInfo3.ToString(), fileInfo3.Length, null);
                }
                FileInfo[] files4 = directoryInfo.GetFiles("*.ogg");
                for (int i = 0; i < files4.Length; i++)
                {
                    FileInfo fileInfo4 = files4[i];
                    this.AddSelectedTask(directoryInfo + fileInfo4.ToString(), fileInfo4.Length, null);
                }
                FileInfo[] files5 = directoryInfo.GetFiles("*.wav");
                for (int i = 0; i < files5.Length; i++)
                {
                    FileInfo fileInfo5 = files5[i];
                    this.AddSelectedTask(directoryInfo + fileInfo5.ToString(), fileInfo5.Length, null);
                }
                FileInfo[] files6 = directoryInfo.GetFiles("*.m4a");
                for (int i = 0; i < files6.Length; i++)
                {
                    FileInfo fileInfo6 = files6[i];
                    this.AddSelectedTask(directoryInfo + fileInfo6.ToString(), fileInfo6.Length, null);
                }
            }
            catch (Exception ex)
            {
                LogEx.WARN("[Music]", "[music-import]FindFile Exception " + ex.Message);
            }
        }

        public void AddFileToTaskView(SongItem d)
        {
            MusicFileItemInfo musicFileItemInfo = new MusicFileItemInfo();
            musicFileItemInfo.album = d.album;
            musicFileItemInfo.artist = d.artist;
            musicFileItemInfo.title = d.title;
            musicFileItemInfo.duration = d.duration;
            long num = this.AddSelectedTask(d.filename, d.filesize, musicFileItemInfo);
            // -1 means no task was added, so nothing is shown in the task view.
            if (num == -1L)
            {
                return;
            }
            // The task is listed as ready and paused until a device is available to receive it.
            ViewFactory.TasksView.AddTask(new TasksData
            {
                type = TaskTypeID.TasksType.music_local_to_device,
                id = num.ToString(),
                isShowCancelIcon = true,
                isShowRetryIcon = false,
                status = TaskTypeID.TasksStatus.ready,
                title = this.FindTask(num).Item.caption,
                message = Resources.Task_Wait_Device,
                state = Resources.Task_Paused,
                percentage = null,
                speed = null,
                dataContent = new TaskContent
                {
                    isSuccessFinished = false,
                    path = JsonConvert.SerializeObject(d),
                    title = d.caption,
                    type = TaskContent.Type.music_local_to_device
                }
            });
        }

        protected override void OnItemAdded(SongItem d)
        {
            if (d == null)
            {
                LogEx.WARN("[Music]", "[music-import]AddImportTask warning : item is null");
                return;
            }
            // The id must be positive and not already queued. Duplicates and non-positive ids are
            // logged and dropped.
            long id = d.id;
            Hashtable obj = mImporttasklist;
            lock (obj)
            {
                if (id <= 0L || mImporttasklist.ContainsKey(id))
                {
                    LogEx.WARN("[Music]", "[music-import]AddImportTask warning : id exist #" + id);
                    return;
                }
            }
            MusicImportTask musicImportTask = new MusicImportTask(d);
            musicImportTask.Transfer = mTransferManager;
            musicImportTask.Usicdata = mMusicdata;
            musicImportTask.Progresscall = new ImportProgressHandler(this.UpdateTaskProgress);
            musicImportTask.Finishedcall = new ErrorCodeHandler(this.OnTranslateFinished);
            musicImportTask.ID = id;
            musicImportTask.Type = TaskType.LOCAL;
            // The task table and both id lists are updated together under one lock, so they always
            // hold the same ids.
            Hashtable obj2 = mImporttasklist;
            lock (obj2)
            {
                mImporttasklist.Add(id, musicImportTask);
                mImportidlist.Add(id);
                mToimportlist.Add(id);
            }
        }

        /// <summary>
        /// Starts at most one task: the first local READY task, in the order of mImportidlist.
        /// Tasks that are not local are skipped.
        /// </summary>
        protected override bool CanStartImport()
        {
            bool flag = false;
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
                Hashtable obj = mImporttasklist;
                lock (obj)
                {
                    musicImportTask = (MusicImportTask)mImporttasklist[current];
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
                        flag = musicImportTask.StartTransfer(true);
                        // A task whose start fails is marked FAILED and reported with error code
                        // 1. The search then moves on to the next READY task.
                        musicImportTask.Status = ((!flag) ? TaskStatus.FAILED : TaskStatus.TRANSLATE);
                        if (flag)
                        {
                            ImportProgress importProgress = new ImportProgress();
                            importProgress.message = Resources.Task_to_Import;
                            // -1 for speed and percent marks them as unknown when the task has
                            // only just started.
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
                    // Stop at the first task that actually started, so only one transfer runs at a
                    // time.
                    if (flag)
                    {
                        break;
                    }
                }
            }
            if (!flag)
            {
                LogEx.WARN("[Music]", "[music-import]StartFirstTask warning : no task started");
            }
            return flag;
        }

        /// <summary>
        /// Removes one task, identified by the id inside the JSON song item.
        /// </summary>
        protected override void OnRequestForwarded(string d)
        {
            SongItem songItem = JsonConvert.DeserializeObject<SongItem>(d);
            long id = songItem.id;
            if (mImportidlist.Contains(id))
            {
                MusicImportTask musicImportTask = (MusicImportTask)mImporttasklist[id];
                // Only a task that is transferring has anything to stop. Queued tasks are simply
                // completed and removed.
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
            // The removal is shown in the view even when the id was not in the import list.
            this.ShowLocalTaskRemoved(songItem.id);
        }

        /// <summary>
        /// After a failure, every local task is set back to READY. Then one is started if the
        /// importer is free or still marked busy.
        /// </summary>
        protected override void OnTaskFailed(long d)
        {
            this.ResetAllTasks();
            if (this.mImportstatus == ImportStatus.FREE || this.IsImportBusy())
            {
                bool flag = this.CanStartImport();
                if (flag)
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
        /// Rebuilds both counters from scratch. With 3 local tasks in the list, both counters end
        /// at 3. Ids without a usable task are removed.
        /// </summary>
        protected void ResetAllTasks()
        {
            Hashtable obj = mImporttasklist;
            lock (obj)
            {
                this.mImportcount = 0L;
                this.mTotalcount = 0L;
                foreach (long current in mImportidlist)
                {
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
        /// Returns true only when no non-null local task remains in the list.
        /// </summary>
        protected override bool ShouldForceFinish()
        {
            Hashtable obj = mImporttasklist;
            bool result;
            lock (obj)
            {
                foreach (long current in mImportidlist)
                {
                    MusicImportTask musicImportTask = (MusicImportTask)mImporttasklist[current];
                    if (musicImportTask != null && musicImportTask.Type == TaskType.LOCAL)
                    {
                        bool flag = false;
                        result = flag;
                        return result;
                    }
                }
            }
            result = true;
            return result;
        }
    }
}
