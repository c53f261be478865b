/*
 * Keeps one shared, searchable set of email records, indexed by address text and by id, and
 * answers keyword searches with optional type filters. Load creates or refreshes the shared
 * engine. SetRawData swaps in the data and queues BuildIndexWorker on the thread pool, which
 * rebuilds both indexes under mBuildLock and moves state from BUILDINDEX to READY. Search runs
 * only when the engine is READY and marks it BUSY while it works. It collects candidates through
 * GetPartialMatchs, drops those that fail the filters, merges match positions and writes the
 * projected fields into request.response. SearchById reads the id index directly.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using DALMEVIA.PCSuit.Cache;
using DALMEVIA.PCSuit;
using Email = DALMEVIA.PCSuit.Contact.Email;

namespace DALMEVIA.PCSuit.View.Search
{
    public class EmailSearchEngine : SearchEngine
    {
        /// <summary>
        /// When several records share an id, the first one met during BuildIndex is kept and later
        /// ones are skipped.
        /// </summary>
        private readonly Dictionary<String, Email> mIndexById;
        /// <summary>
        /// GetPartialMatchs reads this index by bucket, using the first character of a keyword
        /// block as the key.
        /// </summary>
        private readonly FullTextIndex<Email> mIndexByName;

        /// <summary>
        /// The record list the next build reads; SetRawData replaces it under mBuildLock, and
        /// BuildIndex locks the list itself while it reads.
        /// </summary>
        private List<Email> mData;

        /// <summary>
        /// Serialises the data swap and clearing in SetRawData with the background rebuild.
        /// </summary>
        private readonly Object mBuildLock = new Object();

        private EmailSearchEngine(List<Email> data)
        {
            this.mIndexByName = new FullTextIndex<Email>();
            this.mIndexById = new Dictionary<String, Email>();

            this.SetRawData(data);
        }

        private static EmailSearchEngine Default { get; set; }

        /// <summary>
        /// A null list always replaces the shared engine with a new, empty one. Otherwise the first
        /// call creates the engine, and later calls reuse it and only reload its data.
        /// </summary>
        public static EmailSearchEngine Load(List<Email> data)
        {
            if (data == null)
            {
                EmailSearchEngine.Default = new EmailSearchEngine(new List<Email>());
                return EmailSearchEngine.Default;
            }

            if (EmailSearchEngine.Default == null)
            {
                EmailSearchEngine.Default = new EmailSearchEngine(data);
            }
            else
            {
                EmailSearchEngine.Default.SetRawData(data);
            }

            return EmailSearchEngine.Default;
        }

        /// <summary>
        /// Both indexes are cleared before the rebuild is queued, so searches between now and the
        /// worker finishing see no entries. Workers run one at a time, and a build already in
        /// progress finishes before the new data replaces it.
        /// </summary>
        private void SetRawData(List<Email> data)
        {
            lock (this.mBuildLock)
            {
                this.mData = data;

                this.mIndexByName.Clear();
                this.mIndexById.Clear();
            }

            ThreadPool.QueueUserWorkItem(new WaitCallback(this.BuildIndexWorker), null);
        }

        /// <summary>
        /// Returns at once, leaving request.response untouched, unless the engine is READY; setting
        /// BUSY here makes calls that arrive during the search return early too.
        /// </summary>
        public override void Search(SearchRequest request)
        {
            if (this.state != SearchEngineState.READY)
            {
                return;
            }
            else
            {
                this.state = SearchEngineState.BUSY;
            }

            request.response = new SearchResponse();
            // Candidates come only from keyword hits, so a request with a null or empty keyword
            // ends with no results, even if it has filters.
            List<Email> candidates = new List<Email>();

            Dictionary<Email, List<SearchMatch>> keywordMatch = new Dictionary<Email, List<SearchMatch>>();

            // keyword matching
            if (!String.IsNullOrEmpty(request.keyword))
            {
                List<string> keywordBlocks;
                List<string> orginalBlocks;
                List<Boolean> chnFlags = null;
                // When the keyword cannot be normalised the engine is made READY again and the
                // method returns with an empty response.
                if (!TextNormalizer.FormatKeyword(request.keyword, out keywordBlocks, out orginalBlocks, out chnFlags))
                {
                    this.state = SearchEngineState.READY;
                    return;
                }
                List<Dictionary<Email, List<SearchMatch>>> partialMatchs =
                    GetPartialMatchs(ref keywordMatch, keywordBlocks, orginalBlocks, chnFlags);

                foreach (var dict in partialMatchs)
                {
                    foreach (var email in dict.Keys)
                    {
                        // An email that matches several keyword blocks is added once, in the order
                        // it first appears.
                        if (!candidates.Contains(email))
                        {
                            candidates.Add(email);
                        }
                    }
                }
            }

            // get filtered objects
            List<Email> filtered = Filter(request, candidates);

            // merge matched objects
            List<Email> mergedList;
            List<List<SearchMatch>> mergedMatchs;
            Matcher<Email>.MergeMatchs(keywordMatch, filtered, out mergedList, out mergedMatchs);

            // project requested fields into response
            GenerateSearchResult(request, filtered, mergedMatchs);

            // engine is ready again
            this.state = SearchEngineState.READY;
        }

        public Email SearchById(String id)
        {
            // Returns null for a null or empty id, for an unknown id, and while a rebuild has the
            // index cleared.
            if (String.IsNullOrEmpty(id) || !this.mIndexById.ContainsKey(id))
            {
                return null;
            }

            return this.mIndexById[id];
        }

        private List<Dictionary<Email, List<SearchMatch>>> GetPartialMatchs(
            ref Dictionary<Email, List<SearchMatch>> maxMatch, List<String> keywordBlocks, List<String> orginalBlocks, List<Boolean> chnFlags)
        {
            List<Dictionary<Email, List<SearchMatch>>> matchList = new List<Dictionary<Email, List<SearchMatch>>>();

            // partial matchs
            for (int i = 0; i < keywordBlocks.Count; i++)
            {
                // Blocks flagged in chnFlags are skipped, and the bucket key is only the first
                // character: block "ab" scans the bucket for "a" and keeps the emails whose
                // lower-cased address contains "ab".
                if (this.mIndexByName.ContainsKey(keywordBlocks[i].Substring(0, 1))
                    && !chnFlags[i])
                {
                    Dictionary<Email, List<SearchMatch>> indexList = this.mIndexByName[keywordBlocks[i].Substring(0, 1)];
                    Dictionary<Email, List<SearchMatch>> queryList = new Dictionary<Email, List<SearchMatch>>();
                    foreach (var pair in indexList)
                    {
                        if (pair.Key.address.ToLower().Contains(keywordBlocks[i]))
                        {
                            List<SearchMatch> matches = Matcher<Email>.Match(pair.Key.address, keywordBlocks[i]);
                            queryList.Add(pair.Key, matches);
                        }
                    }
                    if (queryList.Count > 0)
                    {
                        // Only blocks with at least one hit add a dictionary, so the result can be
                        // shorter than keywordBlocks. Every hit is also merged into maxMatch,
                        // which is the caller's keywordMatch.
                        matchList.Add(queryList);

                        foreach (var pair in queryList)
                        {
                            Matcher<Email>.AddMatch(ref maxMatch, pair.Key, pair.Value);
                        }
                    }
                }
            }
            return matchList;
        }

        /// <summary>
        /// Adds to the indexes without clearing them; BuildIndexWorker clears them first. Records
        /// with an empty address stay out of the address index but can still be found by id.
        /// </summary>
        public override void BuildIndex()
        {
            lock (mData)
            {
                foreach (var email in mData)
                {
                    // by name : full text index
                    if (!String.IsNullOrEmpty(email.address))
                    {
                        this.mIndexByName.Insert(email.address, email);
                    }

                    // by id : full match
                    if (!String.IsNullOrEmpty(email._id) && !this.mIndexById.ContainsKey(email._id))
                    {
                        this.mIndexById.Add(email._id, email);
                    }
                }
            }
        }

        private void BuildIndexWorker(Object obj)
        {
            lock (this.mBuildLock)
            {
                this.mIndexByName.Clear();
                this.mIndexById.Clear();

                // The state stays BUILDINDEX for the whole rebuild, so Search returns without a
                // response until it becomes READY.
                this.state = SearchEngineState.BUILDINDEX;
                this.BuildIndex();
                this.state = SearchEngineState.READY;
            }
        }

        private List<Email> Filter(SearchRequest request, List<Email> emails)
        {
            List<Email> filtered = null;
            // With no filters the candidate list itself is returned, not a copy.
            if (request.filters == null || request.filters.Count == 0)
            {
                filtered = emails;
            }
            else
            {
                filtered = new List<Email>();
                Boolean mismatch = false;
                // An email is kept only if every filter passes; the first filter that fails stops
                // the checks for that email.
                foreach (var email in emails)
                {
                    mismatch = false;
                    foreach (var filter in request.filters)
                    {
                        if (!DoFilter(filter, email))
                        {
                            mismatch = true;
                            break;
                        }
                    }
                    if (!mismatch)
                    {
                        filtered.Add(email);
                    }
                }
            }
            return filtered;
        }

        private Boolean DoFilter(SearchFilter filter, Email email)
        {
            // Only an EMAILTYPE filter with EQ or NEQ can reject an email; any other filter kind
            // or operator passes.
            EmailFilter type = (EmailFilter)filter.filter;
            switch (type)
            {
                case EmailFilter.EMAILTYPE:
                    switch (filter.op)
                    {
                        case SearchFilterOperator.EQ:
                            return ByAccountType(email, filter.content);

                        case SearchFilterOperator.NEQ:
                            return !ByAccountType(email, filter.content);

                        default:
                            break;
                    }
                    break;

                default:
                    break;
            }
            return true;
        }

        /// <summary>
        /// Compares content that parses as an integer with email.type: content "2" keeps a type-2
        /// email under EQ and drops it under NEQ. Content that is not an integer counts as a match,
        /// so EQ keeps every email and NEQ drops every email.
        /// </summary>
        private Boolean ByAccountType(Email email, String type)
        {
            int t = 0;
            if (int.TryParse(type, out t))
            {
                return email.type == t;
            }
            return true;
        }

        /// <summary>
        /// For each email, each requested projection adds two entries to response.results, the
        /// field value and then a match list. The list is null except for ADDRESS, which takes
        /// matchs at the same index. With ID and ADDRESS requested, each email adds id, null,
        /// address, matches.
        /// </summary>
        private static void GenerateSearchResult(SearchRequest request, List<Email> emails, List<List<SearchMatch>> matchs)
        {
            for (int i = 0; i < emails.Count; i++)
            {
                if ((request.projections & (int)EmailSearchProjection.ID) == (int)EmailSearchProjection.ID)
                {
                    request.response.results.Add(emails[i]._id);
                    request.response.results.Add(null);
                }
                if ((request.projections & (int)EmailSearchProjection.TYPE) == (int)EmailSearchProjection.TYPE)
                {
                    request.response.results.Add(emails[i].type);
                    request.response.results.Add(null);
                }
                if ((request.projections & (int)EmailSearchProjection.ADDRESS) == (int)EmailSearchProjection.ADDRESS)
                {
                    request.response.results.Add(emails[i].address);
                    request.response.results.Add(matchs[i]);
                }
                if ((request.projections & (int)EmailSearchProjection.LABEL) == (int)EmailSearchProjection.LABEL)
                {
                    request.response.results.Add(emails[i].label);
                    request.response.results.Add(null);
                }
            }
        }
    }
}
