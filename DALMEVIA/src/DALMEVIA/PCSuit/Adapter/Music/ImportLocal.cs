/*
 * Lets the user pick music files or a whole folder on the PC and turns them into LOCAL import
 * tasks. Picked files are added in the dialog callback. A picked folder is scanned recursively on
 * a BackgroundWorker, and the collected list is sent through SendSelectedTask when the scan
 * completes. Tasks are held in mImporttasklist (by id), mImportidlist (order) and mToimportlist,
 * all guarded by a lock on mImporttasklist. ImportStartOne resets LOCAL tasks to READY and starts
 * at most one; ImportDeleteOne removes LOCAL tasks and calls StartNextTrans.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Adapter.Utils;
using DALMEVIA.PCSuit.Properties;
using MusicImport.Models;

namespace DALMEVIA.PCSuit.Adapter.Music
{
    internal class ImportLocal : ImportBase
    {
        /// <summary>
        /// Dialog filter in "label|patterns" form, listing the same six extensions FindMusicFile
        /// searches a folder for.
        /// </summary>
        private const string MUSIC_TYPE_FILTTER = "Music|*.mp3;*.wma;*.aac;*.ogg;*.wav;*.m4a";

        /// <summary>
        /// One worker is reused for every folder scan, and a new scan is refused while IsBusy is
        /// true.
        /// </summary>
        private readonly BackgroundWorker mBgworker;

        internal ImportLocal(CallJsCallback jscall) : base(jscall)
        {
            mBgworker = new BackgroundWorker();
            mBgworker.DoWork += BgworkerDoWork;
            mBgworker.RunWorkerCompleted += BgworkerRunWorkerCompleted;
        }

        /// <summary>
        /// The picked files are handled later in SelectFilesCallback, not when this call returns.
        /// </summary>
        internal void ImportSelectFiles(string cmd, string args)
        {
            ClearCurSelected();
            SelectFiles();
        }

        internal void ImportSelectDir(string cmd, string args)
        {
            ClearCurSelected();
            SelectDirAndFiles();
        }

        private void SelectFiles()
        {
            string usedir = null;
            // The stored value is the last picked file's path (see SelectFilesCallback). It is
            // passed to the dialog only if that file still exists; otherwise usedir stays null.
            string lastdir = UserSettings.GetKeyValue(UserSettings.Type.Music_FilePath);
            if (!string.IsNullOrEmpty(lastdir) && File.Exists(lastdir))
            {
                usedir = lastdir;
            }
            FENVILIADialog.SelectMultiFiles(MUSIC_TYPE_FILTTER, usedir, SelectFilesCallback);
        }

        private void SelectFilesCallback(bool isSuccess, string[] filenames, string filename)
        {
            // A null or empty selection returns without sending anything.
            if (filenames != null && filenames.Length > 0)
            {
                UserSettings.SetKeyValue(UserSettings.Type.Music_FilePath, filename);
                FileInfo info;
                foreach (string file in filenames)
                {
                    info = new FileInfo(file);
                    // FileInfo.Length throws FileNotFoundException if a picked file no longer
                    // exists.
                    AddSelectedTask(file, info.Length, null);
                }
                SendSelectedTask("music_import_local_files");
            }
        }

        private void SelectDirAndFiles()
        {
            string path;
            // Unlike SelectFiles, the saved folder is not checked for existence. With nothing
            // saved, the user's My Music folder is used.
            string lastdir = UserSettings.GetKeyValue(UserSettings.Type.Music_FolderPath);
            if (!string.IsNullOrEmpty(lastdir))
            {
                path = lastdir;
            }
            else
            {
                path = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
            }
            FENVILIADialog.SelectFolder(path, null, SelectDirAndFilesCallback);
        }

        private void SelectDirAndFilesCallback(bool isSuccess, string path, object argv)
        {
            if (path != null)
            {
                // A folder picked while a scan runs is dropped with a warning, and its files are
                // not added.
                if (mBgworker.IsBusy)
                {
                    LogEx.WARN("[Music]", "[music-import]SelectDirAndFilesCallback warning : scan still running");
                    return;
                }
                // The start message goes out before RunWorkerAsync; the results follow from
                // BgworkerRunWorkerCompleted.
                mJscallback("music_import_local_files_start", "{}");
                mBgworker.RunWorkerAsync(path);
            }
            else
            {
                // A cancelled folder dialog (null path) still sends the current selection list.
                SendSelectedTask("music_import_local_files");
            }
        }

        private void BgworkerDoWork(object sender, DoWorkEventArgs e)
        {
            // Concatenating with "" turns a null argument into an empty string. The folder is
            // saved before scanning, so it is remembered even if nothing is found.
            string dir = "" + e.Argument;
            UserSettings.SetKeyValue(UserSettings.Type.Music_FolderPath, dir);
            // The trailing backslash matters because FindMusicFile appends entry strings straight
            // onto the folder string without adding a separator.
            FindMusicFile(dir + "\\");
        }

        private void BgworkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SendSelectedTask("music_import_local_files");
        }

        /// <summary>
        /// Depth-first: each subfolder is scanned fully before this folder's own files, so deeper
        /// files come first. A single try covers the whole folder, so a failure in GetDirectories
        /// (for example, access denied) also skips this folder's files. A failure inside a child
        /// call is caught there and does not stop the parent.
        /// </summary>
        private void FindMusicFile(string dir)
        {
            DirectoryInfo folder = new DirectoryInfo(dir);
            try
            {
                DirectoryInfo[] folders = folder.GetDirectories();
                foreach (DirectoryInfo subdir in folders)
                {
                    FindMusicFile(folder + subdir.ToString() + "\\");
                }
                FileInfo[] files;
                // Each extension is searched separately, so within a folder the files come grouped
                // by type in the order mp3, wma, aac, ogg, wav, m4a.
                files = folder.GetFiles("*.mp3");
                foreach (FileInfo file in files)
                {
                    AddSelectedTask(folder + file.ToString(), file.Length, null);
                }
                files = folder.GetFiles("*.wma");
                foreach (FileInfo file in files)
                {
                    AddSelectedTask(folder + file.ToString(), file.Length, null);
                }
                files = folder.GetFiles("*.aac");
                foreach (FileInfo file in files)
                {
                    AddSelectedTask(folder + file.ToString(), file.Length, null);
                }
                files = folder.GetFiles("*.ogg");
                foreach (FileInfo file in files)
                {
                    AddSelectedTask(folder + file.ToString(), file.Length, null);
                }
                files = folder.GetFiles("*.wav");
                foreach (FileInfo file in files)
                {
                    AddSelectedTask(folder + file.ToString(), file.Length, null);
                }
                files = folder.GetFiles("*.m4a");
                foreach (FileInfo file in files)
                {
                    AddSelectedTask(folder + file.ToString(), file.Length, null);
                }
            }
            catch (Exception ex)
            {
                LogEx.WARN("[Music]", "[music-import]FindFile Exception " + ex.Message);
            }
        }

        /// <summary>
        /// Null items, ids of zero or below and ids already in the table are logged and dropped. A
        /// new task is wired to the shared transfer manager, music data and progress/finish
        /// callbacks, and marked LOCAL.
        /// </summary>
        protected override void AddSelectTaskToList(SongItem item)
        {
            if (item == null)
            {
                LogEx.WARN("[Music]", "[music-import]AddImportTask warning : item is null");
                return;
            }
            long id = item.id;
            lock (mImporttasklist)
            {
                if (id <= 0 || mImporttasklist.ContainsKey(id))
                {
                    LogEx.WARN("[Music]", "[music-import]AddImportTask warning : id exist #" + id);
                    return;
                }
            }
            ImportTask task = new ImportTask(item);
            task.Transfer = mTransferManager;
            task.Usicdata = mMusicdata;
            task.Progresscall = ProgressCallback;
            task.Finishedcall = FinishedCallback;
            task.ID = id;
            task.Type = TaskType.LOCAL;
            lock (mImporttasklist)
            {
                // All three collections are filled under one lock so the table, the order list and
                // mToimportlist agree.
                mImporttasklist.Add(id, task);
                mImportidlist.Add(id);
                mToimportlist.Add(id);
            }
        }

        /// <summary>
        /// Walks the ids in order and starts the first LOCAL task in READY state whose StartTrans
        /// succeeds. A failed start is marked TRANSERROR, reported finished with code 1, and the
        /// loop moves on. Example: with ids 5, 7 and 9 all READY, if 5 fails and 7 starts, the loop
        /// stops and 9 stays READY. Returns false if nothing started.
        /// </summary>
        protected override bool StartFirstTask()
        {
            bool ret = false;
            List<long> ids;
            lock (mImporttasklist)
            {
                // Iterating a copy keeps the lock released during StartTrans; each task is looked
                // up again under the lock.
                ids = new List<long>(mImportidlist);
            }
            foreach (long id in ids)
            {
                ImportTask task;
                lock (mImporttasklist)
                {
                    // Indexing the Hashtable gives null for an id removed meanwhile; the null
                    // check below logs it.
                    task = (ImportTask)mImporttasklist[id];
                    if (task != null && task.Type != TaskType.LOCAL)
                    {
                        continue;
                    }
                }
                if (task == null)
                {
                    LogEx.WARN("[Music]", "[music-import]StartFirstTask warning : task is null id #" + id);
                }
                else if (task.Status == TaskStatus.READY)
                {
                    ret = task.StartTrans(true);
                    task.Status = ret ? TaskStatus.TRANSLATE : TaskStatus.TRANSERROR;
                    if (ret)
                    {
                        ImportProgress progress = new ImportProgress();
                        progress.message = ResourcesMusic.Music_Import_Ready_Local;
                        progress.speed = -1;
                        progress.percent = -1;
                        progress.caption = task.Item.caption;
                        TaskViewLocalProgress(id, progress);
                    }
                    else
                    {
                        LogEx.WARN("[Music]", "[music-import]StartFirstTask warning : task start failed id #" + id);
                        TaskViewLocalFinishTask(id, 1, ResourcesMusic.Music_Import_Error_Local);
                    }
                }
                if (ret)
                {
                    break;
                }
            }
            if (!ret)
            {
                LogEx.WARN("[Music]", "[music-import]StartFirstTask warning : no task started");
            }
            return ret;
        }

        /// <summary>
        /// Removes every LOCAL task past NEW, not only the item named in args. Tasks that are not
        /// transferring are marked DELETE under the lock, and transferring ones are stopped after
        /// the lock is released. The args item is then removed from the view, StartNextTrans runs
        /// for its id, and the state becomes FREE.
        /// </summary>
        protected override void ImportDeleteOne(string args)
        {
            Hashtable deltask = new Hashtable();
            lock (mImporttasklist)
            {
                foreach (long id in mImportidlist)
                {
                    ImportTask task = (ImportTask)mImporttasklist[id];
                    if (task.Type == TaskType.LOCAL && task.Status != TaskStatus.NEW)
                    {
                        if (task.Status != TaskStatus.TRANSLATE)
                        {
                            task.Status = TaskStatus.DELETE;
                        }
                        deltask.Add(id, task);
                    }
                }
            }
            foreach (long id in deltask.Keys)
            {
                ImportTask task = (ImportTask)deltask[id];
                if (task.Status == TaskStatus.TRANSLATE)
                {
                    task.Stop();
                }
                RemoveID(id, 0);
            }
            SongItem item = Newtonsoft.Json.JsonConvert.DeserializeObject<SongItem>(args);
            TaskViewLocalRemoveTask(item.id);
            StartNextTrans(item.id);
            mImportstatus = ImportStatus.FREE;
        }

        /// <summary>
        /// ResetAllTask puts every LOCAL task back to READY, even one that is transferring. A start
        /// is attempted only if the state is FREE or CanRestartOne allows it. The ready message for
        /// id is sent either way.
        /// </summary>
        protected override void ImportStartOne(long id)
        {
            ResetAllTask();
            if (mImportstatus == ImportStatus.FREE || CanRestartOne())
            {
                bool ret = StartFirstTask();
                if (ret)
                {
                    mImportstatus = ImportStatus.BUSY;
                }
                else
                {
                    LogEx.WARN("[Music]", "[music-import]ImportStartOne warning : StartFirstTask error");
                }
            }
            ImportProgress progress = new ImportProgress();
            progress.message = ResourcesMusic.Music_Import_Ready_Local;
            progress.speed = -1;
            progress.percent = -1;
            TaskViewLocalProgress(id, progress);
        }

        /// <summary>
        /// Both counters end equal to the number of LOCAL tasks; for example, 3 local and 2 other
        /// tasks give 3 and 3. Ids with no entry or a null entry are logged and passed to RemoveID.
        /// </summary>
        protected void ResetAllTask()
        {
            lock (mImporttasklist)
            {
                mRunningcount = 0;
                mTotalcount = 0;
                foreach (long id in mImportidlist)
                {
                    if (!mImporttasklist.ContainsKey(id))
                    {
                        LogEx.WARN("[Music]", "[music-import]ResetAllTask warning : task id not exist #" + id);
                        RemoveID(id);
                        continue;
                    }
                    ImportTask task = (ImportTask)mImporttasklist[id];
                    if (task == null)
                    {
                        LogEx.WARN("[Music]", "[music-import]ResetAllTask warning : task is null id #" + id);
                        RemoveID(id);
                        continue;
                    }
                    if (task.Type == TaskType.LOCAL)
                    {
                        task.Status = TaskStatus.READY;
                        mRunningcount++;
                        mTotalcount++;
                    }
                }
            }
        }

        /// <summary>
        /// An empty list, or one holding only other task types or null entries, also gives true.
        /// </summary>
        protected override bool LocalTransFinished()
        {
            lock (mImporttasklist)
            {
                foreach (long id in mImportidlist)
                {
                    ImportTask task = (ImportTask)mImporttasklist[id];
                    if (task != null && task.Type == TaskType.LOCAL)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
