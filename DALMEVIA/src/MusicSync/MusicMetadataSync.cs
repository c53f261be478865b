/*
 * Finds, downloads and moves the lyric and picture files that go with songs, between a local music
 * library and a connected device. Local names are either the song's own path with a new extension,
 * or built from the tags under the "Lyric\" and "Picture\" folders of the external music path.
 * Paths built from tags are checked with IsInsideFolder before any download or pull writes to
 * them. Pulls queue a task on the shared transfer manager and wait on mFilepullfinish, which
 * OnTransferComplete sets. That one flag per instance is shared by every pull. Pushes name the
 * remote file after the current millisecond count.
 */
using System;
using System.Windows.Forms;

namespace MusicSync
{
    class MusicMetadataSync
    {
		internal MusicMetadataSync()
		{
			// Takes the shared auto-start task manager that PullFile queues its transfer tasks on.
			mTransferManager = TaskManagement.AutoStartTaskManager.GetInstance();
		}

		/// <summary>
		/// Writes next to the song as the song's stem plus .lrc when songPath is given, otherwise
		/// to Lyric\artist-title.lrc. Returns whatever GetLyric returns, or null when the path
		/// leaves the folder or anything throws.
		/// </summary>
		internal string DownloadLyric(string url, string songPath, string artist, string title)
		{
			string result = null;
            try
            {
                DALMEVIA.PCSuit.Music.KuwoLrcResponse kuwoLrcResponse = new DALMEVIA.PCSuit.Music.KuwoLrcResponse();
                string kuwoLyricFilePath;
                if (songPath != null)
                {
                    kuwoLyricFilePath = ChangeExtension(songPath, ".lrc");
                }
                else
                {
                    string lyricDir = CoreUtils.Common.Config.GetExternalMusicPath() + "Lyric\\";
                    kuwoLyricFilePath = BuildMediaFilePath(lyricDir, artist, title, ".lrc");
                    // Tags are put into the file name unchanged, so an artist such as "..\x" would
                    // resolve outside the Lyric folder. In that case the method returns without
                    // downloading.
                    if (!MusicMetadataSync.IsInsideFolder(kuwoLyricFilePath, lyricDir))
                    {
                        return null;
                    }
                }
                result = kuwoLrcResponse.GetLyric(url, kuwoLyricFilePath);
            }
            catch (Exception ex)
            {
                CoreUtils.Common.LogEx.WARN("[Music]", "GetLyricFile Exception " + ex.Message);
            }
            return result;
		}

		/// <summary>
		/// The default target is Picture\artist.jpg. When the song exists locally, the picture goes
		/// into the song's folder instead, as artist.jpg, or as the song's stem plus .jpg when the
		/// artist has characters not allowed in file names.
		/// </summary>
		internal string DownloadSongPicture(string url, string artist, string songPath)
		{
			string result = null;
            try
            {
                DALMEVIA.PCSuit.Music.KuwoPicResponse kuwoPicResponse = new DALMEVIA.PCSuit.Music.KuwoPicResponse();
                string kuwoPicturePath = CoreUtils.Common.Config.GetExternalMusicPath() + "Picture\\" + artist + ".jpg";
                // A null artist counts as a valid name here, so it keeps the artist-based paths.
                bool invalidName = artist != null && artist.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0;
                if (songPath != null && System.IO.File.Exists(songPath))
                {
                    kuwoPicturePath = System.IO.Path.GetDirectoryName(songPath) + "\\" + artist + ".jpg";
                    if (invalidName)
                    {
                        kuwoPicturePath = System.IO.Path.GetDirectoryName(songPath) + "\\" + System.IO.Path.GetFileNameWithoutExtension(songPath) + ".jpg";
                    }
                }
                else if (invalidName)
                {
                    // With no local song and an unusable artist, the file is named by the current
                    // tick count, for example 638000000000000000.jpg, in the external music folder
                    // itself.
                    kuwoPicturePath = CoreUtils.Common.Config.GetExternalMusicPath() + "\\" + DateTime.Now.Ticks + ".jpg";
                }
                result = kuwoPicResponse.GetPicture(url, kuwoPicturePath);
            }
            catch (Exception ex)
            {
                CoreUtils.Common.LogEx.WARN("[Music]", "GetLyricFile Exception " + ex.Message);
            }
            return result;
		}

		/// <summary>
		/// Uses the song's folder when the song exists locally, otherwise Picture\. In both cases
		/// the file is named artist-album.jpg and must stay inside the chosen folder.
		/// </summary>
		internal string DownloadAlbumPicture(string url, string artist, string album, string songPath)
		{
			string result = null;
            try
            {
                DALMEVIA.PCSuit.Music.KuwoPicResponse kuwoPicResponse = new DALMEVIA.PCSuit.Music.KuwoPicResponse();
                string albumPictureDir = CoreUtils.Common.Config.GetExternalMusicPath() + "Picture\\";
                if (songPath != null && System.IO.File.Exists(songPath))
                {
                    albumPictureDir = System.IO.Path.GetDirectoryName(songPath) + "\\";
                }
                string kuwoAlbumPicturePath = BuildMediaFilePath(albumPictureDir, artist, album, ".jpg");
                if (!MusicMetadataSync.IsInsideFolder(kuwoAlbumPicturePath, albumPictureDir))
                {
                    return null;
                }
                result = kuwoPicResponse.GetPicture(url, kuwoAlbumPicturePath);
            }
            catch (Exception ex)
            {
                CoreUtils.Common.LogEx.WARN("[Music]", "GetAlbumPicFile Exception " + ex.Message);
            }
            return result;
		}

		/// <summary>
		/// Tries the candidates in order and returns the first that exists: the song's stem plus
		/// .lrc, then Lyric\lyricName.lrc, then Lyric\artist-title.lrc, the last only when both
		/// tags are valid. Returns null if none exists.
		/// </summary>
		internal string FindLyricFile(string songPath, string artist, string title, string lyricName)
		{
			if (songPath != null && System.IO.File.Exists(songPath))
			{
				string lyricPath = ChangeExtension(songPath, ".lrc");
				if (System.IO.File.Exists(lyricPath))
				{
					return lyricPath;
				}
			}
			if (lyricName != null)
			{
				string lyricPath = CoreUtils.Common.Config.GetExternalMusicPath() + "Lyric\\" + lyricName + ".lrc";
				if (System.IO.File.Exists(lyricPath))
				{
					return lyricPath;
				}
			}
			if (MusicMetadataSync.IsValidMediaTag(artist) && MusicMetadataSync.IsValidMediaTag(title))
			{
				string lyricPath = BuildMediaFilePath(CoreUtils.Common.Config.GetExternalMusicPath() + "Lyric\\", artist, title, ".lrc");
				if (System.IO.File.Exists(lyricPath))
				{
					return lyricPath;
				}
			}
			return null;
		}

		/// <summary>
		/// An invalid artist returns null before any lookup, even the song-stem one. The search
		/// order is stem.jpg next to the song, then artist.jpg next to the song, then
		/// Picture\artist.jpg.
		/// </summary>
		internal string FindSongPicture(string songPath, string artist)
		{
			if (!MusicMetadataSync.IsValidMediaTag(artist))
			{
				return null;
			}
			if (songPath != null && System.IO.File.Exists(songPath))
			{
				string picturePath = ChangeExtension(songPath, ".jpg");
				if (System.IO.File.Exists(picturePath))
				{
					return picturePath;
				}
				picturePath = System.IO.Path.GetDirectoryName(songPath) + "\\" + artist + ".jpg";
				if (System.IO.File.Exists(picturePath))
				{
					return picturePath;
				}
			}
			string libraryPicturePath = CoreUtils.Common.Config.GetExternalMusicPath() + "Picture\\" + artist + ".jpg";
			if (System.IO.File.Exists(libraryPicturePath))
			{
				return libraryPicturePath;
			}
			return null;
		}

		/// <summary>
		/// An album tag is required. Next to the song it checks stem.jpg, then artist-album.jpg, or
		/// album.jpg alone when the artist is invalid. The library's Picture folder is then checked
		/// with the same artist rule. The stem.jpg candidate is the same file that FindSongPicture
		/// checks first.
		/// </summary>
		internal string FindAlbumPicture(string songPath, string artist, string album)
		{
			if (!MusicMetadataSync.IsValidMediaTag(album))
			{
				return null;
			}
			if (songPath != null && System.IO.File.Exists(songPath))
			{
				string picturePath = ChangeExtension(songPath, ".jpg");
				if (System.IO.File.Exists(picturePath))
				{
					return picturePath;
				}
				if (MusicMetadataSync.IsValidMediaTag(artist))
				{
					picturePath = BuildMediaFilePath(System.IO.Path.GetDirectoryName(songPath) + "\\", artist, album, ".jpg");
					if (System.IO.File.Exists(picturePath))
					{
						return picturePath;
					}
				}
				else
				{
					picturePath = System.IO.Path.GetDirectoryName(songPath) + "\\" + album + ".jpg";
					if (System.IO.File.Exists(picturePath))
					{
						return picturePath;
					}
				}
			}
			if (MusicMetadataSync.IsValidMediaTag(artist))
			{
				string picturePath = BuildMediaFilePath(CoreUtils.Common.Config.GetExternalMusicPath() + "Picture\\", artist, album, ".jpg");
				if (System.IO.File.Exists(picturePath))
				{
					return picturePath;
				}
			}
			else
			{
				string picturePath = CoreUtils.Common.Config.GetExternalMusicPath() + "Picture\\" + album + ".jpg";
				if (System.IO.File.Exists(picturePath))
				{
					return picturePath;
				}
			}
			return null;
		}

		/// <summary>
		/// Copies the local lyric to the device under a millisecond-based name, for example
		/// "/sdcard/music/12345.lrc.tmp". Returns that remote path, or null when the local file is
		/// missing or the push throws.
		/// </summary>
		internal string PushLyricFile(string localPath, string title, string artist, string album)
		{
			if (localPath == null || !System.IO.File.Exists(localPath))
			{
				return null;
			}
			DALMEVIA.PCSuit.Network.ConnectionService.IDeviceMgr deviceMgr = DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.GetInstance().GetDeviceMgr();
			try
			{
				string remoteFullPath = MusicMetadataSync.REMOTE_LYRIC_DIR + this.GetCurrentTimeMillis() + ".lrc.tmp";
				CoreUtils.Common.LogEx.TRACE("[Music]", "push remote lyric " + remoteFullPath);
				// Both paths are wrapped in double quotes so that spaces inside them stay part of
				// one argument.
				deviceMgr.Push("\"" + localPath + "\"", "\"" + remoteFullPath + "\"");
				return remoteFullPath;
			}
			catch (Exception ex)
			{
				CoreUtils.Common.LogEx.WARN("[Music]", "PushLrcFile Exception " + ex.Message);
			}
            return null;
		}

		internal string PushArtistPicture(string localPath, string title, string artist, string album)
		{
			if (localPath == null || !System.IO.File.Exists(localPath))
			{
				return null;
			}
			DALMEVIA.PCSuit.Network.ConnectionService.IDeviceMgr deviceMgr = DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.GetInstance().GetDeviceMgr();
			try
			{
				// Remote name is REMOTE_ARPIC_DIR plus milliseconds plus ".tmp", for example
				// "/sdcard/music/picture/12345.tmp".
				string remoteFullPath = MusicMetadataSync.REMOTE_ARPIC_DIR + this.GetCurrentTimeMillis() + ".tmp";
				CoreUtils.Common.LogEx.TRACE("[Music]", "push remote artist picture " + remoteFullPath);
				deviceMgr.Push("\"" + localPath + "\"", "\"" + remoteFullPath + "\"");
				return remoteFullPath;
			}
			catch (Exception ex)
			{
				CoreUtils.Common.LogEx.WARN("[Music]", "PushArtistPicFile Exception " + ex.Message);
			}
			return null;
		}

		internal string PushAlbumPicture(string localPath, string title, string artist, string album)
		{
			if (localPath == null || !System.IO.File.Exists(localPath))
			{
				return null;
			}
			DALMEVIA.PCSuit.Network.ConnectionService.IDeviceMgr deviceMgr = DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.GetInstance().GetDeviceMgr();
			try
			{
				// The album picture's remote name has no extension at all, only the millisecond
				// count.
				string remoteFullPath = MusicMetadataSync.REMOTE_ALPIC_DIR + this.GetCurrentTimeMillis();
				CoreUtils.Common.LogEx.TRACE("[Music]", "push remote album picture " + remoteFullPath);
				deviceMgr.Push("\"" + localPath + "\"", "\"" + remoteFullPath + "\"");
				return remoteFullPath;
			}
			catch (Exception ex)
			{
				CoreUtils.Common.LogEx.WARN("[Music]", "PushAlbumPicFile Exception " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Pulls into Lyric\artist-title.lrc. PullFile returns nothing and may give up on a timeout
		/// or a rejected task, so the file's existence afterwards decides between the path and
		/// null.
		/// </summary>
		internal string PullLyricFile(string remotePath, string title, string artist, string album)
		{
			if (remotePath == null)
			{
				return null;
			}
			try
			{
				string lyricDir = CoreUtils.Common.Config.GetExternalMusicPath() + "Lyric\\";
				string lyricPath = BuildMediaFilePath(lyricDir, artist, title, ".lrc");
				if (!MusicMetadataSync.IsInsideFolder(lyricPath, lyricDir))
				{
					return null;
				}
				PullFile(lyricPath, remotePath);
				if (!System.IO.File.Exists(lyricPath))
				{
					lyricPath = null;
				}
				return lyricPath;
			}
			catch (Exception ex)
			{
				CoreUtils.Common.LogEx.WARN("[Music]", "PullLrcFile Exception " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Target is Picture\artist.jpg. The containment check rejects artists that would lead
		/// outside the Picture folder.
		/// </summary>
		internal string PullArtistPicture(string remotePath, string title, string artist, string album)
		{
			if (remotePath == null)
			{
				return null;
			}
			try
			{
				string pictureDir = CoreUtils.Common.Config.GetExternalMusicPath() + "Picture\\";
				string picturePath = pictureDir + artist + ".jpg";
				if (!MusicMetadataSync.IsInsideFolder(picturePath, pictureDir))
				{
					return null;
				}
				PullFile(picturePath, remotePath);
				if (!System.IO.File.Exists(picturePath))
				{
					picturePath = null;
				}
				return picturePath;
			}
			catch (Exception ex)
			{
				CoreUtils.Common.LogEx.WARN("[Music]", "PullArtistPicFile Exception " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Target is Picture\artist-album.jpg, checked the same way as the other pulls.
		/// </summary>
		internal string PullAlbumPicture(string remotePath, string title, string artist, string album)
		{
			if (remotePath == null)
			{
				return null;
			}
			try
			{
				string pictureDir = CoreUtils.Common.Config.GetExternalMusicPath() + "Picture\\";
				string picturePath = BuildMediaFilePath(pictureDir, artist, album, ".jpg");
				if (!MusicMetadataSync.IsInsideFolder(picturePath, pictureDir))
				{
					return null;
				}
				PullFile(picturePath, remotePath);
				if (!System.IO.File.Exists(picturePath))
				{
					picturePath = null;
				}
				return picturePath;
			}
			catch (Exception ex)
			{
				CoreUtils.Common.LogEx.WARN("[Music]", "PullAlbumPicFile Exception " + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Ticks are 100-nanosecond units, so dividing the ticks since the Unix epoch by 10,000
		/// gives milliseconds. For example, one second is 10,000,000 ticks, which becomes 1000.
		/// </summary>
		private long GetCurrentTimeMillis()
		{
			DateTime epoch = new DateTime(1970, 1, 1);
			return (DateTime.UtcNow.Ticks - epoch.Ticks) / 10000L;
		}

		/// <summary>
		/// Runs one device-to-local transfer and blocks for at most about five seconds. The task's
		/// localPath holds the device source and destPath holds the local target.
		/// </summary>
		private void PullFile(string destPath, string remotePath)
		{
			// The flag is reset first, because a completed earlier pull leaves it true and would
			// end this wait at once.
			this.mFilepullfinish = false;
			FileTransfer.FileTransferTask task = new FileTransfer.FileTransferTask(new FileTransferModels.FileTransferTask
			{
				localPath = remotePath,
				destPath = destPath,
				fileName = MusicMetadataSync.GetFileNameFromPath(destPath),
				fileSize = 0L,
				transMode = FileTransferModels.FileTransferTask.Mode.GetFromSDCard,
				transType = FileTransferModels.FileTransferTask.Type.Music
			});
			task.TransferCompleteCallback = new DALMEVIA.PCSuit.Network.ConnectionService.SD.TransFileCallback(this.OnTransferComplete);
			int taskId = this.mTransferManager.AddTask(task, true);
			// A negative id means the task was not queued, so no callback will come and waiting is
			// pointless.
			if (taskId < 0)
			{
				CoreUtils.Common.LogEx.TRACE("[Music]", "PullFile taskid < 0 " + taskId);
				return;
			}
			int rounds = 0;
			// Up to 50 rounds of 100 ms sleep, about 5 seconds, ending early once the callback has
			// set the flag.
			while (rounds++ < 50 && !this.mFilepullfinish)
			{
				System.Threading.Thread.Sleep(100);
			}
			// Stop is called whether the transfer finished or timed out.
			this.mTransferManager.Stop(taskId);
		}

		/// <summary>
		/// Sets the flag whatever the status is, so a failed transfer also ends the wait. Callers
		/// find out about success by checking whether the file exists.
		/// </summary>
		internal void OnTransferComplete(string source, string dest, DALMEVIA.PCSuit.Network.ConnectionService.SD.FileTransferStatusCode status)
		{
			this.mFilepullfinish = true;
		}

		/// <summary>
		/// Null, empty, and the literal placeholder "&lt;unknown&gt;" all count as a missing tag.
		/// </summary>
		internal static bool IsValidMediaTag(string tag)
		{
			return !string.IsNullOrEmpty(tag) && tag != "<unknown>";
		}

		private static bool IsInsideFolder(string path, string folder)
		{
			// The trailing separator stops a sibling such as "LyricX" from matching "Lyric". For
			// example, "C:\M\Lyric\..\a-b.lrc" resolves to "C:\M\a-b.lrc" and fails. GetFullPath
			// can throw on bad characters, and the callers' catch blocks handle that.
			string fullFolder = System.IO.Path.GetFullPath(folder).TrimEnd('\\', '/') + "\\";
			string fullPath = System.IO.Path.GetFullPath(path);
			return fullPath.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Plain concatenation with no cleanup: ("D\", "A", "B", ".lrc") gives "D\A-B.lrc". The
		/// directory must already end in a separator.
		/// </summary>
		internal static string BuildMediaFilePath(string directory, string first, string second, string extension)
		{
			return directory + first + "-" + second + extension;
		}

		/// <summary>
		/// "a.mp3" becomes "a.lrc". When there is no dot, or the only dot is the first character,
		/// the extension is appended: "song" becomes "song.lrc" and ".x" becomes ".x.lrc".
		/// </summary>
		internal static string ChangeExtension(string path, string extension)
		{
			int dotIndex = path.LastIndexOf(".");
			if (dotIndex <= 0)
			{
				return path + extension;
			}
			return path.Substring(0, dotIndex) + extension;
		}

		internal static string GetUrlFileStem(string url)
		{
			int slashIndex = url.LastIndexOf("/");
			int dotIndex = url.LastIndexOf(".");
			if (slashIndex > 0 && dotIndex > slashIndex)
			{
				return url.Substring(slashIndex + 1, dotIndex - slashIndex - 1);
			}
			return url;
		}

		/// <summary>
		/// Splits only on backslashes: "C:\a\b.lrc" gives "b.lrc", while a path with no backslash,
		/// or one only at index 0, is returned whole.
		/// </summary>
		internal static string GetFileNameFromPath(string path)
		{
			int backslashIndex = path.LastIndexOf("\\");
			int length = path.Length;
			if (backslashIndex <= 0)
			{
				return path;
			}
			if (length <= backslashIndex)
			{
				return path;
			}
			return path.Substring(backslashIndex + 1, length - backslashIndex - 1);
		}

		/// <summary>
		/// Device folders that the push methods write their temporary files into.
		/// </summary>
		private const string REMOTE_ALPIC_DIR = "/sdcard/albumthumbs/";

		private const string REMOTE_ARPIC_DIR = "/sdcard/music/picture/";

		private const string REMOTE_LYRIC_DIR = "/sdcard/music/";

		private readonly TaskManagement.AutoStartTaskManager mTransferManager;

		/// <summary>
		/// Written by OnTransferComplete on the transfer's callback and polled by PullFile.
		/// </summary>
		private bool mFilepullfinish;
	}
}
