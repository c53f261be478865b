/*
 * Searches the current SMS snapshot by keyword and writes the requested fields into the request's
 * response, each field followed by its highlight ranges or null. Load creates or refreshes the
 * instance that Default returns, and Update copies the list and marks the engine READY. Search
 * splits the keyword into blocks and collects per-SMS matches on the body, the sender address and
 * the contact name found for that address, in three separate dictionaries. It then merges them
 * with Matcher and emits the results through AddSearchResults. The state field gates Search: it is
 * BUSY while a search runs and READY again at its end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALMEVIA.PCSuit;

namespace DALMEVIA.PCSuit.View.Search
{
    /// <summary>
    /// A single shared instance searches SMS body, sender address and contact name.
    /// </summary>
    public class SMSSearchEngine : SearchEngine
    {

        /// <summary>
        /// lockObject is created before Update runs because Search locks on it; Update then stores
        /// the snapshot and marks the engine READY.
        /// </summary>
        private SMSSearchEngine(List<SMS> data)
        {
            lockObject = new object();
            Update(data);
        }

        /// <summary>
        /// This stays null until Load is first called, so Default returns null before that.
        /// </summary>
        private static SMSSearchEngine mEngine;
        public static SMSSearchEngine Default
        {
            get { return mEngine; }
        }

        /// <summary>
        /// Non-null data reuses the existing instance, so anyone holding Default sees the new
        /// snapshot without fetching the instance again.
        /// </summary>
        public static SMSSearchEngine Load(List<SMS> data)
        {
            // Null data always replaces the shared instance with an empty engine instead of
            // updating it.
            if (data == null)
            {
                mEngine = new SMSSearchEngine(new List<SMS>());
                return mEngine;
            }
            if (mEngine == null)
            {
                mEngine = new SMSSearchEngine(data);
            }
            else
            {
                mEngine.Update(data);
            }
            return mEngine;
        }

        /// <summary>
        /// This is the snapshot that Search scans. Each Update swaps in a new list rather than
        /// changing the current one.
        /// </summary>
        private List<SMS> mData = null;

        public override void BuildIndex()
        {
        }

        /// <summary>
        /// Search holds this lock only while it scans mData and builds the match dictionaries;
        /// filtering and result output run after it is released.
        /// </summary>
        private object lockObject = null;

        public void Update(List<SMS> data)
        {
            {
                // A copy: the SMS adapter keeps filling its own list while a search reads this one.
                mData = data == null ? null : new List<SMS>(data);
                state = SearchEngineState.READY;
            }
        }

        public override void Search(SearchRequest request)
        {
            // A search arriving while the state is not READY is ignored and request.response is
            // left unchanged.
            if (state == SearchEngineState.READY)
            {
                state = SearchEngineState.BUSY;

                // A new response is created for each accepted search, so results from earlier
                // requests are not carried over.
                request.response = new SearchResponse();

                // Candidates keep the order of their first hit, and the Contains checks keep each
                // SMS in the list once. The outer loop runs over blocks, so for blocks "ab" then
                // "cd", an SMS hit only by "cd" is placed after every SMS hit by "ab".
                List<SMS> candidates = new List<SMS>();
                // These dictionaries are keyed by SMS reference. Each value collects raw matches
                // from all blocks, which Merge later sorts and folds.
                Dictionary<SMS, List<SearchMatch>> addressMatchs = new Dictionary<SMS, List<SearchMatch>>();
                Dictionary<SMS, List<SearchMatch>> personMatchs = new Dictionary<SMS, List<SearchMatch>>();
                Dictionary<SMS, List<SearchMatch>> bodyMatchs = new Dictionary<SMS, List<SearchMatch>>();

                lock (lockObject)
                {
                    if (!string.IsNullOrEmpty(request.keyword))
                    {
                        List<string> normalizedBlocks;
                        List<string> originalBlocks;
                        List<bool> chnFlags;
                        if (TextNormalizer.FormatKeyword(request.keyword, out normalizedBlocks, out originalBlocks, out chnFlags))
                        {
                            // Each keyword block is matched independently, so an SMS becomes a
                            // candidate if any block hits. Matches from several blocks are added
                            // together and merged later.
                            foreach (string keyword in originalBlocks)
                            {
                                // The original blocks are matched, not their pinyin forms, so a
                                // Chinese block only hits text containing the same characters.
                                foreach (SMS sms in mData)
                                {
                                    if (!string.IsNullOrEmpty(sms.body))
                                    {
                                        // Match returns an empty list rather than null when
                                        // nothing is found, so the Count test is what decides a
                                        // hit.
                                        List<SearchMatch> body_matchs = Matcher<SMS>.Match(sms.body, keyword);
                                        if (body_matchs != null && body_matchs.Count > 0)
                                        {
                                            if (!candidates.Contains(sms))
                                                candidates.Add(sms);
                                            if (bodyMatchs.ContainsKey(sms))
                                                bodyMatchs[sms].AddRange(body_matchs);
                                            else
                                                bodyMatchs.Add(sms, body_matchs);
                                        }
                                    }
                                    // Only the success of TryParse matters here; the parsed value
                                    // in address is not used. For the block "138", a sender "0138"
                                    // passes both TryParse and the Contains test.
                                    long address = 0;
                                    // The address is matched only when the block parses as a long,
                                    // so numeric keywords search sender numbers and text keywords
                                    // do not.
                                    if (!string.IsNullOrEmpty(sms.address) && long.TryParse(keyword, out address) && sms.address.Contains(keyword))
                                    {
                                        if (!candidates.Contains(sms))
                                            candidates.Add(sms);
                                        // The raw Contains test has already found the block, and
                                        // numeric blocks contain no spaces, so this list is
                                        // non-empty and is stored without a Count check.
                                        List<SearchMatch> address_matchs = Matcher<SMS>.Match(sms.address, keyword);
                                        if (addressMatchs.ContainsKey(sms))
                                            addressMatchs[sms].AddRange(address_matchs);
                                        else
                                            addressMatchs.Add(sms, address_matchs);
                                    }
                                    if (!string.IsNullOrEmpty(sms.address))
                                    {
                                        // The contact name is looked up for each SMS and each
                                        // block. It is matched against every block, numeric or
                                        // not.
                                        string person = ContactsInfoProvider.GetInstance().GetPersonNameByPhone(sms.address);
                                        if (!string.IsNullOrEmpty(person))
                                        {
                                            List<SearchMatch> person_matchs = Matcher<SMS>.Match(person, keyword);
                                            if (person_matchs != null && person_matchs.Count > 0)
                                            {
                                                if (!candidates.Contains(sms))
                                                    candidates.Add(sms);
                                                if (personMatchs.ContainsKey(sms))
                                                    personMatchs[sms].AddRange(person_matchs);
                                                else
                                                    personMatchs.Add(sms, person_matchs);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // An empty keyword returns every SMS with no match lists.
                        candidates = mData;
                    }
                }

                // Filtering runs on the candidates after the lock is released.
                List<SMS> filteredEmails = FilterSMSs(request, candidates);
                List<SMS> finalResults;
                List<List<List<SearchMatch>>> finalMatchs = new List<List<List<SearchMatch>>>();
                // The dictionary order (address, person, body) fixes the indexes 0, 1 and 2 that
                // AddSearchResults reads for the matching projections.
                Matcher<SMS>.MergeMatchs(new List<Dictionary<SMS, List<SearchMatch>>>() { addressMatchs, personMatchs, bodyMatchs }, candidates,
                    out finalResults, out finalMatchs);
                // Results are paired by position with finalMatchs, which follows the candidates
                // list; the two only line up when filtering keeps every candidate in order.
                AddSearchResults(request, filteredEmails, finalMatchs);

                state = SearchEngineState.READY;
            }
        }

        private List<SMS> FilterSMSs(SearchRequest request, List<SMS> SMSs)
        {
            List<SMS> output = null;
            // An SMS is kept only if MatchFilter returns true for every filter. With no filters,
            // the input list itself is returned.
            if (request.filters != null && request.filters.Count != 0)
            {
                output = new List<SMS>();
                foreach (SMS sms in SMSs)
                {
                    bool matchFilter = false;
                    foreach (SearchFilter filter in request.filters)
                    {
                        if (!MatchFilter(filter, sms))
                        {
                            matchFilter = true;
                            break;
                        }
                    }
                    if (!matchFilter)
                        output.Add(sms);
                }
            }
            else
            {
                output = SMSs;
            }
            return output;
        }
        private static bool MatchFilter(SearchFilter filter, SMS email)
        {
            return false;
        }

        /// <summary>
        /// Each selected projection bit appends a pair: the field value, then its match list or
        /// null. Bits are checked in ascending order, so projections 2|256 (258) give four entries
        /// per SMS: address, address matches, body, body matches.
        /// </summary>
        private static void AddSearchResults(SearchRequest request, List<SMS> SMSs, List<List<List<SearchMatch>>> matchs)
        {
            for (int i = 0; i < SMSs.Count; i++)
            {
                if ((request.projections & 1) == 1)
                {
                    request.response.results.Add(SMSs[i]._id);
                    request.response.results.Add(null);
                }
                if ((request.projections & 2) == 2)
                {
                    request.response.results.Add(SMSs[i].address);
                    // matchs[0] is the address dictionary's output, indexed by the same i as SMSs.
                    request.response.results.Add(matchs[0][i]); // Add match list.
                }
                if ((request.projections & 4) == 4)
                {
                    request.response.results.Add(SMSs[i].person);
                    // The value added is the SMS's own person field, but its match list comes from
                    // the contact name that Search looked up by phone number.
                    request.response.results.Add(matchs[1][i]); // Add match list.
                }
                if ((request.projections & 8) == 8)
                {
                    request.response.results.Add(SMSs[i].date);
                    request.response.results.Add(null);
                }

                if ((request.projections & 16) == 16)
                {
                    request.response.results.Add(SMSs[i].read);
                    request.response.results.Add(null);
                }

                if ((request.projections & 32) == 32)
                {
                    request.response.results.Add(SMSs[i].status);
                    request.response.results.Add(null);
                }

                if ((request.projections & 64) == 64)
                {
                    request.response.results.Add(SMSs[i].type);
                    request.response.results.Add(null);
                }

                if ((request.projections & 128) == 128)
                {
                    request.response.results.Add(SMSs[i].subject);
                    request.response.results.Add(null);
                }
                // Only address, person and body carry highlight lists; every other projection
                // pairs its value with null.
                if ((request.projections & 256) == 256)
                {
                    request.response.results.Add(SMSs[i].body);
                    request.response.results.Add(matchs[2][i]); // Add match list.
                }
            }
        }
    }
}
