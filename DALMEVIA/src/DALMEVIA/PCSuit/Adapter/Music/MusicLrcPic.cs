/*
 * Finds and shows lyrics, album pictures and artist pictures for songs, and reports every result
 * as JSON through mMusiccallback. Single requests first look for local files through mKwres and
 * show what they find. Anything missing is asked of the daemon with "music_kuwo_params", and
 * KuwoParamsCallback handles the reply. The field mDownloadtype carries the kind of request from
 * the sender to that callback, which pulls, downloads or pushes each file, displays the result and
 * records it with "music_insert_lrcpic" followed by "music_init_lrcpic". Batch requests run on a
 * BackgroundWorker that starts one LrcPicFetchWorker per song and counts completions in mCurrent
 * and mTotal under lock(this).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.IO;

using CoreUtils.Common;
using Newtonsoft.Json;
using System.Net.Sockets;
using Music.Tracks;
using OnlineMusic;
using SongSaving;

namespace DALMEVIA.PCSuit.Adapter.Music
{
    class MusicLrcPic
    {
        /// <summary>
        /// Remote directory sent as remotepath in every lyric and album-picture request.
        /// </summary>
        const string REMOTE_MUSIC_DIR = "/sdcard/music/";

        /// <summary>
        /// Receiver of every outgoing result; the command name passed with it tells which kind of
        /// result the JSON holds.
        /// </summary>
        readonly JSONDataCallback mMusiccallback;
        readonly MusicDaemonCommand mMusicdata;
        readonly KuwoResource mKwres;
        /// <summary>
        /// Fetch workers started by the current batch; guarded by locking the list itself, because
        /// BgworkerDoWork adds to it from the worker thread while CancelBatchLrcPic clears it.
        /// </summary>
        List<LrcPicFetchWorker> listFetchWorker = new List<LrcPicFetchWorker>();
        
        /// <summary>
        /// Written just before a "music_kuwo_params" request and read by KuwoParamsCallback to
        /// choose its branch, which sets it back to 0 once a branch has run.
        /// </summary>
        Int32 mDownloadtype = 0; // 1 for artist jpg, 2 for lyric and album jpg
        /// <summary>
        /// Temp folder under the external music path that receives the scaled picture copies; it
        /// ends in a backslash so CopyPicture can append a file name directly.
        /// </summary>
        string mDefaultPath;
        /// <summary>
        /// Title of the most recent ShowLrcPic request; SetJsShowLrcPic drops results whose title
        /// differs.
        /// </summary>
        string mLastremotetitle;
        BackgroundWorker mBgworker = null;
        /// <summary>
        /// Batch progress: mCurrent counts finished fetch workers and mTotal is the song count;
        /// both are read and written only under lock(this).
        /// </summary>
        long mCurrent = 0;
        long mTotal = 0;

        internal MusicLrcPic(JSONDataCallback musiccall)
        {
            this.mMusiccallback = musiccall;

            mMusicdata = new MusicDaemonCommand();
            mKwres = new KuwoResource();

            mDefaultPath = Config.GetExternalMusicPath() + "Temp\\";

            // One worker, wired once here, is reused for every batch.
            mBgworker = new BackgroundWorker();
            mBgworker.DoWork += BgworkerDoWork;
            mBgworker.RunWorkerCompleted += BgworkerRunWorkerCompleted;
        }

        /// <summary>
        /// Runs on the finalizer thread; an exception from Directory.Delete, such as a file still
        /// in use, is caught and ignored here.
        /// </summary>
        ~MusicLrcPic()
        {
            try
            {
                // The recursive delete removes every picture copy CopyPicture wrote into the temp
                // folder.
                if (Directory.Exists(mDefaultPath))
                    Directory.Delete(mDefaultPath, true);
            }
            catch (Exception)
            {
            }
        }

        #region external methods
        /// <summary>
        /// Expects args to be an OnlineSongInfo JSON object. If a local artist picture exists it is
        /// reported at once; otherwise a type 1 request is sent and the picture arrives later
        /// through KuwoParamsCallback.
        /// </summary>
        internal void GetArtistPic(String id, String args)
        {
            try
            {
                OnlineSongInfo jsobj = JsonConvert.DeserializeObject<OnlineSongInfo>(args);
                // A null artist_id, or an artist name that CheckAttriValid rejects, ends the call
                // with nothing reported.
                if (jsobj.artist_id == null || !KuwoResource.CheckAttriValid(jsobj.artist))
                    return;

                String artistpath = mKwres.FindLocalArtistPic(null, jsobj.artist);
                if (artistpath == null)
                {
                    // The user value is the first 16 characters of the configured GUID value with
                    // its dashes removed; if fewer than 16 remain, Substring throws and the catch
                    // below logs it.
                    TrackDetails requestobj = new TrackDetails
                    {
                        user = Config.GetGUIDValue().Replace("-", "").Substring(0, 16),
                        artist = jsobj.artist,
                        artist_id = jsobj.artist_id,
                        type = 1
                    };
                    // Set before sending so that the reply takes the artist branch of
                    // KuwoParamsCallback.
                    mDownloadtype = 1;
                    String srckwparam = JsonConvert.SerializeObject(requestobj);
                    mMusicdata.ExecuteJsonCmd("music_kuwo_params", srckwparam, KuwoParamsCallback);
                }
                else
                {
                    SetJsArtistPic(jsobj.artist_id, jsobj.artist, artistpath);
                }
            }
            catch (Exception ex)
            {
                LogEx.WARN("[Music]", "GetArtistPic Exception " + ex.Message);
            }
        }

        /// <summary>
        /// Songs with id &lt;= 0 are ignored. Local results are shown first with searching = true,
        /// and the network request is sent only when the lyric or the album picture is still
        /// missing.
        /// </summary>
        internal void ShowLrcPic(String id, String args)
        {
            try
            {
                OnlineSongInfo jsobj = JsonConvert.DeserializeObject<OnlineSongInfo>(args);
                if (jsobj.id <= 0)
                    return;
                // Recorded before any result is shown, so results that belong to an earlier song
                // are discarded.
                mLastremotetitle = jsobj.title;

                String remotefname = KuwoResource.GetRemoteFileNameWithoutExten(jsobj.filename);
                String lrcfile = mKwres.FindLocalLyric(null, jsobj.artist, jsobj.title, remotefname);
                String picfile = mKwres.FindLocalAlbumPic(null, jsobj.artist, jsobj.album);
                String artistfile = mKwres.FindLocalArtistPic(null, jsobj.artist);
                SetJsShowLrcPic(true, jsobj.title, jsobj.artist, jsobj.album, lrcfile, picfile); //show local after find local file

                if (picfile == null || lrcfile == null)
                {
                    // The request carries the local paths found so far, null where nothing was
                    // found, so the reply can say which items need fetching.
                    TrackDetails requestobj = new TrackDetails
                    {
                        user = Config.GetGUIDValue().Replace("-", "").Substring(0, 16),
                        music_id = jsobj.id,
                        title = jsobj.title,
                        artist = jsobj.artist,
                        album = jsobj.album,
                        remotepath = REMOTE_MUSIC_DIR,
                        lrcfile = lrcfile,
                        albumpic = picfile,
                        artistpic = artistfile,
                        remotefile = jsobj.filename,
                       type = 1
                    };
                    mDownloadtype = 2;
                    String srckwparam = JsonConvert.SerializeObject(requestobj);
                    mMusicdata.ExecuteJsonCmd("music_kuwo_params", srckwparam, KuwoParamsCallback);
                }
            }
            catch (Exception e)
            {
                LogEx.WARN("[Music]", "ShowLrcPic Exception " + e.Message);
            }
        }

        internal void GetBatchLrcPic(String id, String args)
        {
            // A batch that is still running is left alone.
            if (mBgworker.IsBusy)
                return;

            // Counters are cleared before the worker starts, so the first completion callback
            // counts from 1.
            lock (this)
            {
                mCurrent = 0;
                mTotal = 0;
            }

            // CancelAsync throws InvalidOperationException unless cancellation support is enabled,
            // so this must be set before GetBatchLrcPicCancel can stop the loop.
            mBgworker.WorkerSupportsCancellation = true;
            mBgworker.RunWorkerAsync((String)args);
        }

        /// <summary>
        /// Does something only while a batch has a positive total. It stops the loop, clears the
        /// started fetch workers, zeroes the counters, and then calls InsertLrcPicCallback, which
        /// sends "music_init_lrcpic" so the UI reloads.
        /// </summary>
        internal void GetBatchLrcPicCancel(String id, String args)
        {
            try
            {
                long total = 0;
                lock (this)
                {
                    total = mTotal;
                }

                if (total > 0)
                {
                    mBgworker.CancelAsync();
                    CancelBatchLrcPic(null, null); //进度条直接消失，通知List界面label消失
                    lock (this)
                    {
                        mCurrent = 0;
                        mTotal = 0;
                    }
                    // InsertLrcPicCallback ignores its arguments, so nulls are enough to trigger
                    // the reload.
                    InsertLrcPicCallback(null, 0, null);
                }
            }
            catch (Exception ex)
            {
                LogEx.EXCEPT("[Music]", "GetBatchLrcPicCancel Exception " + ex.Message);
            }
        }
        /// <summary>
        /// Each worker is cleared before the list is emptied.
        /// </summary>
        internal void CancelBatchLrcPic(String id, String args)
        {
            lock (listFetchWorker)
            {
                foreach (LrcPicFetchWorker fw in listFetchWorker)
                {
                    fw.Clear();
                }
                listFetchWorker.Clear();
            }
        }
        #endregion

        /// <summary>
        /// Runs on the BackgroundWorker thread with args deserialized as a song list. A null or
        /// empty list returns before mTotal is set, so the counters stay at 0.
        /// </summary>
        private void BgworkerDoWork(Object sender, DoWorkEventArgs e)
        {
            try
            {
                BackgroundWorker worker = sender as BackgroundWorker;
                List<OnlineSongInfo> jsobjs = JsonConvert.DeserializeObject<List<OnlineSongInfo>>((string)e.Argument);
                if (jsobjs == null || jsobjs.Count <= 0)
                    return;

                // Workers left over from an earlier batch are cleared before the new one starts.
                CancelBatchLrcPic(null, null);
                lock (this)
                {
                    // Set before any worker runs, because LyricPicFetchCallback resets everything
                    // when it sees a total of 0. For example, 3 songs set mTotal to 3, and the
                    // callbacks then see mCurrent values of 1, 2 and 3.
                    mTotal = jsobjs.Count;
                }

                foreach (OnlineSongInfo jsobj in jsobjs)
                {
                    //Determine whether to cancel the operation.
                    if (worker == null || worker.CancellationPending == true)
                    {
                        // Songs after this point get no fetch worker.
                        e.Cancel = true;
                        break;
                    }

                    LrcPicFetchWorker fw = new LrcPicFetchWorker();
                    fw.LrcPicObject = jsobj;
                    fw.MusicCommand = mMusicdata;
                    // Each worker reports its finish through LyricPicFetchCallback, which moves
                    // the shared progress counters.
                    fw.mCallBack = LyricPicFetchCallback;
                    fw.Run();
                    lock (listFetchWorker)
                    {
                        listFetchWorker.Add(fw);
                    }
                }
            }
            catch (Exception ex)
            {
                LogEx.WARN("[Music]", "GetBatchLrcPic Exception " + ex.Message);
            }
        }

        private void BgworkerRunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                return;
            }
        }

        /// <summary>
        /// Increments and reads mCurrent under one lock, so each completion gets its own number. A
        /// total of 0, or a count above the total, means the batch was cancelled or reset; the
        /// counters are then zeroed and nothing is reported. For example, after a cancel mTotal is
        /// 0, so a late callback raises mCurrent to 1 and is then cleared.
        /// </summary>
        private void LyricPicFetchCallback(String title)
        {
            long total = 0;
            long current = 0;
            lock (this)
            {
                total = mTotal;
                current = ++mCurrent;
            }

            if (total <= 0 || total < current || current <= 0)
            {
                lock (this)
                {
                    mTotal = 0;
                    mCurrent = 0;
                }
                return;
            }

            LrcPicFetchObject progress = new LrcPicFetchObject
            {
                current = current,
                total = total
            };
            String srcprogress = JsonConvert.SerializeObject(progress);
            // Each completion sends {current, total} as "music_batch_lrcpic".
            mMusiccallback("music_batch_lrcpic", 0, srcprogress);

            // The last completion, for example 3 of 3, triggers the same "music_init_lrcpic"
            // reload that a cancel does.
            if (current == total && total != 0)
                InsertLrcPicCallback(null, 0, null);
        }

        /// <summary>
        /// Handles the reply to "music_kuwo_params" as TrackDetails. The type 2 branch runs only
        /// when the reply has both a lyric and an album picture entry.
        /// </summary>
        private void KuwoParamsCallback(String cmd, Int32 errcode, String json)
        {
            try
            {
                TrackDetails jsobj = JsonConvert.DeserializeObject<TrackDetails>(json);
                
                #region kuwo req for local pic/lrc
                if (mDownloadtype == 2 && !string.IsNullOrEmpty(jsobj.lrcfile) && !string.IsNullOrEmpty(jsobj.albumpic))
                {
                    String tmplrc = jsobj.lrcfile;
                    String tmpartistpic = jsobj.artistpic;
                    String tmpalbumpic = jsobj.albumpic;
                    String ftplrc = null;
                    String ftpPicPath = null;
                    String ftpartistpic = null;
                    #region for lrc
                    // The lyric, album and artist sections each follow the same rule. A remote
                    // name that is non-empty and not the literal "null" is pulled and never
                    // pushed. If the pull fails or there is no remote name, the reply path is used
                    // when it exists locally and downloaded otherwise. newlrc and uploadlrc are
                    // reused for all three sections.
                    bool newlrc = true;
                    bool uploadlrc = true;
                    if (!String.IsNullOrEmpty(jsobj.remotelrcfile) && jsobj.remotelrcfile != "null")
                    {
                        uploadlrc = false;
                        ftplrc = mKwres.PullLrcFile(jsobj.remotelrcfile, jsobj.title, jsobj.artist, jsobj.album);
                        if (ftplrc != null)
                        {
                            newlrc = false; //lrc from adapter, no need to upadte the db
                        }
                    }
                    // A reply lrcfile that already names an existing local file is kept; otherwise
                    // it is handed to DownloadLyric.
                    if (newlrc && !File.Exists(tmplrc))
                    { //lrc from net
                        tmplrc = mKwres.DownloadLyric(jsobj.lrcfile, null, jsobj.artist, jsobj.title);
                    }
                    // The displayed lyric is the pulled copy if there is one, and otherwise the
                    // local or downloaded file.
                    if (ftplrc == null)
                        ftplrc = tmplrc;
                    // tmplrc ends as the push result, which is stored as the record's lyric, or
                    // null when the remote side already has a copy. Example: a remote name whose
                    // pull fails still downloads and displays the lyric, but stores null.
                    if (uploadlrc)
                    { //need upload
                        tmplrc = mKwres.PushLrcFile(tmplrc, jsobj.title, jsobj.artist, jsobj.album);
                    }
                    else
                        tmplrc = null;
                    #endregion

                    #region for album
                    newlrc = true;
                    uploadlrc = true;
                    if (!String.IsNullOrEmpty(jsobj.remotealbumpic) && jsobj.remotealbumpic != "null")
                    {
                        uploadlrc = false;
                        ftpPicPath = mKwres.PullAlbumPicFile(jsobj.remotealbumpic, jsobj.title, jsobj.artist, jsobj.album);
                        if (ftpPicPath != null)
                        {
                            newlrc = false; //pic from adapter, no need to upadte the db
                        }
                    }
                    if (newlrc && !File.Exists(tmpalbumpic))
                    { //pic from net
                        tmpalbumpic = mKwres.DownloadAlbumPic(jsobj.albumpic, jsobj.artist, jsobj.album, null);
                    }
                    if (ftpPicPath == null)
                        ftpPicPath = tmpalbumpic;
                    if (uploadlrc)
                    { //need upload
                        tmpalbumpic = mKwres.PushAlbumPicFile(tmpalbumpic, jsobj.title, jsobj.artist, jsobj.album);
                    }
                    else
                        tmpalbumpic = null;
                    #endregion

                    #region for artist
                    newlrc = true;
                    uploadlrc = true;
                    if (!String.IsNullOrEmpty(jsobj.remoteartistpic) && jsobj.remoteartistpic != "null")
                    {
                        uploadlrc = false;
                        ftpartistpic = mKwres.PullArtistPicFile(jsobj.remoteartistpic, jsobj.title, jsobj.artist, jsobj.album);
                        if (ftpartistpic != null)
                        {
                            newlrc = false; //pic from adapter, no need to upadte the db
                        }
                    }
                    if (newlrc && !File.Exists(tmpartistpic))
                    { //pic from net
                        tmpartistpic = mKwres.DownloadArtistPic(jsobj.artistpic, jsobj.artist, null);
                    }
                    if (ftpartistpic == null)
                        ftpartistpic = tmpartistpic;
                    if (uploadlrc)
                    { //need upload
                        tmpartistpic = mKwres.PushArtistPicFile(tmpartistpic, jsobj.title, jsobj.artist, jsobj.album);
                    }
                    else
                        tmpartistpic = null;
                    #endregion

                    // The album picture is preferred for display and the artist picture is the
                    // fallback; searching = false marks this as the final result.
                    if (ftpPicPath != null)
                        SetJsShowLrcPic(false, jsobj.title, jsobj.artist, jsobj.album, ftplrc, ftpPicPath);
                    else
                        SetJsShowLrcPic(false, jsobj.title, jsobj.artist, jsobj.album, ftplrc, ftpartistpic);

                    // lyric, arpic and alpic hold push results, so items that already exist on the
                    // remote side are stored as null.
                    SongSaveInfo importsong = new SongSaveInfo
                    {
                        music_id = jsobj.music_id,
                        title = jsobj.title,
                        artist = jsobj.artist,
                        album = jsobj.album,
                        filename = jsobj.remotefile,
                        lyric = tmplrc,
                        arpic = tmpartistpic,
                        alpic = tmpalbumpic
                    };
                    String srcStr = JsonConvert.SerializeObject(importsong);
                    // The insert reply goes to InsertLrcPicCallback, which then sends
                    // "music_init_lrcpic".
                    mMusicdata.ExecuteJsonCmd("music_insert_lrcpic", srcStr, InsertLrcPicCallback);
                }
                #endregion

                #region artist req
                if (mDownloadtype == 1 && !string.IsNullOrEmpty(jsobj.artistpic) && KuwoResource.CheckAttriValid(jsobj.artist))
                {
                    String path;
                    path = mKwres.DownloadArtistPic(jsobj.artistpic, jsobj.artist, null);
                    // The artist picture is reported only when the download produced a file that
                    // exists.
                    if (path != null && File.Exists(path))
                    {
                        SetJsArtistPic(jsobj.artist_id, jsobj.artist, path);
                    }
                    mKwres.PushArtistPicFile(path, jsobj.title, jsobj.artist, jsobj.album);
                }
                #endregion

                mDownloadtype = 0;
            }
            catch (Exception e)
            {
                LogEx.WARN("[Music]", "KuwoParamsCallback Exception " + e.Message);
            }
        }

        /// <summary>
        /// Ignores its arguments and always sends "music_init_lrcpic" with an empty JSON object;
        /// the reply is passed on by InitLrcPicCallback.
        /// </summary>
        void InsertLrcPicCallback(String cmd, Int32 errcode, String obj)
        {
            mMusicdata.ExecuteJsonCmd("music_init_lrcpic", "{}", InitLrcPicCallback);
        }

        void InitLrcPicCallback(String cmd, Int32 errcode, String json)
        {
            if (mMusiccallback != null)
            {
                mMusiccallback(cmd, errcode, json);
            }
        }

        private void SetJsArtistPic(String artistID, String artist, String filename)
        {
            OnlineSongInfo jsobj = new OnlineSongInfo
            {
                arpic = CopyPicture(filename),
                artist_id = artistID,
                artist = artist
            };
            String srcjsobj = JsonConvert.SerializeObject(jsobj);
            mMusiccallback("music_artist_pic", 0, srcjsobj);
        }

        private void SetJsShowLrcPic(bool searching, String title, String artist, String album, String lrcfile, String picpath)
        {
            // If new song data is got, old results are discarded.
            if (mLastremotetitle != title)
                return;

            // lyric holds the text without time tags, and alpic holds the URL of a scaled copy of
            // picpath.
            OnlineSongInfo jsobj = new OnlineSongInfo
            {
                title = title,
                artist = artist,
                album = album,
                searching = searching,
                lyric = GetLyricText(lrcfile),
                alpic = CopyPicture(picpath)
            };
            String srcjsobj = JsonConvert.SerializeObject(jsobj);
            mMusiccallback("music_show_lrcpic", 0, srcjsobj);
        }

        #region Utilities
        /// <summary>
        /// For each line, drops everything up to its last "]" and keeps only lines with text after
        /// it, joined with CRLF, for at most 500 kept lines. For example, "[00:12.34]Hello" gives
        /// "Hello", while "[ti:x]" and lines without "]" are skipped. Returns "" when no line
        /// qualifies, and null for a missing file or a read error.
        /// </summary>
        private String GetLyricText(String filepath)
        {
            if (filepath == null || !File.Exists(filepath))
                return null;

            StreamReader mystream;
            Int32 i = 0;
            Int32 pos = 0;
            string buff = null;
            String strLyric = "";
            try // Lyric file is GBK encoded.
            {
                lock (this)
                {
                    mystream = new StreamReader(filepath, Encoding.GetEncoding("GBK"));
                    while ((buff = mystream.ReadLine()) != null && i < 500)
                    {
                        pos = buff.LastIndexOf("]");
                        if (pos >= 0 && pos + 1 < buff.Length)
                        {
                            buff = buff.Substring(pos + 1, buff.Length - pos - 1);
                            strLyric = strLyric + buff + "\r\n";
                            i++;
                        }
                    }
                    mystream.Close();
                }
                return strLyric;
            }
            catch (Exception ex)
            {
                LogEx.WARN("[Music]", "GetLyricText Exception " + ex.Message);
            }
            return null;
        }

        // Copy the picture to directory seen by webkit.
        private String CopyPicture(String srcFile)
        {
            // File.Exists returns false for null, so a null path gives null.
            if (File.Exists(srcFile))
            {
                // Just to keep old picture not be removed, cann't del the file here.
                Bitmap srcimage = new Bitmap(srcFile);
                try
                {
                    if (!Directory.Exists(mDefaultPath))
                        Directory.CreateDirectory(mDefaultPath);
                    int imgwidth = 96;
                    int imgheight = 96;
                    // Names each copy by the current tick count, so repeated copies of one picture
                    // get separate files.
                    String destfile = mDefaultPath + DateTime.Now.Ticks + ".jpg";
                    // The image is stretched to 96×96 whatever its aspect ratio.
                    using (Bitmap img = new Bitmap(srcimage, imgwidth, imgheight))
                        img.Save(destfile);
                    String onlyfilepath = "file:///" + destfile.Replace('\\', '/');
                    
                    return onlyfilepath;
                }
                catch (Exception ex)
                {
                    LogEx.ERROR("[Music]", "Error: copy photo failed. " + "src: " + srcFile + " error: " + ex.Message);
                    return null;
                }
                finally
                {
                    // Disposing the source bitmap releases its lock on the source file.
                    srcimage.Dispose();
                }
            }
            return null;
        }
        #endregion
    }
}
