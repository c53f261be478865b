/*
 * Plays music on the PC for a web page, either from a local file or from a song first pulled off
 * the device's SD card into a Temp folder under the external music path. ReadyPlaySong builds a
 * destination name from the track's JSON and queues a pull through the shared
 * FileTransferTaskManager. TransFileCallback then reports the pulled file under "music_play_song"
 * on the music JSON callback, and PlaySong is what plays a path that already exists on the PC. A
 * single MusicPlayer in mMp is shared by every play, stop, volume and position method, and each
 * new play stops and drops the previous one. Results go back as JSON through the JS callback: 101
 * for a bad request or a failed pull, and 103 for a missing local file.
 */
using System;
using System.Linq;
using CoreUtils.Common;
using Newtonsoft.Json;
using DALMEVIA.PCSuit.Network.ConnectionService.SD;
using Music.Playback;
using Conversion;
using LocalMusic;
using Playback;

namespace DALMEVIA.PCSuit.Adapter.Music
{
    class MusicPlayCtrl
    {
        private CacheMultiDeviceStatus mDeviceStatus;
        private CallJsCallback mJscallback;
        private JSONDataCallback mUsiccallback;
        /// <summary>
        /// Transfer status from the last completed pull, stored by TransFileCallback. PlaySong
        /// reports it when the pulled file is not found.
        /// </summary>
        private int mErrcode;

        private FileTransferTaskManager mTransferManager = null;

        private MusicPlayer mMp = null;
        /// <summary>
        /// Id returned by AddTask for the pending pull, and -1 once that pull is stopped or has
        /// completed. Stop calls only act while it is above 0.
        /// </summary>
        private int mCurrentId = 0;

        /// <summary>
        /// If getting either singleton throws, the error goes to the global handler and the object
        /// still exists with that field null. The transfer manager checks in StopSong and
        /// TransFileCallback cover this case.
        /// </summary>
        internal MusicPlayCtrl(CallJsCallback jscall, JSONDataCallback musiccall)
        {
            try
            {
                mJscallback = jscall;
                mUsiccallback = musiccall;
                mDeviceStatus = CacheMultiDeviceStatus.GetInstance();
                mTransferManager = FileTransferTaskManager.GetInstance();
            }
            catch (System.Exception err)
            {
                GlobalException.GetInstance().Handle(err);
            }
        }

        /// <summary>
        /// Stops any player still held when the object is finalized.
        /// </summary>
        ~MusicPlayCtrl()
        {
            if (mMp != null)
            {
                mMp.Stop();
                mMp = null;
            }
        }

        /// <summary>
        /// args is LocalTrackInfo JSON in which filename is the song's path on the device. This
        /// call only queues the pull; playback does not start here. Any current player is stopped
        /// first.
        /// </summary>
        internal void ReadyPlaySong(String id, String args)
        {
            if (mMp != null)
            {
                mMp.Stop();
                mMp = null;
            }

            LocalTrackInfo temp;
            string target;
            try
            {
                // A null result makes the temp.artist access throw, and the catch below turns that
                // into a 101 reply.
                temp = JsonConvert.DeserializeObject<LocalTrackInfo>(args);
                target = Config.GetExternalMusicPath() + "Temp\\";
                //判断下载文件在手机上保存的文件名是否为合法字符
                if (!String.IsNullOrEmpty(temp.artist))
                {
                    // Example: artist "A", title "B" and filename ending in "x.mp3" build
                    // Temp\A-B.mp3 under the music path. With no artist the name is Temp\B.mp3.
                    target += temp.artist + "-";
                }
                target += temp.title + System.IO.Path.GetExtension(temp.filename);

                // IsValidFileName is run on the whole target string, folder part included. When it
                // fails and the device path yields a last segment, the name becomes Temp\ plus
                // that segment; otherwise the built name is kept.
                if (!IsValidFileName(target))
                {
                    String tmpname = ChangeNewFilename(temp.filename);
                    if (!String.IsNullOrEmpty(tmpname))
                    {
                        target = tmpname;
                    }
                }
            }
            catch (System.Exception e)
            {
                LogEx.TRACE("[Music]", "PullSong Exception:" + e.Message);
                PlayRemoteSongRet(101, null, 0);
                return;
            }
            try
            {
                // Constructing the FileInfo is used only to test the path. Argument and
                // not-supported errors switch to the device-derived name. Any other error is only
                // logged, and the current target is kept.
                var fileInfo = new System.IO.FileInfo(target);
            }
            catch (ArgumentException)
            {
                //如果target文件超长，文件名以歌曲路径/服务器上文件名为准。
                String tmpname = ChangeNewFilename(temp.filename);
                if (!String.IsNullOrEmpty(tmpname))
                {
                    target = tmpname;
                }
            }
            catch (NotSupportedException)
            {
                //由于target文件名无效，文件名以歌曲路径/服务器上文件名为准。
                String tmpname = ChangeNewFilename(temp.filename);
                if (!String.IsNullOrEmpty(tmpname))
                {
                    target = tmpname;
                }
            }
            catch (System.Exception e)
            {
                LogEx.TRACE("[Music]", "Exception in MusicPlayCtrl PullSong " + e.Message);
            }

            Boolean pullStart = false;
            try
            {
                // fileSize is given as 0, and the local file name is derived from the destination
                // path.
                DALMEVIA.PCSuit.FileTransferTask task = new DALMEVIA.PCSuit.FileTransferTask(
                    new FileTransferModels.FileTransferTask()
                    {
                        localPath = temp.filename,
                        destPath = target,
                        fileName = KuwoResource.GetLocalFileName(target),
                        fileSize = 0,
                        transMode = FileTransferModels.FileTransferTask.Mode.GetFromSDCard,
                        transType = FileTransferModels.FileTransferTask.Type.Music
                    });
                task.TransferCompleteCallback = new DALMEVIA.PCSuit.Network.ConnectionService.SD.TransFileCallback(TransFileCallback);
                task.TransferProgressCallback = new DALMEVIA.PCSuit.Network.ConnectionService.SD.TransFileProgress(TransFileProgress);
                // A negative id means the task was not queued, and the page then gets a 101 reply.
                mCurrentId = mTransferManager.AddTask(task, true);
                pullStart = (mCurrentId >= 0);
            }
            catch (System.Exception)
            {
                pullStart = false;
            }
            if (!pullStart)
            {
                LogEx.TRACE("[Music]", "PullSong failed");
                PlayRemoteSongRet(101, null, 0);
            }
        }

        /// <summary>
        /// Returns false for a null or empty string, or for one containing any of the nine
        /// characters \ / : * ? " &lt; &gt; |.
        /// </summary>
        private Boolean IsValidFileName(string fileName)
        {
            Boolean isValid = true;
            string illegalStr = "\\/:*?\"<>|";
            if (String.IsNullOrEmpty(fileName))
            {
                isValid = false;
            }
            else
            {
                for (int i = 0; i < illegalStr.Length; i++)
                {
                    if (fileName.Contains(illegalStr[i].ToString()))
                    {
                        isValid = false; break;
                    }
                }
            }
            return isValid;
        }

        /// <summary>
        /// Keeps the text after the last '/' and puts it under the Temp folder. Example:
        /// "/sdcard/music/x.mp3" gives Temp\x.mp3. It returns null when there is no '/' or when the
        /// only '/' is at index 0, as in "/x.mp3". A trailing '/' yields the Temp folder path
        /// alone.
        /// </summary>
        private String ChangeNewFilename(String oldname)
        {
            int startIndex = oldname.LastIndexOf("/");
            int length = oldname.Length;
            if ((startIndex > 0) && (length > startIndex))
            {
                String targetoffset = oldname.Substring(startIndex + 1, length - startIndex - 1);
                return Config.GetExternalMusicPath() + "Temp\\" + targetoffset;
            }
            return null;
        }

        internal void OnError(int errorCode)
        {
            // Codes 3 and 4 are reported as a lost connection. Any other code is wrapped in a
            // general exception carrying the network error text and the code.
            if ((errorCode == 4) || (errorCode == 3))
            {
                GlobalException.GetInstance().Handle(new CoreUtils.Network.TCP.ConnectionLostException());
            }
            else
            {
                LogEx.TRACE("[Music]", "Error in MusicPlayCtrl ");
                GlobalException.GetInstance().Handle(new System.Exception(DALMEVIA.PCSuit.Properties.Resources.Error_Network + ": " + errorCode));
            }
        }

        /// <summary>
        /// Stops playback and also cancels a pull that is still running, unlike StopPlay.
        /// </summary>
        internal void StopSong(string id, string args)
        {
            if (mMp != null)
            {
                mMp.Stop();
                mMp = null;
            }
            if (mTransferManager != null && mCurrentId > 0)
            {
                mTransferManager.Stop(mCurrentId);
                mCurrentId = -1;
            }
        }

        internal void StopPlay()
        {
            //停止播放。与stopSong不同，在用户关闭播放器时调用
            if (mMp != null)
            {
                mMp.Stop();
                mMp = null;
            }
        }

        //传输完成时调用回调函数
        internal void TransFileCallback(String localfile, String remotefile, DALMEVIA.PCSuit.Network.ConnectionService.SD.FileTransferStatusCode errcode)
        {
            if (mTransferManager != null && mCurrentId > 0)
            {
                mTransferManager.Stop(mCurrentId);
                mCurrentId = -1;
            }
            mErrcode = (int)errcode;
            //notify web page or app for user handle the music
            mUsiccallback("music_play_song", 0, localfile);
        }

        //传输时调用此函数，实时回调
        internal void TransFileProgress(String localfile, String remotefile, int percent)
        {
            //将percentage,filename打包,以protocol:"music_pull_progress",errcode:0发送出去
            ConvertStatus ret = new ConvertStatus();
            ret.percent = percent;
            // Only the file name, not the full path, is sent with the percentage.
            ret.filename = System.IO.Path.GetFileName(localfile);
            string jsonString = JsonConvert.SerializeObject(ret);
            mUsiccallback("music_pull_progress", 0, jsonString);
        }

        /// <summary>
        /// Here args is a plain PC path, not JSON. A missing file reports mErrcode, so a failed
        /// pull's status reaches the page at this point.
        /// </summary>
        internal void PlaySong(String id, String args)
        {
            if (args == null || !System.IO.File.Exists(args))
            {
                PlayRemoteSongRet(mErrcode, null, 0);
                return;
            }

            if (mMp != null)
            {
                mMp.Stop();
                mMp = null;
            }

            mMp = new MusicPlayer(PositionChanged);
            mMp.FileName = args;
            // Duration is read only when Play returns 0; otherwise 0 is sent along with the error
            // code.
            int errcode = mMp.Play();
            int duration = 0;
            if (errcode == 0)
            {
                duration = mMp.Duration;
            }
            PlayRemoteSongRet(errcode, System.IO.Path.GetFileName(args), duration);
        }


        /// <summary>
        /// Has the same reply shape as PlayLocalSongRet but is sent under "music_play_song".
        /// Nothing is sent when no JS callback was given.
        /// </summary>
        private void PlayRemoteSongRet(int errcode, String filename, int duration)
        {
            if (mJscallback != null)
            {
                ConvertStatus status = new ConvertStatus();
                status.errcode = errcode;
                status.filename = filename;
                status.duration = duration;
                string jsonString = JsonConvert.SerializeObject(status);
                mJscallback("music_play_song", jsonString);
            }
        }

        /// <summary>
        /// args is LocalTrackInfo JSON pointing to a file on the PC. Bad JSON gives 101, and a null
        /// or missing file gives 103, both sent before any current playback is touched.
        /// </summary>
        internal void PlayLocalSong(String id, String args)
        {
            LocalTrackInfo temp;
            try
            {
                temp = JsonConvert.DeserializeObject<LocalTrackInfo>(args);

            }
            catch (System.Exception)
            {
                PlayLocalSongRet(101, null, 0);
                return;
            }

            if (temp.filename == null || !System.IO.File.Exists(temp.filename))
            {
                PlayLocalSongRet(103, null, 0);
                return;
            }

            if (mMp != null)
            {
                mMp.Stop();
                mMp = null;
            }

            mMp = new MusicPlayer(PositionChanged);
            mMp.FileName = temp.filename;
            int errcode = mMp.Play();
            int duration = 0;
            if (errcode == 0)
            {
                duration = mMp.Duration;
            }
            PlayLocalSongRet(errcode, System.IO.Path.GetFileName(temp.filename), duration);
        }

        private void PlayLocalSongRet(int errcode, String filename, int duration)
        {
            if (mJscallback != null)
            {
                ConvertStatus status = new ConvertStatus();
                status.errcode = errcode;
                status.filename = filename;
                status.duration = duration;
                string jsonString = JsonConvert.SerializeObject(status);
                mJscallback("music_play_localsong", jsonString);
            }

        }

        /// <summary>
        /// Does nothing when no player exists. Values outside 0 to 100 are silently ignored.
        /// </summary>
        internal void SetVolume(String id, String args)
        {
            if (mMp != null)
            {
                PlayerState temp;
                try
                {
                    temp = JsonConvert.DeserializeObject<PlayerState>(args);
                }
                catch (System.Exception e)
                {
                    LogEx.WARN("[Music]", "SetVolume Exception:" + e.Message);
                    return;
                }
                if (temp.volume >= 0 && temp.volume <= 100)
                {
                    mMp.Volume = temp.volume;
                }
            }
        }

        internal void GetVolume(String id, String args)
        {
            if (mMp != null)
            {
                PlayerState ret = new PlayerState();
                // The reported volume is clamped to the range 0 to 90, so a player value of 100 is
                // sent as 90.
                ret.volume = mMp.Volume;
                if (ret.volume < 0)
                {
                    ret.volume = 0;
                }
                if (ret.volume > 90)
                {
                    ret.volume = 90;
                }
                string jsonString = JsonConvert.SerializeObject(ret);
                if (jsonString != null)
                {
                    mJscallback("music_play_getvolume", jsonString);
                }
            }
        }

        /// <summary>
        /// The incoming position is a percentage of the duration. Example: 50 with a duration of
        /// 240000 seeks to 120000. The multiplication happens first, so integer division loses only
        /// the remainder.
        /// </summary>
        internal void SetPosition(String id, String args)
        {
            if (mMp != null)
            {
                PlayerState temp;
                try
                {
                    temp = JsonConvert.DeserializeObject<PlayerState>(args);
                }
                catch (System.Exception e)
                {
                    LogEx.WARN("[Music]", "SetPosition Exception:" + e.Message);
                    return;
                }

                if (temp.position >= 0 && temp.position <= 100)
                {
                    mMp.CurrentPosition = temp.position * mMp.Duration / 100;
                }
            }
        }

        internal void GetPosition(String id, String args)
        {
            if (mMp != null && mMp.Duration > 0)
            {
                PlayerState ret = new PlayerState();
                // Converts the position back to a percentage: 60000 of 240000 gives 25. The
                // Duration > 0 test above prevents a division by zero.
                ret.position = mMp.CurrentPosition * 100 / mMp.Duration;
                string jsonString = JsonConvert.SerializeObject(ret);
                if (jsonString != null)
                {
                    mJscallback("music_play_getposition", jsonString);
                }
            }
        }
        /// <summary>
        /// The player passes a raw position here. It is converted to a percentage the same way as
        /// in GetPosition, and 0 is sent when there is no player or no duration.
        /// </summary>
        internal void PositionChanged(int position)//以百分比方式返回播放进度
        {
            PlayerState ret = new PlayerState();
            ret.position = (mMp != null && mMp.Duration > 0) ? position * 100 / mMp.Duration : 0;
            string jsonString = JsonConvert.SerializeObject(ret);
            if (jsonString != null)
            {
                mJscallback("music_play_getposition", jsonString);
            }
        }
    }
}
