/*
 * Fetches missing lyric and picture files for one online song and records them through JSON
 * commands. Run checks the song, waits while the static running count shared by every instance is
 * above MAX_RUNNING_COUNT, raises it, and starts a BackgroundWorker. BgworkerDoWork sends a
 * KUWO_PARAM request through MusicCommand. BatchLrcPicCallback downloads and pushes what the reply
 * lists, then sends INSERT_LRCPIC, and InsertLrcPicCallback ends the job. The exception path, a
 * reply lacking lyric or album picture, and the insert reply all end in FinishOne, which lowers
 * the count and notifies mCallBack; Clear cancels this instance and zeroes the shared count.
 */
using System;
using System.IO;
using System.Threading;
using System.ComponentModel;
using CoreUtils.Common;
using System.Timers;
using Newtonsoft.Json;
using Music.Tracks;
using OnlineMusic;
using SongSaving;
using DALMEVIA.PCSuit.View.Music;

namespace DALMEVIA.PCSuit.Adapter.Music
{
    class LrcPicFetchWorker
    {
        /// <summary>
        /// Static, so this one lock guards mRunningCount across every worker instance.
        /// </summary>
        private static object mLockObject = new object();
        /// <summary>
        /// Run waits while the shared count is greater than this; with 1, a new job may go ahead
        /// when the count it reads is 0 or 1.
        /// </summary>
        private const long MAX_RUNNING_COUNT = 1;
        /// <summary>
        /// Sent as remotepath in every KUWO_PARAM request.
        /// </summary>
        private const String REMOTE_MUSIC_DIR = "/sdcard/music/";
        private const String REMOTE_RINGTONE_DIR = "/sdcard/ringtones/";

        /// <summary>
        /// Song to process; Run reads id, lyric and alpic, and the worker copies title, artist,
        /// album and filename into the request, so it must be set before Run.
        /// </summary>
        public OnlineSongInfo LrcPicObject;
        /// <summary>
        /// Command channel; replies come back on BatchLrcPicCallback and InsertLrcPicCallback.
        /// </summary>
        public MusicDaemonCommand MusicCommand;
        /// <summary>
        /// Invoked with null when a job ends or needs no fetch; FinishCallJs calls it without a
        /// null check, so it must be assigned before Run.
        /// </summary>
        public LrcPicFetchCallback mCallBack = null;

        /// <summary>
        /// Set by Clear and set back to false by Run after it takes a slot; while it is true the
        /// worker and the reply handler do nothing, and FinishCallJs skips the notification.
        /// </summary>
        public bool Cancel;

        private readonly BackgroundWorker mBgworker;

        /// <summary>
        /// Jobs started and not yet finished, across all instances; read and changed only under
        /// mLockObject.
        /// </summary>
        static long mRunningCount = 0;

        /// <summary>
        /// Supplies the download and push calls; each returns a path that replaces the value held
        /// for that asset.
        /// </summary>
        readonly KuwoResource mKwres;

        /// <summary>
        /// Handlers are attached once here; each instance owns one BackgroundWorker, so calling Run
        /// again while it is still busy makes RunWorkerAsync throw InvalidOperationException.
        /// </summary>
        public LrcPicFetchWorker()
        {
            mKwres = new KuwoResource();

            mBgworker = new BackgroundWorker();
            mBgworker.DoWork += BgworkerDoWork;
            mBgworker.RunWorkerCompleted += BgworkerRunWorkerCompleted;
        }

        /// <summary>
        /// Zeroing the shared count lets Run calls waiting on other instances leave their wait
        /// loops, while the Cancel flag makes one waiting on this instance return.
        /// </summary>
        public void Clear()
        {
            LogEx.TRACE("[Music]", "LrcPicFetchWorker clear");
            lock (mLockObject)
            {
                Cancel = true;
                mRunningCount = 0;
            }
            LogEx.TRACE("[Music]", "LrcPicFetchWorker clear finish");
        }

        public void Run()
        {
            LogEx.TRACE("[Music]", "LrcPicFetchWorker Run LrcPicObject.id : " + LrcPicObject.id);
            LogEx.TRACE("[Music]", "LrcPicFetchWorker Run LrcPicObject.lyric : " + LrcPicObject.lyric);
            LogEx.TRACE("[Music]", "LrcPicFetchWorker Run LrcPicObject.alpic : " + LrcPicObject.alpic);
            // A fetch runs only for a positive id whose lyric or alpic is the string "0"; e.g. id
            // 5 with lyric "0" fetches, while id 0 goes straight to FinishCallJs without touching
            // the count. For a positive id, lyric must be non-null or Equals throws.
            if (LrcPicObject.id > 0 && (LrcPicObject.lyric.Equals("0") || LrcPicObject.alpic.Equals("0")))
            {
                long runningcount = 0;
                lock (mLockObject)
                {
                    runningcount = mRunningCount;
                }
                LogEx.TRACE("[Music]", "LrcPicFetchWorker Run runningcount : " + runningcount);
                // Polls once a second, re-reading the count under the lock; Cancel is checked only
                // inside this loop.
                while (runningcount > MAX_RUNNING_COUNT)
                {
                    Thread.Sleep(1000);
                    lock (mLockObject)
                    {
                        runningcount = mRunningCount;
                        if (Cancel)
                        {
                            LogEx.TRACE("[Music]", "LrcPicFetchWorker Run Cancel");
                            return;
                        }
                    }
                }
                lock (mLockObject)
                {
                    // The slot is taken here; from now on a FinishOne is expected to balance it.
                    ++mRunningCount;
                    LogEx.TRACE("[Music]", "LrcPicFetchWorker Run mRunningCount : " + mRunningCount);
                }
                Cancel = false;
                LogEx.TRACE("[Music]", "LrcPicFetchWorker Run RunWorkerAsync");
                // Returns at once; BgworkerDoWork runs on a thread-pool thread.
                mBgworker.RunWorkerAsync();
            }
            else
            {
                LogEx.TRACE("[Music]", "LrcPicFetchWorker Run FinishOne no need to fetch");
                FinishCallJs();
            }
        }

        /// <summary>
        /// Returns as soon as the request is sent, so the count stays raised until a reply reaches
        /// FinishOne. When canceled it does nothing and leaves the count alone, which Clear has
        /// already reset to zero.
        /// </summary>
        void BgworkerDoWork(object sender, DoWorkEventArgs e)
        {
            if (!Cancel)
            {
                try
                {
                    LogEx.TRACE("[Music]", "BgworkerDoWork of fetching lyric and picture");
                    LogEx.TRACE("[Music]", "BgworkerDoWork id : " + LrcPicObject.id);
                    LogEx.TRACE("[Music]", "BgworkerDoWork title : " + LrcPicObject.title);
                    LogEx.TRACE("[Music]", "BgworkerDoWork artist : " + LrcPicObject.artist);
                    LogEx.TRACE("[Music]", "BgworkerDoWork album : " + LrcPicObject.album);
                    LogEx.TRACE("[Music]", "BgworkerDoWork filename : " + LrcPicObject.filename);

                    TrackDetails kuworeqobj = new TrackDetails();
                    // The user field is the first 16 characters of the configured GUID with
                    // hyphens removed; a shorter value makes Substring throw, and the catch turns
                    // that into FinishOne.
                    String user = Config.GetGUIDValue().Replace("-", "");
                    kuworeqobj.user = user.Substring(0, 16);
                    kuworeqobj.music_id = LrcPicObject.id;
                    kuworeqobj.title = LrcPicObject.title;
                    kuworeqobj.artist = LrcPicObject.artist;
                    kuworeqobj.album = LrcPicObject.album;
                    kuworeqobj.remotefile = LrcPicObject.filename;
                    kuworeqobj.remotepath = REMOTE_MUSIC_DIR;
                    kuworeqobj.lrcfile = null;
                    kuworeqobj.albumpic = null;
                    kuworeqobj.artistpic = null;
                    kuworeqobj.type = 1;
                    String jsonstr = JsonConvert.SerializeObject(kuworeqobj);
                    MusicCommand.ExecuteJsonCmd(MusicActions.KUWO_PARAM,
                                                jsonstr,
                                                new JSONDataCallback(BatchLrcPicCallback));
                    LogEx.TRACE("[Music]", "BgworkerDoWork jsonstr : " + jsonstr);
                }
                catch (Exception ex)
                {
                    LogEx.WARN("[Music]", "LrcPicFetchWorker BgworkerDoWork Exception " + ex.Message);
                    FinishOne();
                }
            }
            else
            {
                LogEx.TRACE("[Music]", "BgworkerDoWork Cancel");
            }
        }

        void BgworkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

        }

        /// <summary>
        /// Handles the KUWO_PARAM reply; errcode is only logged, and the decision rests on the
        /// deserialized fields.
        /// </summary>
        private void BatchLrcPicCallback(string cmd, int errcode, string obj)
        {
            if (!Cancel)
            {
                try
                {
                    LogEx.TRACE("[Music]", "BatchLrcPicCallback cmd : " + cmd);
                    LogEx.TRACE("[Music]", "BatchLrcPicCallback errcode : " + errcode);
                    LogEx.TRACE("[Music]", "BatchLrcPicCallback obj : " + obj);
                    TrackDetails kuworeqobj = JsonConvert.DeserializeObject<TrackDetails>(obj);
                    LogEx.TRACE("[Music]", "BatchLrcPicCallback kuworeqobj.lrcfile : " + kuworeqobj.lrcfile);
                    LogEx.TRACE("[Music]", "BatchLrcPicCallback kuworeqobj.albumpic : " + kuworeqobj.albumpic);
                    LogEx.TRACE("[Music]", "BatchLrcPicCallback kuworeqobj.artistpic : " + kuworeqobj.artistpic);
                    LogEx.TRACE("[Music]", "BatchLrcPicCallback kuworeqobj.title : " + kuworeqobj.title);
                    LogEx.TRACE("[Music]", "BatchLrcPicCallback kuworeqobj.artist : " + kuworeqobj.artist);
                    LogEx.TRACE("[Music]", "BatchLrcPicCallback kuworeqobj.album : " + kuworeqobj.album);
                    // Lyric and album picture sources are both required; without them the job
                    // finishes with no insert. The artist picture is not required here.
                    if (!String.IsNullOrEmpty(kuworeqobj.lrcfile)
                        && !String.IsNullOrEmpty(kuworeqobj.albumpic))
                    {
                        String lrcfile = kuworeqobj.lrcfile;
                        String artpicfile = kuworeqobj.artistpic;
                        String alpicfile = kuworeqobj.albumpic;

                        bool dofetch = true, dopush = true;
                        LogEx.TRACE("[Music]", "BatchLrcPicCallback kuworeqobj.remotelrcfile : " + kuworeqobj.remotelrcfile);
                        // A remote path that is non-empty and not the literal text "null" skips
                        // both download and push, and the insert then sends null for that asset;
                        // e.g. remotelrcfile "null" still leads to a download.
                        if (!String.IsNullOrEmpty(kuworeqobj.remotelrcfile)
                            && kuworeqobj.remotelrcfile != "null")
                        {
                            LogEx.TRACE("[Music]", "BatchLrcPicCallback no need to fetch remotelrcfile");
                            dopush = false;
                            dofetch = false;
                        }
                        // Downloads only when lrcfile is not an existing local file; File.Exists
                        // returns false for null or empty paths, so those also reach
                        // DownloadLyric.
                        if (dofetch && !File.Exists(lrcfile))
                        {
                            LogEx.TRACE("[Music]", "BatchLrcPicCallback need to DownloadLyric");
                            lrcfile = mKwres.DownloadLyric(kuworeqobj.lrcfile,
                                                           null,
                                                           kuworeqobj.artist,
                                                           kuworeqobj.title);
                            LogEx.TRACE("[Music]", "BatchLrcPicCallback DownloadLyric lrcfile : " + lrcfile);
                        }
                        if (dopush)
                        {
                            LogEx.TRACE("[Music]", "BatchLrcPicCallback need to PushLrcFile");
                            // The path returned by the push replaces lrcfile and is what the
                            // insert records.
                            lrcfile = mKwres.PushLrcFile(lrcfile,
                                                         kuworeqobj.title,
                                                         kuworeqobj.artist,
                                                         kuworeqobj.album);
                            LogEx.TRACE("[Music]", "BatchLrcPicCallback PushLrcFile lrcfile : " + lrcfile);
                        }
                        else
                        {
                            lrcfile = null;
                        }

                        // Flags are reset so the album picture is decided independently of the
                        // lyric.
                        dofetch = true;
                        dopush = true;
                        LogEx.TRACE("[Music]", "BatchLrcPicCallback kuworeqobj.remotealbumpic : " + kuworeqobj.remotealbumpic);
                        if (!String.IsNullOrEmpty(kuworeqobj.remotealbumpic)
                            && kuworeqobj.remotealbumpic != "null")
                        {
                            LogEx.TRACE("[Music]", "BatchLrcPicCallback no need to fetch remotealbumpic");
                            dopush = false;
                            dofetch = false;
                        }
                        if (dofetch && !File.Exists(alpicfile))
                        {
                            LogEx.TRACE("[Music]", "BatchLrcPicCallback need to DownloadAlbumPic");
                            alpicfile = mKwres.DownloadAlbumPic(kuworeqobj.albumpic,
                                                                kuworeqobj.artist,
                                                                kuworeqobj.album,
                                                                null);
                            LogEx.TRACE("[Music]", "BatchLrcPicCallback DownloadAlbumPic alpicfile : " + alpicfile);
                        }
                        if (dopush)
                        {
                            LogEx.TRACE("[Music]", "BatchLrcPicCallback need to PushAlbumPicFile");
                            alpicfile = mKwres.PushAlbumPicFile(alpicfile,
                                                                kuworeqobj.title,
                                                                kuworeqobj.artist,
                                                                kuworeqobj.album);
                            LogEx.TRACE("[Music]", "BatchLrcPicCallback PushAlbumPicFile alpicfile : " + alpicfile);
                        }
                        else
                        {
                            alpicfile = null;
                        }

                        // Same reset, so the artist picture is decided on its own remote field.
                        dofetch = true;
                        dopush = true;
                        LogEx.TRACE("[Music]", "BatchLrcPicCallback kuworeqobj.remoteartistpic : " + kuworeqobj.remoteartistpic);
                        if (!String.IsNullOrEmpty(kuworeqobj.remoteartistpic)
                            && kuworeqobj.remoteartistpic != "null")
                        {
                            LogEx.TRACE("[Music]", "BatchLrcPicCallback no need to fetch remoteartistpic");
                            dopush = false;
                            dofetch = false;
                        }
                        // artistpic was never checked for emptiness, and File.Exists returns false
                        // for null or empty, so such a value still reaches DownloadArtistPic.
                        if (dofetch && !File.Exists(artpicfile))
                        {
                            LogEx.TRACE("[Music]", "BatchLrcPicCallback need to DownloadArtistPic");
                            artpicfile = mKwres.DownloadArtistPic(kuworeqobj.artistpic,
                                                                  kuworeqobj.artist,
                                                                  null);
                            LogEx.TRACE("[Music]", "BatchLrcPicCallback DownloadArtistPic arpicfile : " + artpicfile);
                        }
                        if (dopush)
                        {
                            LogEx.TRACE("[Music]", "BatchLrcPicCallback need to PushArtistPicFile");
                            artpicfile = mKwres.PushArtistPicFile(artpicfile,
                                                                  kuworeqobj.title,
                                                                  kuworeqobj.artist,
                                                                  kuworeqobj.album);
                            LogEx.TRACE("[Music]", "BatchLrcPicCallback PushArtistPicFile arpicfile : " + artpicfile);
                        }
                        else
                        {
                            artpicfile = null;
                        }

                        // lyric, arpic and alpic each hold the pushed path, or null where the
                        // remote field already named a file.
                        SongSaveInfo strobj = new SongSaveInfo();
                        strobj.music_id = kuworeqobj.music_id;
                        strobj.title = kuworeqobj.title;
                        strobj.artist = kuworeqobj.artist;
                        strobj.album = kuworeqobj.album;
                        strobj.filename = kuworeqobj.remotefile;
                        strobj.lyric = lrcfile;
                        strobj.arpic = artpicfile;
                        strobj.alpic = alpicfile;
                        String jsonstr = JsonConvert.SerializeObject(strobj);
                        LogEx.TRACE("[Music]", "BatchLrcPicCallback ExecuteJsonCmd jsonstr : " + jsonstr);
                        // InsertLrcPicCallback ends the job once the insert is answered.
                        MusicCommand.ExecuteJsonCmd(MusicActions.INSERT_LRCPIC,
                                                    jsonstr,
                                                    new JSONDataCallback(InsertLrcPicCallback));
                    }
                    else
                    {
                        LogEx.TRACE("[Music]", "BatchLrcPicCallback ExecuteJsonCmd FinishOne");
                        FinishOne();
                    }
                }
                catch (Exception ex)
                {
                    LogEx.WARN("[Music]", "KuwoParamsCallback Exception " + ex.Message);
                    FinishOne();
                }
            }
            else
            {
                LogEx.TRACE("[Music]", "BatchLrcPicCallback Cancel");
            }
        }

        /// <summary>
        /// The insert result is not inspected; any reply ends the job.
        /// </summary>
        private void InsertLrcPicCallback(string cmd, int errcode, string obj)
        {
            LogEx.TRACE("[Music]", "InsertLrcPicCallback FinishOne");
            FinishOne();
        }

        /// <summary>
        /// Releases the slot taken in Run under the shared lock, then notifies.
        /// </summary>
        private void FinishOne()
        {
            lock (mLockObject)
            {
                --mRunningCount;
                LogEx.TRACE("[Music]", "FinishOne mRunningCount : " + mRunningCount);
            }
            FinishCallJs();
        }

        /// <summary>
        /// When canceled no notification is sent, so a cleared worker does not call back.
        /// </summary>
        private void FinishCallJs()
        {
            if (!Cancel)
            {
                LogEx.TRACE("[Music]", "FinishCallJs Call js");
                mCallBack(null);
            }
            else
            {
                LogEx.TRACE("[Music]", "FinishCallJs Cancel");
            }
        }
    }
}
