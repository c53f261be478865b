/*
 * Imports one song to the device. The local file is uploaded to the SD-card music folder, or to
 * the ringtone folder, through the file-transfer manager. Lyric and picture lookups can optionally
 * be requested first. The song is then registered in the device's music store with a JSON command.
 * A watchdog timer checks every 10 s and fails the task if no progress was recorded for more than
 * 60 s. Before StartTrans, callers set Transfer, Usicdata, ID, the callbacks and, optionally,
 * Autolrcpic and Listname. Results leave through Finishedcall, or through Downfinishedcall during
 * the DOWNLOAD status. Non-OK transfer and insert codes are reported negated.
 */
using System;
using System.Windows.Forms;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Consts;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.Network.ConnectionService.SD;
using DALMEVIA.PCSuit.Properties;
using DALMEVIA.PCSuit.UserLog.Action;
using Newtonsoft.Json;
using Music.Tracks;
using MusicImport.Models;
using SongSaving;

namespace DALMEVIA.PCSuit.Adapter.Music
{
    internal class ImportTask
    {
        /// <summary>
        /// Converts DateTime ticks (100 ns each) into milliseconds, so mLastactivetick and
        /// TIMEOUT_TIME are both in ms.
        /// </summary>
        protected const long MILTICK_TO_TICK  = 10000;
        private const string REMOTE_MUSIC_DIR = "/sdcard/music/";
        /// <summary>
        /// Chosen instead of the music folder only when the artist tag is exactly "铃声".
        /// </summary>
        private const string REMOTE_RINGTONE_DIR = "/sdcard/ringtones/";
        /// <summary>
        /// Idle time is only checked at these 10 000 ms ticks. A stall is therefore reported
        /// between 60 and about 70 s after the last activity.
        /// </summary>
        private const int TIMEER_INTERVAL = 10000;
        private const long TIMEOUT_TIME = 1000L * 60;
        /// <summary>
        /// The heartbeat in ms. TimerStart and every progress report refresh it, and the watchdog
        /// compares the current time against it.
        /// </summary>
        protected long mLastactivetick;
        private string mLocalfilename;
        private string mRemotealpic;
        /// <summary>
        /// The remote lyric and picture paths come from the parameters reply. The insert uses them
        /// only when mRemotelyricid equals ID.
        /// </summary>
        private string mRemotearpic;
        private string mRemotefilename;
        private string mRemotelyric;
        /// <summary>
        /// This is a Windows Forms timer, so Tick runs on the thread that created the task, and
        /// only while that thread pumps messages.
        /// </summary>
        private readonly Timer mTimouttimer = new Timer();
        /// <summary>
        /// The index echoed back by the parameters reply. It stays -1 until the reply is handled,
        /// so an upload that completes first inserts the song without lyric or pictures.
        /// </summary>
        private long mRemotelyricid = -1;
        /// <summary>
        /// The id from Transfer.AddTask, where -1 means no active transfer. It is reset after each
        /// Transfer.Stop so that a later Stop does not stop the same transfer again.
        /// </summary>
        private int mTranstaskid = -1;

        /// <summary>
        /// Only hooks up the timeout handler and marks the task NEW with type INVALID. Nothing is
        /// sent until StartTrans.
        /// </summary>
        internal ImportTask(SongItem it)
        {
            // 先上传music_kuwo_params,再上传filetransdb,最后上传music_insert_song.

            Item = it;
            // 超时定时器
            mTimouttimer.Tick += TimeoutTimerEventProcessor;            
            Type = TaskType.INVALID;
            Status = TaskStatus.NEW;
        }

        /// <summary>
        ///   开始导入任务。
        /// </summary>
        /// <returns></returns>
        internal virtual bool StartTrans(bool autostart)
        {
            // Any exception while starting is logged and returned as false, not sent through
            // Finishedcall. Examples are the FileInfo length of a missing file, or a short GUID in
            // FindLyricAndPic.
            try
            {
                LogEx.WARN("[Music]", "[music-import]" + "StartTrans id #" + ID);
                // The timer is armed before queuing, so a transfer that never reports progress
                // still ends in a timeout.
                TimerStart();
                return TransLocalFile();
            }
            catch (Exception ex)
            {
                LogEx.TRACE("[Music]", "[music-import]"+"StartTrans Exception Message #" + ex.Message);
                return false;
            }
        }

        internal virtual void Stop()
        {
            LogEx.WARN("[Music]", "[music-import]" + "Stop id #" + ID);
            TimerStop();
            if (mTranstaskid >= 0)
            {
                Transfer.Stop(mTranstaskid);
                mTranstaskid = -1;
            }
        }

        protected void TimerStart()
        {
            // Stopping first restarts the countdown when TimerStart is called on a timer that is
            // already running.
            mTimouttimer.Stop();
            mTimouttimer.Interval = TIMEER_INTERVAL;
            mLastactivetick = DateTime.Now.Ticks / MILTICK_TO_TICK;
            mTimouttimer.Start();
        }

        protected void TimerStop()
        {
            mTimouttimer.Stop();
        }

        private void TimeoutTimerEventProcessor(object myObject, EventArgs myEventArgs)
        {
            // The timer is stopped on every tick and re-enabled only while within the limit.
            // Example: with activity at t=0, a tick at 60 000 ms gives 60 000, which is not above
            // the limit, so the timer is re-armed. The tick at 70 000 then times out.
            mTimouttimer.Stop();
            var curtime = DateTime.Now.Ticks / MILTICK_TO_TICK;
            if (curtime - mLastactivetick > TIMEOUT_TIME)
            {
                Stop();
                // At most one callback is raised. The download callback takes priority while
                // Status is DOWNLOAD, and Finishedcall handles every other case.
                if (Status == TaskStatus.DOWNLOAD && Downfinishedcall != null)
                {
                    Downfinishedcall(ID, (long) EErrorCode.UPDATE_TIMEOUT);
                    return;
                }
                if (Finishedcall != null)
                {
                    Finishedcall(ID, (long) EErrorCode.UPDATE_TIMEOUT);
                    return;
                }
                // Reached only when the matching callback is unset, so the timeout is only logged.
                LogEx.TRACE("[Music]", "[music-import]" + "TimeoutTimerEventProcessor timeout status #" + Status);
            }
            else
            {
                mTimouttimer.Enabled = true;
            }
        }

        /// <summary>
        ///   上传本地文件,过程采用异步。
        /// </summary>
        /// <returns></returns>
        protected bool TransLocalFile()
        {
            mLocalfilename = Item.filename;
            string remotefolder = REMOTE_MUSIC_DIR;
            if (Item.artist == "铃声")
            {
                remotefolder = REMOTE_RINGTONE_DIR;
            }
            // Only the file name is kept. For example, C:\m\a.mp3 becomes /sdcard/music/a.mp3.
            mRemotefilename = remotefolder + System.IO.Path.GetFileName(mLocalfilename);
            // The lookup is sent before the upload is queued. TransFileCallback uses its results
            // only if the reply has already been handled by then.
            if(Autolrcpic)
                FindLyricAndPic(ID, mLocalfilename, Item.title, Item.artist, Item.album);

            //AddTask>>ExecuteTask>>fileTransferTask.Process>>Helper.substartTransfer>>(new thread)process>>
            //App.CONN_SERVICE.SD.sendFileToSDCard>>connFileTransfer.startTransfer>>connectionManager.SendStartTransferReq>>(wait)

            FileTransferTask task = new FileTransferTask(new FileTransferModels.FileTransferTask()
                                                {
                                               localPath=mLocalfilename , destPath = mRemotefilename ,
                                                         fileName= System.IO.Path.GetFileName(mLocalfilename),
                                                 fileSize= new System.IO.FileInfo(mLocalfilename).Length , 
                                                transMode= FileTransferModels.FileTransferTask.Mode.SendtoSDCard,   transType= FileTransferModels.FileTransferTask.Type.Music 
                                                        });
            task.TransferCompleteCallback = TransFileCallback;
            task.TransferProgressCallback = TransFileProgress;
            // Offline means no device, or a connection without a phone. The task is still added
            // with !isoffline as the second argument, but the method reports failure.
            bool isoffline = (CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.DISCONNECTED) ||
                             (CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.CONNECTED_WITHOUTPHONE);
            mTranstaskid = Transfer.AddTask(task , !isoffline);
            if (mTranstaskid < 0 || isoffline)
            {
                LogEx.TRACE("[Music]", "[music-import]" + "Start transtaskid wrong id #" + ID + " transtaskid #" + mTranstaskid + " bOffline #" + isoffline);
                return false;
            }            
            return true;
        }

        /// <summary>
        /// Builds a request from the track tags and from any lyric, artist or album picture found
        /// locally. It sends the request as a JSON command. ID travels as index so that the reply
        /// can be matched to this task.
        /// </summary>
        private void FindLyricAndPic(long id, string filename, string title, string artist, string album)
        {
            TrackDetails requstobj = new TrackDetails();
            string userid = Config.GetGUIDValue().Replace("-", "");
            // This is the GUID with dashes removed, cut to 16 characters. A shorter value makes
            // Substring throw, and StartTrans catches that and returns false.
            requstobj.user = userid.Substring(0, 16);
            requstobj.title = title;
            requstobj.artist = artist;
            requstobj.album = album;
            requstobj.localfile = filename;
            requstobj.remotepath = REMOTE_MUSIC_DIR;
            // An ID beyond int range wraps in this cast, and its echo then never equals ID.
            requstobj.index = (int)id;
            KuwoResource resource = new KuwoResource();
            requstobj.lrcfile = resource.FindLocalLyric(filename, artist, title, null);
            requstobj.artistpic = resource.FindLocalArtistPic(filename, artist);
            requstobj.albumpic = resource.FindLocalAlbumPic(filename, artist, album);

           
            // Cleared before each request so that results from an earlier request cannot leak into
            // this insert.
            mRemotelyric = null;
            mRemotearpic = null;
            mRemotealpic = null;
            string strobj = JsonConvert.SerializeObject(requstobj);
            Usicdata.ExecuteJsonCmd("music_kuwo_params", strobj, KuwoParamsCallback);
        }

        /// <summary>
        ///   处理手机网歌词相关返回结果。
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="errcode"></param>
        /// <param name="json"></param>
        private void KuwoParamsCallback(string cmd, int errcode, string json)
        {
            try
            {
                // Success is judged from the reply body alone. An empty localfile ends the method
                // with nothing recorded.
                var result = JsonConvert.DeserializeObject<TrackDetails>(json);
                if (string.IsNullOrEmpty(result.localfile))
                {
                    LogEx.WARN("[Music]", "[music-import]" + "KuwoParamsCallback localfile is empty");
                    return;
                }
                // A resource is handled only when the reply names it and the name is not the
                // literal "null". A path that does not exist locally is downloaded first, and the
                // returned remote path is kept.
                if (!string.IsNullOrEmpty(result.lrcfile) && result.lrcfile != "null")
                {
                    // 优先处理lrc。
                    string lrcfile = result.lrcfile;
                    var helper = new KuwoResource();
                    if (!System.IO.File.Exists(lrcfile))
                    {
                        lrcfile = helper.DownloadLyric(result.lrcfile, result.localfile, null, null);
                    }
                    mRemotelyric = helper.PushLrcFile(lrcfile, result.title, result.artist, result.album);
                }
                // Pictures also need the artist attribute, or for albums the album attribute, to
                // pass CheckAttriValid.
                if (!string.IsNullOrEmpty(result.artistpic) && result.artistpic != "null" && KuwoResource.CheckAttriValid(result.artist))
                {
                    string arpicfile = result.artistpic;
                    var helper = new KuwoResource();
                    if (!System.IO.File.Exists(arpicfile))
                    {
                        arpicfile = helper.DownloadArtistPic(result.artistpic, result.artist, result.localfile);
                    }
                    mRemotearpic = helper.PushArtistPicFile(arpicfile, result.title, result.artist, result.album);
                }
                if (!string.IsNullOrEmpty(result.albumpic) && result.albumpic != "null" && KuwoResource.CheckAttriValid(result.album))
                {
                    string alpicfile = result.albumpic;
                    var helper = new KuwoResource();
                    if (!System.IO.File.Exists(alpicfile))
                    {
                        alpicfile = helper.DownloadAlbumPic(result.albumpic, result.artist, result.album, result.localfile);
                    }
                    mRemotealpic = helper.PushAlbumPicFile(alpicfile, result.title, result.artist, result.album);
                }
                // Stored last, so if any step above throws, the old index remains and the insert
                // drops the lyric and pictures.
                mRemotelyricid = result.index;
            }
            catch(Exception ex)
            {
                LogEx.WARN("[Music]", "[music-import]" + "KuwoParamsCallback Exception " + ex.Message);                
            }
        }

        protected void TransFileProgress(string localfile, string remotefile, int percent)
        {
            // Only 0 to 99 is forwarded; 100 and negative values are only logged. Each forwarded
            // report refreshes the heartbeat. Speed is sent as -1 for uploads.
            if (percent >= 0 && percent < 100)
            {
                var progress = new ImportProgress();
                progress.percent = percent;
                progress.caption = Item.caption;
                progress.speed = -1;
                progress.message = ResourcesMusic.Music_Import_Local;
                mLastactivetick = DateTime.Now.Ticks / MILTICK_TO_TICK;
                Progresscall(ID, progress);                
            }
            else
            {
                LogEx.TRACE("[Music]", "[music-import]" + "TransFileProgress percent wrong id #" + ID + " percent #" + percent);
            }
        }

        /// <summary>
        /// Runs when the upload ends. Both OK and the same-file status count as success. On
        /// success, with a positive ID and an SD card present, it sends the insert, and the timer
        /// keeps running until InsetSongCallback. Every failure stops the timer and reports the
        /// negated code.
        /// </summary>
        protected void TransFileCallback(string localfile, string remotefile, FileTransferStatusCode errorCode)
        {
            LogEx.WARN("[Music]", "[music-import]" + "TransFileCallback id #" + ID + " error #" + errorCode);
            var errcode = (int) errorCode;
            // The finished transfer is stopped and its id cleared so that a later Stop does not
            // touch it.
            if (mTranstaskid >= 0)
            {
                Transfer.Stop(mTranstaskid);
                mTranstaskid = -1;
            }

            if (errcode == (int) EErrorCode.OK || errcode == (int) FileTransferStatusCode.PUSH_ERROR_SAME_FILE)
            {
                // A non-positive ID takes the failure branch, even though the file was sent.
                if (ID > 0)
                {
                    var conned = CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();
                    if (conned == DeviceConnectionStatus.CONNECTED || conned == DeviceConnectionStatus.CONNECTED_DIRECT)
                    {
                        // music_insert_song放在music_kuwo_params之后执行。
                        var song = new SongSaveInfo();
                        song.title = Item.title;
                        song.artist = Item.artist;
                        song.album = Item.album;
                        song.filename = mRemotefilename;
                        song.listname = Listname;
                        if (mRemotelyricid == ID)
                        {
                            song.lyric = mRemotelyric;
                            song.arpic = mRemotearpic;
                            song.alpic = mRemotealpic;
                        }
                        else
                        {
                            mRemotelyric = null;
                            mRemotearpic = null;
                            mRemotealpic = null;
                            LogEx.WARN("[Music]", "[music-import]" + "KuwoParamsCallback index wrong id #" + ID + " mRemotelyricid #" + mRemotelyricid);
                        }

                        if (conned == DeviceConnectionStatus.CONNECTED || conned == DeviceConnectionStatus.CONNECTED_DIRECT)
                        {
                            // For the Android 1.5 API level, every non-empty path gets a "/mnt"
                            // prefix. For example, /sdcard/music/a.mp3 becomes
                            // /mnt/sdcard/music/a.mp3.
                            if (AdapterParent.GetApiLevel() == CoreUtils.Consts.AndroidOS.APILevel.APILEVEL_ANDROID_1_5)
                            {
                                if(!string.IsNullOrEmpty(song.filename))
                                    song.filename = "/mnt" + song.filename;
                                if (!string.IsNullOrEmpty(song.lyric))
                                    song.lyric = "/mnt" + song.lyric;
                                if (!string.IsNullOrEmpty(song.arpic))
                                    song.arpic = "/mnt" + song.arpic;
                                if (!string.IsNullOrEmpty(song.alpic))
                                    song.alpic = "/mnt" + song.alpic;
                            }
                        }

                        string strobj = JsonConvert.SerializeObject(song);
                        Usicdata.ExecuteJsonCmd("music_insert_song", strobj, InsetSongCallback);
                    }
                    else if (conned == DeviceConnectionStatus.CONNECTED_NOSDCARD || conned == DeviceConnectionStatus.CONNECTED_DIRECT_NOSDCARD)
                    {
                        // 无SD卡    离线导入 加密。
                        TimerStop();
                        Finishedcall(ID, (long) EErrorCode.OK);
                    }
                    else
                    {
                        // Other connection states are only logged. The timer stays armed, so the
                        // watchdog reports a timeout about a minute later.
                        LogEx.TRACE("[Music]", "[music-import]" + "TransFileCallback failed no sdcard id #" + ID + " errcode #");
                    }
                }
                else
                {
                    TimerStop();
                    // Positive codes are negated and others are kept as they are. For example, 5
                    // becomes -5 and -3 stays -3.
                    var err = errcode > 0 ? -errcode : errcode;
                    LogEx.TRACE("[Music]", "[music-import]" + "TransFileCallback failed id #" + ID + " errcode #" + err);
                    Finishedcall(ID, err);
                }
            }
            else
            {
                TimerStop();
                var err = errcode > 0 ? -errcode : errcode;
                LogEx.TRACE("[Music]", "[music-import]" + "TransFileCallback failed id #" + ID + " errcode #" + err);
                Finishedcall(ID, err);
            }
        }

        /// <summary>
        /// The last step of an import: it always stops the watchdog and reports OK or the negated
        /// code.
        /// </summary>
        protected void InsetSongCallback(string cmd, int errcode, string obj)
        {
            LogEx.WARN("[Music]", "[music-import]" + "InsetSongCallback id #" + ID + " error #" + errcode);
            TimerStop();
            if (errcode == (int) EErrorCode.OK)
            {
                Finishedcall(ID, (long) EErrorCode.OK);
            }
            else
            {
                var err = errcode > 0 ? -errcode : errcode;
                LogEx.TRACE("[Music]", "[music-import]" + "TransFileCallback failed id #" + ID + " errcode #" + err);
                Finishedcall(ID, err);
            }
        }

        internal TaskType Type { get; set; }

        /// <summary>
        /// Only the DOWNLOAD value is read here, to route a timeout to Downfinishedcall.
        /// </summary>
        internal TaskStatus Status { get; set; }
        internal string Listname { get; set; }
        /// <summary>
        /// Must be set before StartTrans, because it queues and stops the upload.
        /// </summary>
        internal FileTransferTaskManager Transfer { get; set; }        
        internal MusicDaemonCommand Usicdata { get; set; }
        /// <summary>
        /// Invoked directly on each upload progress report, so it must be set before uploading.
        /// </summary>
        internal TaskProgressCallback Progresscall { get; set; }
        internal bool Autolrcpic { get; set; }
        internal TaskFinishedCallback Downfinishedcall { get; set; }
        internal TaskProgressCallback Downprogresscall { get; set; }
        internal TaskFinishedCallback Finishedcall { get; set; }
        /// <summary>
        /// Compared against the echoed index, and it must be positive for the insert step to run.
        /// </summary>
        internal long ID { get; set; }
        internal SongItem Item { get; set; }
    }
}
