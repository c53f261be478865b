/*
 * Finds, downloads and moves lyric and cover-picture files for music tracks between the PC and a
 * connected phone. Download methods pick a local target path and pass it to a response object that
 * fetches the file. FindLocal methods try fixed candidate paths in order and return the first one
 * that exists. Push methods copy a local file to a timestamp-named path on the phone's SD card,
 * while Pull methods queue a transfer task and wait on a flag that the transfer callback sets. The
 * static helpers build these names, replacing characters Windows forbids in file names with
 * underscores.
 */
using System;
using System.IO;
using System.Threading;

using CoreUtils.Common;

using DALMEVIA.PCSuit.Network.ConnectionService.SD;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.Consts;

using DALMEVIA.PCSuit.Music;
using System.Management;
using System.Windows.Forms;





namespace DALMEVIA.PCSuit.Adapter.Music
{
    class KuwoResource
    {
        /// <summary>
        /// Phone-side target folders use forward-slash device paths, unlike the backslash PC paths
        /// built everywhere else in this class.
        /// </summary>
        private const string REMOTE_ALPIC_DIR = "/sdcard/albumthumbs/";
        private const string REMOTE_ARPIC_DIR = "/sdcard/music/picture/";
        private const string REMOTE_LYRIC_DIR = "/sdcard/music/";

        /// <summary>
        /// Shared transfer queue; PullFile adds one task to it and later stops that task by the id
        /// AddTask returned.
        /// </summary>
        private readonly FileTransferTaskManager mTransferManager;
        /// <summary>
        /// PullFile clears this flag and TransFileCallback sets it; one flag per instance means
        /// each instance tracks a single pending pull at a time.
        /// </summary>
        private bool mFilepullfinish;

        internal KuwoResource()
        {
            mTransferManager = FileTransferTaskManager.GetInstance();          
        }

        /// <summary>
        /// Returns what GetLyric yields, or null when any exception is thrown (the exception is
        /// logged).
        /// </summary>
        internal string DownloadLyric(string lrcparams, string localfile, string artist, string title)
        {
            string ret = null;
            try
            {
                KuwoLrcResponse impresponse = new KuwoLrcResponse();

                string file;
                // With a track path the lyric sits beside it, e.g. D:\m\song.mp3 becomes
                // D:\m\song.lrc; otherwise it goes to the Lyric folder as artist-title.lrc.
                if (localfile != null)
                {
                    file = ReplaceExtension(localfile, ".lrc");
                }
                else
                {
                    file = GenertateFileName(Config.GetExternalMusicPath() + "Lyric\\", artist, title, ".lrc");
                }

                ret = impresponse.GetLyric(lrcparams, file);
            }
            catch (Exception e)
            {
                LogEx.WARN("[Music]", "GetLyricFile Exception " + e.Message);
            }

            return ret;
        }

        internal string DownloadArtistPic(string picparams, string artist, string localfile)
        {
            string ret = null;
            try
            {
                KuwoPicResponse impresponse = new KuwoPicResponse();

                string file = Config.GetExternalMusicPath() + "Picture\\" + artist + ".jpg";

                // The default is Picture\<artist>.jpg; an existing track moves the picture beside
                // it, named after the track itself when the artist is null or holds characters
                // invalid in file names, e.g. artist "A/B" with D:\m\song.mp3 gives D:\m\song.jpg.
                if (localfile != null && File.Exists(localfile))
                {
                    file = Path.GetDirectoryName(localfile) + "\\" + artist + ".jpg";

                    if (artist == null || artist.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                        file = Path.GetDirectoryName(localfile) + "\\" + Path.GetFileNameWithoutExtension(localfile) + ".jpg";
                }
                else if (artist == null || artist.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                {
                    file = Config.GetExternalMusicPath() + "\\" + DateTime.Now.Ticks + ".jpg";
                }

                ret = impresponse.GetPicture(picparams, file);
            }
            catch (Exception e)
            {
                LogEx.WARN("[Music]", "GetLyricFile Exception " + e.Message);
            }

            return ret;
        }

        internal string DownloadAlbumPic(string picparams, string artist, string album, string localfile)
        {
            string ret = null;
            try
            {
                KuwoPicResponse impresponse = new KuwoPicResponse();

                // Album pictures are named artist-album.jpg; here invalid characters become
                // underscores instead of triggering a fallback name.
                string file = GenertateFileName(Config.GetExternalMusicPath() + "Picture\\", artist, album, ".jpg");

                if (localfile != null && File.Exists(localfile))
                {
                    file = GenertateFileName(Path.GetDirectoryName(localfile) + "\\", artist, album, ".jpg");
                }

                ret = impresponse.GetPicture(picparams, file);
            }
            catch (Exception e)
            {
                LogEx.WARN("[Music]", "GetAlbumPicFile Exception " + e.Message);
            }

            return ret;
        }

        /// <summary>
        /// Tries three places in order: beside the track, the Lyric folder under the given file
        /// name, then the Lyric folder as artist-title.lrc; it returns null if none exist.
        /// </summary>
        internal string FindLocalLyric(string filepath, string artist, string title, string filename)
        {
            string file;

            if (filepath != null && File.Exists(filepath))
            {
                file = ReplaceExtension(filepath, ".lrc");
                if (File.Exists(file))
                    return file;
            }
            if (filename != null)
            {
                file = Config.GetExternalMusicPath() + "Lyric\\" + ToFileNamePart(filename) + ".lrc";
                if (File.Exists(file))
                    return file;
            }
            if (CheckAttriValid(artist) && CheckAttriValid(title))
            {
                file = GenertateFileName(Config.GetExternalMusicPath() + "Lyric\\", artist, title, ".lrc");
                if (File.Exists(file))
                    return file;
            }

            return null;
        }

        internal string FindLocalArtistPic(string filepath, string artist)
        {
            // Without a usable artist there is no name to search for, so even a picture next to
            // the track is not looked up.
            if (!CheckAttriValid(artist))
                return null;

            string file;
            if (filepath != null && File.Exists(filepath))
            {
                file = ReplaceExtension(filepath, ".jpg");
                if (File.Exists(file))
                    return file;
                file = Path.GetDirectoryName(filepath) + "\\" + ToFileNamePart(artist) + ".jpg";
                if (File.Exists(file))
                    return file;
            }

            file = Config.GetExternalMusicPath() + "Picture\\" + ToFileNamePart(artist) + ".jpg";
            if (File.Exists(file))
                return file;

            return null;
        }

        internal string FindLocalAlbumPic(string filepath, string artist, string album)
        {
            if (!CheckAttriValid(album))
                return null;

            string file;
            if (filepath != null && File.Exists(filepath))
            {
                file = ReplaceExtension(filepath, ".jpg");
                if (File.Exists(file))
                    return file;

                // With a usable artist the picture is looked up as artist-album.jpg; otherwise as
                // album.jpg alone.
                if (CheckAttriValid(artist))
                {
                    file = GenertateFileName(Path.GetDirectoryName(filepath) + "\\", artist, album, ".jpg");
                    if (File.Exists(file))
                        return file;
                }
                else
                {
                    file = Path.GetDirectoryName(filepath) + "\\" + ToFileNamePart(album) + ".jpg";
                    if (File.Exists(file))
                        return file;
                }
            }

            if (CheckAttriValid(artist))
            {
                file = GenertateFileName(Config.GetExternalMusicPath() + "Picture\\", artist, album, ".jpg");
                if (File.Exists(file))
                    return file;
            }
            else
            {
                file = Config.GetExternalMusicPath() + "Picture\\" + ToFileNamePart(album) + ".jpg";
                if (File.Exists(file))
                    return file;
            }

            return null;
        }

        /// <summary>
        /// Returns the remote path as soon as Push returns without throwing; null only when the
        /// local file is missing or an exception occurs.
        /// </summary>
        internal string PushLrcFile(string localfile, string title, string artist, string album)
        {
            if (localfile == null || !File.Exists(localfile))
                return null;

            IDeviceMgr mConnectMgr = ConnectionMgr.GetInstance().GetDeviceMgr();
            try
            {
                // The name is the millisecond timestamp, e.g. 1234567890123 gives
                // /sdcard/music/1234567890123.lrc.tmp, so repeated pushes get distinct names
                // unless they fall in the same millisecond.
                string remotefile = REMOTE_LYRIC_DIR + GetTimeStamp() + ".lrc.tmp";
                LogEx.TRACE("[Music]", "push remote lyric " + remotefile);
                // Both paths are wrapped in double quotes, so each is handed over as one quoted
                // token even if it contains spaces.
                mConnectMgr.Push("\"" + localfile + "\"", "\"" + remotefile + "\"");

                return remotefile;
            }
            catch (Exception e)
            {
                LogEx.WARN("[Music]", "PushLrcFile Exception " + e.Message);
            }

            return null;
        }

        internal string PushArtistPicFile(string localfile, string title, string artist, string album)
        {
            if (localfile == null || !File.Exists(localfile))
                return null;

            IDeviceMgr mConnectMgr = ConnectionMgr.GetInstance().GetDeviceMgr();
            try
            {
                string remotefile = REMOTE_ARPIC_DIR + GetTimeStamp() + ".tmp";
                LogEx.TRACE("[Music]", "push remote artist picture " + remotefile);
                mConnectMgr.Push("\"" + localfile + "\"", "\"" + remotefile + "\"");

                return remotefile;
            }
            catch (Exception e)
            {
                LogEx.WARN("[Music]", "PushArtistPicFile Exception " + e.Message);
            }

            return null;
        }

        internal string PushAlbumPicFile(string localfile, string title, string artist, string album)
        {
            if (localfile == null || !File.Exists(localfile))
                return null;

            IDeviceMgr mConnectMgr = ConnectionMgr.GetInstance().GetDeviceMgr();
            try
            {
                // Album pictures are pushed with a bare timestamp name and no extension.
                string remotefile = REMOTE_ALPIC_DIR + GetTimeStamp();
                LogEx.TRACE("[Music]", "push remote album picture " + remotefile);
                mConnectMgr.Push("\"" + localfile + "\"", "\"" + remotefile + "\"");

                return remotefile;
            }
            catch (Exception e)
            {
                LogEx.WARN("[Music]", "PushAlbumPicFile Exception " + e.Message);
            }

            return null;
        }

        /// <summary>
        /// Pulls into the Lyric folder as artist-title.lrc; the result is decided only by whether
        /// that file exists after PullFile returns, so a transfer that fails or runs past the wait
        /// gives null.
        /// </summary>
        internal string PullLrcFile(string remotefile, string title, string artist, string album)
        {
            if (remotefile == null)
                return null;

            try
            {
                string dest = GenertateFileName(Config.GetExternalMusicPath() + "Lyric\\", artist, title, ".lrc");

                PullFile(dest, remotefile);

                if(!File.Exists(dest))
                    dest = null;
                return dest;

            }
            catch (Exception e)
            {
                LogEx.WARN("[Music]", "PullLrcFile Exception " + e.Message);
            }

            return null;
        }

        internal string PullArtistPicFile(string remotefile, string title, string artist, string album)
        {
            if (remotefile == null)
                return null;

            try
            {
                // Pulled artist pictures always go to the shared Picture folder, never beside a
                // track.
                string dest = Config.GetExternalMusicPath() + "Picture\\" + ToFileNamePart(artist) + ".jpg";

                PullFile(dest, remotefile);

                if (!File.Exists(dest))
                    dest = null;
                return dest;
            }
            catch (Exception e)
            {
                LogEx.WARN("[Music]", "PullArtistPicFile Exception " + e.Message);
            }

            return null;
        }

        internal string PullAlbumPicFile(string remotefile, string title, string artist, string album)
        {
            if (remotefile == null)
                return null;

            try
            {
                string dest = GenertateFileName(Config.GetExternalMusicPath() + "Picture\\", artist, album, ".jpg");

                PullFile(dest, remotefile);

                if (!File.Exists(dest))
                    dest = null;
                return dest;
            }
            catch (Exception e)
            {
                LogEx.WARN("[Music]", "PullAlbumPicFile Exception " + e.Message);
            }

            return null;
        }

        /// <summary>
        /// Milliseconds since the Unix epoch: the tick difference is divided by 10,000 ticks per
        /// millisecond.
        /// </summary>
        private long GetTimeStamp()
        {
            DateTime start = new DateTime(1970, 1, 1);
            long stamp = (DateTime.UtcNow.Ticks - start.Ticks) / 10000;
            return stamp;
        }

        /// <summary>
        /// Blocks the caller for up to about five seconds while a phone-to-PC copy runs; callers
        /// check for the resulting file themselves.
        /// </summary>
        private void PullFile(string pcfile, string phonefile)
        {
            // Reset before queuing so that completion of an earlier pull is not mistaken for this
            // one.
            mFilepullfinish = false;

            FileTransferModels.FileTransferTask fs = new FileTransferModels.FileTransferTask();
            fs.localPath = phonefile;
            fs.destPath = pcfile;
            // Only the last backslash-separated part of the PC path is used as the task's file
            // name.
            fs.fileName = GetLocalFileName(pcfile);
            fs.fileSize = 0;
            fs.transMode = FileTransferModels.FileTransferTask.Mode.GetFromSDCard;
            fs.transType = FileTransferModels.FileTransferTask.Type.Music;

            FileTransferTask task = new FileTransferTask(fs);
            task.TransferCompleteCallback = new TransFileCallback(TransFileCallback);

            // A negative result means the task was not queued; the method returns without waiting,
            // and the caller then sees no file.
            int ret = mTransferManager.AddTask(task, true);
            if (ret < 0)
            {
                LogEx.TRACE("[Music]", "PullFile taskid < 0 " + ret);
                return;
            }
            int i = 0; 
            // Up to 50 checks 100 ms apart, about 5 seconds in total.
            while (i++ < 50)
            {
                if (mFilepullfinish)
                {
                    break;
                }
                Thread.Sleep(100);
            }

            // Stop is called whether or not completion arrived, so a slow transfer is cut off
            // after the wait.
            mTransferManager.Stop(ret);
        }
        /// <summary>
        /// Any status code counts as finished; success is judged later by whether the file exists.
        /// </summary>
        internal void TransFileCallback(string localfile, string remotefile, FileTransferStatusCode errorCode)
        {
            mFilepullfinish = true;
        }

        internal static bool CheckAttriValid(string val)
        {
            // The literal "<unknown>" is treated like a missing tag, as are null and empty
            // strings.
            return val != null && val != "" && val != "<unknown>";
        }

        /// <summary>
        /// Example: path ...\Lyric\, head "AC/DC", tail "Back", exten ".lrc" gives
        /// ...\Lyric\AC_DC-Back.lrc; a null part becomes empty, leaving e.g. "-Back.lrc".
        /// </summary>
        internal static string GenertateFileName(string path, string head, string tail, string exten)
        {
            return path + ToFileNamePart(head) + "-" + ToFileNamePart(tail) + exten;
        }

        private static string ToFileNamePart(string name)
        {
            // Null passes through; string concatenation then treats it as an empty string.
            if (name == null)
                return null;
            foreach (char c in Path.GetInvalidFileNameChars())
                name = name.Replace(c, '_');
            return name;
        }

        internal static string ReplaceExtension(string filename, string exten)
        {
            // A dot at position 0 or no dot at all appends the extension, e.g. ".hidden" gives
            // ".hidden.lrc"; otherwise everything from the last dot is replaced.
            int nLastPos = filename.LastIndexOf(".");
            if (nLastPos <= 0)
                return filename + exten;
            else
                return filename.Substring(0, nLastPos) + exten;
        }

        internal static string GetRemoteFileNameWithoutExten(string filename)
        {
            // Example: "/sdcard/music/a.lrc" gives "a"; with no slash after position 0, or no dot
            // after the last slash, the whole input is returned.
            int nLastSep = filename.LastIndexOf("/");
            int nLastPos = filename.LastIndexOf(".");
            if (nLastSep > 0 && nLastPos > nLastSep)
                return filename.Substring(nLastSep + 1, nLastPos - nLastSep - 1);
            else
                return filename;
        }

        internal static string GetLocalFileName(string filename)
        {
            // Example: "C:\x\y.jpg" gives "y.jpg"; with no backslash after position 0 the whole
            // input is returned.
            int nLastSep = filename.LastIndexOf("\\");
            int Len = filename.Length;
            if (nLastSep > 0 && Len > nLastSep)
                return filename.Substring(nLastSep + 1, Len - nLastSep - 1);
            else
                return filename;
        }
    }
}
