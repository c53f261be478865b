/*
 * Keeps one process-wide list of Song objects and reports each change to subscribers. RefreshSongs
 * replaces the whole list; AddSongs, UpdateSongs and RemoveSongs compare songs by Song.Equals,
 * which looks only at id, and each raises its event only for the songs it actually changed.
 * RefreshSongs has to run first, since until then the list is null and the other three would throw
 * a NullReferenceException on any non-empty input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using DALMEVIA.PCSuit.View.Music;
using DALMEVIA.PCSuit.View.Photo;
using SongEvents;

namespace SongCaching
{
    /// <summary>
    /// 单件音乐缓存操作类
    /// </summary>
    class SongCache
    {
        private static SongCache instance;

        /// <summary>
        /// List.Contains and List.Remove use Song.Equals, not GetHashCode, so ids need not be
        /// numeric here.
        /// </summary>
        private List<Song> cache;

        private EventHandler<SongCacheEventArgs> OnRefresh;
        private EventHandler<SongCacheEventArgs> OnInsert;
        private EventHandler<SongCacheEventArgs> OnUpdate;
        private EventHandler<SongCacheEventArgs> OnDelete;

        // 缓存，手机端使用
        internal List<Song> Cache
        {
            get { return cache; }
            private set
            {
                // A null refresh yields an empty list, so once RefreshSongs has run Cache is never
                // null.
                if (value == null) {
                    cache = new List<Song>();
                } else {
                    cache = value;
                }
            }
        }

        internal static SongCache GetInstance()
        {
            if (instance == null)
            {
                instance = new SongCache();
            }
            return instance;
        }

        private SongCache()
        {
        }

        internal void RefreshSongs(List<Song> data)
        {
            // Stores the caller's list itself, not a copy, and the Refreshed event hands out that
            // same list.
            Cache = data;
            if (OnRefresh != null)
            {
                OnRefresh(this, new SongCacheEventArgs(MusicCacheOperation.Refresh, Cache));
            }
        }

        internal void AddSongs(List<Song> songs)
        {
            List<Song> data = new List<Song>();
            foreach(Song song in songs) {
                // A second song with the same id in one call is skipped, since the first is
                // already in Cache: adding [a, a'] stores and reports only a.
                if (!Cache.Contains(song)) {
                    Cache.Add(song);
                    data.Add(song);
                }
            }

            if (data.Count > 0 && OnInsert != null)
            {
                OnInsert(this, new SongCacheEventArgs(MusicCacheOperation.Insert, data));
            }
        }

        internal void UpdateSongs(List<Song> songs)
        {
            List<Song> data = new List<Song>();
            foreach (Song song in songs)
            {
                if (Cache.Contains(song))
                {
                    // Removing then adding swaps in the new instance but moves it to the end:
                    // updating b in [a, b, c] gives [a, c, b'].
                    Cache.Remove(song);
                    Cache.Add(song);
                    data.Add(song);
                }
            }

            if (data.Count > 0 && OnUpdate != null)
            {
                OnUpdate(this, new SongCacheEventArgs(MusicCacheOperation.Update, data));
            }
        }

        internal void RemoveSongs(List<Song> songs)
        {
            List<Song> data = new List<Song>();
            foreach (Song song in songs)
            {
                if (Cache.Contains(song))
                {
                    Cache.Remove(song);
                    data.Add(song);
                }
            }

            if (data.Count > 0 && OnDelete != null)
            {
                OnDelete(this, new SongCacheEventArgs(MusicCacheOperation.Delete, data));
            }
        }

        internal event EventHandler<SongCacheEventArgs> Refreshed
        {
            // Subscribing and unsubscribing lock on the instance itself.
            add { lock (this) { OnRefresh += value; } }
            remove { lock (this) { OnRefresh -= value; } }
        }

        internal event EventHandler<SongCacheEventArgs> Inserted
        {
            add { lock (this) { OnInsert += value; } }
            remove { lock (this) { OnInsert -= value; } }
        }

        internal event EventHandler<SongCacheEventArgs> Updated
        {
            add { lock (this) { OnUpdate += value; } }
            remove { lock (this) { OnUpdate -= value; } }
        }

        internal event EventHandler<SongCacheEventArgs> Deleted
        {
            add { lock (this) { OnDelete += value; } }
            remove { lock (this) { OnDelete -= value; } }
        }
    }
}
