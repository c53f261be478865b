/*
 * Keeps one shared engine over a list of AppItemInfo seeds, indexes each app's labelName in a
 * FullTextIndex, and answers SearchRequest objects by filling request.response. Load creates or
 * reuses the engine and passes the list to LoadData, which clears the index under indexLock and
 * queues a background BuildIndex, while the inherited state field moves through BUILDINDEX to
 * READY. Search runs only when state is READY and marks it BUSY while it works. It gathers keyword
 * hits from the index, applies request filters, merges match lists, writes projected fields into
 * the response, then sets READY. Callers use Load and then Default, since the constructor is
 * private.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreUtils;
using DALMEVIA.PCSuit;

namespace DALMEVIA.PCSuit.View.Search
{
    public class AppSearchEngine : SearchEngine
    {
        #region attributes
        /// <summary>
        /// Instance returned by Default; only Load assigns it, so Default is null until Load is
        /// first called.
        /// </summary>
        private static AppSearchEngine mEngine;
        /// <summary>
        /// Seed list from the last load, held by reference; BuildIndex reads it, and a search with
        /// an empty keyword uses it directly as the candidate list.
        /// </summary>
        private List<AppItemInfo> mData;
        /// <summary>
        /// Maps index keys to dictionaries of apps with their SearchMatch lists; BuildIndex fills
        /// it and KeywordSearch reads it, both under indexLock.
        /// </summary>
        private FullTextIndex<AppItemInfo> indexByName;
        /// <summary>
        /// Guards the data swap and the index between LoadData, BuildIndex and the keyword lookup
        /// in Search; the state field is written outside it.
        /// </summary>
        private readonly object indexLock = new object();
        #endregion

        #region constructor
        //only one instance at once
        private AppSearchEngine(List<AppItemInfo> data)
            : base()
        {
            // The index must exist before LoadData runs, because LoadData clears it.
            this.indexByName = new FullTextIndex<AppItemInfo>();
            LoadData(data);
        }

        #region property
        /// <summary>
        /// Declared with new, so it hides the base Default; code holding the type as SearchEngine
        /// reaches the base member instead of this instance.
        /// </summary>
        public static new AppSearchEngine Default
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
        /// <returns>应用数据搜索引擎对象</returns>
        public static AppSearchEngine Load(List<AppItemInfo> data)
        {
            // A null list builds a new engine over an empty list rather than reloading the current
            // one, so Default then returns that new instance.
            if (data == null)
            {
                mEngine = new AppSearchEngine(new List<AppItemInfo>());
                return mEngine;
            }
            // The first non-null load constructs the engine; later loads keep the same instance
            // and only swap its data and rebuild its index.
            if (mEngine == null)
            {
                mEngine = new AppSearchEngine(data);
            }
            else
            {
                mEngine.LoadData(data);
            }

            return mEngine;
        }

        /// <summary>
        /// 装载seed数据，并初始化搜索和索引对象
        /// </summary>
        /// <param name="data"></param>
        private void LoadData(List<AppItemInfo> data)
        {
            // The list swap and the index clear happen together under the lock, so a keyword
            // lookup sees either the old index or an empty one.
            lock (indexLock)
            {
                this.mData = data;
                this.indexByName.Clear();
            }

            //异步建立索引
            //每次装载都重新建立索引
            {
                // The index is built on a thread-pool thread, so Load returns before the index is
                // ready, and Search returns with no response until state becomes READY. Each load
                // queues a build; builds run one at a time and rebuild from the current list.
                System.Threading.ThreadPool.QueueUserWorkItem(delegate
                {
                    state = SearchEngineState.BUILDINDEX;
                    BuildIndex();
                    state = SearchEngineState.READY;
                });

            }
        }

        /// <summary>
        /// 使用搜索引擎搜索应用信息
        /// </summary>
        /// <param name="request">搜索消息</param>
        public override void Search(SearchRequest request)
        {
            // Any other state (BUILDINDEX or BUSY) drops the request, and request.response keeps
            // whatever value it had before the call.
            if (state != SearchEngineState.READY)
                return;

            // BUSY turns away concurrent Search calls; both return paths below set READY again.
            state = SearchEngineState.BUSY;
            request.response = new SearchResponse();

            List<AppItemInfo> apps;
            // nameResult gathers each app's match lists across all keyword blocks, while
            // finalResult keeps one dictionary per lookup hit, in the order KeywordSearch found
            // them, which sets the order of the results.
            Dictionary<AppItemInfo, List<SearchMatch>> nameResult = new Dictionary<AppItemInfo, List<SearchMatch>>();
            List<Dictionary<AppItemInfo, List<SearchMatch>>> finalResult = new List<Dictionary<AppItemInfo, List<SearchMatch>>>();
            if (!string.IsNullOrEmpty(request.keyword))
            {
                List<string> keywordBlocks, orginalBlocks;
                List<bool> chnFlags;
                // FormatKeyword fills parallel lists (normalized blocks used as index keys, each
                // block's original text, and a chnFlags entry per block), and a false return means
                // no usable keyword, which leaves the new response unfilled.
                if (!TextNormalizer.FormatKeyword(request.keyword, out keywordBlocks, out orginalBlocks, out chnFlags))
                {
                    //关键字为空
                    state = SearchEngineState.READY;
                    return;
                }

                lock (indexLock)
                {
                    // Passing nameResult by ref lets KeywordSearch add matches into the dictionary
                    // created above.
                    finalResult = KeywordSearch(ref nameResult, keywordBlocks, orginalBlocks, chnFlags);
                }

                //根据匹配度合并结果
                apps = new List<AppItemInfo>();
                // Groups are flattened in order and duplicates are skipped, so an app keeps the
                // position of its first hit; for example, groups {A,B} and {B,C} give A, B, C.
                if (finalResult.Count > 0)
                {
                    for (int i = 0; i < finalResult.Count; i++)
                    {
                        foreach (var item in finalResult[i].Keys)
                        {
                            if (!apps.Contains(item))
                            {
                                apps.Add(item);
                            }
                        }
                    }
                }
            }
            else
            {
                //条件为空，全部数据
                apps = mData;
            }
            //过滤器过滤
            List<AppItemInfo> result = Filter(request, apps);

            //属性抽取
            List<List<SearchMatch>> finalMatchs;
            //合并匹配搜索结果
            Matcher<AppItemInfo>.MergeMatchs(nameResult, result, out result, out finalMatchs);

            // Each result item appends pairs (value, then a match list or null) to
            // response.results, one pair per selected projection bit.
            Projection(request, result, finalMatchs);


            //释放锁
            state = SearchEngineState.READY;
        }

        /// <summary>
        /// For each block, runs up to three lookups and adds a group for each one that hits: an
        /// exact key for non-Chinese blocks, an exact key checked against the original text for
        /// chnFlags blocks, and a first-character key checked against the whole block for
        /// non-Chinese blocks. Every hit is also merged into nameResult, and the caller holds
        /// indexLock.
        /// </summary>
        private List<Dictionary<AppItemInfo, List<SearchMatch>>> KeywordSearch(ref Dictionary<AppItemInfo, List<SearchMatch>> nameResult, List<string> keywordBlocks, List<string> orginalBlocks, List<bool> chnFlags)
        {
            List<Dictionary<AppItemInfo, List<SearchMatch>>> finalResult = new List<Dictionary<AppItemInfo, List<SearchMatch>>>();
            //分块搜索
            for (int i = 0; i < keywordBlocks.Count; i++)
            {
                // search for exactly match
                if (this.indexByName.ContainsKey(keywordBlocks[i]) && !chnFlags[i])
                {
                    // Exact-key hit: every app stored under the key counts, together with the
                    // match list held in the index.
                    finalResult.Add(this.indexByName[keywordBlocks[i]]);
                    foreach (var item in this.indexByName[keywordBlocks[i]])
                    {
                        Matcher<AppItemInfo>.AddMatch(ref nameResult, item.Key, item.Value);
                    }
                }

                //搜索匹配项
                if (this.indexByName.ContainsKey(keywordBlocks[i]) && chnFlags[i])
                {
                    Dictionary<AppItemInfo, List<SearchMatch>> segResult = new Dictionary<AppItemInfo, List<SearchMatch>>();
                    foreach (KeyValuePair<AppItemInfo, List<SearchMatch>> item in this.indexByName[keywordBlocks[i]])
                    {
                        // The key match alone is not enough for this block: the lowercased
                        // labelName must also contain the block's original text, and Match then
                        // finds the positions in the label.
                        if (!item.Key.labelName.ToLower().Contains(orginalBlocks[i]))
                        {
                            continue;
                        }
                        List<SearchMatch> itemMatch = Matcher<AppItemInfo>.Match(item.Key.labelName, orginalBlocks[i]);

                        segResult.Add(item.Key, itemMatch);
                    }

                    // Only non-empty groups are added, so this branch never puts an empty
                    // dictionary into finalResult.
                    if (segResult.Count > 0)
                    {
                        finalResult.Add(segResult);
                        foreach (var item in segResult)
                        {
                            Matcher<AppItemInfo>.AddMatch(ref nameResult, item.Key, item.Value);
                        }
                    }
                }

                // 首字母匹配
                if (this.indexByName.ContainsKey(keywordBlocks[i].Substring(0, 1)) && !chnFlags[i])
                {
                    // First-character lookup widens the search; for example, block "note" reads
                    // key "n" and keeps labels containing "note". An app already found by the
                    // exact lookup can appear again here, and Search drops the duplicate when it
                    // flattens the groups.
                    Dictionary<AppItemInfo, List<SearchMatch>> seResult = this.indexByName[keywordBlocks[i].Substring(0, 1)];
                    Dictionary<AppItemInfo, List<SearchMatch>> firstResult = new Dictionary<AppItemInfo, List<SearchMatch>>();
                    foreach (KeyValuePair<AppItemInfo, List<SearchMatch>> item in seResult)
                    {
                        //跳过不包含关键字的项
                        if (!item.Key.labelName.ToLower().Contains(keywordBlocks[i]))
                        {
                            continue;
                        }
                        List<SearchMatch> itemMatch = Matcher<Contact>.Match(item.Key.labelName, keywordBlocks[i]);

                        firstResult.Add(item.Key, itemMatch);
                    }
                    if (firstResult.Count > 0)
                    {
                        finalResult.Add(firstResult);
                        foreach (var item in firstResult)
                        {
                            Matcher<AppItemInfo>.AddMatch(ref nameResult, item.Key, item.Value);
                        }
                    }
                }
            }

            return finalResult;
        }
        /// <summary>
        /// 建立索引
        /// </summary>
        public override void BuildIndex()
        {
            //Monitor用于锁定索引对象
            lock (indexLock)
            {
                // Clearing again under the lock makes each build start from an empty index,
                // whatever ran before it.
                indexByName.Clear();
                // Reads mData as assigned at the moment the lock is taken, so a queued build
                // indexes the latest loaded list.
                foreach (AppItemInfo item in mData)
                {
                    // Apps with a null or empty labelName are not indexed, so only an
                    // empty-keyword search returns them.
                    if (!string.IsNullOrEmpty(item.labelName))
                    {
                        indexByName.Insert(item.labelName, item);
                    }
                }
            }
        }

        /// <summary>
        /// 过滤器
        /// </summary>
        /// <param name="request"></param>
        /// <param name="apps"></param>
        /// <returns></returns>
        private List<AppItemInfo> Filter(SearchRequest request, List<AppItemInfo> apps)
        {
            List<AppItemInfo> result = null;
            // With no filters, the input list itself is returned, which for an empty keyword is
            // mData; otherwise a new list keeps only the items for which no filter's DoFilter
            // returned true.
            if (request.filters != null && request.filters.Count > 0)
            {
                result = new List<AppItemInfo>();
                foreach (AppItemInfo item in apps)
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
                result = apps;
            }

            return result;
        }

        /// <summary>
        /// 过滤的处理逻辑
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="app"></param>
        /// <returns></returns>
        private bool DoFilter(SearchFilter filter, AppItemInfo app)
        {
            return false;
        }

        /// <summary>
        /// 属性抽取
        /// </summary>
        /// <param name="request"></param>
        /// <param name="result"></param>
        /// <param name="finalMatchs"></param>
        private static void Projection(SearchRequest request, List<AppItemInfo> result, List<List<SearchMatch>> finalMatchs)
        {
            // Bits 1, 4 and 16 of request.projections each add one pair per app, and
            // finalMatchs[i] must line up with result[i]; for example, projections 20 (4+16)
            // yields labelName, its matches, packageName and null for every app.
            for (int i = 0; i < result.Count; i++)
            {
                //属性抽取_ID
                if ((request.projections & 1) == 1)
                {
                    request.response.results.Add(null);
                    request.response.results.Add(null);
                }
                //属性抽取_NAME
                if ((request.projections & 4) == 4)
                {
                    request.response.results.Add(result[i].labelName);
                    request.response.results.Add(finalMatchs[i]);
                }
                //属性抽取_PACKAGE
                if ((request.projections & 16) == 16)
                {
                    request.response.results.Add(result[i].packageName);
                    request.response.results.Add(null);
                }

            }
        }
        #endregion
    }
}
