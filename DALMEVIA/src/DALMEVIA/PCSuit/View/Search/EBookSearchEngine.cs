/*
 * Keeps one shared engine over a list of EBook items, indexes each book's title in a static
 * FullTextIndex, and answers SearchRequest objects through request.response. LoadEngine creates or
 * reuses the engine, and Load swaps the data, clears the index under mIndexLock and, when state is
 * not BUILDINDEX, queues a background BuildIndex that marks state BUILDINDEX and then READY.
 * Search runs the keyword lookups and their merge under the lock, then filters, merges the match
 * lists and writes up to ten fields chosen by bits in request.projections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALMEVIA.PCSuit;
using CoreUtils;

namespace DALMEVIA.PCSuit.View.Search
{
    using EBook = DALMEVIA.PCSuit.DataStruct.EBook;
    public class EBookSearchEngine : SearchEngine
    {
        #region attributes
        //搜索引擎单例对象
        private static EBookSearchEngine mEngine;

        /// <summary>
        /// Current seed list, held by reference; BuildIndex also locks on this list object itself,
        /// and an empty-keyword search returns it directly.
        /// </summary>
        private List<EBook> mData;
        /// <summary>
        /// Static, so one index is shared by every instance; each construction replaces it, which
        /// also changes the index any earlier instance reads.
        /// </summary>
        private static FullTextIndex<EBook> mIndexByTitle;
        //索引读写锁
        private static readonly object mIndexLock = new object();

        #endregion

        #region constructor
        /// <summary>
        /// This class only be used in a singleton way.
        /// </summary>
        /// <param name="data">The seed data for initialize in the search engine.</param>
        private EBookSearchEngine(List<EBook> data)
            : base()
        {
            // The static index is replaced here before Load runs, once no build or search holds
            // the index lock.
            lock (mIndexLock)
            {
                mIndexByTitle = new FullTextIndex<EBook>();
            }
            // Load relies on the index created above, since it clears it first.
            this.Load(data);
        }
        #region property
        /// <summary>
        /// Declared with new, so it hides the base Default and is reached only through the
        /// EBookSearchEngine type.
        /// </summary>
        public static new EBookSearchEngine Default
        {
            get
            {
                return mEngine;
            }
        }
        #endregion
        #endregion

        #region method
        /// <summary>
        /// 使用seed数据初始化搜索引擎，并建立索引
        /// 该方法仅可外部调用，使用返回对象，不可使用new创建对象
        /// </summary>
        /// <param name="data">用于初始化搜索引擎的seed数据list</param>
        /// <returns>电子书数据搜索引擎对象</returns>
        internal static EBookSearchEngine LoadEngine(List<EBook> data)
        {
            // A null list constructs a new engine over an empty list, which also replaces the
            // static index and the instance Default returns.
            if (data == null)
            {
                mEngine = new EBookSearchEngine(new List<EBook>());
                return mEngine;
            }
            // The first non-null call constructs the engine; later calls reuse it and reload its
            // data.
            if (mEngine == null)
            {
                mEngine = new EBookSearchEngine(data);
            }
            else
            {
                mEngine.Load(data);
            }

            return mEngine;
        }
        //装载数据，重置搜索对象
        private void Load(List<EBook> data)
        {
            // Assigned before the lock is taken; an empty-keyword search hands this list straight
            // to Filter.
            this.mData = data;

            // The index is cleared right away, but it is refilled only on a background thread.
            // Until then keyword searches can find nothing.
            lock (mIndexLock)
            {
            mIndexByTitle.Clear();

            //若state不是buildindex，说明不在建立索引中
            if (state != SearchEngineState.BUILDINDEX)
            {
                // A running build holds the index lock until it is READY again, so a build for
                // the newly assigned data is queued here.
                System.Threading.ThreadPool.QueueUserWorkItem(delegate
                {
                    // The worker waits on mIndexLock, so it cannot start before Load releases the
                    // lock; BuildIndex takes the same lock again, which Monitor allows for the
                    // thread that already owns it.
                    lock (mIndexLock)
                    {
                        state = SearchEngineState.BUILDINDEX;
                        this.BuildIndex();
                        state = SearchEngineState.READY;
                    }
                });
            }
            }
        }

        /// <summary>
        /// 执行搜索请求，搜索电子书
        /// </summary>
        /// <param name="request">搜索请求对象，</param>
        public override void Search(SearchRequest request)
        {
            // Requests that arrive during a build or another search are dropped, and
            // request.response is left untouched.
            if (state != SearchEngineState.READY)
                return;
            //获得搜索引擎锁
            state = SearchEngineState.BUSY;
            // A fresh response for each request; Projection fills its results list at the end.
            request.response = new SearchResponse();
            //过滤结果
            List<EBook> ebooks;
            // titleResult gathers each book's match lists across all blocks, and finalResult holds
            // one dictionary per lookup hit, in search order.
            Dictionary<EBook, List<SearchMatch>> titleResult = new Dictionary<EBook, List<SearchMatch>>();

            List<Dictionary<EBook, List<SearchMatch>>> finalResult = new List<Dictionary<EBook, List<SearchMatch>>>();
            //使用关键字搜索
            if (!string.IsNullOrEmpty(request.keyword))
            {
                List<string> keywordBlocks, orginalBlocks;
                List<bool> chnFlags;
                // A false return from FormatKeyword means no usable keyword: the engine goes back
                // to READY and the new response stays unfilled.
                if (!TextNormalizer.FormatKeyword(request.keyword, out keywordBlocks, out orginalBlocks, out chnFlags))
                {
                    //关键字为空
                    state = SearchEngineState.READY;
                    return;
                }

                // The flattening loop also runs under the lock, so BuildIndex cannot clear the
                // index dictionaries while their keys are being read.
                lock (mIndexLock)
                {
                finalResult = KeywordSearch(ref titleResult, keywordBlocks, orginalBlocks, chnFlags);

                //根据匹配度合并结果
                ebooks = new List<EBook>();
                // Groups are flattened in order and books already added are skipped; for example,
                // groups {X,Y} and {Y,Z} give X, Y, Z.
                if (finalResult.Count > 0)
                {
                    for (int i = 0; i < finalResult.Count; i++)
                    {
                        foreach (var item in finalResult[i].Keys)
                        {
                            if (!ebooks.Contains(item))
                            {
                                ebooks.Add(item);
                            }
                        }
                    }
                }
                }
            }
            else
            {
                //条件为空，全部数据
                ebooks = mData;
            }
            //过滤器过滤
            List<EBook> result = Filter(request, ebooks);

            //属性抽取
            List<List<SearchMatch>> finalMatchs;
            //合并匹配搜索结果
            Matcher<EBook>.MergeMatchs(titleResult, result, out result, out finalMatchs);
            // Projection reads finalMatchs at the same position as result, so the two lists from
            // MergeMatchs must stay aligned.
            Projection(request, result, finalMatchs);
            //释放锁
            state = SearchEngineState.READY;
        }

        //关键字搜索
        private List<Dictionary<EBook, List<SearchMatch>>> KeywordSearch(ref Dictionary<EBook, List<SearchMatch>> titleResult, List<string> keywordBlocks, List<string> orginalBlocks, List<bool> chnFlags)
        {
            // For each block, up to three lookups each add a non-empty group: an exact key for
            // non-Chinese blocks, an exact key checked against the original text in the title for
            // chnFlags blocks, and a first-character key checked against the whole block for
            // non-Chinese blocks. Every hit is also merged into titleResult through AddMatch.
            List<Dictionary<EBook, List<SearchMatch>>> finalResult = new List<Dictionary<EBook, List<SearchMatch>>>();
            //分块搜索
            for (int i = 0; i < keywordBlocks.Count; i++)
            {
                // search for exactly match
                if (mIndexByTitle.ContainsKey(keywordBlocks[i]) && !chnFlags[i])
                {
                    // Exact-key hit: takes every book stored under the key, with the match lists
                    // held in the index.
                    finalResult.Add(mIndexByTitle[keywordBlocks[i]]);
                    foreach (var item in mIndexByTitle[keywordBlocks[i]])
                    {
                        Matcher<EBook>.AddMatch(ref titleResult, item.Key, item.Value);
                    }
                }

                //搜索匹配项
                if (mIndexByTitle.ContainsKey(keywordBlocks[i]) && chnFlags[i])
                {
                    Dictionary<EBook, List<SearchMatch>> segResult = new Dictionary<EBook, List<SearchMatch>>();
                    foreach (KeyValuePair<EBook, List<SearchMatch>> item in mIndexByTitle[keywordBlocks[i]])
                    {
                        // Keeps only books whose lowercased title contains the original block
                        // text; Match then computes the positions in the title.
                        if (!item.Key.title.ToLower().Contains(orginalBlocks[i]))
                        {
                            continue;
                        }
                        List<SearchMatch> itemMatch = Matcher<EBook>.Match(item.Key.title, orginalBlocks[i]);

                        segResult.Add(item.Key, itemMatch);
                    }
                    if (segResult.Count > 0)
                    {
                        finalResult.Add(segResult);
                        foreach (var item in segResult)
                        {
                            Matcher<EBook>.AddMatch(ref titleResult, item.Key, item.Value);
                        }
                    }
                }

                // 首字母匹配
                if (mIndexByTitle.ContainsKey(keywordBlocks[i].Substring(0, 1)) && !chnFlags[i])
                {
                    // Broader lookup by first character; for example, block "war" reads key "w"
                    // and keeps titles containing "war". A book from the exact lookup can repeat
                    // here, and Search skips the duplicate when flattening.
                    Dictionary<EBook, List<SearchMatch>> firstMatch = mIndexByTitle[keywordBlocks[i].Substring(0, 1)];
                    Dictionary<EBook, List<SearchMatch>> firstResult = new Dictionary<EBook, List<SearchMatch>>();
                    foreach (KeyValuePair<EBook, List<SearchMatch>> item in firstMatch)
                    {
                        //跳过不包含关键字的项
                        if (!item.Key.title.ToLower().Contains(keywordBlocks[i]))
                        {
                            continue;
                        }
                        List<SearchMatch> itemMatch = Matcher<EBook>.Match(item.Key.title, keywordBlocks[i]);

                        firstResult.Add(item.Key, itemMatch);
                    }
                    // Empty groups are not added to finalResult.
                    if (firstResult.Count > 0)
                    {
                        finalResult.Add(firstResult);
                        foreach (var item in firstResult)
                        {
                            Matcher<EBook>.AddMatch(ref titleResult, item.Key, item.Value);
                        }
                    }
                }
            }

            return finalResult;
        }

        //建立索引
        public override void BuildIndex()
        {
            //Monitor用于锁定mData对象
            lock (mIndexLock)
            lock (mData)
            {
                // Runs while holding both mIndexLock and the monitor of the mData list, so the
                // clear and the refill act as one step for searches.
                mIndexByTitle.Clear();
                foreach (EBook item in mData)
                {
                    // Books with a null or empty title are skipped, so only an empty-keyword
                    // search returns them.
                    if (!string.IsNullOrEmpty(item.title))
                    {
                        mIndexByTitle.Insert(item.title, item);
                    }
                }
            }
        }

        /// <summary>
        /// 过滤器
        /// </summary>
        /// <param name="request"></param>
        /// <param name="ebooks"></param>
        /// <returns></returns>
        private List<EBook> Filter(SearchRequest request, List<EBook> ebooks)
        {
            List<EBook> result = null;
            // Without filters, the same list is returned, so for an empty keyword the response is
            // built straight from mData; with filters, a book is kept only when no DoFilter call
            // returns true.
            if (request.filters != null && request.filters.Count > 0)
            {
                result = new List<EBook>();
                foreach (EBook item in ebooks)
                {
                    bool isMatch = false;
                    foreach (var filter in request.filters)
                    {
                        if (DoFilter(filter, item))
                        {
                            isMatch = true;
                            break;
                        }
                    }
                    if (!isMatch)
                    {
                        result.Add(item);
                    }
                }
            }
            else
            {
                result = ebooks;
            }

            return result;
        }
        private bool DoFilter(SearchFilter filter, EBook ebook)
        {
            return false;
        }

        /// <summary>
        /// 属性抽取
        /// </summary>
        /// <param name="request"></param>
        /// <param name="result"></param>
        /// <param name="finalMatchs"></param>
        private static void Projection(SearchRequest request, List<EBook> result, List<List<SearchMatch>> finalMatchs)
        {
            // For each book, every set bit adds a (value, null) pair in a fixed order: 1 _id, 4
            // title, 128 date_modified, 64 date_taken, 2 displayName, 8 extension, 256 path, 16
            // size, 32 sizeLong, 512 type. Only the title pair carries a match list; for example,
            // projections 5 yields _id, null, title and its matches for every book.
            for (int i = 0; i < result.Count; i++)
            {
                //属性抽取_ID
                if ((request.projections & 1) == 1)
                {
                    // The book's _id is read through a cast to IDAttribute.
                    request.response.results.Add(((IDAttribute)result[i])._id);
                    request.response.results.Add(null);
                }
                //属性抽取_TITLE
                if ((request.projections & 4) == 4)
                {
                    request.response.results.Add(result[i].title);
                    request.response.results.Add(finalMatchs[i]);
                }
                // These bits are tested in the order above, not in ascending order, so whoever
                // reads the results must decode the pairs in the same order.
                if ((request.projections & 128) == 128)
                {
                    request.response.results.Add(result[i].date_modified);
                    request.response.results.Add(null);
                }
                if ((request.projections & 64) == 64)
                {
                    request.response.results.Add(result[i].date_taken);
                    request.response.results.Add(null);
                }
                if ((request.projections & 2) == 2)
                {
                    request.response.results.Add(result[i].displayName);
                    request.response.results.Add(null);
                }
                if ((request.projections & 8) == 8)
                {
                    request.response.results.Add(result[i].extension);
                    request.response.results.Add(null);
                }
                if ((request.projections & 256) == 256)
                {
                    request.response.results.Add(result[i].path);
                    request.response.results.Add(null);
                }
                if ((request.projections & 16) == 16)
                {
                    request.response.results.Add(result[i].size);
                    request.response.results.Add(null);
                }
                if ((request.projections & 32) == 32)
                {
                    request.response.results.Add(result[i].sizeLong);
                    request.response.results.Add(null);
                }
                if ((request.projections & 512) == 512)
                {
                    request.response.results.Add(result[i].type);
                    request.response.results.Add(null);
                }
            }
        }
        #endregion
    }
}
