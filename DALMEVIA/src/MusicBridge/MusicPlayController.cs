/*
 * Turns JavaScript music commands into file transfers and playback. PullSong copies a track from
 * the phone's SD card into a Temp folder under the external music path through the transfer task
 * manager, and OnTransferComplete reports it on "music_ready_song". PlaySongFile plays a given
 * local path and answers "music_play_song", while PlayLocalSong plays a PC file and answers
 * "music_play_localsong". One MusicPlayer is kept in mMp: it is stopped and dropped before a new
 * one is created, and the volume and position commands do nothing while it is null. mCurrentId
 * follows the active transfer, and mErrcode carries the last transfer status into PlaySongFile's
 * missing-file reply. Positions cross to JavaScript as percentages of the duration.
 */
using System;
using System.IO;
using CoreUtils.Common;
using System.Linq;
using LocalMusic;
using DALMEVIA.PCSuit;
using Newtonsoft.Json;
using System.Windows.Forms;
using Conversion;
using Playback;
using LogEx = CoreUtils.Common.LogEx;

namespace MusicBridge
{
    /// <summary>
    /// Handler JS command about music.
    /// </summary>
    class MusicPlayController
    {
        private const string LOG_TAG = "[Music]";
        /// <summary>
        /// Sent as errcode both for unreadable JSON and for a transfer that could not be queued.
        /// </summary>
        private const int ErrorJsonParse = 101;
        /// <summary>
        /// Sent by PlayLocalSong when the requested path is null or does not exist.
        /// </summary>
        private const int ErrorFileNotExists = 103;

        private readonly DALMEVIA.PCSuit.CacheMultiDeviceStatus mDeviceStatus;
        private readonly CommandDelegates.CommandHandler mJscallback;        
        private readonly JSONDataCallback mMusiccallback;
        /// <summary>
        /// Status code of the last completed transfer; it stays 0 until a transfer completes.
        /// </summary>
        private int mErrcode;
        private TaskManagement.AutoStartTaskManager mTransferManager;
        /// <summary>
        /// The single active player, or null; each method that replaces it calls Stop on it first.
        /// </summary>
        private MediaPlayback.MusicPlayer mMp;
        /// <summary>
        /// Id returned by AddTask; the stop paths act only on a positive value and then reset it to
        /// -1.
        /// </summary>
        private int mCurrentId;

        internal MusicPlayController(CommandDelegates.CommandHandler jsCallback, JSONDataCallback musicCallback)
        {
            try
            {
                mJscallback = jsCallback;
                mMusiccallback = musicCallback;
                mDeviceStatus = DALMEVIA.PCSuit.CacheMultiDeviceStatus.GetInstance();
                mTransferManager = TaskManagement.AutoStartTaskManager.GetInstance();
            }
            catch (Exception ex)
            {
                // A failure here goes to the global handler, so the controller still exists with
                // whichever fields were already set.
                GlobalException.GetInstance().Handle(ex);
            }
        }
        ~MusicPlayController()
        {
            // Stops playback if the controller is finalized while a player is still held.
            if (mMp != null)
            {
                mMp.Stop();
                mMp = null;
            }


        }
        #region Pull
        internal void PullSong(string command, string json)
        {
            if (mMp != null)
            {
                // A new pull ends any playback first, so only one track is active at a time.
                mMp.Stop();
                mMp = null;
            }
            LocalTrackInfo ml = null;
            string filename;
            try
            {
                // A JSON literal null yields a null ml, and the next field access throws into the
                // catch below, producing error 101.
                ml = JsonConvert.DeserializeObject<LocalTrackInfo>(json);

                //filename
                filename = CoreUtils.Common.Config.GetExternalMusicPath() + @"Temp\";
               
                //destpath
                if (!String.IsNullOrEmpty(ml.artist))
                {
                    filename += ml.artist + "-";
                }

                // Example: music path P, artist "A", title "B", phone file "/sdcard/x.mp3" gives
                // "P" + "Temp\A-B.mp3"; with no artist it gives "P" + "Temp\B.mp3".
                filename += ml.title + Path.GetExtension(ml.filename);

                //如果有非法字符直接使用原文件名
                if (!CheckFileName(filename))
                {
                    //不包括/ : * ? " < > |
                    string tempName = GetFileName(ml.filename);

                    // The built name is replaced only when GetFileName returns a name.
                    if (!string.IsNullOrEmpty(tempName))
                    {
                        filename = tempName;
                    }
                }

            }
            catch (Exception ex)
            {
                LogEx.TRACE(LOG_TAG, "PullSong Exception:" + ex.Message);
                // Replies with error 101, no file name and zero duration, and no transfer is
                // started.
                PullSongComplete(ErrorJsonParse, null,0);
               
                return;
            }

            //如果文件名稍长，路径的长度过长，会导致IO操作出异常
            try
            {
                // The FileInfo is built only to validate the path; the object itself is discarded.
                FileInfo fInfo = new FileInfo(filename);
            }
            catch (ArgumentException)
            {
                //发生这个异常就直接使用源文件名
                string sourceName = GetFileName(ml.filename);
                
               if (!string.IsNullOrEmpty(sourceName))
                {
                    // Falls back to the phone file's own name under the same Temp folder, as in
                    // the illegal-character case.
                    filename = sourceName;
                }
            }
            catch (NotSupportedException)
            {
                //发生这个异常就直接使用源文件名
                string sourceName = GetFileName(ml.filename);

                if (!string.IsNullOrEmpty(sourceName))
                {
                    // Same fallback as for ArgumentException.
                    filename = sourceName;
                }
            }
            catch(Exception ex)
            {
                // Other exceptions are only logged, and the transfer goes ahead with the name
                // built so far.
                LogEx.TRACE(LOG_TAG, "Exception in MusicPlayCtrl PullSong " + ex.Message);
            }

            //发起传输
            bool isSuccess = false;
            try
            {
                // localPath is the phone path, destPath the local target, and fileName is derived
                // from the final local target.
                FileTransfer.FileTransferTask fdf = new FileTransfer.FileTransferTask( new FileTransferModels.FileTransferTask()
                {
                    localPath = ml.filename,
                    destPath = filename,
                    fileName = MusicSync.MusicMetadataSync.GetFileNameFromPath(filename),
                    fileSize = 0,
                    transMode = FileTransferModels.FileTransferTask.Mode.GetFromSDCard,
                    transType = FileTransferModels.FileTransferTask.Type.Music
                });
                // Both callbacks are attached before the task is given to the manager.
                fdf.TransferCompleteCallback = OnTransferComplete;
                fdf.TransferProgressCallback = OnTransferProgress;

                mCurrentId = mTransferManager.AddTask(fdf, true);
                // A negative id means the manager did not take the task; that value stays in
                // mCurrentId, and the stop paths ignore it.
                isSuccess = mCurrentId >= 0 ? true : false;
            }
            catch (System.Exception)
            {
                isSuccess = false;
            }

            if (!isSuccess)
            {
                LogEx.TRACE(LOG_TAG, "PullSong failed");
                // A failure to queue the transfer is reported with the same code 101 as a JSON
                // error.
                PullSongComplete(ErrorJsonParse, null,0);
            }
        }

        /// <summary>
        /// 检查文件名中不能出现/ : * ? " < > |
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private bool CheckFileName(string name)
        {
            // Returns false for null or empty input, or when any of the nine characters \ / : * ?
            // " < > | appears anywhere in the string.
            bool retValue = true;
            string notLegalChars = @"\/:*?""<>|";

            if (string.IsNullOrEmpty(name))
            {
                retValue = false;
            }
            else
            {
                for (int i = 0; i < notLegalChars.Length; i++)
                {
                    if (name.Contains(notLegalChars[i].ToString()))
                    {
                        retValue = false;
                        break;
                    }
                }
            }

            return retValue;
        }

        /// <summary>
        /// 对非法文件名获取源文件名
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private string GetFileName(string name)
        {
            // Takes the text after the last '/', e.g. "/sdcard/Music/a.mp3" gives "a.mp3" under
            // the Temp folder. It returns null when there is no '/' or the only one is at index 0.
            int lindex = name.LastIndexOf(@"/");
            int lenth = name.Length;

            if (lindex > 0 && lenth > lindex)
            {
                return CoreUtils.Common.Config.GetExternalMusicPath() + @"Temp\" + name.Substring(lindex+1, lenth - lindex - 1);
            }

            return null;
        }

        internal void StopTransfer(string command, string json)
        {
            if (mMp != null)
            {
                mMp.Stop();
                mMp = null;
            }
            // Stops the active transfer as well as playback; resetting the id to -1 makes a second
            // call do nothing.
            if (mTransferManager != null && mCurrentId > 0)
            {
                mTransferManager.Stop(mCurrentId);
                mCurrentId = -1;
            }
        }

        internal void StopPlayback()
        {
            if (mMp != null)
            {
                mMp.Stop();
                mMp = null;
            }
        }

        internal void OnTransferComplete(string source, string dest, DALMEVIA.PCSuit.Network.ConnectionService.SD.FileTransferStatusCode statusCode)
        {
            // The finished task is stopped and forgotten whatever the status, so a later
            // StopTransfer leaves it alone.
            if (mTransferManager != null && mCurrentId > 0)
            {
                mTransferManager.Stop(mCurrentId);
                mCurrentId = -1;
            }

            // The status is stored rather than checked, and "music_ready_song" is sent for every
            // outcome with the callback's source argument.
            mErrcode = (Int32)statusCode;
            this.mMusiccallback("music_ready_song", 0, source);
        }

        internal void OnTransferProgress(string source, string dest, int percent)
        {
            // Sends the percent and the bare file name of the source path on
            // "music_pull_progress".
            ConvertStatus progress = new ConvertStatus();
            progress.percent = percent;
            progress.filename = Path.GetFileName(source);
            string str = JsonConvert.SerializeObject(progress);
            this.mMusiccallback("music_pull_progress" , 0 , str);
        }

        internal void PlaySongFile(string command, string filePath)
        {

            if (filePath == null || !File.Exists(filePath))
            {
                // A missing file is reported with the stored transfer status (0 if none
                // completed), not a fixed code.
                PullSongComplete(mErrcode, null,0);
                return;
            }

            if (mMp != null)
            {
                mMp.Stop();
                mMp = null;
            }

            mMp = new MediaPlayback.MusicPlayer(OnPlayerPosition);
            mMp.FileName = filePath;

            // A result of 0 means the duration is read; any other value is sent as errcode with
            // duration 0.
            int ret = mMp.Play();

            int song_duration = 0;
            if (ret == 0)
            {
                song_duration = mMp.Duration;
            }
            PullSongComplete(ret, Path.GetFileName(filePath), song_duration);
        }

       

        /// <summary>
        ///  Send Play result to JS
        /// </summary>
        private void PullSongComplete(int errcode , String  filename , int duration)
        {
            // Skipped when no JavaScript callback was given, so nothing is reported at all.
            if (this.mJscallback != null)
            {
                ConvertStatus ret = new ConvertStatus();
                ret.errcode = errcode;
                ret.filename = filename;
                ret.duration = duration;
                String str = JsonConvert.SerializeObject(ret);
                this.mJscallback("music_play_song", str);
            }
        }
        #endregion

        #region Play
        internal void PlayLocalSong( string command, string json)
        {
            LocalTrackInfo ret;
            try
            {
                ret = JsonConvert.DeserializeObject<LocalTrackInfo>(json);
            }
            catch (System.Exception)
            {
                PlaySongComplete(ErrorJsonParse, null,0);
                return;
            }

            // A missing file is reported as 103 before the current player is touched, so existing
            // playback keeps running.
            if (ret.filename == null || !File.Exists(ret.filename))
            {
                PlaySongComplete(ErrorFileNotExists, null,0);
                return;
            }

            if (this.mMp != null)
            {
                mMp.Stop();
                mMp = null;
            }

            mMp = new MediaPlayback.MusicPlayer(OnPlayerPosition);
            mMp.FileName = ret.filename;
            int resultId = mMp.Play();
            int song_duration = 0;
            if (resultId == 0)
            {
                song_duration = mMp.Duration;
            }
            PlaySongComplete(resultId, Path.GetFileName(ret.filename), song_duration);
        }

        /// <summary>
        /// Send Play result to JS
        /// </summary>
        private void PlaySongComplete(int errcode, String filename, int duration)
        {
            // Same reply shape as PullSongComplete, sent on "music_play_localsong".
            if (this.mJscallback != null)
            {
                ConvertStatus res = new ConvertStatus();
                res.errcode = errcode;
                res.filename = filename;
                res.duration = duration;
                String str = JsonConvert.SerializeObject(res);
                this.mJscallback("music_play_localsong", str);
            }
        }

        internal void SetVolume(string command, string json)
        {
            if (mMp != null)
            {
                //0 <= value <= 100
                PlayerState volume;
                try
                {
                    volume = JsonConvert.DeserializeObject<PlayerState>(json);
                }
                catch (Exception ex)
                {
                    LogEx.WARN(LOG_TAG, "SetVolume Exception:" + ex.Message);
                    return;
                }

                // Values outside 0..100 are ignored, not clamped, and the volume stays as it was.
                if (volume.volume < 0 || volume.volume > 100)
                {
                    return;
                }

                mMp.Volume = volume.volume;
            }
        }

        internal void GetVolume(string command, string json)
        {
            if (mMp != null)
            {
                PlayerState volume = new PlayerState();
                volume.volume = mMp.Volume;
                // The reported volume is clamped to 0..90, so a player volume of 95 is sent as 90.
                if (volume.volume < 0)
                {
                    volume.volume = 0;
                }
                else if (volume.volume > 90)
                {
                    volume.volume = 90;
                }

                string str = JsonConvert.SerializeObject(volume);

                if (str != null)
                {
                    mJscallback("music_play_getvolume", str);
                }
            }
        }

        internal void SetPosition(string command, string json)
        {
            if (mMp != null)
            {
                int position;
                try
                {
                    PlayerState config = JsonConvert.DeserializeObject<PlayerState>(json);
                    position = config.position;
                }
                catch (Exception ex)
                {
                    LogEx.WARN(LOG_TAG, "SetPosition Exception:" + ex.Message);
                    return;
                }

                // The value is checked against 0..100 as a percentage, and is converted to the
                // player's position units using the duration.
                if (position < 0 || position > 100)
                {
                    // Out-of-range values are ignored, and playback stays where it is.
                    return;
                }

                // Multiplying before dividing keeps integer precision; 50 with a duration of
                // 240000 gives 120000.
                mMp.CurrentPosition = position * mMp.Duration / 100;
            }
        }

        internal void GetPosition(string command, string json)
        {
            if (mMp != null && mMp.Duration > 0)
            {
                // The Duration > 0 guard avoids division by zero, and integer division truncates,
                // e.g. 59999 of 120000 gives 49.
                int pos = mMp.CurrentPosition * 100 / mMp.Duration;//当前播放进度                

                PlayerState playPosition = new PlayerState();
                playPosition.position = pos;
                string str = JsonConvert.SerializeObject(playPosition);

                if (str != null)
                {
                    mJscallback("music_play_getposition", str);
                }
            }
        }

        /// <summary>
        /// This is invoked by MusicPlayer after a delayed seek is applied. The seek value is in
        /// the player's position units and is reported as a percentage, as GetPosition does.
        /// </summary>
        internal void OnPlayerPosition(int position)
        {
            PlayerState playPosition = new PlayerState();
            // Reports 0 when the player is gone or has no duration, so no division by zero can
            // occur.
            playPosition.position = (mMp != null && mMp.Duration > 0) ? position * 100 / mMp.Duration : 0;
            string str = JsonConvert.SerializeObject(playPosition);

            if (str != null)
            {
                mJscallback("music_play_getposition", str);
            }
        }
        #endregion
    }
}
