/*
 * Keeps one shared in-memory list of local videos along with an index from video id to entry, and
 * announces each change through events. Refresh replaces both list and index and raises OnRefresh;
 * Insert, Update and Delete change both together and raise their event only when at least one
 * video was affected, passing just those videos. List membership is decided by LocalVideoInfo
 * equality while the index is keyed by _id, so the indexer and Contains answer by id and the list
 * methods by object.
 */
using System;
using System.Collections.Generic;
using DALMEVIA.PCSuit.Model;

namespace DALMEVIA.PCSuit.View.Video
{
    /// <summary>
    /// 视频缓存模型
    /// </summary>
    internal class VideoCache
    {
        /// <summary>
        /// Created on the first GetInstance call and never replaced afterwards.
        /// </summary>
        static VideoCache instance = null;

        /// <summary>
        /// 视频模型缓存
        /// </summary>
        private List<LocalVideoInfo> cache;

        /// <summary>
        /// 索引，键为video的_id，值为LocalVideoInfo对象
        /// </summary>
        private Dictionary<string, LocalVideoInfo> index;

        internal static VideoCache GetInstance()
        {
            if (instance == null)
            {
                instance = new VideoCache();
            }

            return instance;
        }

        internal List<LocalVideoInfo> Cache
        {
            get
            {
                return this.cache;
            }
            private set
            {
                // A null assignment becomes an empty list, so code enumerating Cache never meets
                // null.
                if (value != null)
                {
                    this.cache = value;
                }
                else
                {
                    this.cache = new List<LocalVideoInfo>();
                }
            }
        }

        internal LocalVideoInfo this[string videoId]
        {
            get
            {
                // An unknown id gives null rather than an exception.
                if (this.index.ContainsKey(videoId))
                {
                    return this.index[videoId];
                }
                else
                {
                    return null;
                }
            }
        }

        private VideoCache()
        {
            this.cache = new List<LocalVideoInfo>();
            this.index = new Dictionary<string, LocalVideoInfo>();
        }

        /// <summary>
        /// 用指定的视频模型刷新缓存，并触发OnRefresh事件
        /// </summary>
        /// <param name="data"></param>
        internal void Refresh(List<LocalVideoInfo> data)
        {
            this.cache = new List<LocalVideoInfo>();
            // The index is rebuilt from scratch below, so entries from before the refresh are
            // dropped.
            this.index = new Dictionary<string, LocalVideoInfo>();

            // Goes through the setter so a null argument leaves an empty cache, and the foreach
            // below enumerates that cache.
            this.Cache = data;

            // 更新索引
            foreach (LocalVideoInfo temp in this.Cache)
            {
                // When several videos share an _id the first one wins in the index while the list
                // keeps all of them; [A with id "1", B with id "1"] leaves two list entries and
                // index["1"] = A.
                if (!this.index.ContainsKey(temp._id))
                {
                    this.index.Add(temp._id, temp);
                }
            }

            if (this.OnRefresh != null)
            {
                // Handlers receive the live cache, which is the very list passed to Refresh, not a
                // copy.
                this.OnRefresh(this, new VideoCacheEventArgs(this.Cache));
            }
        }

        /// <summary>
        /// 若没有新插入的视频，则不触发OnInsert事件
        /// </summary>
        /// <param name="videos"></param>
        internal void Insert(List<LocalVideoInfo> videos)
        {
            List<LocalVideoInfo> insertList = new List<LocalVideoInfo>();

            if (videos != null)
            {
                foreach (LocalVideoInfo temp in videos)
                {
                    // 插入到cache中
                    if (!this.Cache.Contains(temp))
                    {
                        // Only videos not equal to a list entry are added; the index takes the id
                        // only if it is free, so a new object reusing an existing _id joins the
                        // list but not the index.
                        this.Cache.Add(temp);

                        // 更新索引
                        if (!this.index.ContainsKey(temp._id))
                        {
                            this.index.Add(temp._id, temp);
                        }

                        insertList.Add(temp);
                    }
                }
            }

            if (insertList.Count > 0 && this.OnInsert != null)
            {
                this.OnInsert(this, new VideoCacheEventArgs(insertList));
            }
        }

        /// <summary>
        /// 通过参数指定的视频来更新video cache
        /// </summary>
        /// <param name="videos"></param>
        internal void Update(List<LocalVideoInfo> videos)
        {
            List<LocalVideoInfo> updateList = new List<LocalVideoInfo>();

            if (videos != null)
            {
                foreach (LocalVideoInfo temp in videos)
                {
                    if (this.Cache.Contains(temp))
                    {
                        // Removing and re-adding moves the updated video to the end of the list;
                        // videos not already in the list are ignored rather than inserted.
                        this.Cache.Remove(temp);
                        this.Cache.Add(temp);

                        // 更新索引
                        if (this.index.ContainsKey(temp._id))
                        {
                            this.index[temp._id] = temp;
                        }

                        updateList.Add(temp);
                    }
                }
            }

            if (updateList.Count > 0 && this.OnUpdate != null)
            {
                this.OnUpdate(this, new VideoCacheEventArgs(updateList));
            }
        }

        /// <summary>
        /// 若没有被删除的视频，则不触发OnDelete事件
        /// </summary>
        /// <param name="videos"></param>
        internal void Delete(List<LocalVideoInfo> videos)
        {
            List<LocalVideoInfo> deleteList = new List<LocalVideoInfo>();

            if (videos != null)
            {
                foreach (LocalVideoInfo temp in videos)
                {
                    // 从cache中删除
                    if (this.Cache.Contains(temp))
                    {
                        this.Cache.Remove(temp);

                        // 更新索引
                        if (this.index.ContainsKey(temp._id))
                        {
                            // The index entry is removed by _id, even when it holds a different
                            // object with that id.
                            this.index.Remove(temp._id);
                        }

                        deleteList.Add(temp);
                    }
                }
            }

            if (deleteList.Count > 0 && this.OnDelete != null)
            {
                this.OnDelete(this, new VideoCacheEventArgs(deleteList));
            }
        }

        /// <summary>
        /// 指定id的video更新缩略图路径
        /// </summary>
        /// <param name="id"></param>
        /// <param name="iconPath"></param>
        internal void UpdateIcon(string id, string iconPath)
        {
            // Scans the list, not the index, changes only the first video with that id and raises
            // no event.
            foreach (LocalVideoInfo video in this.cache)
            {
                if (video._id == id)
                {
                    video.thumbnail_Path = iconPath;
                    break;
                }
            }
        }

        /// <summary>
        /// 判断指定id的video是否已经存在于缓存中
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        internal bool Contains(string id)
        {
            // Answers from the index, so it agrees with the indexer rather than with list
            // equality.
            return this.index.ContainsKey(id);
        }

        #region event

        /// <summary>
        /// 当Video Cache被刷新时触发
        /// </summary>
        internal event EventHandler<VideoCacheEventArgs> OnRefresh;

        /// <summary>
        /// 当Video Cache有新内容加入时触发
        /// </summary>
        internal event EventHandler<VideoCacheEventArgs> OnInsert;

        /// <summary>
        /// 当Video Cache有内容更新时触发
        /// </summary>
        internal event EventHandler<VideoCacheEventArgs> OnUpdate;

        /// <summary>
        /// 当Video Cache有内容删除时触发
        /// </summary>
        internal event EventHandler<VideoCacheEventArgs> OnDelete;

        #endregion
    }

    internal class VideoCacheEventArgs : EventArgs
    {
        internal VideoCacheEventArgs(List<LocalVideoInfo> data)
        {
            this.Data = data;
        }

        private List<LocalVideoInfo> data;

        internal List<LocalVideoInfo> Data
        {
            get { return data; }
            set
            {
                // A null list is stored as an empty one, so handlers can enumerate Data without a
                // null check.
                if (value == null)
                {
                    data = new List<LocalVideoInfo>();
                }
                else
                {
                    data = value;
                }
            }
        }
    }
}
