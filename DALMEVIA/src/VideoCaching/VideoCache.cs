/*
 * Keeps one process-wide list of videos and a dictionary from each video's _id to its item.
 * LoadVideos replaces both and raises Refreshed. AddVideos, UpdateVideos and RemoveVideos change
 * them item by item, then raise Inserted, Updated or Deleted once, carrying only the items that
 * changed, or not at all when none did. Whether a video is in the list is decided by VideoItem's
 * Equals, while the dictionary goes by _id and keeps the first item seen for a repeated id.
 */
using System;
using System.Collections.Generic;
using DALMEVIA.PCSuit;
using VideoModels;
using CacheEvents;

namespace VideoCaching
{
    class VideoCache
    {
        private static VideoCache instance;
        private List<VideoItem> cache;

        /// <summary>
        /// Lookup by _id, read by the indexer and ContainsId; it can drift from the list when items
        /// with equal ids are not equal.
        /// </summary>
        private Dictionary <String, VideoItem> index;

        internal static VideoCache GetInstance()
        {
            if (instance == null)
            {
                instance = new VideoCache();
            }
            return instance;
        }

        internal List<VideoItem> Cache
        {
            get { return cache; }
            // A null value becomes an empty list, so LoadVideos(null) leaves an empty cache rather
            // than a null one.
            private set
            {
                if (value == null)
                    cache = new List<VideoItem>();
                else
                    cache = value;
            }
        }

        /// <summary>
        /// An unknown id gives null instead of throwing.
        /// </summary>
        internal VideoItem this[String index]
        {
            get
            {
                if (this.index.ContainsKey(index))
                {
                    return this.index[index];
                }
                else
                    return null;
            }
        }

        private VideoCache()
        {
            cache = new List<VideoItem>();
            index = new Dictionary<string, VideoItem>();
        }

        internal event EventHandler<CacheEventArgs> Refreshed;

        internal event EventHandler<CacheEventArgs> Inserted;

        internal event EventHandler<CacheEventArgs> Updated;

        internal event EventHandler<CacheEventArgs> Deleted;

        internal void LoadVideos(List<VideoItem> data)
        {
            // The index must be rebuilt so that ids from the previous load are gone; the cache
            // itself is then replaced by the caller's list, held by reference and not copied.
            cache = new List<VideoItem>();
            index = new Dictionary<string, VideoItem>();

            Cache = data;
            foreach (VideoItem video in Cache)
            {
                // With a repeated _id, the first item stays indexed; later ones remain in the list
                // only.
                if (!index.ContainsKey(video._id))
                {
                    index.Add(video._id, video);
                }
            }
            // Raised even for an empty load, carrying the whole cache.
            if (Refreshed != null)
            {
                Refreshed(this, new CacheEventArgs(Cache));
            }
        }
        internal void AddVideos(List<VideoItem> videos)
        {
            List<VideoItem> inserts = new List<VideoItem>();
            if (videos != null)
            {
                foreach (VideoItem video in videos)
                {
                    // When a different item with this _id is already indexed, the index keeps that
                    // old item.
                    if (!Cache.Contains(video))
                    {
                        Cache.Add(video);
                        if (!index.ContainsKey(video._id))
                        {
                            index.Add(video._id, video);
                        }

                        inserts.Add(video);
                    }
                }
            }
            if (inserts.Count > 0 && Inserted != null)
            {
                Inserted(this, new CacheEventArgs(inserts));
            }
        }
        internal void UpdateVideos(List<VideoItem> videos)
        {
            List<VideoItem> updates = new List<VideoItem>();
            if (videos != null)
            {
                foreach (VideoItem video in videos)
                {
                    if (Cache.Contains(video))
                    {
                        // Removing and re-adding moves the item to the end and swaps in the new
                        // object: [A,B,C] updated with B' equal to B gives [A,C,B'].
                        Cache.Remove(video);
                        Cache.Add(video);
                        // An id missing from the index is not added here.
                        if (index.ContainsKey(video._id))
                        {
                            index[video._id] = video;
                        }
                        updates.Add(video);
                    }
                }
            }
            if (updates.Count > 0 && Updated != null)
            {
                Updated(this, new CacheEventArgs(updates));
            }
        }
        internal void RemoveVideos(List<VideoItem> videos)
        {
            List<VideoItem> deletes = new List<VideoItem>();
            if (videos != null)
            {
                foreach (VideoItem video in videos)
                {
                    if (Cache.Contains(video))
                    {
                        Cache.Remove(video);
                        // Drops the id's entry whichever item it points to.
                        if (index.ContainsKey(video._id))
                        {
                            index.Remove(video._id);
                        }
                        deletes.Add(video);
                    }
                }
            }
            if (deletes.Count > 0 && Deleted != null)
            {
                Deleted(this, new CacheEventArgs(deletes));
            }
        }

        /// <summary>
        /// Scans the list instead of the index, changes only the first item with this id, ignores
        /// unknown ids and raises no event.
        /// </summary>
        internal void SetThumbnailPath(String id, String path)
        {
            foreach (VideoItem v in cache)
            {
                if (v._id == id)
                {
                    v.thumbnail_Path = path;
                    break;
                }
            }
        }
        /// <summary>
        /// Consults only the index, not the list.
        /// </summary>
        internal bool ContainsId(String id)
        {
            return index.ContainsKey(id);
            
        }
    }
}
