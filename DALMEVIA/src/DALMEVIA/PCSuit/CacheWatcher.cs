using System;
using System.Collections.Generic;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// Base of the data caches: keeps the cache state and the listeners that are told when the
    /// cached contents change.
    /// </summary>
    public abstract class CacheWatcher
    {
        public delegate void ContentsChangedCallback(string error);

        public enum CacheStatus
        {
            CACHE_READY,
            CACHE_UPDATING,
            CACHE_STATUS_QUERY,
            CACHE_STATUS_ALREADY,
            DATA_REQUESTING,
            GOTTING,
            GOTTEN,
            Querying,
            QueryFinished
        }

        private readonly List<ContentsChangedCallback> mContentsChangedCallbacks = new List<ContentsChangedCallback>();

        private volatile CacheStatus mCacheStatus = CacheStatus.CACHE_READY;

        public void AddContentsChangedCallbackEvent(ContentsChangedCallback callback)
        {
            lock (mContentsChangedCallbacks)
            {
                if (callback != null && !mContentsChangedCallbacks.Contains(callback))
                {
                    mContentsChangedCallbacks.Add(callback);
                }
            }
        }

        public void RemoveContentsChangedCallbackEvent(ContentsChangedCallback callback)
        {
            lock (mContentsChangedCallbacks)
            {
                mContentsChangedCallbacks.Remove(callback);
            }
        }

        public CacheStatus GetCacheStatus()
        {
            return mCacheStatus;
        }

        public void SetCacheStatus(CacheStatus status)
        {
            mCacheStatus = status;
        }

        /// <summary>
        /// Tells every listener that the contents changed; error is null on success. The list is
        /// copied first, so a listener may add or remove listeners.
        /// </summary>
        protected void CallbackEvent(string error)
        {
            ContentsChangedCallback[] callbacks;
            lock (mContentsChangedCallbacks)
            {
                callbacks = mContentsChangedCallbacks.ToArray();
            }
            foreach (ContentsChangedCallback callback in callbacks)
            {
                callback(error);
            }
        }
    }
}
