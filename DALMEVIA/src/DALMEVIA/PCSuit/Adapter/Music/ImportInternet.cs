/*
 * Queues internet music downloads and hands each finished file to a shared import (transfer)
 * pipeline. Page commands arrive through the Import* methods. Searches run on a BackgroundWorker
 * through MusicParserMgr. Portal items are deserialized from JSON, given a fresh id and a
 * sanitized file name, registered in the shared task table and then started. The number of
 * simultaneous downloads is capped by MAX_TASK_COUNT through the shared mRunningcount counter.
 * When a download ends, DownFinishedCallback queues the file in mToimportlist and calls
 * StartNextDown to refill the freed slot. The task table, id list and transfer queue are static
 * fields of ImportBase, and mImporttasklist serves as their lock object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using CoreUtils.Common;
using Newtonsoft.Json;
using DALMEVIA.PCSuit.Music;
using DALMEVIA.PCSuit.Properties;
using MusicImport.Models;

namespace DALMEVIA.PCSuit.Adapter.Music
{
  internal class ImportInternet : ImportBase
  {
    private const long MAX_TASK_COUNT = 2L;
    /// <summary>
    /// There is a single search worker, so a new search cannot start while an earlier one is still
    /// running.
    /// </summary>
    private readonly BackgroundWorker mBgworkersearch;
    private readonly MusicParserMgr mUrlparser;
    /// <summary>
    /// Read once at construction. The download file names built below are appended to it by plain
    /// string concatenation, with no separator added.
    /// </summary>
    private readonly string mMusicdownloadpath;

    internal ImportInternet(CallJsCallback jscall)
      : base(jscall)
    {
      // The parser reports search results through SendMusicSearchResult, which passes them
      // straight to the base AddSearchResult.
      this.mUrlparser = new MusicParserMgr(jscall, new SendFileObjectsCallBack(this.SendMusicSearchResult));
      this.mBgworkersearch = new BackgroundWorker();
      this.mBgworkersearch.DoWork += new DoWorkEventHandler(this.BgworkersearchDoWork);
      this.mBgworkersearch.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.BgworkersearchRunWorkerCompleted);
      this.mMusicdownloadpath = Config.GetOfflineMusicPath();
    }

    /// <summary>
    /// Copies the string and replaces each character found in Path.GetInvalidFileNameChars with
    /// '_'; for example "AC/DC" becomes "AC_DC". Null is returned unchanged, and when it is then
    /// concatenated into a path it adds nothing.
    /// </summary>
    private static string FileNamePart(string value)
    {
      if (value == null)
        return value;
      char[] invalid = Path.GetInvalidFileNameChars();
      char[] chars = value.ToCharArray();
      for (int i = 0; i < chars.Length; ++i)
      {
        if (Array.IndexOf<char>(invalid, chars[i]) >= 0)
          chars[i] = '_';
      }
      return new string(chars);
    }

    /// <summary>
    /// Runs SearchMp3 on the worker thread with the raw args. If the worker is still busy,
    /// RunWorkerAsync throws InvalidOperationException; that is logged and the request is dropped.
    /// </summary>
    internal void ImportSearchSong(string cmd, string args)
    {
      try
      {
        this.mBgworkersearch.RunWorkerAsync(args);
      }
      catch (InvalidOperationException ex)
      {
        LogEx.WARN("[Music]", "[music-import]ImportSearchSong warning : Exception Message #" + ex.Message);
      }
    }

    /// <summary>
    /// Deserializes a single SongItem and passes it to the base selection helpers under the
    /// "music_import_internet_search_select" command. Any failure, including malformed JSON, is
    /// logged at TRACE level and swallowed.
    /// </summary>
    internal void ImportSearchSelect(string cmd, string args)
    {
      try
      {
        SongItem itemObject = JsonConvert.DeserializeObject<SongItem>(args);
        this.AddSearchSelectedTask(itemObject, "music_import_internet_search_select");
        this.SendSelectedTask("music_import_internet_search_select");
      }
      catch (Exception ex)
      {
        LogEx.TRACE("[Music]", "[music-import]ImportSearchSelect Exception Message #" + ex.Message);
      }
    }

    internal void ImportSearchQuit(string cmd, string args)
    {
      this.ClearCurSearchMap();
      this.mUrlparser.SearchCancel();
    }

    internal void ImportPortalMusic(string cmd, string args)
    {
      this.AddAndStartPortalMusic(cmd, args);
    }

    internal void ImportPortalMusicArray(string cmd, string args)
    {
      this.AddAndStartPortalMusicArray(cmd, args);
    }

    internal void ImportPortalMusicSearch(string cmd, string args)
    {
      this.AddAndStartSearchMusic(args);
    }

    /// <summary>
    /// CancellationPending is checked only after SearchMp3 has returned, so a pending cancel marks
    /// the result as cancelled but does not shorten the search.
    /// </summary>
    private void BgworkersearchDoWork(object sender, DoWorkEventArgs e)
    {
      BackgroundWorker backgroundWorker = sender as BackgroundWorker;
      string args = (string) e.Argument;
      e.Result = this.mUrlparser.SearchMp3(args);
      if (backgroundWorker != null && backgroundWorker.CancellationPending)
        e.Cancel = true;
    }

    /// <summary>
    /// Sends the selected-task update whether the search completed, was cancelled or failed.
    /// </summary>
    private void BgworkersearchRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      this.SendSelectedTask("music_import_internet_search");
    }

    private void SendMusicSearchResult(List<MusicFileItemInfo> existItems, bool pre, bool next)
    {
      this.AddSearchResult(existItems, pre, next);
    }

    /// <summary>
    /// Checks the id under the lock, builds the task outside it, then checks again before adding,
    /// because another thread may have registered the same id in between. Null items, ids of zero
    /// or below, and duplicate ids are logged or ignored. Each accepted id goes into both the table
    /// and the ordered id list, which the start methods walk in order.
    /// </summary>
    protected override void AddSelectTaskToList(SongItem item)
    {
      if (item == null)
      {
        LogEx.WARN("[Music]", "[music-import]AddImportTask warning : item is null");
      }
      else
      {
        long id;
        lock (ImportBase.mImporttasklist)
        {
          id = item.id;
          if (id <= 0L || ImportBase.mImporttasklist.ContainsKey(id))
          {
            LogEx.WARN("[Music]", "[music-import]AddImportTask warning : id exist #" + id);
            return;
          }
        }
        // The table key, the task's ID and item.id are all the same value, so the start methods
        // can use taskId and Item.id interchangeably as keys in mMapfilenames.
        ImportTaskDownload importTaskDownload = new ImportTaskDownload(item);
        importTaskDownload.Transfer = ImportBase.mTransferManager;
        importTaskDownload.Usicdata = ImportBase.mMusicdata;
        importTaskDownload.Progresscall = new TaskProgressCallback(this.ProgressCallback);
        importTaskDownload.Finishedcall = new TaskFinishedCallback(this.FinishedCallback);
        importTaskDownload.Downprogresscall = new TaskProgressCallback(this.DownProgressCallback);
        importTaskDownload.Downfinishedcall = new TaskFinishedCallback(this.DownFinishedCallback);
        importTaskDownload.ID = id;
        importTaskDownload.Type = TaskType.INTERNET;
        lock (ImportBase.mImporttasklist)
        {
          if (ImportBase.mImporttasklist.ContainsKey(id))
            return;
          ImportBase.mImporttasklist.Add(id, importTaskDownload);
          ImportBase.mImportidlist.Add(id);
        }
      }
    }

    protected override bool CanRestartOne()
    {
      LogEx.WARN("[Music]", "[music-import]CanRestartOne trace : mRunningcount #" + mRunningcount);
      // MAX_TASK_COUNT (two) is the limit on simultaneous downloads.
      return mRunningcount < MAX_TASK_COUNT;
    }

    /// <summary>
    /// Clamps a negative running count back to zero before testing it, so an extra decrement cannot
    /// leave the count below zero. Returns true only when no download is counted as running.
    /// </summary>
    protected override bool DownloadFinished()
    {
      if (mRunningcount < 0L)
      {
        LogEx.WARN("[Music]", "[music-import]DownloadFinished warning : mRunningcount wrong #" + mRunningcount);
        mRunningcount = 0L;
      }
      return mRunningcount == 0L;
    }

    /// <summary>
    /// Starts READY internet tasks in id-list order until MAX_TASK_COUNT downloads are running.
    /// With the cap of two and nothing running, at most two tasks start per call. A task whose
    /// start fails is marked ERROR and the loop moves on to the next one. Returns true if at least
    /// one task started.
    /// </summary>
    protected override bool StartFirstTask()
    {
      bool anyStarted = false;
      List<long> ids;
      // Works on a snapshot of the id list so that adds or removals on other threads cannot
      // disturb the foreach loop.
      lock (ImportBase.mImporttasklist)
        ids = new List<long>((IEnumerable<long>) ImportBase.mImportidlist);
      foreach (long taskId in ids)
      {
        ImportTaskDownload importTaskDownload;
        lock (ImportBase.mImporttasklist)
        {
          ImportTask importTask = (ImportTask) ImportBase.mImporttasklist[taskId];
          // Tasks of other types are skipped. A null entry passes this test and is logged by the
          // null check that follows.
          if (importTask != null && importTask.Type != TaskType.INTERNET)
            continue;
          importTaskDownload = (ImportTaskDownload) importTask;
        }
        if (importTaskDownload == null)
        {
          LogEx.WARN("[Music]", "[music-import]StartFirstTask warning : task is null id #" + taskId);
        }
        else
        {
          if (importTaskDownload.Status == TaskStatus.READY)
          {
            // If another tracked task already uses this file name, tries "artist - title
            // (n).format" for n from 1 to 49. For example, a second "unknown - unknown.mp3"
            // becomes "unknown - unknown (1).mp3". If all 49 names are taken, the original name is
            // kept.
            if (this.mMapfilenames != null && importTaskDownload.Item.filename != null && this.mMapfilenames.ContainsValue(importTaskDownload.Item.filename))
            {
              int copyNumber = 0;
              while (++copyNumber < 50)
              {
                string candidateName = this.mMusicdownloadpath + ImportInternet.FileNamePart(importTaskDownload.Item.artist) + " - " + ImportInternet.FileNamePart(importTaskDownload.Item.title) + " (" + copyNumber + ")." + ImportInternet.FileNamePart(importTaskDownload.Item.format);
                if (!this.mMapfilenames.ContainsValue(candidateName))
                {
                  importTaskDownload.Item.filename = candidateName;
                  break;
                }
              }
            }
            // Records the final name under the task id so that later tasks can detect the
            // collision.
            if (this.mMapfilenames != null && !this.mMapfilenames.ContainsKey(taskId))
              this.mMapfilenames.Add(importTaskDownload.Item.id, importTaskDownload.Item.filename);
            // started is 1 or 0 and is added directly to the running count.
            int started = importTaskDownload.StartDown(true) ? 1 : 0;
            mRunningcount += started;
            importTaskDownload.Status = started != 0 ? TaskStatus.DOWNLOAD : TaskStatus.ERROR;
            if (started != 0)
            {
              ImportProgress importProgress = new ImportProgress();
              importProgress.message = ResourcesMusic.Music_Import_Ready_Internet;
              importProgress.percent = -1L;
              importProgress.speed = -1L;
              this.TaskViewInternetProgress(taskId, importProgress);
            }
            else
            {
              LogEx.WARN("[Music]", "[music-import]StartFirstTask warning : task start failed id #" + taskId);
              // Error code 1 together with the internet-error text marks the row as failed in the
              // view.
              this.TaskViewInternetFinishTask(taskId, 1L, ResourcesMusic.Music_Import_Error_Internet);
            }
            if (!anyStarted && started != 0)
              anyStarted = true;
            // Stops once the cap is reached, leaving the remaining READY tasks for StartNextDown.
            if (mRunningcount >= MAX_TASK_COUNT)
              break;
          }
        }
      }
      if (!anyStarted)
        LogEx.WARN("[Music]", "[music-import]StartFirstTask warning : no task started");
      return anyStarted;
    }

    /// <summary>
    /// Restarts one task by id. If its file is missing, it downloads the file again. If the file is
    /// already on disk, it skips the download and enters the transfer queue. Returns true only when
    /// a download or a transfer actually started; being parked as READYTRANS counts as false.
    /// </summary>
    protected override bool RestartOneTask(long id)
    {
      bool started = false;
      // This lookup runs outside the lock. The type check below runs under it.
      if (id <= 0L || !ImportBase.mImporttasklist.ContainsKey(id))
      {
        LogEx.WARN("[Music]", "[music-import]RestartOneTask warning : id not exist id #" + id);
        return false;
      }
      ImportTaskDownload importTaskDownload;
      lock (ImportBase.mImporttasklist)
      {
        if (((ImportTask) ImportBase.mImporttasklist[id]).Type != TaskType.INTERNET)
        {
          LogEx.WARN("[Music]", "[music-import]RestartOneTask warning : type wrong id #" + id);
          return false;
        }
        importTaskDownload = (ImportTaskDownload) ImportBase.mImporttasklist[id];
      }
      if (importTaskDownload == null)
      {
        LogEx.WARN("[Music]", "[music-import]RestartOneTask warning : task is null #" + id);
        return false;
      }
      bool needDownload = true;
      try
      {
        // If the existence check throws, needDownload stays true and the file is downloaded again.
        needDownload = !File.Exists(importTaskDownload.Item.filename);
      }
      catch (Exception ex)
      {
        LogEx.WARN("[Music]", "[music-import]RestartOneTask needdownload : Exception #" + ex.Message);
      }
      // A successful download start takes one slot in mRunningcount, just as it does in
      // StartFirstTask.
      if (needDownload)
      {
        started = importTaskDownload.StartDown(true);
        mRunningcount += started ? 1L : 0L;
        importTaskDownload.Status = started ? TaskStatus.DOWNLOAD : TaskStatus.ERROR;
        if (started)
        {
          ImportProgress importProgress = new ImportProgress();
          importProgress.message = ResourcesMusic.Music_Import_Ready_Internet;
          importProgress.speed = -1L;
          importProgress.percent = -1L;
          this.TaskViewInternetProgress(id, importProgress);
        }
        else
        {
          LogEx.WARN("[Music]", "[music-import]RestartOneTask warning : task start failed id #" + id);
          this.TaskViewInternetFinishTask(id, 1L, ResourcesMusic.Music_Import_Error_Internet);
        }
      }
      else
      {
        ImportProgress importProgress = new ImportProgress();
        importProgress.message = ResourcesMusic.Music_Import_Local_Wait;
        importProgress.percent = -1L;
        importProgress.speed = -1L;
        this.TaskViewInternetProgress(id, importProgress);
        lock (ImportBase.mImporttasklist)
        {
          // The id goes to the head of the queue. A transfer starts only when this id is the only
          // entry, meaning no other transfer is queued or running; otherwise the task waits as
          // READYTRANS.
          ImportBase.mToimportlist.Insert(0, id);
          if (ImportBase.mToimportlist.Count == 1)
          {
            started = importTaskDownload.StartTrans(true);
            importTaskDownload.Status = started ? TaskStatus.TRANSLATE : TaskStatus.ERROR;
            if (started)
            {
              ImportProgress transferProgress = new ImportProgress();
              transferProgress.message = ResourcesMusic.Music_Import_Ready_Local;
              transferProgress.speed = -1L;
              transferProgress.percent = -1L;
              transferProgress.caption = importTaskDownload.Item.caption;
              this.TaskViewInternetProgress(id, transferProgress);
            }
            else
            {
              // Removing the failed id keeps it from blocking the queue check for the next task.
              ImportBase.mToimportlist.Remove(id);
              LogEx.WARN("[Music]", "[music-import]RestartOneTask warning : task start local failed id #" + id);
              this.TaskViewInternetFinishTask(id, 1L, ResourcesMusic.Music_Import_Error_Local);
            }
          }
          else
            importTaskDownload.Status = TaskStatus.READYTRANS;
        }
      }
      if (!started)
        LogEx.WARN("[Music]", "[music-import]RestartOneTask warning : task start failed id #" + id);
      return started;
    }

    /// <summary>
    /// Starts at most one task: the loop breaks after the first successful download start or
    /// transfer start. Unlike StartFirstTask, it walks the live id list without a snapshot and does
    /// not check MAX_TASK_COUNT. A task already recorded in mMapfilenames whose file exists on disk
    /// is sent straight to the transfer queue instead of being downloaded again.
    /// </summary>
    protected bool StartNextDown()
    {
      bool started = false;
      foreach (long taskId in ImportBase.mImportidlist)
      {
        ImportTaskDownload importTaskDownload;
        lock (ImportBase.mImporttasklist)
        {
          if (((ImportTask) ImportBase.mImporttasklist[taskId]).Type != TaskType.INTERNET)
            continue;
          importTaskDownload = (ImportTaskDownload) ImportBase.mImporttasklist[taskId];
        }
        if (importTaskDownload == null)
        {
          LogEx.WARN("[Music]", "[music-import]StartNextDown warning : task is null #" + taskId);
        }
        else
        {
          if (importTaskDownload.Status == TaskStatus.READY)
          {
            // Uses the same collision renaming as StartFirstTask, with numbered copies 1 to 49.
            if (this.mMapfilenames != null && importTaskDownload.Item.filename != null && this.mMapfilenames.ContainsValue(importTaskDownload.Item.filename))
            {
              int copyNumber = 0;
              while (++copyNumber < 50)
              {
                string candidateName = this.mMusicdownloadpath + ImportInternet.FileNamePart(importTaskDownload.Item.artist) + " - " + ImportInternet.FileNamePart(importTaskDownload.Item.title) + " (" + copyNumber + ")." + ImportInternet.FileNamePart(importTaskDownload.Item.format);
                if (!this.mMapfilenames.ContainsValue(candidateName))
                {
                  importTaskDownload.Item.filename = candidateName;
                  break;
                }
              }
            }
            if (this.mMapfilenames != null)
            {
              // The task is downloaded when it has not been recorded yet or when its file is
              // missing. Otherwise the file is taken as already downloaded.
              if (!this.mMapfilenames.ContainsKey(taskId) || !File.Exists(importTaskDownload.Item.filename))
              {
                if (!this.mMapfilenames.ContainsKey(taskId))
                  this.mMapfilenames.Add(importTaskDownload.Item.id, importTaskDownload.Item.filename);
                started = importTaskDownload.StartDown(true);
                mRunningcount += started ? 1L : 0L;
                importTaskDownload.Status = started ? TaskStatus.DOWNLOAD : TaskStatus.ERROR;
                if (started)
                {
                  ImportProgress importProgress = new ImportProgress();
                  importProgress.message = ResourcesMusic.Music_Import_Ready_Internet;
                  importProgress.percent = -1L;
                  importProgress.speed = -1L;
                  this.TaskViewInternetProgress(taskId, importProgress);
                  break;
                }
                // A failed start is reported and the loop continues, so the next READY task can
                // still take the slot.
                LogEx.WARN("[Music]", "[music-import]StartOneTask warning : task start failed id #" + taskId);
                this.TaskViewInternetFinishTask(taskId, 1L, ResourcesMusic.Music_Import_Error_Internet);
              }
              else
              {
                ImportProgress importProgress = new ImportProgress();
                importProgress.message = ResourcesMusic.Music_Import_Local_Wait;
                importProgress.percent = -1L;
                importProgress.speed = -1L;
                this.TaskViewInternetProgress(taskId, importProgress);
                lock (ImportBase.mImporttasklist)
                {
                  // Follows the same queue rule as RestartOneTask: insert at the head, and start
                  // only when this id is the sole entry.
                  ImportBase.mToimportlist.Insert(0, taskId);
                  if (ImportBase.mToimportlist.Count == 1)
                  {
                    started = importTaskDownload.StartTrans(true);
                    importTaskDownload.Status = started ? TaskStatus.TRANSLATE : TaskStatus.ERROR;
                    if (started)
                    {
                      importProgress = new ImportProgress();
                      importProgress.message = ResourcesMusic.Music_Import_Ready_Local;
                      importProgress.speed = -1L;
                      importProgress.percent = -1L;
                      importProgress.caption = importTaskDownload.Item.caption;
                      this.TaskViewInternetProgress(taskId, importProgress);
                      break;
                    }
                    ImportBase.mToimportlist.Remove(taskId);
                    LogEx.WARN("[Music]", "[music-import]RestartOneTask warning : task start local failed id #" + taskId);
                    this.TaskViewInternetFinishTask(taskId, 1L, ResourcesMusic.Music_Import_Error_Local);
                  }
                  else
                    importTaskDownload.Status = TaskStatus.READYTRANS;
                }
              }
            }
          }
        }
      }
      if (!started)
        LogEx.WARN("[Music]", "[music-import]StartNextDown warning : no task started");
      return started;
    }

    protected void DownProgressCallback(long id, ImportProgress p)
    {
      this.TaskViewInternetProgress(id, p);
    }

    /// <summary>
    /// Called when a download task ends. An unknown id clears its row with code 0 and returns
    /// without touching the running count. On success the id is queued for transfer, and on failure
    /// the task is marked ERROR. Both of those paths then release one download slot and try
    /// StartNextDown.
    /// </summary>
    protected void DownFinishedCallback(long id, long errcode)
    {
      lock (ImportBase.mImporttasklist)
      {
        if (id <= 0L || !ImportBase.mImporttasklist.ContainsKey(id))
        {
          LogEx.WARN("[Music]", "[music-import]DownFinishedCallback warning : id not exist #" + id);
          this.TaskViewInternetFinishTask(id, 0L, null);
          return;
        }
      }
      LogEx.WARN("[Music]", "[music-import]DownFinishedCallback trace : download finish id #" + id + "errcode #" + errcode);
      if (errcode == 0L)
      {
        // If the id is already queued for transfer, the method returns here without decrementing
        // mRunningcount or starting the next download.
        if (this.TaskInToImportList(id))
          return;
        // The same progress object is sent twice: first at 100 percent, then with percent reset to
        // -1 and the local-wait message.
        ImportProgress importProgress = new ImportProgress();
        importProgress.message = ResourcesMusic.Music_Import_Local_Wait;
        importProgress.percent = 100L;
        importProgress.speed = -1L;
        this.TaskViewInternetProgress(id, importProgress);
        importProgress.message = ResourcesMusic.Music_Import_Local_Wait;
        importProgress.percent = -1L;
        importProgress.speed = -1L;
        this.TaskViewInternetProgress(id, importProgress);
        lock (ImportBase.mImporttasklist)
        {
          // The transfer starts at once only when the queue holds just this id. Otherwise the task
          // is left as READYTRANS.
          ImportBase.mToimportlist.Insert(0, id);
          ImportTask importTask = (ImportTask) ImportBase.mImporttasklist[id];
          if (importTask != null)
          {
            if (ImportBase.mToimportlist.Count == 1)
            {
              bool started = importTask.StartTrans(true);
              importTask.Status = started ? TaskStatus.TRANSLATE : TaskStatus.ERROR;
              if (!started)
              {
                ImportBase.mToimportlist.Remove(id);
                LogEx.WARN("[Music]", "[music-import]DownFinishedCallback warning : task start failed id #" + id);
                this.TaskViewInternetFinishTask(id, 1L, ResourcesMusic.Music_Import_Error_Local);
              }
            }
            else
              importTask.Status = TaskStatus.READYTRANS;
          }
        }
      }
      else
      {
        lock (ImportBase.mImporttasklist)
        {
          ImportTask importTask = (ImportTask) ImportBase.mImporttasklist[id];
          if (importTask != null)
            importTask.Status = TaskStatus.ERROR;
        }
        // An errcode of -204 selects the timeout message. Any other non-zero code gets the general
        // internet error text.
        this.TaskViewInternetFinishTask(id, errcode, errcode == -204L ? ResourcesMusic.Music_Import_Internet_Timeout : ResourcesMusic.Music_Import_Error_Internet);
      }
      --mRunningcount;
      LogEx.TRACE("[Music]", "[music-import]DownFinishedCallback mRunningcount-- id #" + id + " mRunningcount #" + mRunningcount);
      // Exceptions from starting the next download are logged at TRACE level and not rethrown into
      // the caller of this callback.
      try
      {
        this.StartNextDown();
      }
      catch (Exception ex)
      {
        LogEx.TRACE("[Music]", "[music-import]DownFinishedCallback Exception Message #" + ex.Message);
      }
    }

    /// <summary>
    /// Deletes the task whose id is in the JSON args. A queued or running transfer is stopped and
    /// StartNextTrans is called. A running download is stopped, its slot is released and
    /// StartNextDown is called. Any other status is simply removed. An id that is unknown, zero or
    /// below, or whose task entry is null, only has its view row cleared and removed.
    /// </summary>
    protected override void ImportDeleteOne(string args)
    {
      try
      {
        SongItem ItemObject = JsonConvert.DeserializeObject<SongItem>(args);
        long id = ItemObject.id;
        ImportTask importTask;
        lock (ImportBase.mImporttasklist)
        {
          if (id <= 0L || !ImportBase.mImporttasklist.ContainsKey(id))
          {
            LogEx.WARN("[Music]", "[music-import]ImportDeleteOne warning : id not exist #" + id);
            this.TaskViewInternetFinishTask(id, 0L, null);
            this.TaskViewInternetRemoveTask(id);
            return;
          }
          importTask = (ImportTask) ImportBase.mImporttasklist[id];
        }
        if (importTask == null)
        {
          LogEx.WARN("[Music]", "[music-import]ImportDeleteOne warning : task is null #" + id);
          this.TaskViewInternetFinishTask(id, 0L, null);
          this.TaskViewInternetRemoveTask(id);
        }
        else
        {
          if (importTask.Status == TaskStatus.TRANSLATE || importTask.Status == TaskStatus.READYTRANS)
          {
            importTask.Stop();
            importTask.Status = TaskStatus.DELETE;
            this.RemoveID(id, 0);
            this.StartNextTrans(id);
          }
          else if (importTask.Status == TaskStatus.DOWNLOAD)
          {
            importTask.Stop();
            --mRunningcount;
            importTask.Status = TaskStatus.DELETE;
            this.RemoveID(id, 0);
            this.StartNextDown();
          }
          else
            this.RemoveID(id, 0);
          this.TaskViewInternetRemoveTask(id);
        }
      }
      catch (Exception ex)
      {
        LogEx.WARN("[Music]", "[music-import]ImportDeleteOne warning : Exception Message #" + ex.Message);
      }
    }

    /// <summary>
    /// ResetTask runs first so that the status reflects whether the file exists. The restart
    /// proceeds if the importer is READY, a download slot is free, or the id is already in the
    /// transfer queue. Only when none of these holds does it return without restarting. A
    /// successful restart marks the importer BUSY.
    /// </summary>
    protected override void ImportStartOne(long id)
    {
      this.ResetTask(id);
      if (this.mImportstatus != ImportStatus.READY && !this.CanRestartOne() && !this.TaskInToImportList(id))
        return;
      if (this.RestartOneTask(id))
        this.mImportstatus = ImportStatus.BUSY;
      else
        LogEx.WARN("[Music]", "[music-import]ImportStartOne warning : RestartOneTask failed");
    }

    /// <summary>
    /// Performs a linear scan of the transfer queue and takes no lock.
    /// </summary>
    protected bool TaskInToImportList(long id)
    {
      foreach (long queuedId in ImportBase.mToimportlist)
      {
        if (id == queuedId)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Marks the task DOWNLOAD if its file already exists, and READY otherwise, then shows the
    /// restart message. An unknown id is only logged.
    /// </summary>
    protected void ResetTask(long id)
    {
      lock (ImportBase.mImporttasklist)
      {
        if (!ImportBase.mImporttasklist.ContainsKey(id))
        {
          LogEx.WARN("[Music]", "[music-import]ResetTask warning : task id not exist #" + id);
        }
        else
        {
          ImportTask importTask = (ImportTask) ImportBase.mImporttasklist[id];
          if (File.Exists(importTask.Item.filename))
            importTask.Status = TaskStatus.DOWNLOAD;
          else
            importTask.Status = TaskStatus.READY;
          ImportProgress importProgress = new ImportProgress();
          importProgress.message = ResourcesMusic.Music_Import_Internet_Restart;
          importProgress.percent = -1L;
          importProgress.speed = -1L;
          this.TaskViewInternetProgress(id, importProgress);
        }
      }
    }

    /// <summary>
    /// Adds one portal song. An empty url is logged and ignored. A url already recorded in
    /// mMapsearchurls gets "{}" sent back on the same cmd, and no task is added. Otherwise the song
    /// gets the next shared id and defaults for its missing fields. For example, artist "A/B" with
    /// an empty title and format gets the file name "&lt;offline path&gt;A_B - unknown.mp3" and the
    /// caption "A_B - unknown.mp3".
    /// </summary>
    private void AddAndStartPortalMusic(string cmd, string args)
    {
      try
      {
        SongItem musicFileItemObject = JsonConvert.DeserializeObject<SongItem>(args);
        if (string.IsNullOrEmpty(musicFileItemObject.url))
        {
          LogEx.WARN("[Music]", "[music-import]AddAndStartPortalMusic url IsNullOrEmpty");
        }
        else
        {
          if (this.mMapsearchurls != null && musicFileItemObject.url != null && this.mMapsearchurls.ContainsValue(musicFileItemObject.url))
          {
            this.mJscallback(cmd, "{}");
          }
          else
          {
            // Ids come from the shared counter, so they start above any id issued earlier in this
            // process.
            musicFileItemObject.id = ++ImportBase.mLasttaskid;
            if (string.IsNullOrEmpty(musicFileItemObject.artist))
              musicFileItemObject.artist = "unknown";
            if (string.IsNullOrEmpty(musicFileItemObject.title))
              musicFileItemObject.title = "unknown";
            if (string.IsNullOrEmpty(musicFileItemObject.format))
              musicFileItemObject.format = "mp3";
            musicFileItemObject.filename = Config.GetOfflineMusicPath() + ImportInternet.FileNamePart(musicFileItemObject.artist) + " - " + ImportInternet.FileNamePart(musicFileItemObject.title) + "." + ImportInternet.FileNamePart(musicFileItemObject.format);
            musicFileItemObject.canadd = true;
            musicFileItemObject.caption = Path.GetFileName(musicFileItemObject.filename);
            // Recording the url lets a later request for the same url be caught by the duplicate
            // check above.
            if (this.mMapsearchurls != null && !this.mMapsearchurls.ContainsKey(musicFileItemObject.id))
              this.mMapsearchurls.Add(musicFileItemObject.id, musicFileItemObject.url);
            long id = musicFileItemObject.id;
            this.AddSelectTaskToList(musicFileItemObject);
            ImportTask importTask;
            lock (ImportBase.mImporttasklist)
              importTask = (ImportTask) ImportBase.mImporttasklist[id];
            if (importTask == null)
            {
              LogEx.WARN("[Music]", "[music-import]ImportSelectStartAll warning : task is null id #" + id);
            }
            else
            {
              importTask.Status = TaskStatus.READY;
              importTask.Autolrcpic = true;
              this.TaskViewInternetAddTask(id, importTask.Item);
              // This reads as (not READY and no free slot) or StartFirstTask failed. When two
              // downloads are already running and the importer is busy, StartFirstTask is not
              // called; the new task stays READY until StartNextDown picks it up. StartFirstTask
              // may also start other READY tasks besides this one.
              if (this.mImportstatus != ImportStatus.READY && !this.CanRestartOne() || !this.StartFirstTask())
                return;
              this.mImportstatus = ImportStatus.BUSY;
            }
          }
        }
      }
      catch (Exception ex)
      {
        LogEx.WARN("[Music]", "[music-import]AddAndStartPortalMusic warning : Exception Message #" + ex.Message);
      }
    }

    /// <summary>
    /// Applies the AddAndStartPortalMusic steps to each item in a JSON array and tries a start
    /// after each one. Items whose url is already known are counted and skipped without any reply
    /// to the page. A null task after insertion stops processing of the remaining items.
    /// </summary>
    private void AddAndStartPortalMusicArray(string cmd, string args)
    {
      try
      {
        int duplicateCount = 0;
        foreach (SongItem itemObject in JsonConvert.DeserializeObject<List<SongItem>>(args))
        {
          if (string.IsNullOrEmpty(itemObject.url))
          {
            LogEx.WARN("[Music]", "[music-import]AddAndStartPortalMusic url IsNullOrEmpty");
          }
          else
          {
            if (this.mMapsearchurls != null && itemObject.url != null && this.mMapsearchurls.ContainsValue(itemObject.url))
            {
              ++duplicateCount;
            }
            else
            {
              itemObject.id = ++ImportBase.mLasttaskid;
              if (string.IsNullOrEmpty(itemObject.artist))
                itemObject.artist = "unknown";
              if (string.IsNullOrEmpty(itemObject.title))
                itemObject.title = "unknown";
              if (string.IsNullOrEmpty(itemObject.format))
                itemObject.format = "mp3";
              itemObject.filename = Config.GetOfflineMusicPath() + ImportInternet.FileNamePart(itemObject.artist) + " - " + ImportInternet.FileNamePart(itemObject.title) + "." + ImportInternet.FileNamePart(itemObject.format);
              itemObject.canadd = true;
              itemObject.caption = Path.GetFileName(itemObject.filename);
              if (this.mMapsearchurls != null && !this.mMapsearchurls.ContainsKey(itemObject.id))
                this.mMapsearchurls.Add(itemObject.id, itemObject.url);
              long id = itemObject.id;
              this.AddSelectTaskToList(itemObject);
              ImportTask importTask;
              lock (ImportBase.mImporttasklist)
                importTask = (ImportTask) ImportBase.mImporttasklist[id];
              if (importTask == null)
              {
                LogEx.WARN("[Music]", "[music-import]ImportSelectStartAll warning : task is null id #" + id);
                break;
              }
              importTask.Status = TaskStatus.READY;
              importTask.Autolrcpic = true;
              this.TaskViewInternetAddTask(id, importTask.Item);
              // This is the negated form of the test in AddAndStartPortalMusic, so the importer
              // becomes BUSY whenever a start succeeds.
              if ((this.mImportstatus == ImportStatus.READY || this.CanRestartOne()) && this.StartFirstTask())
                this.mImportstatus = ImportStatus.BUSY;
            }
          }
        }
      }
      catch (Exception ex)
      {
        LogEx.WARN("[Music]", "[music-import]AddAndStartPortalMusicArray warning : Exception Message #" + ex.Message);
      }
    }

    /// <summary>
    /// Does not search by itself. It asks the page to show a portal search for the query.
    /// JsonConvert.ToString quotes and escapes the query, so a"b becomes {"query":"a\"b"}.
    /// </summary>
    private void AddAndStartSearchMusic(string args)
    {
      try
      {
        string query = args;
        if (string.IsNullOrEmpty(query))
        {
          LogEx.WARN("[Music]", "[music-import]AddAndStartSearchMusic search key IsNullOrEmpty");
        }
        else
        {
          if (this.mJscallback == null)
            return;
          this.mJscallback("music_portal_search_show", "{\"query\":" + JsonConvert.ToString(query) + "}");
        }
      }
      catch (Exception ex)
      {
        LogEx.WARN("[Music]", "[music-import]AddAndStartSearchMusic warning : Exception Message #" + ex.Message);
      }
    }
  }
}
