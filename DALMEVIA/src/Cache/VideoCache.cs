/*
 * Holds one process-wide in-memory set of video items, kept both as a list in load order and as a
 * dictionary from id to item for fast lookups. GetInstance creates the single instance on its
 * first call. ReplaceAll loads a full set, and AddVideos, UpdateVideos and RemoveVideos apply
 * changes, each keeping the list and the index in step. Each change that affects at least one item
 * raises its matching event with those items, to subscribers attached through Refreshed, Inserted,
 * Updated and Deleted. Membership tests on the list use VideoItem.Equals, which compares only _id.
 */
using System;
using System.Collections.Generic;
using DALMEVIA.PCSuit;

namespace Cache
{
    internal class VideoCache
    {
        private static VideoCache instance;
        /// <summary>
        /// Items in the order they were loaded or added; an updated item moves to the end.
        /// </summary>
        private List<VideoModels.VideoItem> cache;
        /// <summary>
        /// Maps _id to an item in the list; when several items share an id, the first one seen is
        /// kept.
        /// </summary>
        private Dictionary<string, VideoModels.VideoItem> index;
        /// <summary>
        /// Backing delegates for the four events below, whose add and remove accessors change them
        /// under lock(this).
        /// </summary>
        private EventHandler<CacheEvents.CacheEventArgs> OnRefresh;
        private EventHandler<CacheEvents.CacheEventArgs> OnInsert;
        private EventHandler<CacheEvents.CacheEventArgs> OnUpdate;
        private EventHandler<CacheEvents.CacheEventArgs> OnDelete;

        internal static VideoCache GetInstance()
        {
            if (VideoCache.instance == null)
            {
                VideoCache.instance = new VideoCache();
            }
            return VideoCache.instance;
        }

        /// <summary>
        /// Returns the live list, not a copy, so changes made through it skip the index and raise
        /// no event. The private setter swaps a null value for an empty list.
        /// </summary>
        internal List<VideoModels.VideoItem> Cache
        {
            get
            {
                return this.cache;
            }
            private set
            {
                if (value == null)
                {
                    this.cache = new List<VideoModels.VideoItem>();
                }
                else
                {
                    this.cache = value;
                }
            }
        }

        /// <summary>
        /// Looks the id up in the index and returns null when it is absent; a null id makes the
        /// Dictionary throw ArgumentNullException.
        /// </summary>
        internal VideoModels.VideoItem this[string id]
        {
            get
            {
                if (this.index.ContainsKey(id))
                {
                    return this.index[id];
                }
                return null;
            }
        }

        internal event EventHandler<CacheEvents.CacheEventArgs> Refreshed
        {
            add
            {
                lock (this)
                {
                    this.OnRefresh += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.OnRefresh -= value;
                }
            }
        }

        internal event EventHandler<CacheEvents.CacheEventArgs> Inserted
        {
            add
            {
                lock (this)
                {
                    this.OnInsert += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.OnInsert -= value;
                }
            }
        }

        internal event EventHandler<CacheEvents.CacheEventArgs> Updated
        {
            add
            {
                lock (this)
                {
                    this.OnUpdate += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.OnUpdate -= value;
                }
            }
        }

        internal event EventHandler<CacheEvents.CacheEventArgs> Deleted
        {
            add
            {
                lock (this)
                {
                    this.OnDelete += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.OnDelete -= value;
                }
            }
        }

        private VideoCache()
        {
            this.cache = new List<VideoModels.VideoItem>();
            this.index = new Dictionary<string, VideoModels.VideoItem>();
        }

        /// <summary>
        /// Drops all current items and adopts the caller's list itself as the cache, so later
        /// changes to that list show here. The index is rebuilt from it, keeping the first item for
        /// each duplicate id, and Refreshed receives the whole cache.
        /// </summary>
        internal void ReplaceAll(List<VideoModels.VideoItem> data)
        {
            this.cache = new List<VideoModels.VideoItem>();
            this.index = new Dictionary<string, VideoModels.VideoItem>();
            this.Cache = data;
            foreach (VideoModels.VideoItem video in data)
            {
                if (!this.index.ContainsKey(video._id))
                {
                    this.index.Add(video._id, video);
                }
            }
            if (this.OnRefresh != null)
            {
                this.OnRefresh(this, new CacheEvents.CacheEventArgs(this.Cache));
            }
        }

        /// <summary>
        /// Appends each video whose _id is not already in the list and reports just those in one
        /// Inserted event; a null or all-duplicate input raises nothing. For example, adding ids 1,
        /// 2, 1 to a cache holding 2 appends only the first 1.
        /// </summary>
        internal void AddVideos(List<VideoModels.VideoItem> videos)
        {
            List<VideoModels.VideoItem> added = new List<VideoModels.VideoItem>();
            if (videos != null)
            {
                foreach (VideoModels.VideoItem video in videos)
                {
                    if (!this.Cache.Contains(video))
                    {
                        this.Cache.Add(video);
                        if (!this.index.ContainsKey(video._id))
                        {
                            this.index.Add(video._id, video);
                        }
                        added.Add(video);
                    }
                }
            }
            if (added.Count > 0 && this.OnInsert != null)
            {
                this.OnInsert(this, new CacheEvents.CacheEventArgs(added));
            }
        }

        /// <summary>
        /// Replaces each video whose _id is already cached: Remove drops the first entry equal by
        /// _id and Add puts the new object at the end, so list order changes. The index then points
        /// at the new object, and one Updated event lists the replaced items; unknown ids are
        /// ignored.
        /// </summary>
        internal void UpdateVideos(List<VideoModels.VideoItem> videos)
        {
            List<VideoModels.VideoItem> updated = new List<VideoModels.VideoItem>();
            if (videos != null)
            {
                foreach (VideoModels.VideoItem video in videos)
                {
                    if (this.Cache.Contains(video))
                    {
                        this.Cache.Remove(video);
                        this.Cache.Add(video);
                        if (this.index.ContainsKey(video._id))
                        {
                            this.index[video._id] = video;
                        }
                        updated.Add(video);
                    }
                }
            }
            if (updated.Count > 0 && this.OnUpdate != null)
            {
                this.OnUpdate(this, new CacheEvents.CacheEventArgs(updated));
            }
        }

        /// <summary>
        /// Removes one list entry per input video, matched by _id, drops that id from the index,
        /// and raises Deleted once with the removed items if there are any.
        /// </summary>
        internal void RemoveVideos(List<VideoModels.VideoItem> videos)
        {
            List<VideoModels.VideoItem> removed = new List<VideoModels.VideoItem>();
            if (videos != null)
            {
                foreach (VideoModels.VideoItem video in videos)
                {
                    if (this.Cache.Contains(video))
                    {
                        this.Cache.Remove(video);
                        if (this.index.ContainsKey(video._id))
                        {
                            this.index.Remove(video._id);
                        }
                        removed.Add(video);
                    }
                }
            }
            if (removed.Count > 0 && this.OnDelete != null)
            {
                this.OnDelete(this, new CacheEvents.CacheEventArgs(removed));
            }
        }

        /// <summary>
        /// Scans the list, not the index, and sets the path on the first item with this id only; no
        /// event is raised, and an unknown id changes nothing.
        /// </summary>
        internal void SetThumbnailPath(string id, string path)
        {
            foreach (VideoModels.VideoItem current in this.cache)
            {
                if (current._id == id)
                {
                    current.thumbnail_Path = path;
                    break;
                }
            }
        }

        /// <summary>
        /// Answers from the index, so it agrees with the indexer rather than with direct edits made
        /// to the Cache list.
        /// </summary>
        internal bool ContainsId(string id)
        {
            return this.index.ContainsKey(id);
        }
    }
}
