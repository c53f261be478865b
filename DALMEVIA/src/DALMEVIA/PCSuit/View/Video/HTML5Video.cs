/*
 * Turns video page or file URLs into playable video entries. AddTask registers a URL under a
 * numeric task id, and StartTask hands it to a cloud address resolver. Other URLs are answered
 * through the resolver's EventHandler callback; URLs ending in .flv, .mp4 or .3gp are answered by
 * a thread-pool work item that builds the entry straight from the URL. Tasks are found both by
 * their own id and by the resolver's request id, in maps guarded by lockObj. Progress and results
 * reach listeners as AnalyzeStateChanged events, raised on whichever thread delivers them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Management;
using CoreUtils.Common;

namespace DALMEVIA.PCSuit.View.Video
{
  internal class AnalyzeManager
  {
    /// <summary>
    /// The handler drops any resolver reply whose sid is not in this manager's request map.
    /// </summary>
    private DALMEVIA.PCSuit.AddressResolver.CloudAddressResolver addressResolver = DALMEVIA.PCSuit.AddressResolver.CloudAddressResolver.GetInstance();
    private object lockObj = new object();
    /// <summary>
    /// Live tasks keyed by task id; AddTask scans it for duplicate URLs.
    /// </summary>
    private Dictionary<int, AnalyzeTask> id2AnalyzeTask = new Dictionary<int, AnalyzeTask>();
    /// <summary>
    /// The same tasks keyed by the resolver's request id; StartTask fills it so that replies and
    /// StartDirectTask can find their task.
    /// </summary>
    private Dictionary<int, AnalyzeTask> addressResolveTaskId2AnalyzeTask = new Dictionary<int, AnalyzeTask>();
    /// <summary>
    /// Task id to URL. Unlike the two maps above, it loses entries only through RemoveTask with
    /// buserdelete true, so it keeps the URLs of finished, failed and cleared tasks.
    /// </summary>
    private Dictionary<int, string> taskId2url = new Dictionary<int, string>();

    public AnalyzeManager()
    {
      addressResolver.EventHandler += new EventHandler<DALMEVIA.PCSuit.AddressResolver.ResolveResultArgs>(ResloveEventHandler);
      addressResolver.GUID = CoreUtils.Common.Config.GetGUIDValue();
    }

    ~AnalyzeManager()
    {
      // Removing a new delegate for the same method and target detaches the one added in the
      // constructor, because delegate removal matches on method and target.
      addressResolver.EventHandler -= new EventHandler<DALMEVIA.PCSuit.AddressResolver.ResolveResultArgs>(ResloveEventHandler);
    }

    /// <summary>
    /// Checks the URL record, not the live tasks, so it stays true for any added URL until a user
    /// delete removes it.
    /// </summary>
    public bool CheckUrlExist(string url)
    {
      return taskId2url.ContainsValue(url);
    }

    /// <summary>
    /// Handles resolver callbacks. RESOLVED is looked up by resolver request id. The ERROR branch
    /// looks the same e.sid up in addressResolveTaskId2AnalyzeTask as well.
    /// </summary>
    private void ResloveEventHandler(object sender, DALMEVIA.PCSuit.AddressResolver.ResolveResultArgs e)
    {
      if (e.state == DALMEVIA.PCSuit.AddressResolver.ResolveResultArgs.ResolveState.RESOLVED)
      {
        bool exists = false;
        lock (lockObj)
        {
          exists = (addressResolveTaskId2AnalyzeTask.ContainsKey(e.sid));
        }
        LogEx.TRACE("[Video]", "ResloveEventHandler existed : " + exists);
        if (exists == true)
        {
          AnalyzeTask task = addressResolveTaskId2AnalyzeTask[e.sid];
          LogEx.TRACE("[Video]", "ResloveEventHandler videoList Count : " + (e.videoList != null ? e.videoList.Count : 0));
          // A reply with a null or empty list counts as a failure: the task goes to RESOLVE_ERROR
          // but stays registered, whereas the ERROR branch removes it.
          if (e.videoList != null && e.videoList.Count > 0)
          {
            lock (lockObj)
            {
              task.state = AnalyzeState.FINISHED;
            }

            if (e.videoList != null)
            {
              foreach (DALMEVIA.PCSuit.AddressResolver.video v in e.videoList)
              {
                List<RemoteVideoInfo> retList = new List<RemoteVideoInfo>();
                string title = VideoNameHelper.SmartRename(v.title);
                LogEx.TRACE("[Video]", "ResloveEventHandler newTitle : " + title);
                LogEx.TRACE("[Video]", "ResloveEventHandler videoParts.Count : " + v.videoParts.Count);

                // One part keeps the plain title and labels MP4 as Video_MPEG4. Several parts are
                // numbered from 1 and label MP4 as Video_MP4; for example, title Clip with three
                // parts gives Clip.Part1, Clip.Part2 and Clip.Part3.
                if (v.videoParts.Count == 1)
                {
                  RemoteVideoInfo videoInfo = new RemoteVideoInfo();
                  videoInfo.title = title;
                  videoInfo.path = v.videoParts[0];
                  switch (v.format)
                  {
                    case DALMEVIA.PCSuit.AddressResolver.VideoFormat.MP4:
                      videoInfo.format = DALMEVIA.PCSuit.Properties.ResourcesVideo.Video_MPEG4;
                      break;
                    default:
                      videoInfo.format = DALMEVIA.PCSuit.Properties.ResourcesVideo.Video_FLV;
                      break;
                  }
                  retList.Add(videoInfo);
                }
                else
                {
                  int index = 1;
                  foreach (string path in v.videoParts)
                  {
                    RemoteVideoInfo videoInfo = new RemoteVideoInfo();
                    videoInfo.title = string.Format("{0}.Part{1}", title, index++);
                    videoInfo.path = path;
                    LogEx.TRACE("[Video]", "ResloveEventHandler videoInfo.title : " + videoInfo.title);
                    LogEx.TRACE("[Video]", "ResloveEventHandler videoInfo.path : " + videoInfo.path);
                    switch (v.format)
                    {
                      case DALMEVIA.PCSuit.AddressResolver.VideoFormat.MP4:
                        videoInfo.format = DALMEVIA.PCSuit.Properties.ResourcesVideo.Video_MP4;
                        break;
                      default:
                        videoInfo.format = DALMEVIA.PCSuit.Properties.ResourcesVideo.Video_FLV;
                        break;
                    }
                    retList.Add(videoInfo);
                  }
                }
                // Raised once per video, with that video's parts only.
                OnCompleted(task, title, retList);
              }
            }
            // With buserdelete false, the task leaves both maps but its URL stays in taskId2url.
            RemoveTask(task.tid, false);
          }
          else
          {
            lock (lockObj)
            {
              task.state = AnalyzeState.RESOLVE_ERROR;
              LogEx.WARN("[Video]", "ResloveEventHandler RESOLVED RESOLVE_ERROR : " + e.state);
            }
            OnStateChanged(task);
          }
        }
      }
      else if (e.state == DALMEVIA.PCSuit.AddressResolver.ResolveResultArgs.ResolveState.ERROR)
      {
        // Listeners see RESOLVE_ERROR before the task is removed, and its URL record is kept.
        if (addressResolveTaskId2AnalyzeTask.ContainsKey(e.sid))
        {
          AnalyzeTask task = addressResolveTaskId2AnalyzeTask[e.sid];
          task.state = AnalyzeState.RESOLVE_ERROR;
          LogEx.WARN("[Video]", "ResloveEventHandler ERROR RESOLVE_ERROR : " + e.state);
          OnStateChanged(task);
          RemoveTask(task.tid, false);
        }
      }
    }

    /// <summary>
    /// Static, so ids keep rising across all AnalyzeManager instances and are not reused; the first
    /// task gets 1.
    /// </summary>
    private static int currentTaskId = 1;

    /// <summary>
    /// Returns the new task id, or -1 for a null or empty URL or one already held by a live task;
    /// the URL of a finished or removed task can be added again. With autoStart, the task starts
    /// while lockObj is still held, which works because C# locks are re-entrant.
    /// </summary>
    public int AddTask(string url, bool autoStart)
    {
      lock (lockObj)
      {
        if (string.IsNullOrEmpty(url))
        {
          return -1;
        }
        foreach (AnalyzeTask item in id2AnalyzeTask.Values)
        {
          if (item.url == url)
          {
            return -1;
          }
        }
        AnalyzeTask task = new AnalyzeTask();
        task.tid = currentTaskId;
        task.url = url;
        currentTaskId++;
        if (!id2AnalyzeTask.ContainsKey(task.tid))
        {
          id2AnalyzeTask.Add(task.tid, task);
        }
        if (!taskId2url.ContainsKey(task.tid))
        {
          taskId2url.Add(task.tid, url);
        }

        if (autoStart)
        {
          StartTask(task.tid);
        }
        return task.tid;
      }
    }

    /// <summary>
    /// Starts only tasks still in NEW and returns false for unknown ids or tasks already started.
    /// The extension test ignores case, so a URL ending in .MP4 takes the direct path. The task
    /// enters the request map before the work item is queued, so StartDirectTask can find it.
    /// Listeners get RESOLVING while lockObj is held.
    /// </summary>
    public bool StartTask(int tid)
    {
      if (id2AnalyzeTask.ContainsKey(tid))
      {
        AnalyzeTask task = id2AnalyzeTask[tid];
        if (task.state == AnalyzeState.NEW)
        {
          lock (lockObj)
          {

            if (task.url.EndsWith(".flv", true, null) || task.url.EndsWith(".mp4", true, null) || task.url.EndsWith(".3gp", true, null))
            {
              task.addressResolveTaskId = addressResolver.GetFlvDirectAddress(task.url);
              task.state = AnalyzeState.RESOLVING;
              addressResolveTaskId2AnalyzeTask.Add(task.addressResolveTaskId, task);
              OnStateChanged(task);
              ThreadPool.QueueUserWorkItem(new WaitCallback(StartDirectTask), task.addressResolveTaskId);
            }
            else
            {
              task.addressResolveTaskId = addressResolver.GetFlvAddress(task.url);
              task.state = AnalyzeState.RESOLVING;
              addressResolveTaskId2AnalyzeTask.Add(task.addressResolveTaskId, task);
              OnStateChanged(task);
            }
          }
          return true;
        }
      }
      return false;
    }

    public void StopTask(int tid)
    {
      throw new NotFiniteNumberException();
    }

    public void PauseTask(int tid)
    {
      throw new NotFiniteNumberException();
    }

    public void ResumeTask(int tid)
    {
      throw new NotFiniteNumberException();
    }

    /// <summary>
    /// Unknown ids are ignored. buserdelete decides whether the URL record goes too, and the
    /// request map is left alone when addressResolveTaskId is -1.
    /// </summary>
    public void RemoveTask(int tid, bool buserdelete)
    {
      lock (lockObj)
      {
        if (buserdelete && taskId2url.ContainsKey(tid))
        {
          taskId2url.Remove(tid);
        }
        if (id2AnalyzeTask.ContainsKey(tid))
        {
          AnalyzeTask task = id2AnalyzeTask[tid];
          id2AnalyzeTask.Remove(tid);
          if (task.addressResolveTaskId != -1)
          {
            addressResolveTaskId2AnalyzeTask.Remove(task.addressResolveTaskId);
          }
        }
      }
    }

    /// <summary>
    /// Clears the live tasks but not taskId2url, so CheckUrlExist still answers true for their
    /// URLs; Exit does the same.
    /// </summary>
    public void RemoveAll()
    {
      lock (lockObj)
      {
        id2AnalyzeTask.Clear();
        addressResolveTaskId2AnalyzeTask.Clear();
      }
    }

    public void Exit()
    {
      lock (lockObj)
      {
        id2AnalyzeTask.Clear();
        addressResolveTaskId2AnalyzeTask.Clear();
      }
    }

    internal event EventHandler<AnalyzeStateChanged> AnalyzeStateChanged;
    /// <summary>
    /// A state-only notice: title and videos are left null.
    /// </summary>
    private void OnStateChanged(AnalyzeTask task)
    {
      AnalyzeStateChanged args = new AnalyzeStateChanged();
      args.tid = task.tid;
      args.state = task.state;
      args.url = task.url;
      args.videos = null;
      LogEx.TRACE("[Video]", "Video parse OnStateChanged : " + task.state);
      if (AnalyzeStateChanged != null)
      {
        AnalyzeStateChanged(this, args);
      }
    }
    /// <summary>
    /// Also sets the task to FINISHED. When a resolver reply holds several videos, this runs once
    /// per video with the same tid, so a listener can get several FINISHED events for one task.
    /// </summary>
    private void OnCompleted(AnalyzeTask task, string title, List<RemoteVideoInfo> videos)
    {
      AnalyzeStateChanged args = new AnalyzeStateChanged();
      args.tid = task.tid;
      args.url = task.url;
      args.title = title;
      task.state = AnalyzeState.FINISHED;
      args.state = AnalyzeState.FINISHED;
      args.videos = videos;
      LogEx.TRACE("[Video]", "Video parse OnCompleted : " + title);
      if (AnalyzeStateChanged != null)
      {
        AnalyzeStateChanged(this, args);
      }
    }

    /// <summary>
    /// state is the resolver id boxed by StartTask. The title is the last path segment before the
    /// extension, and the format follows the same extension test as StartTask.
    /// </summary>
    private void StartDirectTask(object state)
    {
      int sid = (int)state;
      AnalyzeTask task;
      lock (lockObj)
      {
        // A task removed before this work item runs is not found, and the item then does nothing.
        if (!addressResolveTaskId2AnalyzeTask.TryGetValue(sid, out task))
        {
          return;
        }
      }
      List<RemoteVideoInfo> retList = new List<RemoteVideoInfo>();
      RemoteVideoInfo videoInfo = new RemoteVideoInfo();
      videoInfo.title = StringUtil.LastJustAfter(task.url, "/", ".");
      videoInfo.path = task.url;
      // Uses the same case-insensitive tests as StartTask, so a task routed here matches one of
      // them; a URL matching none would get an empty format.
      videoInfo.format = task.url.EndsWith(".flv", true, null) ? DALMEVIA.PCSuit.Properties.ResourcesVideo.Video_FLV
                         : task.url.EndsWith(".mp4", true, null) ? DALMEVIA.PCSuit.Properties.ResourcesVideo.Video_MP4
                         : task.url.EndsWith(".3gp", true, null) ? DALMEVIA.PCSuit.Properties.ResourcesVideo.Video_M3GP
                         : "";
      retList.Add(videoInfo);
      OnCompleted(task, videoInfo.title, retList);
    }
  }

  /// <summary>
  /// Event payload: tid, url and state are always set; title and videos are filled only by
  /// OnCompleted.
  /// </summary>
  internal class AnalyzeStateChanged : EventArgs
  {
    public int tid;
    public string url;
    public string title;
    public AnalyzeState state;
    public List<RemoteVideoInfo> videos;
  }
}
