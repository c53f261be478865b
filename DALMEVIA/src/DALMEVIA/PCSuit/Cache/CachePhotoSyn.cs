/*
 * Keeps one shared in-memory table of phone photos keyed by their _id string; the table is created
 * on the first GetInstance call. Every read and write locks the dictionary itself. FeedData,
 * DeleteData and Clear notify watchers through CallbackEvent(null) after the lock is released.
 * FeedData stores copies of incoming items and returns only the ones it added or changed.
 */
using System.Collections.Generic;
using DALMEVIA.PCSuit.DataStruct;
using System.Windows.Forms;

namespace DALMEVIA.PCSuit.Cache
{
    class CachePhotoSyn:CacheWatcher
    {
        private static CachePhotoSyn instance = null;
        private Dictionary<string, PhoneImage> mId2data = null;

        #region Constructors

        public static CachePhotoSyn GetInstance()
        {
            if (instance == null)
            {
                instance = new CachePhotoSyn();
            }
            return instance;
        }

        private CachePhotoSyn()
        {
            mId2data = new Dictionary<string, PhoneImage>();
        }
        #endregion
        #region Method

        public PhoneImage GetImageById(string id)
        {
            PhoneImage image = null;
            if (mId2data != null)
            {
                lock (mId2data)
                {
                    // A null or empty id returns null without a lookup.
                    if (string.IsNullOrEmpty(id) || !mId2data.ContainsKey(id))
                    {
                        image = null;
                    }
                    else
                    {
                        image = mId2data[id];
                    }
                }
            }
            return image;
        }

        /// <summary>
        /// Ids that are not cached are skipped, so the result can be shorter than ids. A null entry
        /// in ids makes ContainsKey throw ArgumentNullException.
        /// </summary>
        public List<PhoneImage> GetImagesByIds(List<string> ids)
        {
            if (ids == null || mId2data == null)
            {
                return null;
            }
            List<PhoneImage> ret = new List<PhoneImage>();
            lock (mId2data)
            {
                for(int i=0;i<ids.Count;i++)
                {
                    if (mId2data.ContainsKey(ids[i]))
                    {
                        ret.Add(mId2data[ids[i]]);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Processing stops at the first item with an empty _id, so [a, "", b] handles only a. New
        /// ids are added. A cached id is replaced only when the incoming thumbnail_Path is
        /// non-empty and different: with "7" cached as "a.jpg", feeding "b.jpg" replaces and
        /// returns it, while feeding "" leaves it untouched. Returns an empty list when nothing
        /// changed, but CallbackEvent still fires.
        /// </summary>
        public List<PhoneImage> FeedData(List<PhoneImage> data)
        {
            if (data == null)
            {
                return null;
            }
            List<PhoneImage> ret = new List<PhoneImage>();
            PhoneImage image = null;
            bool isupdated = false;
            for (int i = 0; i < data.Count; i++)
            {
                if (string.IsNullOrEmpty(data[i]._id))
                {
                    break;
                }
                image = null;
                isupdated = false;
                if (mId2data != null)
                {
                    lock (mId2data)
                    {
                        if (mId2data.ContainsKey(data[i]._id))//update
                        {
                            mId2data.TryGetValue(data[i]._id, out image);
                            if (!string.IsNullOrEmpty(data[i].thumbnail_Path) && image.thumbnail_Path != data[i].thumbnail_Path)
                            {
                                isupdated = true;
                                // The clone is stored, not the caller's object.
                                image = data[i].Clone();
                                mId2data[data[i]._id] = image;
                            }
                        }
                        else if(!mId2data.ContainsKey(data[i]._id))//add
                        {
                            isupdated = true;
                            image = data[i].Clone();
                            mId2data.Add(data[i]._id, image);
                        }
                    }
                }
                if (isupdated)
                {
                    ret.Add(image);
                }
            }
            CallbackEvent(null);
            return ret;
        }

        /// <summary>
        /// Unknown ids are ignored, and watchers are notified even if nothing was removed.
        /// </summary>
        public void DeleteData(List<string> ids)
        {
            if (ids == null || mId2data == null)
            {
                return;
            }
            lock (mId2data)
            {
                for (int i = 0; i < ids.Count; i++)
                {
                    if (mId2data.ContainsKey(ids[i]))
                    {
                        mId2data.Remove(ids[i]);
                    }
                }
            }
            CallbackEvent(null);
        }

        /// <summary>
        /// Whether a cached photo already has this path on the phone ("\" and "/" count alike).
        /// </summary>
        public bool Contains(string path)
        {
            if (string.IsNullOrEmpty(path) || mId2data == null)
            {
                return false;
            }
            // Linear scan over every cached photo, case-insensitive, skipping null paths;
            // "DCIM\a.JPG" matches "dcim/a.jpg".
            string wanted = path.Replace('\\', '/');
            lock (mId2data)
            {
                foreach (PhoneImage image in mId2data.Values)
                {
                    if (image.path != null && string.Equals(image.path.Replace('\\', '/'), wanted, System.StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Watchers are notified only when the dictionary exists.
        /// </summary>
        public void Clear()
        {
            if (mId2data != null)
            {
                lock (mId2data)
                {
                    mId2data.Clear(); 
                }
                CallbackEvent(null);
            }
        }
        #endregion
    }
}
