/*
 * Fetches lyrics, album art and artist art for one song, pushes them to the device, and then
 * signals the caller through mCallBack. The caller sets LrcPicObject, MusicCommand and mCallBack
 * before calling StartFetch. StartFetch waits for a free slot in a running count shared by all
 * instances, then starts a BackgroundWorker that sends the song's details as a JSON metadata
 * request. BatchLrcPicCallback handles the reply: it downloads and pushes each needed file, then
 * sends music_insert_lrcpic, whose reply ends the fetch in FinishOne. ClearQueue sets Cancel and
 * zeroes the count, which stops the wait loop, the worker, the reply handler and the final
 * callback.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using CoreUtils.Common;
using OnlineMusic;
using SongMetadata;
using App.Music.Commands;
using Newtonsoft.Json;
using SongSaving;
using MusicSync;
using DALMEVIA.PCSuit;
using TitleDelegates;
using LogEx = CoreUtils.Common.LogEx;

namespace App.Music.LrcPic
{
    class LrcPicFetcher
    {
        /// <summary>
        /// StartFetch waits while the shared count is above this value. Example: with the count at
        /// 2 the caller sleeps in one-second steps, while at 1 it proceeds and raises the count to
        /// 2.
        /// </summary>
        private const long MAX_RUNNING_COUNT = 1L;
        private const string REMOTE_MUSIC_DIR = "/sdcard/music/";
        private const string REMOTE_RINGTONE_DIR = "/sdcard/ringtones/";
        public OnlineSongInfo LrcPicObject;
        public MusicCommandAdapter MusicCommand;
        public TitleChangedHandler mCallBack;
        private readonly BackgroundWorker mBgworker;
        private readonly MusicMetadataSync mKwres;
        /// <summary>
        /// Per-instance flag, read without the lock by the worker and the callbacks. ClearQueue
        /// sets it, and StartFetch resets it to false just before the worker starts.
        /// </summary>
        public bool Cancel;
        /// <summary>
        /// Static, so the slot limit applies across every LrcPicFetcher instance. Every read and
        /// write of it in this class is guarded by mLockObject.
        /// </summary>
        private static long mRunningCount;
        private static object mLockObject = new object();

        /// <summary>
        /// Wires the worker once, and every StartFetch that passes its checks reuses it. StartFetch
        /// must not run again on one instance while its worker is busy, because RunWorkerAsync then
        /// throws InvalidOperationException.
        /// </summary>
        public LrcPicFetcher()
		{
			mKwres = new MusicMetadataSync();
            mBgworker = new BackgroundWorker();
            mBgworker.DoWork += new DoWorkEventHandler(BgworkerDoWork);
            mBgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BgworkerCompleted);
		}

        public void ClearQueue()
        {
            LogEx.TRACE("[Music]", "LrcPicFetchWorker clear");
            // Zeroing the count frees every slot at once. Setting Cancel makes a StartFetch
            // sleeping on this instance return after its next check.
            lock (mLockObject)
            {
                Cancel = true;
                mRunningCount = 0;
            }
            LogEx.TRACE("[Music]", "LrcPicFetchWorker clear finish");
        }

        public void StartFetch()
        {
            LogEx.TRACE("[Music]", "LrcPicFetchWorker Run LrcPicObject.id : " + LrcPicObject.id);
            LogEx.TRACE("[Music]", "LrcPicFetchWorker Run LrcPicObject.lyric : " + LrcPicObject.lyric);
            LogEx.TRACE("[Music]", "LrcPicFetchWorker Run LrcPicObject.alpic : " + LrcPicObject.alpic);
            // A fetch is needed only for a positive id whose lyric or alpic equals the string "0".
            // Otherwise FinishCallJs reports at once without taking a slot, so FinishOne must not
            // run on that path.
            if (LrcPicObject.id > 0 && (LrcPicObject.lyric.Equals("0") || LrcPicObject.alpic.Equals("0")))
            {
                long runningcount;
                lock (mLockObject)
                {
                    runningcount = mRunningCount;
                }
                LogEx.TRACE("[Music]", "LrcPicFetchWorker Run runningcount : " + runningcount);
                // The count is rechecked every second under the lock. Cancel is checked only after
                // each sleep, and a cancel returns without taking a slot or calling back.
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
                    mRunningCount++;
                    LogEx.TRACE("[Music]", "LrcPicFetchWorker Run mRunningCount : " + mRunningCount);
                }
                // Cleared here so that a cancel left by an earlier ClearQueue does not stop this
                // new fetch's worker and callbacks.
                Cancel = false;
                LogEx.TRACE("[Music]", "LrcPicFetchWorker Run RunWorkerAsync");
                mBgworker.RunWorkerAsync();
            }
            else
            {
                LogEx.TRACE("[Music]", "LrcPicFetchWorker Run FinishOne no need to fetch");
                FinishCallJs();
            }
        }

        /// <summary>
        /// Runs on the worker thread and only sends the request. The result arrives in
        /// BatchLrcPicCallback, so the slot stays taken until that path reaches FinishOne.
        /// </summary>
        private void BgworkerDoWork(object sender, DoWorkEventArgs e)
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

                    SongMetadataInfo kuworeqobj = new SongMetadataInfo();
                    // The user field is the first 16 characters of the configured GUID with its
                    // dashes removed. If that value is shorter than 16 characters, Substring
                    // throws, and the catch below releases the slot.
                    String guid = Config.GetGUIDValue().Replace("-", "");
                    kuworeqobj.user = guid.Substring(0,16);
                    kuworeqobj.music_id = LrcPicObject.id;
                    kuworeqobj.title = LrcPicObject.title;
                    kuworeqobj.artist = LrcPicObject.artist;
                    kuworeqobj.album = LrcPicObject.album;
                    kuworeqobj.remotefile = LrcPicObject.filename;
                    kuworeqobj.remotepath = REMOTE_MUSIC_DIR;
                    // The file fields go out null. BatchLrcPicCallback goes on only if the reply
                    // carries both lrcfile and albumpic.
                    kuworeqobj.lrcfile = null;
                    kuworeqobj.albumpic = null;
                    kuworeqobj.artistpic = null;
                    kuworeqobj.type = 1;

                    String jsonstr = JsonConvert.SerializeObject(kuworeqobj);

                    // The adapter maps this name to command 141, and GetRetCmd maps 141 back to
                    // the same name for the reply.
                    MusicCommand.ExecuteJsonCmd("music_kuwo_params", jsonstr, BatchLrcPicCallback);
                    LogEx.TRACE("[Music]", "BgworkerDoWork jsonstr : " + jsonstr);

                }
                catch (Exception ex)
                {
                    // A failure before the request is sent still releases the slot and signals the
                    // caller, so the caller is not left waiting.
                    LogEx.WARN("[Music]", "LrcPicFetchWorker BgworkerDoWork Exception " + ex.Message);
                    FinishOne();
                }
            }
            else
            {
                // A cancelled worker returns without FinishOne, since ClearQueue has already
                // zeroed the count.
                LogEx.TRACE("[Music]", "BgworkerDoWork Cancel");
            }
        }


        private void BgworkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

        }

        /// <summary>
        /// Handles the reply, whose fields mirror the request plus file sources and remote paths.
        /// Both lrcfile and albumpic must be non-empty to go on; otherwise, or on any exception,
        /// the fetch ends through FinishOne. errcode is only logged.
        /// </summary>
        private void BatchLrcPicCallback(string cmd, int errcode, string json)
        {
            if (!Cancel)
            {
                try
                {
                    LogEx.TRACE("[Music]", "BatchLrcPicCallback cmd : " + cmd);
                    LogEx.TRACE("[Music]", "BatchLrcPicCallback errcode : " + errcode);
                    LogEx.TRACE("[Music]", "BatchLrcPicCallback obj : " + json);
                    SongMetadataInfo kuworeqobj = JsonConvert.DeserializeObject<SongMetadataInfo>(json);
                    LogEx.TRACE("[Music]", "BatchLrcPicCallback kuworeqobj.lrcfile : " + kuworeqobj.lrcfile);
                    LogEx.TRACE("[Music]", "BatchLrcPicCallback kuworeqobj.albumpic : " + kuworeqobj.albumpic);
                    LogEx.TRACE("[Music]", "BatchLrcPicCallback kuworeqobj.artistpic : " + kuworeqobj.artistpic);
                    LogEx.TRACE("[Music]", "BatchLrcPicCallback kuworeqobj.title : " + kuworeqobj.title);
                    LogEx.TRACE("[Music]", "BatchLrcPicCallback kuworeqobj.artist : " + kuworeqobj.artist);
                    LogEx.TRACE("[Music]", "BatchLrcPicCallback kuworeqobj.album : " + kuworeqobj.album);  
                    if (!string.IsNullOrEmpty(kuworeqobj.lrcfile) && !string.IsNullOrEmpty(kuworeqobj.albumpic))
                    {
                        String lrcfile = kuworeqobj.lrcfile;
                        String artistpic = kuworeqobj.artistpic;
                        String albumpic = kuworeqobj.albumpic;
                        Boolean needdownload = true;
                        Boolean needpush = true;
                        LogEx.TRACE("[Music]", "BatchLrcPicCallback kuworeqobj.remotelrcfile : " + kuworeqobj.remotelrcfile);
                        // A remote lyric path that is set and is not the literal text "null"
                        // counts as already present. The lyric is then neither downloaded nor
                        // pushed, and lrcfile ends up null in the insert.
                        if (!string.IsNullOrEmpty(kuworeqobj.remotelrcfile) && !kuworeqobj.remotelrcfile.Equals("null"))
                        {
                            LogEx.TRACE("[Music]", "BatchLrcPicCallback no need to fetch remotelrcfile");
                            needpush = false;
                            needdownload = false;
                        }

                        // Downloads only when the reply's lrcfile is not an existing local path;
                        // an existing path is pushed as it is.
                        if (needdownload && !File.Exists(lrcfile))
                        {
                            LogEx.TRACE("[Music]", "BatchLrcPicCallback need to DownloadLyric");
                            lrcfile = mKwres.DownloadLyric(kuworeqobj.lrcfile, null, kuworeqobj.artist, kuworeqobj.title);
                            LogEx.TRACE("[Music]", "BatchLrcPicCallback DownloadLyric lrcfile : " + lrcfile);
                        }
                        if (needpush)
                        {
                            LogEx.TRACE("[Music]", "BatchLrcPicCallback need to PushLrcFile");
                            // The pushed result replaces the local path, so the insert carries
                            // whatever PushLyricFile returns.
                            lrcfile = mKwres.PushLyricFile(lrcfile, kuworeqobj.title, kuworeqobj.artist, kuworeqobj.album);
                            LogEx.TRACE("[Music]", "BatchLrcPicCallback PushLrcFile lrcfile : " + lrcfile);
                        }
                        else
                        {
                            lrcfile = null;
                        }

                        // The flags are reset so each of the three files is decided by its own
                        // remote field. The same skip, download and push steps repeat for the
                        // album picture and then the artist picture.
                        needdownload = true;
                        needpush = true;
                        LogEx.TRACE("[Music]", "BatchLrcPicCallback kuworeqobj.remotealbumpic : " + kuworeqobj.remotealbumpic);
                        if (!string.IsNullOrEmpty(kuworeqobj.remotealbumpic) && !kuworeqobj.remotealbumpic.Equals("null"))
                        {
                            LogEx.TRACE("[Music]", "BatchLrcPicCallback no need to fetch remotealbumpic");
                            needpush = false;
                            needdownload = false;
                        }
                        if (needdownload && !File.Exists(albumpic))
                        {
                            LogEx.TRACE("[Music]", "BatchLrcPicCallback need to DownloadAlbumPic");
                            albumpic = mKwres.DownloadAlbumPicture(kuworeqobj.albumpic, kuworeqobj.artist, kuworeqobj.album, null);
                            LogEx.TRACE("[Music]", "BatchLrcPicCallback DownloadAlbumPic alpicfile : " + albumpic);
                        }
                        if (needpush)
                        {
                            LogEx.TRACE("[Music]", "BatchLrcPicCallback need to PushAlbumPicFile");
                            albumpic = mKwres.PushAlbumPicture(albumpic, kuworeqobj.title, kuworeqobj.artist, kuworeqobj.album);
                            LogEx.TRACE("[Music]", "BatchLrcPicCallback PushAlbumPicFile alpicfile : " + albumpic);
                        }
                        else
                        {
                            albumpic = null;
                        }
                        needdownload = true;
                        needpush = true;
                        LogEx.TRACE("[Music]", "BatchLrcPicCallback kuworeqobj.remoteartistpic : " + kuworeqobj.remoteartistpic);
                        if (!string.IsNullOrEmpty(kuworeqobj.remoteartistpic) && !kuworeqobj.remoteartistpic.Equals("null"))
                        {
                            LogEx.TRACE("[Music]", "BatchLrcPicCallback no need to fetch remoteartistpic");
                            needpush = false;
                            needdownload = false;
                        }
                        if (needdownload && !File.Exists(artistpic))
                        {
                            LogEx.TRACE("[Music]", "BatchLrcPicCallback need to DownloadArtistPic");
                            // The artist picture is fetched by artist only, while the album
                            // picture also passes the album.
                            artistpic = mKwres.DownloadSongPicture(kuworeqobj.artistpic, kuworeqobj.artist, null);
                            LogEx.TRACE("[Music]", "BatchLrcPicCallback DownloadArtistPic arpicfile : " + artistpic);
                        }
                        if (needpush)
                        {
                            LogEx.TRACE("[Music]", "BatchLrcPicCallback need to PushArtistPicFile");
                            artistpic = mKwres.PushArtistPicture(artistpic, kuworeqobj.title, kuworeqobj.artist, kuworeqobj.album);
                            LogEx.TRACE("[Music]", "BatchLrcPicCallback PushArtistPicFile arpicfile : " + artistpic);
                        }
                        else
                        {
                            artistpic = null;
                        }
                        // The insert carries the song's identity from the reply. For each file it
                        // holds the pushed path, or null when that file was skipped.
                        SongSaveInfo insertobj = new SongSaveInfo();
                        insertobj.music_id = kuworeqobj.music_id;
                        insertobj.title = kuworeqobj.title;
                        insertobj.artist = kuworeqobj.artist;
                        insertobj.album = kuworeqobj.album;
                        insertobj.filename = kuworeqobj.remotefile;
                        insertobj.lyric = lrcfile;
                        insertobj.arpic = artistpic;
                        insertobj.alpic = albumpic;
                        
                        String jsonstr = JsonConvert.SerializeObject(insertobj);
                        LogEx.TRACE("[Music]", "BatchLrcPicCallback ExecuteJsonCmd jsonstr : " + jsonstr);
                        // The reply to this command ends the fetch in InsertLrcPicCallback.
                        MusicCommand.ExecuteJsonCmd("music_insert_lrcpic", jsonstr, new JSONDataCallback(InsertLrcPicCallback));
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
                // A cancelled reply does not call FinishOne, so nothing is decremented or
                // reported.
                LogEx.TRACE("[Music]", "BatchLrcPicCallback Cancel");
            }
        }

        /// <summary>
        /// Ends the fetch whatever errcode says and does not check Cancel. FinishCallJs still
        /// suppresses the callback when cancelled.
        /// </summary>
        private void InsertLrcPicCallback(string cmd, int errcode, string json)
        {
            LogEx.TRACE("[Music]","InsertLrcPicCallback FinishOne");            
            FinishOne();
        }
                
        /// <summary>
        /// Must run once for each fetch that incremented the count in StartFetch. Otherwise slots
        /// stay taken and later StartFetch calls keep waiting.
        /// </summary>
        private void FinishOne()
        {
            lock (mLockObject)
            {
                mRunningCount--;
                LogEx.TRACE("[Music]", "FinishOne mRunningCount : " + mRunningCount);
            }
            FinishCallJs();
        }

        /// <summary>
        /// Calls mCallBack with null, so the caller gets no result data, only the signal that this
        /// song is done.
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
