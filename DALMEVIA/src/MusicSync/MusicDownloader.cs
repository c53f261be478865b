/*
 * Fetches lyrics and album or artist pictures for songs given as JSON and reports every result
 * through the callback passed in, each tagged with a command name. GetArtistPic and ShowLrcPic
 * first look for local copies through mKwres and report what they find. For anything missing they
 * send a music_kuwo_params command through mMusicdata, whose reply reaches KuwoParamsCallback;
 * mDownloadtype tells that callback which kind of request it is answering. A batch runs on a
 * BackgroundWorker that starts one LrcPicFetcher per song, and each fetcher's progress call
 * advances the shared mCurrent/mTotal counters until the last one triggers a music_init_lrcpic
 * refresh. Thumbnails go to a Temp folder that the finalizer deletes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Web;

using DALMEVIA.PCSuit.Music;
using DALMEVIA.PCSuit;
using CoreUtils.Common;

using WMPLib;

using Newtonsoft.Json;
using System.IO;

using OnlineMusic;
using SongMetadata;
using SongSaving;
using App.Music.Commands;
using App.Music.LrcPic;
using TitleDelegates;
using LogEx = CoreUtils.Common.LogEx;

namespace MusicSync
{
    class MusicDownloader
    {
        /// <summary>
        /// Sent as the remotepath of each lyric/picture request.
        /// </summary>
        private const string REMOTE_MUSIC_DIR = "/sdcard/music/";

        /// <summary>
        /// Set by a cancel and cleared when a batch starts; while set, OnFetchProgress sends no
        /// progress messages.
        /// </summary>
        private bool isCanceled;
        private readonly JSONDataCallback mMusiccallback;
        private readonly MusicCommandAdapter mMusicdata;
        /// <summary>
        /// Finds, downloads, pulls and pushes the lyric and picture files used throughout this
        /// class.
        /// </summary>
        private readonly MusicMetadataSync mKwres;

        /// <summary>
        /// 1 for an artist-picture request, 2 for a lyric/album request, and 0 once a reply is
        /// handled. It is a single field, so a new request overwrites the type of one still waiting
        /// for its reply.
        /// </summary>
        private int mDownloadtype;
        private readonly string mDefaultPath;
        /// <summary>
        /// Title of the song last passed to ShowLrcPic; NotifyLrcPic drops results for any other
        /// title.
        /// </summary>
        private string mLastremotetitle;

        private BackgroundWorker mBgworker;
        /// <summary>
        /// Filled on the worker thread and emptied by ClearFetchWorkers from other callers, so
        /// every access locks the list.
        /// </summary>
        private List<LrcPicFetcher> listFetchWorker;

        /// <summary>
        /// Batch progress counters; every read and write happens under lock(this).
        /// </summary>
        private long mCurrent, mTotal;

        internal MusicDownloader(JSONDataCallback callback)
        {
            listFetchWorker = new List<LrcPicFetcher>();
            mMusiccallback = callback;
            mMusicdata = new MusicCommandAdapter();
            mKwres = new MusicMetadataSync();
            // The folder path ends in a backslash so thumbnail file names can be appended
            // directly.
            mDefaultPath = CoreUtils.Common.Config.GetExternalMusicPath() + @"Temp\";

            mBgworker = new System.ComponentModel.BackgroundWorker();
            mBgworker.DoWork += new DoWorkEventHandler(BatchWorker_DoWork);
            mBgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BatchWorker_RunWorkerCompleted);
        }

        /// <summary>
        /// Removes the thumbnail folder and everything in it. Exceptions are swallowed because one
        /// escaping a finalizer would end the process.
        /// </summary>
        ~MusicDownloader()
        {
            try
            {
                if (Directory.Exists(mDefaultPath))
                    Directory.Delete(mDefaultPath, true);
            }
            catch (Exception)
            {
            }
        }

        internal void GetArtistPic(string command, string json)
        {
            try
            {
                OnlineSongInfo song = JsonConvert.DeserializeObject<OnlineSongInfo>(json);
                // A request is made only when the song has an artist id and the artist name passes
                // IsValidMediaTag.
                if ((song.artist_id == null) || (!MusicMetadataSync.IsValidMediaTag(song.artist)))
                    return;

                string artistPic = mKwres.FindSongPicture(null, song.artist);
                if (artistPic == null)
                {
                    SongMetadataInfo info = new SongMetadataInfo();
                    // The GUID with its dashes removed has 32 hex digits, of which the first 16
                    // become the user value.
                    string user = CoreUtils.Common.Config.GetGUIDValue().Replace("-", "");
                    info.user = user.Substring(0, 16);
                    info.artist = song.artist;
                    info.artist_id = song.artist_id;
                    info.type = 1;

                    // Set before the command is sent so that KuwoParamsCallback takes the
                    // artist-picture branch.
                    mDownloadtype = 1;
                    string payload = JsonConvert.SerializeObject(info);
                    mMusicdata.ExecuteJsonCmd("music_kuwo_params", payload, KuwoParamsCallback);
                }
                else
                {
                    NotifyArtistPic(song.artist_id, song.artist, artistPic);
                }
            }
            catch (Exception ex)
            {
                LogEx.WARN("[Music]", "GetArtistPic Exception " + ex.Message);
            }
        }

        internal void ShowLrcPic(string command, string json)
        {
            try
            {
                OnlineSongInfo song = JsonConvert.DeserializeObject<OnlineSongInfo>(json);
                if (song.id <= 0)
                    return;

                // Recorded before the first notification because NotifyLrcPic compares each title
                // against this value.
                mLastremotetitle = song.title;
                string fileStem = MusicMetadataSync.GetUrlFileStem(song.filename);
                string lrcFile = mKwres.FindLyricFile(null, song.artist, song.title, fileStem);
                string albumPic = mKwres.FindAlbumPicture(null, song.artist, song.album);
                string artistPic = mKwres.FindSongPicture(null, song.artist);
                // Reports at once with searching set to true and whatever is cached, null for
                // missing items, and then asks for the rest.
                NotifyLrcPic(true, song.id, song.title, song.artist, song.album, lrcFile, albumPic);

                // Only a missing lyric or album picture triggers a request; a missing artist
                // picture alone does not.
                if ((lrcFile == null) || (albumPic == null))
                {
                    SongMetadataInfo info = new SongMetadataInfo();
                    string user = CoreUtils.Common.Config.GetGUIDValue().Replace("-", "");
                    info.user = user.Substring(0, 16);
                    info.music_id = song.id;
                    info.title = song.title;
                    info.artist = song.artist;
                    info.album = song.album;
                    info.remotepath = REMOTE_MUSIC_DIR;
                    info.lrcfile = lrcFile;
                    info.albumpic = albumPic;
                    info.artistpic = artistPic;
                    info.remotefile = song.filename;
                    info.type = 1;

                    mDownloadtype = 2;
                    string payload = JsonConvert.SerializeObject(info);
                    mMusicdata.ExecuteJsonCmd("music_kuwo_params", payload, KuwoParamsCallback);
                }
            }
            catch (Exception ex)
            {
                LogEx.WARN("[Music]", "ShowLrcPic Exception " + ex.Message);
            }
        }

        internal void GetBatchLrcPic(string command, string json)
        {
            // A batch that is still running is left alone.
            if (mBgworker.IsBusy)
                return;

            // Clears the cancel flag and counters before starting.
            isCanceled = false;
            lock (this)
            {
                mCurrent = 0;
                mTotal = 0;
            }

            mBgworker.WorkerSupportsCancellation = true;
            mBgworker.RunWorkerAsync(json);
        }

        internal void GetBatchLrcPicCancel(string command, string json)
        {
            // Set first so progress callbacks from fetchers still running stop reporting at once.
            isCanceled = true;
            try
            {
                long total;
                lock (this)
                {
                    total = mTotal;
                }

                // A total of zero means no batch is counting, and in that case only the cancel
                // notice below is sent.
                if (total > 0)
                {
                    mBgworker.CancelAsync();
                    ClearFetchWorkers(null, null);
                    lock (this)
                    {
                        mCurrent = 0;
                        mTotal = 0;
                    }
                    InitLrcPic(null, 0, null);
                }

                // The cancel is acknowledged in every case, even when no batch was running.
                mMusiccallback("music_batch_lrcpic_cancel", 0, "{}");
            }
            catch (Exception ex)
            {
                LogEx.EXCEPT("[Music]", "GetBatchLrcPicCancel Exception " + ex.Message);
            }
        }

        internal void ClearFetchWorkers(string command, string json)
        {
            lock (listFetchWorker)
            {
                foreach (LrcPicFetcher fetcher in listFetchWorker)
                    fetcher.ClearQueue();
                listFetchWorker.Clear();
            }
        }

        private void BatchWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                BackgroundWorker bgworker = sender as BackgroundWorker;

                List<OnlineSongInfo> songs = JsonConvert.DeserializeObject<List<OnlineSongInfo>>((string)e.Argument);
                if ((songs == null) || (songs.Count <= 0))
                    return;

                // Fetchers left from an earlier batch are dropped before the new ones are added.
                ClearFetchWorkers(null, null);
                lock (this)
                {
                    // Set before any fetcher starts so that the first progress callback sees a
                    // nonzero total.
                    mTotal = songs.Count;
                }

                foreach (OnlineSongInfo song in songs)
                {
                    // Cancellation is checked before each song, so songs after the cancel point
                    // get no fetcher.
                    if ((bgworker == null) || (bgworker.CancellationPending))
                    {
                        e.Cancel = true;
                        return;
                    }

                    LrcPicFetcher fetcher = new LrcPicFetcher();
                    fetcher.LrcPicObject = song;
                    fetcher.MusicCommand = mMusicdata;
                    fetcher.mCallBack = OnFetchProgress;
                    fetcher.StartFetch();
                    lock (listFetchWorker)
                    {
                        listFetchWorker.Add(fetcher);
                    }
                }
            }
            catch (Exception ex)
            {
                LogEx.WARN("[Music]", "GetBatchLrcPic Exception " + ex.Message);
            }
        }

        private void BatchWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Error, cancellation and normal completion all end here with no action; progress and
            // completion are reported from OnFetchProgress.
            if (e.Error != null)
            {
                return;
            }
            
            if (e.Cancelled)
            {
                return;
            }

            return;
        }

        /// <summary>
        /// Called once per finished fetcher. It advances the count and sends current/total, and at
        /// the last song it refreshes through InitLrcPic. Example: with a total of 3, the calls
        /// report 1/3, 2/3 and 3/3, and the third also triggers the refresh.
        /// </summary>
        private void OnFetchProgress(string title)
        {
            long total = 0;
            long current = 0;
            lock (this)
            {
                total = mTotal;
                current = ++mCurrent;
            }

            // Reached when a cancel or a new batch has reset the counters while older fetchers
            // still call back (total 0), or when more calls arrive than songs. Both counters are
            // forced back to zero so later calls keep failing this check.
            if ((total <= 0) || (total < current) || (current <= 0))
            {
                lock (this)
                {
                    mTotal = 0;
                    mCurrent = 0;
                }
                return;
            }

            string payload = JsonConvert.SerializeObject(new LrcPicFetchObject()
            {
                current = current,
                total = total
            });
            // Only the progress message is suppressed after a cancel; the completion refresh below
            // still runs.
            if(!isCanceled)
                mMusiccallback("music_batch_lrcpic", 0, payload);
            if ((current == total) && (total != 0))
            {
                InitLrcPic(null, 0, null);
            }
        }

        private void NotifyArtistPic(string artistId, string artist, string picPath)
        {
            OnlineSongInfo song = new OnlineSongInfo();
            song.arpic = CreateThumbnail(picPath);
            song.artist_id = artistId;
            song.artist = artist;
            string payload = JsonConvert.SerializeObject(song);
            mMusiccallback("music_artist_pic", 0, payload);
        }

        private void NotifyLrcPic(bool searching, int id, string title, string artist, string album, string lrcFile, string picPath)
        {
            // Results for a song other than the one last shown are dropped.
            if (mLastremotetitle != title)
                return;

            OnlineSongInfo song = new OnlineSongInfo();
            song.id = id;
            song.title = title;
            song.artist = artist;
            song.album = album;
            song.searching = searching;
            song.lyric = GetLyricText(lrcFile);
            song.alpic = CreateThumbnail(picPath);
            string payload = JsonConvert.SerializeObject(song);
            mMusiccallback("music_show_lrcpic", 0, payload);
        }

        /// <summary>
        /// Returns the lyric text with the bracketed tags removed, one line per entry joined by
        /// CRLF. The result is "" if no line has text after its tags, and null if the file is
        /// missing or cannot be read.
        /// </summary>
        private string GetLyricText(string path)
        {
            if (path == null)
                return null;

            if (!File.Exists(path))
                return null;

            int count = 0;
            int pos;
            string line;
            string lyrics = "";
            try
            {
                lock (this)
                {
                    // Lyric files are read as GBK-encoded text.
                    StreamReader reader = new StreamReader(path, Encoding.GetEncoding("GBK"));

                    // At most 500 lyric lines are kept.
                    while (((line = reader.ReadLine()) != null) && (count < 500))
                    {
                        // Keeps what follows the last ']', so "[00:12.34]Hello" gives "Hello". A
                        // line that ends in ']' or has no ']' is skipped.
                        pos = line.LastIndexOf("]");
                        if ((pos >= 0) && (pos + 1 < line.Length))
                        {
                            line = line.Substring(pos + 1, line.Length - pos - 1);
                            lyrics = lyrics + line + "\r\n";
                            count++;
                        }
                    }

                    reader.Close();
                }

                return lyrics;
            }
            catch (Exception ex)
            {
                LogEx.WARN("[Music]", "GetLyricText Exception " + ex.Message);
            }

            return null;
        }

        private void KuwoParamsCallback(string command, int code, string json)
        {
            try
            {
                SongMetadataInfo info = JsonConvert.DeserializeObject<SongMetadataInfo>(json);

                // The lyric/album branch runs only when the reply carries both a lyric and an
                // album picture source.
                if ((mDownloadtype == 2) && (!string.IsNullOrEmpty(info.lrcfile)) && (!string.IsNullOrEmpty(info.albumpic)))
                {
                    string lrcFile = info.lrcfile;
                    string artistPic = info.artistpic;
                    string albumPic = info.albumpic;
                    string lyricShow = null;
                    string albumPicShow = null;
                    string artistPicShow = null;
                    bool needDownload = true;
                    bool needPush = true;
                    // A remote path given as the literal text "null" counts as absent.
                    if ((!string.IsNullOrEmpty(info.remotelrcfile)) && (info.remotelrcfile != "null"))
                    {
                        needPush = false;
                        // When a remote copy exists it is pulled for display and never pushed
                        // back, so the value saved to the database for this item becomes null.
                        lyricShow = mKwres.PullLyricFile(info.remotelrcfile, info.title, info.artist, info.album);
                        if (lyricShow != null)
                            needDownload = false;
                    }
                    // A download happens only when nothing was pulled and the local file is
                    // missing.
                    if (needDownload && (!File.Exists(lrcFile)))
                    {
                        lrcFile = mKwres.DownloadLyric(info.lrcfile, null, info.artist, info.title);
                    }
                    if (lyricShow == null)
                        lyricShow = lrcFile;
                    if (needPush)
                        lrcFile = mKwres.PushLyricFile(lrcFile, info.title, info.artist, info.album);
                    else
                        lrcFile = null;

                    // The album and artist pictures go through the same pull, download and push
                    // steps as the lyric above.
                    needDownload = true;
                    needPush = true;
                    if ((!string.IsNullOrEmpty(info.remotealbumpic)) && (info.remotealbumpic != "null"))
                    {
                        needPush = false;
                        albumPicShow = mKwres.PullAlbumPicture(info.remotealbumpic, info.title, info.artist, info.album);
                        if (albumPicShow != null)
                            needDownload = false;
                    }
                    if (needDownload && (!File.Exists(albumPic)))
                    {
                        albumPic = mKwres.DownloadAlbumPicture(info.albumpic, info.artist, info.album, null);
                    }
                    if (albumPicShow == null)
                        albumPicShow = albumPic;
                    if (needPush)
                        albumPic = mKwres.PushAlbumPicture(albumPic, info.title, info.artist, info.album);
                    else
                        albumPic = null;

                    needDownload = true;
                    needPush = true;
                    if ((!string.IsNullOrEmpty(info.remoteartistpic)) && (info.remoteartistpic != "null"))
                    {
                        needPush = false;
                        artistPicShow = mKwres.PullArtistPicture(info.remoteartistpic, info.title, info.artist, info.album);
                        if (artistPicShow != null)
                            needDownload = false;
                    }
                    if (needDownload && (!File.Exists(artistPic)))
                    {
                        artistPic = mKwres.DownloadSongPicture(info.artistpic, info.artist, null);
                    }
                    if (artistPicShow == null)
                        artistPicShow = artistPic;
                    if (needPush)
                        artistPic = mKwres.PushArtistPicture(artistPic, info.title, info.artist, info.album);
                    else
                        artistPic = null;

                    // notify gui to update
                    if (albumPicShow != null)
                    {
                        NotifyLrcPic(false, info.music_id, info.title, info.artist, info.album, lyricShow, albumPicShow);
                    }
                    else
                    {
                        NotifyLrcPic(false, info.music_id, info.title, info.artist, info.album, lyricShow, artistPicShow);
                    }

                    // add to database
                    SongSaveInfo saveInfo = new SongSaveInfo();
                    saveInfo.music_id = info.music_id;
                    saveInfo.title = info.title;
                    saveInfo.artist = info.artist;
                    saveInfo.album = info.album;
                    saveInfo.filename = info.remotefile;
                    saveInfo.lyric = lrcFile;
                    saveInfo.arpic = artistPic;
                    saveInfo.alpic = albumPic;

                    string payload = JsonConvert.SerializeObject(saveInfo);
                    // InitLrcPic is the reply callback, so the list is refreshed once the insert
                    // completes.
                    mMusicdata.ExecuteJsonCmd("music_insert_lrcpic", payload, InitLrcPic);
                }

                // Artist-picture branch: download, report only if a file really exists, then push.
                if ((mDownloadtype == 1) && (!string.IsNullOrEmpty(info.artistpic)) && MusicMetadataSync.IsValidMediaTag(info.artist))
                {
                    string artistPicFile = mKwres.DownloadSongPicture(info.artistpic, info.artist, null);
                    if ((artistPicFile != null) && (File.Exists(artistPicFile)))
                    {
                        NotifyArtistPic(info.artist_id, info.artist, artistPicFile);
                    }
                    mKwres.PushArtistPicture(artistPicFile, info.title, info.artist, info.album);
                }

                // Reset so that a reply arriving without a new request matches neither branch.
                mDownloadtype = 0;
            }
            catch (Exception ex)
            {
                LogEx.WARN("[Music]", "KuwoParamsCallback Exception " + ex.Message);
            }
        }

        /// <summary>
        /// Has the command-callback signature so it can serve as a reply callback and also be
        /// called directly with null arguments.
        /// </summary>
        private void InitLrcPic(string command, int code, string json)
        {
            mMusicdata.ExecuteJsonCmd("music_init_lrcpic", "{}", InitLrcPicCallback);
        }

        /// <summary>
        /// Relays the refresh reply to the owner under the command name it arrived with.
        /// </summary>
        private void InitLrcPicCallback(string command, int code, string json)
        {
            if (mMusiccallback != null)
                mMusiccallback(command, code, json);
        }

        /// <summary>
        /// Saves a 96x96 copy of the picture in the Temp folder and returns it as a file URL, or
        /// null when the picture is missing or the save fails.
        /// </summary>
        private string CreateThumbnail(string path)
        {
            // File.Exists returns false for a null path, so a missing picture path gives null
            // here.
            if (!File.Exists(path))
                return null;

            Bitmap source = new Bitmap(path);
            try
            {
                if (!Directory.Exists(mDefaultPath))
                    Directory.CreateDirectory(mDefaultPath);

                int width = 96;
                int height = 96;
                // The file is named after the current tick count.
                string thumbPath = mDefaultPath + DateTime.Now.Ticks + ".jpg";
                // The picture is scaled to exactly 96x96, whatever its aspect ratio.
                using (Bitmap thumbnail = new Bitmap(source, width, height))
                    thumbnail.Save(thumbPath);
                string url = "file:///" + thumbPath.Replace('\\', '/');
                return url;
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[Music]", "Error: copy photo failed. src: " + path + " error: " + ex.Message);
                return null;
            }
            finally
            {
                // Disposing the source releases the lock GDI+ keeps on the file it was loaded
                // from.
                source.Dispose();
            }
        }
    }
}
