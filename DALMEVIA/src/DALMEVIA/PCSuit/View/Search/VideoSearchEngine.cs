/*
 * Keeps a keyword index over video titles and answers search requests against it. Initialize
 * creates or rebinds one shared engine. Binding a list clears the index and queues a thread-pool
 * job that rebuilds it, while cache insert, delete and update events patch the index one video at
 * a time. Index writes lock the current video list, and the inherited state moves through
 * BUILDINDEX, READY and BUSY, so Search only runs when the state is READY. Search splits the
 * keyword into blocks, collects matches from the index, removes duplicate videos, filters them,
 * merges the matches and writes the projected fields into the request's response.
 */
namespace DALMEVIA.PCSuit.View.Search
{
    using Cache;
    using CacheEvents;
    using DALMEVIA.PCSuit;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using VideoModels;

    public class VideoSearchEngine : SearchEngine
    {
        /// <summary>
        /// The shared instance returned by Default; null until Initialize has run.
        /// </summary>
        private static VideoSearchEngine mEngine;
        /// <summary>
        /// Maps index keys to each video's match list. The field is readonly, so the index is
        /// cleared and refilled rather than replaced.
        /// </summary>
        private readonly FullTextIndex<VideoItem> mIndexByTitle;
        /// <summary>
        /// The bound video list. Besides being the data source, it is the object that index changes
        /// lock on.
        /// </summary>
        private List<VideoItem> mData;

        /// <summary>
        /// Subscribes this engine to the video cache's insert, delete and update events, then binds
        /// the list, which starts the first index build.
        /// </summary>
        private VideoSearchEngine(List<VideoItem> data)
        {
            this.mIndexByTitle = new FullTextIndex<VideoItem>();
            global::Cache.VideoCache.GetInstance().Inserted += new EventHandler<CacheEventArgs>(this.HandleVideoInsert);
            global::Cache.VideoCache.GetInstance().Deleted += new EventHandler<CacheEventArgs>(this.HandleVideoDelete);
            global::Cache.VideoCache.GetInstance().Updated += new EventHandler<CacheEventArgs>(this.HandleVideoUpdate);
            this.BindData(data);
        }

        /// <summary>
        /// With null data, a new engine over an empty list always replaces any existing one.
        /// Otherwise the first call constructs the engine, and later calls rebind the new list to
        /// that same instance.
        /// </summary>
        internal static VideoSearchEngine Initialize(List<VideoItem> data)
        {
            if (data == null)
            {
                mEngine = new VideoSearchEngine(new List<VideoItem>());
                return mEngine;
            }
            if (mEngine == null)
            {
                mEngine = new VideoSearchEngine(data);
            }
            else
            {
                mEngine.BindData(data);
            }
            return mEngine;
        }

        /// <summary>
        /// Only events carrying exactly one video are applied; larger or empty batches leave the
        /// index unchanged. The lock on the list keeps the removal from interleaving with a full
        /// rebuild of that list.
        /// </summary>
        private void HandleVideoDelete(object send, CacheEventArgs e)
        {
            if (e.Data.Count == 1)
            {
                this.state = SearchEngineState.BUILDINDEX;
                object mData;
                lock (mData = this.mData)
                {
                    VideoItem video = e.Data[0];
                    this.mIndexByTitle.Remove(video);
                }
                this.state = SearchEngineState.READY;
            }
        }

        /// <summary>
        /// Adds the single inserted video under its title. Like the delete handler, it ignores
        /// events with anything other than one item and holds the list lock.
        /// </summary>
        private void HandleVideoInsert(object send, CacheEventArgs e)
        {
            if (e.Data.Count == 1)
            {
                this.state = SearchEngineState.BUILDINDEX;
                object mData;
                lock (mData = this.mData)
                {
                    VideoItem video = e.Data[0];
                    this.mIndexByTitle.Insert(video.title, video);
                }
                this.state = SearchEngineState.READY;
            }
        }

        /// <summary>
        /// Updates the index entry for the single changed video under its current title, following
        /// the same one-item rule and list lock.
        /// </summary>
        private void HandleVideoUpdate(object send, CacheEventArgs e)
        {
            if (e.Data.Count == 1)
            {
                this.state = SearchEngineState.BUILDINDEX;
                object mData;
                lock (mData = this.mData)
                {
                    VideoItem video = e.Data[0];
                    this.mIndexByTitle.Update(video.title, video);
                }
                this.state = SearchEngineState.READY;
            }
        }

        private void BindData(List<VideoItem> data)
        {
            // Waits for any job still indexing the previous list before swapping and clearing.
            lock (this.mData ?? data)
            {
                // From here on, the handlers and BuildIndex lock this new list rather than the old
                // one.
                this.mData = data;
                this.mIndexByTitle.Clear();
            }
            // A build job is always queued; each job clears and rebuilds from mData under lock.
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback(this.BuildIndexJob));
            }
        }

        /// <summary>
        /// Does nothing while the engine is building or busy, so a request made during a rebuild
        /// gets no new response. Otherwise the state stays BUSY until the response is written.
        /// </summary>
        public override void Search(SearchRequest request)
        {
            if (this.state == SearchEngineState.READY)
            {
                this.state = SearchEngineState.BUSY;
                // A fresh response is attached before any early return, so a keyword that fails
                // formatting still yields an empty response.
                request.response = new SearchResponse();
                List<VideoItem> videos;
                Dictionary<VideoItem, List<SearchMatch>> originalMatchResult = new Dictionary<VideoItem, List<SearchMatch>>();
                List<Dictionary<VideoItem, List<SearchMatch>>> matches = new List<Dictionary<VideoItem, List<SearchMatch>>>();
                // An empty keyword skips matching, and every bound video goes on to filtering with
                // no match lists.
                if (!string.IsNullOrEmpty(request.keyword))
                {
                    List<string> keywordBlocks;
                    List<string> originalBlocks;
                    List<bool> chnFlags;
                    if (!TextNormalizer.FormatKeyword(request.keyword, out keywordBlocks, out originalBlocks, out chnFlags))
                    {
                        this.state = SearchEngineState.READY;
                        return;
                    }
                    matches = this.Matching(ref originalMatchResult, keywordBlocks, originalBlocks, chnFlags);
                    videos = new List<VideoItem>();
                    if (matches.Count > 0)
                    {
                        // Flattens the per-block match dictionaries into one list without repeats,
                        // keeping first-seen order. The Contains check makes this quadratic in the
                        // number of hits.
                        foreach (Dictionary<VideoItem, List<SearchMatch>> dictionary in matches)
                        {
                            foreach (VideoItem item in dictionary.Keys)
                            {
                                if (!videos.Contains(item))
                                {
                                    videos.Add(item);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Uses the bound list itself, not a copy.
                    videos = this.mData;
                }
                List<VideoItem> sourceResult = this.FilterVideos(request, videos);
                {
                    List<List<SearchMatch>> finalMatchs = null;
                    List<VideoItem> result = null;
                    // Combines every match gathered by Matching with the filtered videos,
                    // producing result and finalMatchs as parallel lists indexed together by
                    // ConvertResultToResponse.
                    Matcher<VideoItem>.MergeMatchs(originalMatchResult, sourceResult, out result, out finalMatchs);
                    ConvertResultToResponse(request, result, finalMatchs);
                    this.state = SearchEngineState.READY;
                }
            }
        }

        /// <summary>
        /// For each keyword block, up to three lookups can add a dictionary to the returned list
        /// and fold its entries into orginalMatchResult. The first is an exact key for an unflagged
        /// block. The second is an exact key for a flagged block, filtered by the original text.
        /// The third, again only for unflagged blocks, takes the block's first-character key and
        /// scans it for titles containing the whole block. An unflagged block can therefore
        /// contribute twice. For example, block "ab" adds the entries under key "ab" and, if key
        /// "a" exists, every title under "a" that contains "ab".
        /// </summary>
        private List<Dictionary<VideoItem, List<SearchMatch>>> Matching(ref Dictionary<VideoItem, List<SearchMatch>> orginalMatchResult, List<string> keywordBlocks, List<string> orginalBlocks, List<bool> chnFlags)
        {
            List<Dictionary<VideoItem, List<SearchMatch>>> matchList = new List<Dictionary<VideoItem, List<SearchMatch>>>();
            for (int i = 0; i < keywordBlocks.Count; i++)
            {
                if (this.mIndexByTitle.ContainsKey(keywordBlocks[i]) && !chnFlags[i])
                {
                    matchList.Add(this.mIndexByTitle[keywordBlocks[i]]);
                    foreach (KeyValuePair<VideoItem, List<SearchMatch>> pair in this.mIndexByTitle[keywordBlocks[i]])
                    {
                        Matcher<VideoItem>.AddMatch(ref orginalMatchResult, pair.Key, pair.Value);
                    }
                }
                if (this.mIndexByTitle.ContainsKey(keywordBlocks[i]) && chnFlags[i])
                {
                    Dictionary<VideoItem, List<SearchMatch>> queryList = new Dictionary<VideoItem, List<SearchMatch>>();
                    foreach (KeyValuePair<VideoItem, List<SearchMatch>> pair in this.mIndexByTitle[keywordBlocks[i]])
                    {
                        // The title is lowercased before the test, so the original block matches
                        // only in its lowercase form.
                        if (pair.Key.title.ToLower().Contains(orginalBlocks[i]))
                        {
                            List<SearchMatch> matches = Matcher<VideoItem>.Match(pair.Key.title, orginalBlocks[i]);
                            queryList.Add(pair.Key, matches);
                        }
                    }
                    if (queryList.Count > 0)
                    {
                        matchList.Add(queryList);
                        foreach (KeyValuePair<VideoItem, List<SearchMatch>> pair in queryList)
                        {
                            Matcher<VideoItem>.AddMatch(ref orginalMatchResult, pair.Key, pair.Value);
                        }
                    }
                }
                // Substring(0, 1) needs a non-empty block; an empty one would throw
                // ArgumentOutOfRangeException.
                if (this.mIndexByTitle.ContainsKey(keywordBlocks[i].Substring(0, 1)) && !chnFlags[i])
                {
                    Dictionary<VideoItem, List<SearchMatch>> indexList = this.mIndexByTitle[keywordBlocks[i].Substring(0, 1)];
                    Dictionary<VideoItem, List<SearchMatch>> queryList = new Dictionary<VideoItem, List<SearchMatch>>();
                    foreach (KeyValuePair<VideoItem, List<SearchMatch>> pair in indexList)
                    {
                        if (pair.Key.title.ToLower().Contains(keywordBlocks[i]))
                        {
                            List<SearchMatch> matches = Matcher<VideoItem>.Match(pair.Key.title, keywordBlocks[i]);
                            queryList.Add(pair.Key, matches);
                        }
                    }
                    if (queryList.Count > 0)
                    {
                        matchList.Add(queryList);
                        foreach (KeyValuePair<VideoItem, List<SearchMatch>> pair in queryList)
                        {
                            Matcher<VideoItem>.AddMatch(ref orginalMatchResult, pair.Key, pair.Value);
                        }
                    }
                }
            }
            return matchList;
        }

        /// <summary>
        /// Clears the index, then adds every titled video to it; videos with a null or empty title
        /// are never searchable by keyword.
        /// </summary>
        public override void BuildIndex()
        {
            // Locks the same list as BindData and the cache handlers, so a rebuild waits for, or
            // holds off, a single-video change on that list.
            lock (this.mData)
            {
                this.mIndexByTitle.Clear();
                foreach (VideoItem video in this.mData)
                {
                    if (!string.IsNullOrEmpty(video.title))
                    {
                        this.mIndexByTitle.Insert(video.title, video);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. The state is BUILDINDEX for the whole rebuild, so Search
        /// calls made meanwhile return without a result, and it is set to READY afterwards.
        /// </summary>
        private void BuildIndexJob(object data)
        {
            this.state = SearchEngineState.BUILDINDEX;
            this.BuildIndex();
            this.state = SearchEngineState.READY;
        }

        /// <summary>
        /// With no filters, returns the input list itself. Otherwise a video is kept only if no
        /// filter excludes it, and checking stops at the first filter that does.
        /// </summary>
        private List<VideoItem> FilterVideos(SearchRequest request, List<VideoItem> videos)
        {
            List<VideoItem> filtered = null;
            if ((request.filters != null) && (request.filters.Count > 0))
            {
                filtered = new List<VideoItem>();
                foreach (VideoItem video in videos)
                {
                    bool filteredOut = false;
                    foreach (SearchFilter filter in request.filters)
                    {
                        if (this.IsFiltered(filter, video))
                        {
                            filteredOut = true;
                            break;
                        }
                    }
                    if (!filteredOut)
                    {
                        filtered.Add(video);
                    }
                }
            }
            else
            {
                filtered = videos;
            }
            return filtered;
        }

        private bool IsFiltered(SearchFilter filter, VideoItem videos)
        {
            return false;
        }

        /// <summary>
        /// For each result video, appends one value-and-matches pair per set projection bit, in bit
        /// order from 1 to 0x80. Only the title pair (0x10) carries that video's match list; the
        /// others carry null. With projections 0x11, each video adds _id, null, title and
        /// finalMatchs[i], four entries in all. When 0x10 is set, finalMatchs must hold an entry
        /// for each result index.
        /// </summary>
        private static void ConvertResultToResponse(SearchRequest request, List<VideoItem> result, List<List<SearchMatch>> finalMatchs)
        {
            for (int i = 0; i < result.Count; i++)
            {
                if ((request.projections & 1) == 1)
                {
                    request.response.results.Add(result[i]._id);
                    request.response.results.Add(null);
                }
                if ((request.projections & 2) == 2)
                {
                    request.response.results.Add(result[i].starred);
                    request.response.results.Add(null);
                }
                if ((request.projections & 4) == 4)
                {
                    request.response.results.Add(result[i].format);
                    request.response.results.Add(null);
                }
                if ((request.projections & 8) == 8)
                {
                    request.response.results.Add(result[i].size);
                    request.response.results.Add(null);
                }
                if ((request.projections & 0x10) == 0x10)
                {
                    request.response.results.Add(result[i].title);
                    request.response.results.Add(finalMatchs[i]);
                }
                if ((request.projections & 0x20) == 0x20)
                {
                    request.response.results.Add(result[i].duration);
                    request.response.results.Add(null);
                }
                if ((request.projections & 0x40) == 0x40)
                {
                    request.response.results.Add(result[i].resolution);
                    request.response.results.Add(null);
                }
                if ((request.projections & 0x80) == 0x80)
                {
                    request.response.results.Add(result[i].category);
                    request.response.results.Add(null);
                }
            }
        }

        /// <summary>
        /// Returns the shared engine, or null before Initialize is called.
        /// </summary>
        public static VideoSearchEngine Default
        {
            get
            {
                return mEngine;
            }
        }
    }
}
