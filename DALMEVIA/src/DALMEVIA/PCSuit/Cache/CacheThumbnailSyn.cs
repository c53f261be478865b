using System.Collections.Generic;

namespace DALMEVIA.PCSuit.Cache
{
    /// <summary>
    /// Cache of photo thumbnails pulled from the phone: photo id to local thumbnail path. The
    /// photo page empties it (Clear) when it reloads the album.
    /// </summary>
    class CacheThumbnailSyn
    {
        private static CacheThumbnailSyn instance = null;

        private readonly Dictionary<string, string> mThumbnails = new Dictionary<string, string>();

        internal static CacheThumbnailSyn GetInstance()
        {
            if (instance == null)
            {
                instance = new CacheThumbnailSyn();
            }
            return instance;
        }

        internal void Clear()
        {
            lock (mThumbnails)
            {
                mThumbnails.Clear();
            }
        }
    }
}
