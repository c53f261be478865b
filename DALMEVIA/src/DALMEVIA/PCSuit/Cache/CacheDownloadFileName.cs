using System.Collections.Generic;
using System.IO;

namespace DALMEVIA.PCSuit.Cache
{
    /// <summary>
    /// Hands out local file names for downloads so that two downloads, or a download and a file
    /// already on disk, never share a name: a taken name gets " (n)" before its extension. A name
    /// stays reserved until its download completes or is cancelled.
    /// </summary>
    class CacheDownloadFileName
    {
        private static CacheDownloadFileName instance = null;

        private readonly HashSet<string> mReserved = new HashSet<string>();

        private CacheDownloadFileName()
        {
        }

        internal static CacheDownloadFileName GetInstance()
        {
            if (instance == null)
            {
                instance = new CacheDownloadFileName();
            }
            return instance;
        }

        internal string DownloadStart(string path)
        {
            lock (mReserved)
            {
                string name = path;
                string dir = Path.GetDirectoryName(path);
                string stem = Path.GetFileNameWithoutExtension(path);
                string ext = Path.GetExtension(path);
                for (int n = 1; mReserved.Contains(name) || File.Exists(name); n++)
                {
                    name = Path.Combine(dir, stem + " (" + n + ")" + ext);
                }
                mReserved.Add(name);
                return name;
            }
        }

        internal void DownloadComplete(string path)
        {
            Release(path);
        }

        internal void DownloadCanceled(string path)
        {
            Release(path);
        }

        private void Release(string path)
        {
            if (path == null)
            {
                return;
            }
            lock (mReserved)
            {
                mReserved.Remove(path);
            }
        }
    }
}
