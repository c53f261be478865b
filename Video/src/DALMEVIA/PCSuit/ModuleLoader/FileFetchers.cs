/*
 * Fetchers get a module package, from a local path or by download, and pass it to an IFileArchive
 * that puts its contents in the given unarchive folder. Fetch returns true only when the package
 * was found or downloaded and the archive reported success. The archive classes and the download
 * path log their failures and return false rather than throw.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using CoreUtils.Common;

namespace DALMEVIA.PCSuit.ModuleLoader
{
    /// <summary>
    /// An archive that is the module file itself: it is copied into the destination folder.
    /// </summary>
    public class FileArchive : IFileArchive
    {
        public bool Unarchive(string archiveFilePath, string destPath)
        {
            try
            {
                // CreateDirectory does nothing when the folder already exists, so unarchiving into
                // the same folder again works, and the overwrite flag on Copy replaces a file of
                // the same name.
                Directory.CreateDirectory(destPath);
                File.Copy(archiveFilePath, Path.Combine(destPath, Path.GetFileName(archiveFilePath)), true);
                return true;
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[General]", "FileArchive.Unarchive failed: " + ex.Message);
                return false;
            }
        }
    }

    /// <summary>
    /// A zip package, unpacked whole into the destination folder.
    /// </summary>
    public class ZipFileArchive : IFileArchive
    {
        public bool Unarchive(string archiveFilePath, string destPath)
        {
            string err;
            // The result of UnZipFile is returned unchanged, and err is logged only when it
            // reports failure.
            bool ok = ZipandUnZip.UnZipFile(archiveFilePath, null, destPath, out err);
            if (!ok)
            {
                LogEx.ERROR("[General]", "ZipFileArchive.Unarchive failed: " + err);
            }
            return ok;
        }
    }

    /// <summary>
    /// Takes the module package from a local file.
    /// </summary>
    public class LocalFileFetcher : IFileFetcher
    {
        private readonly IFileArchive mArchive;
        private readonly Version mVersion;
        private readonly string mFilePath;

        public LocalFileFetcher(IFileArchive archive, Version version, string filePath)
        {
            mArchive = archive;
            mVersion = version;
            mFilePath = filePath;
        }

        public bool Fetch(string unarchivePath)
        {
            // The && short-circuits, so a missing file returns false without calling the archive
            // and without logging.
            return File.Exists(mFilePath) && mArchive.Unarchive(mFilePath, unarchivePath);
        }
    }

    /// <summary>
    /// Downloads the module package to a temporary file and unpacks it; gives up when the
    /// program is already exiting.
    /// </summary>
    public class DownloadFileFetcher : IFileFetcher
    {
        private readonly IFileArchive mArchive;
        private readonly string mUrl;
        private readonly ManualResetEvent mExitEvent;

        public DownloadFileFetcher(IFileArchive archive, string url, ManualResetEvent exitEvent)
        {
            mArchive = archive;
            mUrl = url;
            mExitEvent = exitEvent;
        }

        public bool Fetch(string unarchivePath)
        {
            // WaitOne(0) tests the event without blocking, so an already signalled exit skips the
            // download entirely.
            if (mExitEvent.WaitOne(0))
            {
                return false;
            }
            // GetTempFileName creates an empty file with a unique name, which DownloadFile then
            // overwrites.
            string tempFile = Path.GetTempFileName();
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.DownloadFile(mUrl, tempFile);
                }
                // The archive must finish copying or extracting before this returns, because the
                // finally block deletes the temporary file right after.
                return mArchive.Unarchive(tempFile, unarchivePath);
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[General]", "DownloadFileFetcher.Fetch failed: " + ex.Message);
                return false;
            }
            finally
            {
                // This runs after both success and failure, including a failed download.
                File.Delete(tempFile);
            }
        }
    }
}
