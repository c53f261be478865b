namespace DALMEVIA.PCSuit.View.Video {
  using System.Collections.Generic;

  public class ImportTask {
    /// <summary>
    /// Marks a convert or transfer step that has not yet been given a real task id.
    /// </summary>
    public const int UnAssignedTaskId = -1;
    /// <summary>
    /// An id value set apart from UnAssignedTaskId.
    /// </summary>
    public const int ExistTaskId = -2;

    public int tid;
    public List<DownloadTask> downloadTasks;
    public int convertTaskId;
    public int transferTaskId;

    //source
    public string url;

    //the import task sends error to client only once
    public bool errorSended;
    /// <summary>
    /// 任务的当前状态
    /// </summary>
    public Step Step;

    public ImportTaskState state;

    //middle result
    public string fileName;

    public string localMergedFilePath;

    public string localConvertedFilePath;

    public string phoneFilePath;

    public DownloadTask GetDownloadTask(int downloadTaskId) {
      foreach (DownloadTask t in downloadTasks) {
        if (t.downloadTaskId == downloadTaskId)
          return t;
      }
      // Returns null when no clip has the given id.
      return null;
    }

    /// <summary>
    /// 任务是否正在执行中，如果任一剪辑的状态为运行中，则任务状态为运行中，否则为停止
    /// </summary>
    /// <returns>true if running or false if stopped</returns>
    public bool IsRunning() {
      // With no clips this returns false.
      bool running = false;
      foreach (DownloadTask dTask in downloadTasks) {
        running = running || dTask.running;

      }
      return running;
    }

    /// <summary>
    /// 当前任务是否已经成功执行，如果任一剪辑未成功执行，则任务状态为未成功执行，否则为成功
    /// </summary>
    public bool IsCompleted() {
      // With no clips this returns true, so an empty task counts as completed.
      bool completed = true;
      foreach (DownloadTask dTask in downloadTasks) {
        completed = completed && dTask.completed;
      }
      return completed;
    }

    /// <summary>
    /// 当前任务是否已经停止执行，如果所有剪辑均为停止状态，则任务状态为停止，否则为未停止
    /// </summary>
    public bool IsStopped() {
      // With no clips this returns true.
      bool stopped = true;
      foreach (DownloadTask dTask in downloadTasks) {
        stopped = stopped && dTask.stopped;
      }
      return stopped;
    }

    /// <summary>
    /// 任务是否出现过导入出错，如果任一剪辑出现错误状态，则任务导入状态为出错，否则为没有出错
    /// </summary>
    public bool IsError() {
      bool error = false;
      foreach (DownloadTask dTask in downloadTasks) {
        error = error || dTask.error;
      }
      return error;
    }

    /// <summary>
    /// 当前任务中各剪辑的平均进度值
    /// </summary>
    /// <returns>return average progress of all subtasks</returns>
    public double GetAverageProgress() {
      double progress = 0;
      foreach (DownloadTask dTask in downloadTasks) {
        progress += dTask.progress;
      }
      // With no clips this divides 0 by 0 and returns NaN. Example: progress values 0.5 and 1.0
      // give 0.75.
      return progress / downloadTasks.Count;
    }

    /// <summary>
    /// 当前任务各剪辑的速度和
    /// </summary>
    /// <returns>return total speed of all subtasks</returns>
    public double GetTotalSpeed() {
      double speed = 0;
      foreach (DownloadTask dTask in downloadTasks) {
        speed += dTask.speed;
      }
      return speed;
    }

    #region ImportTask Constructor

    public ImportTask() {
      downloadTasks = new List<DownloadTask>();
                                          
      convertTaskId = UnAssignedTaskId;
                                           
      transferTaskId = UnAssignedTaskId;
    }
    #endregion
  }

  /// <summary>
  /// A clip in a set (a set can have one clip or multi-clips).
  /// Every clip will be downloaded as one individual task
  /// </summary>
  public class DownloadTask {
    public const int UnAssignedTaskId = -1;

    //task id
    public int downloadTaskId;

    //video file name
    public string fileName;

    //video path on remote device
    public string remoteFilePath;

    //video path on local pc 
    public string localFilePath;

    //video format, [.mp4/.flv/...]; 使用后缀
    public string format;

    //download downloadProgress [0,1]
    public double progress = 0;

    //speed (KB/S)
    public double speed;

    //if completed, this flag will set true，否则为false
    public bool completed = false;

    public bool stopped = false;

    public bool error = false;

    public bool running = false;

    public int retry = 0;

    #region Function of DownloadTask

    /// <summary>
    /// Clears run state so a clip can be retried; completed and the file fields are left as they
    /// are.
    /// </summary>
    public void Reset() {
      progress = 0;
      speed = 0;
      stopped = false;
      error = false;
      running = false;
      retry = 0;
    }

    public DownloadTask() {
      downloadTaskId = UnAssignedTaskId;    
    }
    #endregion
  }
}
