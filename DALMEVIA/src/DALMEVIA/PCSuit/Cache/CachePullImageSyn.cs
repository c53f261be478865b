using System.Collections.Generic;

namespace DALMEVIA.PCSuit.Cache
{
    /// <summary>
    /// Local paths of photos being pulled from the phone. Contains registers a path the first
    /// time it is asked for (that request goes ahead) and reports it pending afterwards, until
    /// FetchImageComplete or Clear.
    /// </summary>
    class CachePullImageSyn
    {
        private static CachePullImageSyn instance = null;

        private readonly HashSet<string> mPending = new HashSet<string>();

        private CachePullImageSyn()
        {
        }

        internal static CachePullImageSyn GetInstance()
        {
            if (instance == null)
            {
                instance = new CachePullImageSyn();
            }
            return instance;
        }

        internal bool Contains(string localPath)
        {
            lock (mPending)
            {
                return !mPending.Add(localPath);
            }
        }

        internal void FetchImageComplete(string localPath)
        {
            lock (mPending)
            {
                mPending.Remove(localPath);
            }
        }

        internal void Clear()
        {
            lock (mPending)
            {
                mPending.Clear();
            }
        }
    }
}
