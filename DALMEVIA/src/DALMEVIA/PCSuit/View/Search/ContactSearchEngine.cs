/*
 * Indexes a loaded contact list and answers keyword searches over contact names, phones and
 * e-mails, keeping one shared engine instance. Load creates or reinitializes that instance;
 * Initialize clears the indexes under the cache lock and queues BuildIndexAsync on the thread
 * pool, which fills the name, phone-id and e-mail-id indexes, loads the phone and e-mail
 * sub-engines, then sets the state to READY. Search runs only in READY state: name hits must match
 * every keyword block, while phone and e-mail hits are added alongside them. The candidates are
 * filtered by group or account, ranked by ContactRanker and written to the response as value and
 * match pairs.
 */
namespace DALMEVIA.PCSuit.View.Search
{
    #region Usings

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using CoreUtils.Common;
    using DALMEVIA.PCSuit.Cache;
    using DALMEVIA.PCSuit;
    using LogEx = CoreUtils.Common.LogEx;

    #endregion

    /// <summary>
    ///     联系人搜索引擎
    /// </summary>
    public class ContactSearchEngine : SearchEngine
    {
        #region Fields

        /// <summary>
        /// The single shared engine that Default returns; it stays null until Load is first called,
        /// and Load either replaces it or reinitializes it in place.
        /// </summary>
        private static ContactSearchEngine mEngine;

        /// <summary>
        /// Maps each e-mail _id to the contact that owns it, so hits from the e-mail sub-engine can
        /// be traced back to a contact. When two contacts share an id, BuildIndex keeps only the
        /// first contact in mData order.
        /// </summary>
        private readonly Dictionary<string, Contact> indexByEmailId;

        /// <summary>
        /// Full-text index over contact names. Looking up a key yields pairs of a contact and its
        /// match list; GetNameFilteredMatches queries it both with whole keyword blocks and with
        /// their first character.
        /// </summary>
        private readonly FullTextIndex<Contact> indexByName;

        /// <summary>
        /// Maps each phone _id to the owning contact, filled the same way as indexByEmailId, with
        /// the first owner winning on a duplicate id.
        /// </summary>
        private readonly Dictionary<string, Contact> indexByPhoneId;

        /// <summary>
        /// The contact list given to the last Load. BuildIndex, ExtractPhones and ExtractEmails
        /// read it, and an empty keyword returns it whole as the candidates. It is never null,
        /// because Load swaps a null list for an empty one and the constructor is private.
        /// </summary>
        private List<Contact> mData;

        /// <summary>
        /// Static, so every instance shares one monitor. It comes from CacheContactsSyn's
        /// GetLockObject, so any code that locks the same object is serialized with index rebuilds
        /// and with Initialize.
        /// </summary>
        private static object mLockObject;

        /// <summary>
        ///     电话搜索引擎
        /// </summary>
        private PhoneSearchEngine mPhoneSearchEngine;

        /// <summary>
        ///     电子邮件搜索引擎
        /// </summary>
        private EmailSearchEngine mEmailSearchEngine;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes static members of the <see cref="ContactSearchEngine"/> class.
        /// </summary>
        static ContactSearchEngine()
        {
            // Runs once before the type is first used; the field is assigned nowhere else in this
            // class, so every lock here uses the same object.
            mLockObject = CacheContactsSyn.GetInstance().GetLockObject();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContactSearchEngine"/> class.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        private ContactSearchEngine(List<Contact> data)
        {
            // The indexes exist before Initialize runs, which clears them and queues the
            // background build; until that build finishes, the new instance is in BUILDINDEX state
            // and ignores searches.
            this.indexByName = new FullTextIndex<Contact>();
            this.indexByPhoneId = new Dictionary<string, Contact>();
            this.indexByEmailId = new Dictionary<string, Contact>();
            this.Initialize(data);
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets the Default.
        /// </summary>
        public static ContactSearchEngine Default
        {
            get
            {
                // Returns null before the first Load, and may return an engine that ignores
                // searches while its indexes are still being built.
                return mEngine;
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The load.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <returns>
        /// The <see cref="ContactSearchEngine"/>.
        /// </returns>
        public static ContactSearchEngine Load(List<Contact> data)
        {
            // A null list always produces a brand-new engine over an empty list, replacing the
            // shared instance rather than reinitializing it; the replaced instance still runs
            // whatever build it had queued.
            if (data == null)
            {
                mEngine = new ContactSearchEngine(new List<Contact>());
                return mEngine;
            }

            // Otherwise the existing instance is reused, so references taken from Default before a
            // reload stay valid and see the new data once its build finishes.
            if (mEngine == null)
            {
                mEngine = new ContactSearchEngine(data);
            }
            else
            {
                mEngine.Initialize(data);
            }

            return mEngine;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The initialize.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        private void Initialize(List<Contact> data)
        {
            // The cache lock keeps a build in progress from seeing the indexes cleared under it.
            lock (mLockObject)
            {
                // BUILDINDEX is set before clearing so that Search, which only proceeds in READY
                // state, stops answering before the indexes go empty. mData is swapped here too,
                // so the queued build reads the new list.
                this.state = SearchEngineState.BUILDINDEX;
                this.mData = data;
                this.indexByName.Clear();
                this.indexByPhoneId.Clear();
                this.indexByEmailId.Clear();
            }
            // The build runs on a thread-pool thread, so Initialize and Load return before the
            // indexes are filled; BuildIndexAsync sets READY when it is done.
            ThreadPool.QueueUserWorkItem(this.BuildIndexAsync);
        }

        /// <summary>
        /// 全文检索, 搜索器使用编码体系用Unicode.  
        /// </summary>
        /// <param name="request">
        /// 包含用户的搜索请求.
        ///             搜索的结果存放成一个以键值对组成的集合,键是联系人数据,
        ///             值是匹配到的字符串和匹配的起始位置
        /// </param>
        public override void Search(SearchRequest request)
        {
            // Any other state, BUILDINDEX or BUSY, makes the call return at once without touching
            // request.response. Setting BUSY keeps later calls out until this one sets READY again
            // at the end.
            if (this.state == SearchEngineState.READY)
            {
                this.state = SearchEngineState.BUSY;
                request.response = new SearchResponse();
                List<Contact> filteredContacts;
                // Collects every name match for each contact across all keyword blocks; it feeds
                // MergeMatchs and stays empty for an empty keyword.
                Dictionary<Contact, List<SearchMatch>> nameMatches = new Dictionary<Contact, List<SearchMatch>>();
                Dictionary<Contact, List<List<SearchMatch>>> phonesFilteredMatches =
                    new Dictionary<Contact, List<List<SearchMatch>>>();
                Dictionary<Contact, List<List<SearchMatch>>> emailsFilteredMatches =
                    new Dictionary<Contact, List<List<SearchMatch>>>();

                // One dictionary per keyword block, each holding the contacts whose name matched
                // that block.
                List<Dictionary<Contact, List<SearchMatch>>> nameFilteredMatches =
                    new List<Dictionary<Contact, List<SearchMatch>>>();

                // KeywordヲBlocksニ分解する
                if (!string.IsNullOrEmpty(request.keyword))
                {
                    List<string> FullBlocks, OriginalBlocks;
                    List<bool> ChnFlags;
                    // FormatKeyword yields three lists with one entry per block: the normalized
                    // block used as an index key, the block as typed, and whether it was flagged
                    // Chinese.
                    if (TextNormalizer.FormatKeyword(request.keyword, out FullBlocks, out OriginalBlocks, out ChnFlags))
                    {
                        nameFilteredMatches = GetNameFilteredMatches(ref nameMatches, FullBlocks, OriginalBlocks, ChnFlags);

                        // Phone and e-mail searches run only when the request projects those
                        // fields; otherwise their dictionaries stay empty and add no contacts.
                        // Each block is searched on its own, so a phone or address matching any
                        // one block counts.
                        if ((request.projections & (int)ContactSearchProjection.PHONE) == (int)ContactSearchProjection.PHONE)
                        {
                            phonesFilteredMatches = GetPhonesFilteredMatches(OriginalBlocks);
                        }

                        if ((request.projections & (int)ContactSearchProjection.EMAIL) == (int)ContactSearchProjection.EMAIL)
                        {
                            emailsFilteredMatches = GetEmailsFilteredMatches(OriginalBlocks);
                        }

                        // The candidates are the union of phone hits, name hits and e-mail hits,
                        // gathered in that order with duplicates skipped by Contains.
                        filteredContacts = new List<Contact>();
                        if (phonesFilteredMatches.Count > 0)
                        {
                            foreach (var key in phonesFilteredMatches.Keys)
                            {
                                if (!filteredContacts.Contains(key))
                                {
                                    filteredContacts.Add(key);
                                }
                            }
                        }

                        // Each block's matched contacts become one list and the lists go to
                        // SetUtil.Intersect; its result, held in listContactsByAnd, is what joins
                        // the candidates, while phone and e-mail hits are added without any
                        // intersecting.
                        if (nameFilteredMatches.Count > 0)
                        {
                            List<List<Contact>> listContactsByBlock;
                            List<Contact> listContactsByAnd;

                            listContactsByBlock = new List<List<Contact>>();
                            foreach (var filteredMatch in nameFilteredMatches)
                            {
                                var contacts = new List<Contact>(filteredMatch.Keys);
                                listContactsByBlock.Add(contacts);
                            }

                            listContactsByAnd = SetUtil.Intersect(listContactsByBlock);
                            foreach (var contact in listContactsByAnd)
                            {
                                if (!filteredContacts.Contains(contact))
                                {
                                    filteredContacts.Add(contact);
                                }
                            }
                        }

                        if (emailsFilteredMatches.Count > 0)
                        {
                            foreach (var key in emailsFilteredMatches.Keys)
                            {
                                if (!filteredContacts.Contains(key))
                                {
                                    filteredContacts.Add(key);
                                }
                            }
                        }
                    }
                    else
                    {
                        // A keyword of blanks only answers nothing; the engine is READY again.
                        this.state = SearchEngineState.READY;
                        return;
                    }
                }
                else
                {
                    // A null or empty keyword skips all matching: every loaded contact is a
                    // candidate and nameMatches stays empty, so only filters and ranking shape the
                    // result.
                    filteredContacts = this.mData;
                }

                // Group and account filters apply after matching, to every candidate, including
                // those that came in through phone or e-mail hits.
                List<Contact> finalFilteredContacts = this.FilterContacts(request, filteredContacts);
                List<Contact> sortedFilteredContacts;
                List<List<SearchMatch>> contactNameFilteredMatches;
                // MergeMatchs yields the contacts to rank and a name-match list for each; Rank and
                // LimitResult read the two as parallel lists, entry i belonging to contact i.
                Matcher<Contact>.MergeMatchs(
                    nameMatches,
                    finalFilteredContacts,
                    out sortedFilteredContacts,
                    out contactNameFilteredMatches);
                // Rank reorders the contacts and rebuilds the name-match list in the same order;
                // the phone and e-mail dictionaries are keyed by contact and need no reordering.
                Rank(ref sortedFilteredContacts, ref contactNameFilteredMatches, ref phonesFilteredMatches, ref emailsFilteredMatches);
                LimitResult(request, sortedFilteredContacts, contactNameFilteredMatches, phonesFilteredMatches, emailsFilteredMatches);
                // Reached only on the normal path; the blank-keyword branch above resets READY
                // itself before returning.
                this.state = SearchEngineState.READY;
            }
        }

        /// <summary>
        /// The get phones filtered matches.
        /// </summary>
        /// <param name="orginalBlocks">
        /// The orginal blocks.
        /// </param>
        private Dictionary<Contact, List<List<SearchMatch>>> GetPhonesFilteredMatches(List<string> orginalBlocks)
        {
            // Builds, for each contact with a matching phone, a list parallel to that contact's
            // phones holding the merged matches of each matched phone and null elsewhere. For
            // phones [A, B, C] where only B matched, the entry is [null, matches of B, null]. The
            // first pass gathers matched phones and their raw matches from the phone sub-engine;
            // the second maps them to owners through indexByPhoneId.
            var contacts = new Dictionary<Contact, List<List<SearchMatch>>>();
            var phones = new List<Contact.Phone>();
            var indexedPhones = new Dictionary<string, List<SearchMatch>>();

            foreach (var chars in orginalBlocks)
            {
                SearchRequest phoneRequest = new SearchRequest(chars, SearchVertical.CONTACT, 5, null);
                this.mPhoneSearchEngine.Search(phoneRequest);
                if (phoneRequest.response.results != null && phoneRequest.response.results.Count > 0)
                {
                    // Sub-engine results come in groups of four: entry 0 of each group is the
                    // phone id, looked up again with SearchById, and entry 3 is its list of
                    // matches.
                    for (int phoneRequestIndex = 0; phoneRequestIndex < phoneRequest.response.results.Count;
                         phoneRequestIndex += 4)
                    {
                        var phone = this.mPhoneSearchEngine.SearchById((string)phoneRequest.response.results[phoneRequestIndex]);
                        if (phone != null)
                        {
                            // The first block to hit a phone stores the match list taken from its
                            // response; later blocks append their matches to that same list, so
                            // all blocks' matches reach the merge below.
                            if (!phones.Contains(phone))
                            {
                                phones.Add(phone);
                                indexedPhones.Add(
                                    phone._id, (List<SearchMatch>)phoneRequest.response.results[phoneRequestIndex + 3]);
                            }
                            else
                            {
                                indexedPhones[phone._id].AddRange(
                                    (List<SearchMatch>)phoneRequest.response.results[phoneRequestIndex + 3]);
                            }
                        }
                    }
                }
            }

            for (int i = 0; i < phones.Count; i++)
            {
                Contact.Phone phone = phones[i];
                // Phones without an id, or whose id no indexed contact owns, are dropped.
                if (!string.IsNullOrEmpty(phone._id) && this.indexByPhoneId.ContainsKey(phone._id))
                {
                    if (!contacts.ContainsKey(this.indexByPhoneId[phone._id]))
                    {
                        var filteredMatches = new List<List<SearchMatch>>();
                        for (int j = 0; j < this.indexByPhoneId[phone._id].phones.Count; j++)
                        {
                            filteredMatches.Add(null);
                        }

                        // IndexOf finds the phone's slot in its owner's phones; Matcher.Merge
                        // combines the matches gathered across blocks for that phone.
                        filteredMatches[this.indexByPhoneId[phone._id].phones.IndexOf(phone)] =
                            Matcher<Contact.Phone>.Merge(indexedPhones[phone._id]);
                        contacts.Add(this.indexByPhoneId[phone._id], filteredMatches);
                    }
                    else
                    {
                        // A second matched phone of the same contact fills its own slot in the
                        // list already stored for that contact.
                        contacts[this.indexByPhoneId[phone._id]][
                            this.indexByPhoneId[phone._id].phones.IndexOf(phone)] =
                            Matcher<Contact.Phone>.Merge(indexedPhones[phone._id]);
                    }
                }
            }

            return contacts;
        }

        /// <summary>
        /// The get emails filtered matches.
        /// </summary>
        /// <param name="orginalBlocks">
        /// The orginal blocks.
        /// </param>
        private Dictionary<Contact, List<List<SearchMatch>>> GetEmailsFilteredMatches(List<string> orginalBlocks)
        {
            // Same two-pass shape as GetPhonesFilteredMatches, producing per contact a list
            // parallel to its e-mails. Matches are already merged in the first pass, so the second
            // pass stores them as they are.
            var contacts = new Dictionary<Contact, List<List<SearchMatch>>>();
            var emails = new List<Contact.Email>();
            var indexedEmails = new Dictionary<string, List<SearchMatch>>();

            foreach (var chars in orginalBlocks)
            {
                SearchRequest EmailRequest = new SearchRequest(chars, SearchVertical.CONTACT, 3, null);
                this.mEmailSearchEngine.Search(EmailRequest);
                if (EmailRequest.response.results != null && EmailRequest.response.results.Count > 0)
                {
                    // Read in groups of four as for phones: entry 0 is the e-mail id, entry 3 its
                    // matches.
                    for (int EmailRequestIndex = 0; EmailRequestIndex < EmailRequest.response.results.Count;
                         EmailRequestIndex += 4)
                    {
                        var email =
                            this.mEmailSearchEngine.SearchById((string)EmailRequest.response.results[EmailRequestIndex]);
                        if (email != null)
                        {
                            // Unlike phones, e-mail matches are merged as each block arrives. A
                            // hit with null matches for an id already seen adds nothing.
                            if (indexedEmails.ContainsKey(email._id) && ((List<SearchMatch>)EmailRequest.response.results[EmailRequestIndex + 3] != null))
                            {
                                var mergeEmail = new List<SearchMatch>(indexedEmails[email._id]);
                                mergeEmail.AddRange((List<SearchMatch>)EmailRequest.response.results[EmailRequestIndex + 3]);
                                indexedEmails[email._id] = Matcher<Contact.Email>.Merge(mergeEmail);
                            }
                            else if (!indexedEmails.ContainsKey(email._id))
                            {
                                emails.Add(email);
                                indexedEmails.Add(
                                    email._id, (List<SearchMatch>)EmailRequest.response.results[EmailRequestIndex + 3]);
                            }
                        }
                    }
                }
            }

            for (int i = 0; i < emails.Count; i++)
            {
                Contact.Email email = emails[i];
                // E-mails without an id, or with no owner in indexByEmailId, are dropped, as with
                // phones.
                if (!string.IsNullOrEmpty(email._id) && this.indexByEmailId.ContainsKey(email._id))
                {
                    if (!contacts.ContainsKey(this.indexByEmailId[email._id]))
                    {
                        var filteredMatches = new List<List<SearchMatch>>();
                        for (int j = 0; j < this.indexByEmailId[email._id].emails.Count; j++)
                        {
                            filteredMatches.Add(null);
                        }

                        // The stored list is the same object kept in indexedEmails, not a copy.
                        filteredMatches[this.indexByEmailId[email._id].emails.IndexOf(email)] =
                            indexedEmails[email._id];
                        contacts.Add(this.indexByEmailId[email._id], filteredMatches);
                    }
                    else
                    {
                        contacts[this.indexByEmailId[email._id]][
                            this.indexByEmailId[email._id].emails.IndexOf(email)] = indexedEmails[email._id];
                    }
                }
            }

            return contacts;
        }

        /// <summary>
        /// 在优化搜索速度的情况下建立联系人信息的索引
        /// </summary>
        public override void BuildIndex()
        {
            // Runs inside BuildIndexAsync, which already holds mLockObject; Monitor locks are
            // reentrant, so taking it again here does not block. Any exception is logged and
            // swallowed, leaving the indexes partly filled, and BuildIndexAsync then still loads
            // the sub-engines and reports READY.
            try
            {
                lock (mLockObject)
                {
                    foreach (Contact contact in mData)
                    {
                        // Contacts without a name value are left out of the name index, so
                        // contacts returned by name lookups always have one.
                        if (contact.name != null && !string.IsNullOrEmpty(contact.name.value))
                        {
                            this.indexByName.Insert(contact.name.value, contact);
                        }

                        if (contact.phones != null && contact.phones.Count > 0)
                        {
                            foreach (Contact.Phone phone in contact.phones)
                            {
                                // Empty or already-seen ids are skipped, so an id keeps the first
                                // contact that owns it.
                                if (!string.IsNullOrEmpty(phone._id) && !this.indexByPhoneId.ContainsKey(phone._id))
                                {
                                    this.indexByPhoneId.Add(phone._id, contact);
                                }
                            }
                        }

                        if (contact.emails != null && contact.emails.Count > 0)
                        {
                            foreach (Contact.Email email in contact.emails)
                            {
                                if (!string.IsNullOrEmpty(email._id) && !this.indexByEmailId.ContainsKey(email._id))
                                {
                                    this.indexByEmailId.Add(email._id, contact);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The exception's message and stack trace are logged under the [Contact] tag;
                // nothing is rethrown.
                LogEx.TRACE("[Contact]", e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// The build inner engine async.
        /// </summary>
        /// <param name="stateInfo">
        /// The state info.
        /// </param>
        private void BuildIndexAsync(object stateInfo)
        {
            // The phone and e-mail engines are replaced only after the name index is built. State
            // is set to READY last, so a search never sees half-built sub-engines. Builds run one
            // at a time under the cache lock, each from empty indexes, as a second load queues a
            // second build.
            lock (mLockObject)
            {
                this.indexByName.Clear();
                this.indexByPhoneId.Clear();
                this.indexByEmailId.Clear();
                this.state = SearchEngineState.BUILDINDEX;
                this.BuildIndex();
                // The sub-engines are loaded from the current mData, with phones and e-mails in
                // mData order and duplicate ids included.
                this.mPhoneSearchEngine = PhoneSearchEngine.Load(this.ExtractPhones());
                this.mEmailSearchEngine = EmailSearchEngine.Load(this.ExtractEmails());

                this.state = SearchEngineState.READY;
            }
        }

        /// <summary>
        /// The extract phones.
        /// </summary>
        /// <returns>
        /// The <see cref="List{Phone}"/>.
        /// </returns>
        private List<Contact.Phone> ExtractPhones()
        {
            // Flattens the phones of every contact in mData order, skipping contacts with no list;
            // unlike indexByPhoneId it keeps duplicate ids. It relocks mLockObject, which is
            // reentrant when called from BuildIndexAsync.
            var phones = new List<Contact.Phone>();
            lock (mLockObject)
            {
                foreach (Contact contact in mData)
                {
                    if (contact.phones != null && contact.phones.Count > 0)
                    {
                        phones.AddRange(contact.phones);
                    }
                }
            }

            return phones;
        }

        /// <summary>
        /// The extract emails.
        /// </summary>
        /// <returns>
        /// The <see cref="List{Email}"/>.
        /// </returns>
        private List<Contact.Email> ExtractEmails()
        {
            // Same as ExtractPhones, for e-mail lists.
            var emails = new List<Contact.Email>();
            lock (mLockObject)
            {
                foreach (Contact contact in mData)
                {
                    if (contact.emails != null && contact.emails.Count > 0)
                    {
                        emails.AddRange(contact.emails);
                    }
                }
            }

            return emails;
        }

        /// <summary>
        /// The get name filtered matches.
        /// </summary>
        /// <param name="contactNameMatches">
        /// The contact name matches.
        /// </param>
        /// <param name="keywordBlocks">
        /// The keyword blocks.
        /// </param>
        /// <param name="orginalBlocks">
        /// The orginal blocks.
        /// </param>
        /// <param name="chnFlags">
        /// The chinese flags.
        /// </param>
        private List<Dictionary<Contact, List<SearchMatch>>> GetNameFilteredMatches(
            ref Dictionary<Contact, List<SearchMatch>> contactNameMatches, List<string> keywordBlocks, List<string> orginalBlocks, List<bool> chnFlags)
        {
            // Returns one dictionary per block and adds every match found to contactNameMatches.
            // Within a block three lookups are ORed: a non-Chinese block is looked up as a whole
            // key; a Chinese block is looked up as a whole key but kept only if the lowercased
            // name contains the block as typed; and a non-Chinese block is also looked up by its
            // first character, keeping names that contain the whole block.
            var nameFilteredMatches = new List<Dictionary<Contact, List<SearchMatch>>>();

            for (int i = 0; i < keywordBlocks.Count; i++)
            {
                Dictionary<Contact, List<SearchMatch>> filterdResult =
                    new Dictionary<Contact, List<SearchMatch>>(); // OR合并
                // Each entry of the index lookup is a contact paired with its match list, copied
                // into this block's result and into the overall matches.
                if (this.indexByName.ContainsKey(keywordBlocks[i]) && !chnFlags[i])
                {
                    AddMatches(indexByName[keywordBlocks[i]], ref filterdResult);
                    foreach (var contact in this.indexByName[keywordBlocks[i]])
                    {
                        Matcher<Contact>.AddMatch(ref contactNameMatches, contact.Key, contact.Value);
                    }
                }

                // Chinese blocks are confirmed against the name text rather than taken from the
                // index key alone, so entries whose lowercased name lacks the typed block are left
                // out.
                if (this.indexByName.ContainsKey(keywordBlocks[i]) && chnFlags[i])
                {
                    // 如果是中文,需要逐个比较拼音和简拼是否匹配用户输入
                    var match = new Dictionary<Contact, List<SearchMatch>>();
                    foreach (var contact in this.indexByName[keywordBlocks[i]])
                    {
                        if (contact.Key.name.value.ToLower().Contains(orginalBlocks[i]))
                        {
                            var matches = Matcher<Contact>.Match(contact.Key.name.value, orginalBlocks[i]);
                            match.Add(contact.Key, matches);
                        }
                    }

                    if (match.Count > 0)
                    {
                        AddMatches(match, ref filterdResult);
                        foreach (var contact in match)
                        {
                            Matcher<Contact>.AddMatch(ref contactNameMatches, contact.Key, contact.Value);
                        }
                    }
                }

                // 与keywordBlocks中第0个字符串开头匹配
                if (this.indexByName.ContainsKey(keywordBlocks[i].Substring(0, 1)) && !chnFlags[i])
                {
                    var searchResult = this.indexByName[keywordBlocks[i].Substring(0, 1)];
                    var match = new Dictionary<Contact, List<SearchMatch>>();
                    foreach (var contact in searchResult)
                    {
                        if (contact.Key.name.value.ToLower().Contains(keywordBlocks[i]))
                        {
                            var matches = Matcher<Contact>.Match(contact.Key.name.value, keywordBlocks[i]);
                            match.Add(contact.Key, matches);
                        }
                    }

                    if (match.Count > 0)
                    {
                        AddMatches(match, ref filterdResult);
                        foreach (var contact in match)
                        {
                            Matcher<Contact>.AddMatch(ref contactNameMatches, contact.Key, contact.Value);
                        }
                    }
                }

                // A block with no hits still adds an empty dictionary, keeping one entry per
                // block.
                nameFilteredMatches.Add(filterdResult);
            }

            return nameFilteredMatches;
        }

        /// <summary>
        /// The copy matches.
        /// </summary>
        /// <param name="source">
        /// 需要拷贝的源
        /// </param>
        /// <param name="destination">
        /// 目标
        /// </param>
        private void AddMatches(Dictionary<Contact, List<SearchMatch>> source, ref Dictionary<Contact, List<SearchMatch>> destination)
        {
            // Appends the source matches of each contact to destination, first creating the entry
            // or replacing a null one with an empty list. A null source adds nothing; a null match
            // list still leaves the contact present with an empty list.
            if (source != null)
            {
                foreach (var r in source)
                {
                    if (!destination.ContainsKey(r.Key))
                    {
                        destination.Add(r.Key, new List<SearchMatch>());
                    }


                    if (destination[r.Key] == null)
                    {
                        destination[r.Key] = new List<SearchMatch>();
                    }

                    if (r.Value != null)
                    {
                        destination[r.Key].AddRange(r.Value);
                    }
                }
            }
        }

        /// <summary>
        /// The filter contacts.
        /// </summary>
        /// <param name="request">
        /// 搜索条件
        /// </param>
        /// <param name="contacts">
        /// 需要过滤的联系人
        /// </param>
        /// <returns>
        /// 过滤后的集合
        /// </returns>
        private List<Contact> FilterContacts(SearchRequest request, List<Contact> contacts)
        {
            // A contact passes only if every filter accepts it. With no filters the input list
            // itself is returned, not a copy, which for an empty keyword is mData.
            List<Contact> filteredContacts = null;
            if (request.filters != null && request.filters.Count != 0)
            {
                filteredContacts = new List<Contact>();
                foreach (Contact Contact in contacts)
                {
                    bool filtered = false;
                    foreach (var filter in request.filters)
                    {
                        // The first rejecting filter ends the check for that contact.
                        if (!this.TestFilter(filter, Contact))
                        {
                            filtered = true;
                            break;
                        }
                    }

                    if (!filtered)
                    {
                        filteredContacts.Add(Contact);
                    }
                }
            }
            else
            {
                filteredContacts = contacts;
            }

            return filteredContacts;
        }

        /// <summary>
        /// The test filter.
        /// </summary>
        /// <param name="filter">
        /// 搜索的过滤条件
        /// </param>
        /// <param name="contact">
        /// 待过滤的联系人
        /// </param>
        /// <returns>
        /// 是否匹配过滤条件
        /// </returns>
        private bool TestFilter(SearchFilter filter, Contact contact)
        {
            // Only GROUPID and ACCOUNT with EQ or NEQ can reject; any other filter type or
            // operator accepts every contact.
            var filterType = (ContactFilter)filter.filter;
            switch (filterType)
            {
                case ContactFilter.GROUPID:
                    switch (filter.op)
                    {
                        case SearchFilterOperator.EQ:
                            return this.TestGroupId(contact, filter.content);
                        case SearchFilterOperator.NEQ:
                            return !this.TestGroupId(contact, filter.content);
                    }

                    break;
                case ContactFilter.ACCOUNT:
                    switch (filter.op)
                    {
                        case SearchFilterOperator.EQ:
                            return this.TestAccount(contact, filter.content);
                        case SearchFilterOperator.NEQ:
                            return !this.TestAccount(contact, filter.content);
                    }

                    break;
            }

            return true;
        }

        /// <summary>
        /// 进行联系人的分组Id过滤
        /// 当group为all的时候代表所有的联系人都参与过滤
        /// </summary>
        /// <param name="contact">
        /// 待判定的联系人
        /// </param>
        /// <param name="groupId">
        /// 分组ID
        /// </param>
        /// <returns>
        /// 是否属于某个分组的成员，匹配返回true，否则返回false
        /// </returns>
        private bool TestGroupId(Contact contact, string groupId)
        {
            // Three group ids are special: "all" accepts everyone, "star" accepts contacts whose
            // person record has starred "1", and "often" accepts a times_contacted above zero, an
            // empty value counting as 0. Any other id is matched against the contact's group
            // memberships.
            if (groupId == "all")
            {
                return true;
            }

            if (groupId == "star")
            {
                return contact.person != null && contact.person.starred == "1";
            }

            if (groupId == "often")
            {
                // A non-numeric times_contacted throws here. A contact without a person record is
                // neither starred nor often contacted.
                return contact.person != null && int.Parse(string.IsNullOrEmpty(contact.person.times_contacted) ? "0" : contact.person.times_contacted) > 0;
            }

            // No membership list means the contact belongs to no ordinary group.
            if (contact.groupsMember == null)
            {
                return false;
            }

            foreach (var member in contact.groupsMember)
            {
                if (member.group_id == groupId)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 进行联系人的帐户过滤
        /// 当account为all的时候代表所有的联系人都参与过滤
        /// </summary>
        /// <param name="contact">
        /// 待判定的联系人
        /// </param>
        /// <param name="accountName">
        /// 帐户
        /// </param>
        /// <returns>
        /// 是否属于某个帐户，匹配返回true，否则返回false
        /// </returns>
        private bool TestAccount(Contact contact, string accountName)
        {
            // 过滤的帐户是all的时候,表示过滤所有的联系人
            if (string.IsNullOrEmpty(accountName) || accountName == ContactAccount.ALL_ACCOUNT_NAME)
            {
                return true;
            }

            // A contact without a person record matches no named account.
            if (contact.person != null && contact.person.account_name == accountName)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The rank.
        /// </summary>
        /// <param name="contacts">
        /// The contacts.
        /// </param>
        /// <param name="nameMatches">
        /// The name matches.
        /// </param>
        /// <param name="phoneMatches">
        /// The phone matches.
        /// </param>
        /// <param name="emailMatches">
        /// The email matches.
        /// </param>
        private static void Rank(
            ref List<Contact> contacts,
            ref List<List<SearchMatch>> nameMatches,
            ref Dictionary<Contact, List<List<SearchMatch>>> phoneMatches,
            ref Dictionary<Contact, List<List<SearchMatch>>> emailMatches)
        {
            // Requires nameMatches to hold an entry for each index of contacts, entry i for
            // contact i; a shorter list makes nameMatches[i] throw before sorting.
            var nameMatchesByContact = new Dictionary<Contact, List<SearchMatch>>();
            for (int i = 0; i < contacts.Count; i++)
            {
                if (contacts[i] != null)
                {
                    // Only the first occurrence of a contact keeps its name matches. This keeps nameMatchesByContact
                    // one-to-one with the contacts that get sorted.
                    if (!nameMatchesByContact.ContainsKey(contacts[i]))
                    {
                        nameMatchesByContact.Add(contacts[i], nameMatches[i]);
                    }
                }
            }

            // Sorting reorders contacts only, so the name matches are kept in nameMatchesByContact by contact and
            // then rebuilt in the new order afterwards.
            contacts.Sort(new ContactRanker(nameMatchesByContact, phoneMatches, emailMatches));

            // If a contact has no entry in nameMatchesByContact (for example a null entry in the list), the lookup
            // throws. The empty catch then leaves nameMatches only partly rebuilt, so it can be
            // shorter than contacts.
            try
            {
                // Clears and refills the caller's own list, passed by reference from Search; no
                // new list is made.
                nameMatches.Clear();
                foreach (Contact contact in contacts)
                {
                    nameMatches.Add(nameMatchesByContact[contact]);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The limit result.
        /// </summary>
        /// <param name="request">
        /// The request.
        /// </param>
        /// <param name="result">
        /// The result.
        /// </param>
        /// <param name="nameFinalMatchs">
        /// The name final matchs.
        /// </param>
        /// <param name="phonesFinalMatchs">
        /// The phones final matchs.
        /// </param>
        /// <param name="emailsFinalMatchs">
        /// The emails final matchs.
        /// </param>
        private static void LimitResult(
            SearchRequest request,
            List<Contact> result,
            List<List<SearchMatch>> nameFinalMatchs,
            Dictionary<Contact, List<List<SearchMatch>>> phonesFinalMatchs, 
            Dictionary<Contact, List<List<SearchMatch>>> emailsFinalMatchs)
        {
            // Writes each contact, in ranked order, as consecutive pairs of field value and
            // matches for each projection bit set, in the fixed order PERSON, NAME, COMPANY,
            // PHONE, EMAIL, ADDRESS, IM, PHOTO, GROUPMEMBER, NOTE, NICKNAME. Only name, phone and
            // e-mail carry matches; other pairs end in null. With NAME and PHONE set, each contact
            // takes four entries: name, name matches, phones, phone matches. Every contact in
            // result is written; no count from the request trims it.
            for (int i = 0; i < result.Count; i++)
            {
                if ((request.projections & (int)ContactSearchProjection.PERSON) == (int)ContactSearchProjection.PERSON)
                {
                    request.response.results.Add(result[i].person);
                    request.response.results.Add(null);
                }

                if ((request.projections & (int)ContactSearchProjection.NAME) == (int)ContactSearchProjection.NAME)
                {
                    request.response.results.Add(result[i].name);
                    request.response.results.Add(nameFinalMatchs[i]);
                }

                if ((request.projections & (int)ContactSearchProjection.COMPANY) == (int)ContactSearchProjection.COMPANY)
                {
                    request.response.results.Add(result[i].companies);
                    request.response.results.Add(null);
                }

                if ((request.projections & (int)ContactSearchProjection.PHONE) == (int)ContactSearchProjection.PHONE)
                {
                    request.response.results.Add(result[i].phones);
                    List<List<SearchMatch>> phonesFilteredMatches = null;
                    // Phone matches are null for contacts that matched only by name or e-mail, or
                    // that came in through an empty keyword.
                    if (phonesFinalMatchs.ContainsKey(result[i]))
                    {
                        phonesFilteredMatches = phonesFinalMatchs[result[i]];
                    }

                    request.response.results.Add(phonesFilteredMatches);
                }

                if ((request.projections & (int)ContactSearchProjection.EMAIL) == (int)ContactSearchProjection.EMAIL)
                {
                    request.response.results.Add(result[i].emails);
                    List<List<SearchMatch>> emailsFilteredMatches = null;
                    if (emailsFinalMatchs.ContainsKey(result[i]))
                    {
                        emailsFilteredMatches = emailsFinalMatchs[result[i]];
                    }

                    request.response.results.Add(emailsFilteredMatches);
                }

                if ((request.projections & (int)ContactSearchProjection.ADDRESS) == (int)ContactSearchProjection.ADDRESS)
                {
                    request.response.results.Add(result[i].addresses);
                    request.response.results.Add(null);
                }

                if ((request.projections & (int)ContactSearchProjection.IM) == (int)ContactSearchProjection.IM)
                {
                    request.response.results.Add(result[i].ims);
                    request.response.results.Add(null);
                }

                if ((request.projections & (int)ContactSearchProjection.PHOTO) == (int)ContactSearchProjection.PHOTO)
                {
                    request.response.results.Add(result[i].photos);
                    request.response.results.Add(null);
                }

                if ((request.projections & (int)ContactSearchProjection.GROUPMEMBER) == (int)ContactSearchProjection.GROUPMEMBER)
                {
                    request.response.results.Add(result[i].groupsMember);
                    request.response.results.Add(null);
                }

                if ((request.projections & (int)ContactSearchProjection.NOTE) == (int)ContactSearchProjection.NOTE)
                {
                    request.response.results.Add(result[i].note);
                    request.response.results.Add(null);
                }

                if ((request.projections & (int)ContactSearchProjection.NICKNAME) == (int)ContactSearchProjection.NICKNAME)
                {
                    request.response.results.Add(result[i].nickname);
                    request.response.results.Add(null);
                }
            }
        }

        #endregion

        /// <summary>
        /// 排序算法
        /// </summary>
        public class ContactRanker : IComparer<Contact>
        {
            #region Fields

            /// <summary>
            /// Name matches per contact, as rebuilt by Rank from the parallel lists.
            /// </summary>
            private Dictionary<Contact, List<SearchMatch>> mNameMatches;
           
            /// <summary>
            /// Per contact, one match list per phone slot, null for phones that did not match.
            /// </summary>
            private Dictionary<Contact, List<List<SearchMatch>>> mPhoneMatches;
            
            /// <summary>
            /// Per contact, one match list per e-mail slot, null for addresses that did not match.
            /// </summary>
            private Dictionary<Contact, List<List<SearchMatch>>> mEmailMatches;

            #endregion

            #region Constructors and Destructors

            /// <summary>
            /// 构造方法
            /// </summary>
            /// <param name="contactNameMatches">
            /// name字段的匹配关系
            /// </param>
            /// <param name="contactPhoneMatches">
            /// 电话字段的匹配关系
            /// </param>
            /// <param name="contactEmailMatches">
            /// 邮件字段的匹配关系
            /// </param>
            public ContactRanker(
                Dictionary<Contact, List<SearchMatch>> contactNameMatches, 
                Dictionary<Contact, List<List<SearchMatch>>> contactPhoneMatches, 
                Dictionary<Contact, List<List<SearchMatch>>> contactEmailMatches)
            {
                // The dictionaries are stored as given, not copied, so Score reads the caller's
                // own data during a sort.
                this.mNameMatches = contactNameMatches;
                this.mPhoneMatches = contactPhoneMatches;
                this.mEmailMatches = contactEmailMatches;
            }

            #endregion

            #region Public Methods and Operators

            /// <summary>
            /// The compare.
            /// </summary>
            /// <param name="x">
            /// The x.
            /// </param>
            /// <param name="y">
            /// The y.
            /// </param>
            /// <returns>
            /// The <see cref="int"/>.
            /// </returns>
            public int Compare(Contact x, Contact y)
            {
                // Orders higher scores first, giving a descending sort. Scores are recomputed on
                // every comparison, not cached; equal scores compare as 0, and List.Sort is
                // unstable, so tied contacts have no fixed order.
                var xScore = this.Score(x);
                var yScore = this.Score(y);

                // The score of contact x is higher than the one of contact y
                if (xScore > yScore)
                {
                    return -1;
                }

                // Both contacts have the same score
                if (xScore == yScore)
                {
                    return 0;
                }

                return 1;
            }

            #endregion

            #region Methods

            /// <summary>
            /// The score.
            /// </summary>
            /// <param name="contact">
            /// The contact.
            /// </param>
            /// <returns>
            /// The <see cref="int"/>.
            /// </returns>
            private int Score(Contact contact)
            {
                // Weights: each time contacted counts 1000, each name match 100, each phone match
                // 10 and each e-mail match 1. For times_contacted "2", three name matches and one
                // phone with two matches, the score is 2000 + 300 + 20 = 2320. A times_contacted
                // that does not parse simply adds nothing here, unlike the int.Parse in
                // TestGroupId.
                int r = 0;

                if (contact.person != null && !string.IsNullOrEmpty(contact.person.times_contacted))
                {
                    int t = 0;
                    if (int.TryParse(contact.person.times_contacted, out t))
                    {
                        r += t * 1000;
                    }
                }

                if (this.mNameMatches.ContainsKey(contact))
                {
                    var c = this.mNameMatches[contact];
                    if (c != null)
                    {
                        r += c.Count * 100;
                    }
                }

                if (this.mPhoneMatches.ContainsKey(contact))
                {
                    var matches = this.mPhoneMatches[contact];
                    if (matches != null)
                    {
                        foreach (var match in matches)
                        {
                            if (match != null)
                            {
                                // Each matched phone adds 10 per match it holds; null slots for
                                // unmatched phones add nothing.
                                r += match.Count * 10;
                            }
                        }
                    }
                }

                if (this.mEmailMatches.ContainsKey(contact))
                {
                    var matches = this.mEmailMatches[contact];
                    if (matches != null)
                    {
                        foreach (var match in matches)
                        {
                            if (match != null)
                            {
                                r += match.Count;
                            }
                        }
                    }
                }

                return r;
            }

            #endregion
        }
    }
}
