/*
 * A single shared registry of e-book providers keyed by provider id, which runs catalogue queries
 * (category browsing, search, ranking, recommendation and book metadata) on thread-pool threads
 * and reports results through events. Each of the five asynchronous query methods checks the
 * provider id under the mProviders lock and builds a context holding a fresh message id, the
 * request values and callbacks that raise the matching Finished or Error event. It stores that
 * context through SwitchContext, which stops the earlier context of the same kind, and then queues
 * Query. Query picks a branch by the context's runtime type and calls the provider. GetBookContent
 * is the one content call that runs on the caller's thread.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using DALMEVIA.PCSuit.View.EBook.Model;

namespace DALMEVIA.PCSuit.View.EBook.BookProvider
{
    /// <summary>
    /// Only the static field below creates instances, because the constructor is private, so
    /// callers reach the store through GetInstance.
    /// </summary>
    class BookStore
    {
        /// <summary>
        /// Built by the static field initializer, so the constructor, and with it the background
        /// provider setup in Initialize, runs when the type is first used.
        /// </summary>
        private static BookStore mInstance = new BookStore();

        /// <summary>
        /// Lock object that Initialize tries to enter before it queues the provider setup.
        /// </summary>
        private object mInitalizedLock = new object();
        /// <summary>
        /// Guards mCurrentMessageId so that each increment, wrap and read happens as one step.
        /// </summary>
        private object mLock = new object();
        /// <summary>
        /// Guards the five context slots while SwitchContext replaces one of them.
        /// </summary>
        private object mQueryLock = new object();
        /// <summary>
        /// Last message id handed out; it starts at 0, so the first id is 1.
        /// </summary>
        private volatile int mCurrentMessageId;
        private volatile bool mInitializing = false;

        /// <summary>
        /// Registered providers by ProviderId; the dictionary also serves as its own lock object
        /// for most reads and writes in this class.
        /// </summary>
        private Dictionary<String, BaseProvider> mProviders = new Dictionary<string, BaseProvider>();
        /// <summary>
        /// Returns null for an unknown id instead of throwing; the lookup is done under the
        /// mProviders lock.
        /// </summary>
        public BaseProvider this[String providerId]
        {
            get
            {
                BaseProvider provider = null;
                lock (mProviders)
                {
                    if (mProviders.ContainsKey(providerId))
                    {
                        provider = mProviders[providerId];
                    }
                }
                return provider;
            }
        }

        /// <summary>
        /// One slot per query kind holding the most recent context of that kind; a new request of
        /// the same kind stops the one held here before taking its place.
        /// </summary>
        private CategorizeContext mCategorizeContext;
        private RankContext mRankContext;
        private SearchContext mSearchContext;
        private RecommendContext mRecommendContext;
        private GetMetadataContext mGetMetadataContext;

        /// <summary>
        /// Initialize only queues work, so the constructor returns before any provider is
        /// registered; query methods called in that window find no provider and return false.
        /// </summary>
        private BookStore()
        {
            Initialize();
        }

        /// <summary>
        /// Produces ids from 1 up to Int32.MaxValue - 2 and then starts again at 1, so an id is
        /// never 0 and the increment never overflows.
        /// </summary>
        private int GetNextMessageId()
        {
            int msgId;

            lock (mLock)
            {
                mCurrentMessageId++;
                // Example: from 2147483645 the increment gives 2147483646, which equals MaxValue -
                // 1, so the counter is reset and this call returns 1.
                if (mCurrentMessageId == System.Int32.MaxValue - 1)
                {
                    mCurrentMessageId = 1;
                }

                msgId = mCurrentMessageId;
            }

            return msgId;
        }

        /// <summary>
        /// Registers the built-in provider on a thread-pool thread, so constructing the store does
        /// not wait on the provider's own setup.
        /// </summary>
        private void Initialize()
        {
            try
            {
                // Waits at most one millisecond for the lock; if the lock is not taken, no
                // provider setup is queued.
                if (Monitor.TryEnter(mInitalizedLock, 1))
                {
                    ThreadPool.QueueUserWorkItem((state) =>
                    {
                        SinaProvider provider = new SinaProvider();
                        // A provider that reports it is not Ready is dropped and never registered.
                        if (provider.Ready)
                        {
                            lock (mProviders)
                            {
                                // Hooks the provider's progress event before adding it, so
                                // progress from this provider is forwarded as soon as it can be
                                // looked up.
                                provider.GetContentProgressChanged += GetContentProgressChanged;
                                mProviders.Add(provider.ProviderId, provider);
                            }
                        }
                    });
                }
            }
            finally
            {
                Monitor.Exit(mInitalizedLock);
            }
        }

        /// <summary>
        /// Forwards a provider's progress report as a new FetchProgressArgs with this store as the
        /// sender, keeping the provider's task id.
        /// </summary>
        private void GetContentProgressChanged(object sender, FetchProgressArgs e)
        {
            OnFetchProgressChanged(e.TaskID, e.TotalSize, e.FetchSize, e.Percentage, e.Speed);
        }

        /// <summary>
        /// Stores the new context in the slot for its runtime type, after calling Stop on the
        /// context it replaces; with null no branch matches, so every slot is left as it was.
        /// </summary>
        private void SwitchContext(QueryContext context)
        {
            lock (mQueryLock)
            {
                if (context is CategorizeContext)
                {
                    if (null != mCategorizeContext)
                    {
                        mCategorizeContext.Stop();
                    }

                    mCategorizeContext = context as CategorizeContext;
                }
                else if (context is SearchContext)
                {
                    if (null != mSearchContext)
                    {
                        mSearchContext.Stop();
                    }

                    mSearchContext = context as SearchContext;
                }
                else if (context is RankContext)
                {
                    if (null != mRankContext)
                    {
                        mRankContext.Stop();
                    }
                    mRankContext = context as RankContext;
                }
                else if (context is RecommendContext)
                {
                    if (null != mRecommendContext)
                    {
                        mRecommendContext.Stop();
                    }

                    mRecommendContext = context as RecommendContext;
                }
                else if (context is GetMetadataContext)
                {
                    if (null != mGetMetadataContext)
                    {
                        mGetMetadataContext.Stop();
                    }

                    mGetMetadataContext = context as GetMetadataContext;
                }
            }
        }

        /// <summary>
        /// mInstance is already set by the static initializer, so this normally returns that same
        /// object.
        /// </summary>
        public static BookStore GetInstance()
        {
            if (null == mInstance)
            {
                mInstance = new BookStore();
            }

            return mInstance;
        }

        /// <summary>
        /// These events are raised from Query's callbacks, so handlers run on thread-pool threads,
        /// not on the thread that started the request.
        /// </summary>
        public event EventHandler<QueryFinishArgs> CategorizeFinished;
        private void OnCategorizeFinished(List<Book> books, int total)
        {
            if (null != CategorizeFinished)
            {
                CategorizeFinished(this, new QueryFinishArgs() { Books = books, Total = total });
            }
        }

        public event EventHandler<QueryErrorArgs> CategorizeError;
        private void OnCategorizeError(QueryErrorCode code, string message)
        {
            if (null != CategorizeError)
            {
                CategorizeError(this, new QueryErrorArgs() { ErrorCode = code, ErrorMessage = message });
            }
        }

        public event EventHandler<QueryFinishArgs> SearchFinished;
        private void OnSearchFinished(List<Book> books, int total)
        {
            if (null != SearchFinished)
            {
                SearchFinished(this, new QueryFinishArgs() { Books = books, Total = total });
            }
        }

        public event EventHandler<QueryErrorArgs> SearchError;
        private void OnSearchError(QueryErrorCode code, string message)
        {
            if (null != SearchError)
            {
                SearchError(this, new QueryErrorArgs() { ErrorCode = code, ErrorMessage = message });
            }
        }

        public event EventHandler<QueryFinishArgs> RankFinished;
        private void OnRankFinished(List<Book> books, int total)
        {
            if (null != RankFinished)
            {
                RankFinished(this, new QueryFinishArgs() { Books = books, Total = total });
            }
        }

        public event EventHandler<QueryErrorArgs> RankError;
        private void OnRankError(QueryErrorCode code, string message)
        {
            if (null != RankError)
            {
                RankError(this, new QueryErrorArgs() { ErrorCode = code, ErrorMessage = message });
            }
        }

        public event EventHandler<QueryFinishArgs> RecommendFinished;
        private void OnRecommendFinished(List<Book> books, int total)
        {
            if (null != RecommendFinished)
            {
                RecommendFinished(this, new QueryFinishArgs() { Books = books, Total = total });
            }
        }

        public event EventHandler<QueryErrorArgs> RecommendError;
        private void OnRecommendError(QueryErrorCode code, string message)
        {
            if (null != RecommendError)
            {
                RecommendError(this, new QueryErrorArgs() { ErrorCode = code, ErrorMessage = message });
            }
        }

        public event EventHandler<GetMetadataFinishArgs> GetBookMetadataFinished;
        private void OnGetBookMetadataFinished(Book book)
        {
            if (null != GetBookMetadataFinished)
            {
                GetBookMetadataFinished(this, new GetMetadataFinishArgs() { Book = book });
            }
        }

        public event EventHandler<QueryErrorArgs> GetBookMetadataError;
        private void OnGetBookMetadataError(QueryErrorCode code, string message)
        {
            if (null != GetBookMetadataError)
            {
                GetBookMetadataError(this, new QueryErrorArgs() { ErrorCode = code, ErrorMessage = message });
            }
        }

        /// <summary>
        /// Raised through OnFetchFinished with the task id and the local path of the fetched file.
        /// </summary>
        public event EventHandler<FetchFinishArgs> FetchFinished;

        private void OnFetchFinished(int msgId, String localFilePath)
        {
            if (null != FetchFinished)
            {
                FetchFinished(this, new FetchFinishArgs() { TaskID = msgId, LocalFilePath = localFilePath });
            }
        }

        public event EventHandler<FetchErrorArgs> FetchError;
        private void OnFetchError(int msgId, FetchErrorCode code, string message)
        {
            if (null != FetchError)
            {
                FetchError(this, new FetchErrorArgs() { TaskID = msgId, ErrorCode = code, ErrorMessage = message });
            }
        }

        /// <summary>
        /// Fed by GetContentProgressChanged with the figures the provider reports, unchanged.
        /// </summary>
        internal event EventHandler<FetchProgressArgs> FetchPrgoressChanged;
        private void OnFetchProgressChanged(int msgId, long totalSize, long fetchSize, double percentage, double speed)
        {
            if (null != FetchPrgoressChanged)
            {
                FetchPrgoressChanged(this, new FetchProgressArgs()
                {
                    TaskID = msgId,
                    TotalSize = totalSize,
                    FetchSize = fetchSize,
                    Percentage = percentage,
                    Speed = speed,
                });
            }
        }

        /// <summary>
        /// Returns false for null or for an id that is already registered, leaving the existing
        /// entry in place; providers added here are not hooked to GetContentProgressChanged the way
        /// the one added in Initialize is.
        /// </summary>
        public bool AddProvider(BaseProvider provider)
        {
            if (null == provider)
            {
                return false;
            }

            bool result = false;
            lock (mProviders)
            {
                if (!mProviders.ContainsKey(provider.ProviderId))
                {
                    mProviders.Add(provider.ProviderId, provider);
                    result = true;
                }
                else
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns false for a null or empty id or an unknown one; contexts already created keep
        /// their own reference to the removed provider.
        /// </summary>
        public bool RemoveProvider(String providerId)
        {
            if (String.IsNullOrEmpty(providerId))
            {
                return false;
            }

            Boolean result = false;
            lock (mProviders)
            {
                if (mProviders.ContainsKey(providerId))
                {
                    mProviders.Remove(providerId);
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns a new list, so callers can change it without touching the registry.
        /// </summary>
        public List<BaseProvider> GetProviders()
        {
            List<BaseProvider> providers = new List<BaseProvider>();
            providers.AddRange(mProviders.Values);
            return providers;
        }

        /// <summary>
        /// Throws for a null or empty id, returns null for an unknown provider, and otherwise
        /// returns the provider's RootCategories.
        /// </summary>
        public List<Category> GetCategories(String provider)
        {
            if (String.IsNullOrEmpty(provider))
            {
                throw new ArgumentNullException("ProviderId");
            }

            List<Category> categories = null;
            if (mProviders.ContainsKey(provider))
            {
                categories = mProviders[provider].RootCategories;
            }

            return categories;
        }

        /// <summary>
        /// Returns true once the request is queued, not when it finishes; the result arrives
        /// through CategorizeFinished or CategorizeError. It returns false when the provider or the
        /// category key is unknown.
        /// </summary>
        public bool Categorize(String provider, String category, int page, int pageSize)
        {
            if (String.IsNullOrEmpty(provider))
            {
                throw new ArgumentNullException("Provider");
            }

            if (String.IsNullOrEmpty(category))
            {
                throw new ArgumentNullException("Category");
            }

            var result = false;
            lock (mProviders)
            {
                // The category key is checked here and checked again in Query, because the
                // provider's Categories can change before the queued work runs.
                if (mProviders.ContainsKey(provider) && mProviders[provider].Categories.ContainsKey(category))
                {
                    // Both callbacks close over this store; the error callback turns the code into
                    // text through ErrorMessage.GetMessage before raising the event.
                    CategorizeContext context = new CategorizeContext()
                    {
                        MsgId = GetNextMessageId(),
                        Cancel = false,
                        Provider = mProviders[provider],
                        Category = category,
                        Page = page,
                        PageSize = pageSize,
                        ErrorCallback = ((code) =>
                        {
                            OnCategorizeError(code, ErrorMessage.GetMessage(code));
                        }),
                        FinishCallback = ((books, total) =>
                        {
                            OnCategorizeFinished(books, total);
                        })
                    };

                    // The context is queued from its slot just after SwitchContext fills it; this
                    // happens inside the mProviders lock, which every request method holds at this
                    // point.
                    SwitchContext(context);
                    ThreadPool.QueueUserWorkItem(Query, mCategorizeContext);

                    result = true;
                }
                else
                {
                    // An unknown provider or category neither starts a query nor raises an event;
                    // the caller learns of it only from the false return value.
                    SwitchContext(null);
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Only the provider id is checked; query is handed to the provider as given, and the
        /// result arrives through SearchFinished or SearchError.
        /// </summary>
        public bool Search(String provider, Query query, int page, int pageSize)
        {
            if (String.IsNullOrEmpty(provider))
            {
                throw new ArgumentNullException("Provider");
            }

            bool result = false;
            lock (mProviders)
            {
                if (mProviders.ContainsKey(provider))
                {
                    SearchContext context = new SearchContext()
                    {
                        Cancel = false,
                        MsgId = GetNextMessageId(),
                        Provider = mProviders[provider],
                        Query = query,
                        Page = page,
                        PageSize = pageSize,
                        FinishCallback = ((books, total) =>
                        {
                            OnSearchFinished(books, total);
                        }),
                        ErrorCallback = ((code) =>
                        {
                            OnSearchError(code, ErrorMessage.GetMessage(code));
                        })
                    };

                    SwitchContext(context);
                    ThreadPool.QueueUserWorkItem(Query, mSearchContext);
                    result = true;
                }
                else
                {
                    SwitchContext(null);
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Same pattern as Categorize without a category check; attribute and period are passed to
        /// the provider's Rank, and results come back through RankFinished or RankError.
        /// </summary>
        public bool Rank(String provider, RankAttribute attribute, RankPeriod period, int page, int pageSize)
        {
            if (String.IsNullOrEmpty(provider))
            {
                throw new ArgumentNullException("Provider");
            }

            bool result = false;
            lock (mProviders)
            {
                if (mProviders.ContainsKey(provider))
                {
                    RankContext context = new RankContext()
                    {
                        Cancel = false,
                        MsgId = GetNextMessageId(),
                        Provider = mProviders[provider],
                        Attribute = attribute,
                        Period = period,
                        Page = page,
                        PageSize = pageSize,
                        FinishCallback = ((books, total) =>
                        {
                            OnRankFinished(books, total);
                        }),
                        ErrorCallback = ((code) =>
                        {
                            OnRankError(code, ErrorMessage.GetMessage(code));
                        }),
                    };

                    SwitchContext(context);
                    ThreadPool.QueueUserWorkItem(Query, mRankContext);
                    result = true;
                }
                else
                {
                    SwitchContext(null);
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Recommends books for the given user id through the provider; results come back through
        /// RecommendFinished or RecommendError.
        /// </summary>
        public bool Recommend(String provider, Guid user, int page, int pageSize)
        {
            if (String.IsNullOrEmpty(provider))
            {
                throw new ArgumentNullException("Provider");
            }

            bool result = false;
            lock (mProviders)
            {
                if (mProviders.ContainsKey(provider))
                {
                    RecommendContext context = new RecommendContext()
                    {
                        Cancel = false,
                        MsgId = GetNextMessageId(),
                        Provider = mProviders[provider],
                        User = user,
                        Page = page,
                        PageSize = pageSize,
                        FinishCallback = ((books, total) =>
                        {
                            OnRecommendFinished(books, total);
                        }),
                        ErrorCallback = ((code) =>
                        {
                            OnRecommendError(code, ErrorMessage.GetMessage(code));
                        })
                    };

                    SwitchContext(context);
                    ThreadPool.QueueUserWorkItem(Query, mRecommendContext);
                    result = true;
                }
                else
                {
                    SwitchContext(null);
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Runs on a thread-pool thread. For every kind it reports PROVIDER_NOT_EXIST when the
        /// context has no provider, the kind's *_FAILED code when the provider returns false, and
        /// *_NOT_SUPPORT when the provider throws NotImplementedException; other exceptions are not
        /// caught here.
        /// </summary>
        private void Query(Object state)
        {
            if (state is CategorizeContext)
            {
                CategorizeContext context = state as CategorizeContext;
                BaseProvider provider = context.Provider;

                if (null != provider)
                {
                    // Category missing at run time gives CATEGORY_NOT_EXIST, separate from the
                    // failure codes that follow.
                    if (provider.Categories.ContainsKey(context.Category))
                    {
                        try
                        {
                            // The key from the request is used to find the Category object, and
                            // the provider is then given that object's CategoryId.
                            Category category = provider.Categories[context.Category];
                            List<Book> books = new List<Book>();
                            int total = 0;

                            // The provider fills books by ref for the requested page and reports
                            // the total through out; both are passed to FinishCallback as they
                            // are.
                            if (provider.Categorize(category.CategoryId, ref books, context.Page, context.PageSize, out total))
                            {
                                if (null != context.FinishCallback)
                                {
                                    context.FinishCallback(books, total);
                                }
                            }
                            else
                            {
                                if (null != context.ErrorCallback)
                                {
                                    context.ErrorCallback(QueryErrorCode.CATEGORY_FAILED);
                                }
                            }
                        }
                        catch (NotImplementedException)
                        {
                            if (null != context.ErrorCallback)
                            {
                                context.ErrorCallback(QueryErrorCode.CATEGORY_NOT_SUPPORT);
                            }
                        }
                    }
                    else
                    {
                        if (null != context.ErrorCallback)
                        {
                            context.ErrorCallback(QueryErrorCode.CATEGORY_NOT_EXIST);
                        }
                    }
                }
                else
                {
                    if (null != context.ErrorCallback)
                    {
                        context.ErrorCallback(QueryErrorCode.PROVIDER_NOT_EXIST);
                    }
                }
            }
            else if (state is SearchContext)
            {
                SearchContext context = state as SearchContext;
                BaseProvider provider = context.Provider;

                if (null != provider)
                {
                    try
                    {
                        List<Book> books = new List<Book>();
                        int total = 0;

                        // Search failures map to SEARCH_FAILED and SEARCH_NOT_SUPPORT, following
                        // the same pattern as the category branch.
                        if (provider.Search(context.Query, ref books, context.Page, context.PageSize, out total))
                        {
                            if (null != context.FinishCallback)
                            {
                                context.FinishCallback(books, total);
                            }
                        }
                        else
                        {
                            if (null != context.ErrorCallback)
                            {
                                context.ErrorCallback(QueryErrorCode.SEARCH_FAILED);
                            }
                        }
                    }
                    catch (NotImplementedException)
                    {
                        if (null != context.ErrorCallback)
                        {
                            context.ErrorCallback(QueryErrorCode.SEARCH_NOT_SUPPORT);
                        }
                    }
                }
                else
                {
                    if (null != context.ErrorCallback)
                    {
                        context.ErrorCallback(QueryErrorCode.PROVIDER_NOT_EXIST);
                    }
                }
            }
            else if (state is RankContext)
            {
                RankContext context = state as RankContext;
                BaseProvider provider = context.Provider;

                if (null != provider)
                {
                    try
                    {
                        List<Book> books = new List<Book>();
                        int total = 0;

                        // Rank failures map to RANK_FAILED and RANK_NOT_SUPPORT.
                        if (provider.Rank(ref books, context.Attribute, context.Period, context.Page, context.PageSize, out total))
                        {
                            if (null != context.FinishCallback)
                            {
                                context.FinishCallback(books, total);
                            }
                        }
                        else
                        {
                            if (null != context.ErrorCallback)
                            {
                                context.ErrorCallback(QueryErrorCode.RANK_FAILED);
                            }
                        }
                    }
                    catch (NotImplementedException)
                    {
                        if (null != context.ErrorCallback)
                        {
                            context.ErrorCallback(QueryErrorCode.RANK_NOT_SUPPORT);
                        }
                    }
                }
                else
                {
                    if (null != context.ErrorCallback)
                    {
                        context.ErrorCallback(QueryErrorCode.PROVIDER_NOT_EXIST);
                    }
                }
            }
            else if (state is RecommendContext)
            {
                RecommendContext context = state as RecommendContext;
                BaseProvider provider = context.Provider;
                if (null != provider)
                {
                    try
                    {
                        List<Book> books = new List<Book>();
                        int total = 0;

                        // Recommendation failures are reported with the SUGGEST_FAILED and
                        // SUGGEST_NOT_SUPPORT codes.
                        if (provider.Recommend(ref books, context.User, context.Page, context.PageSize, out total))
                        {
                            if (null != context.FinishCallback)
                            {
                                context.FinishCallback(books, total);
                            }
                        }
                        else
                        {
                            if (null != context.ErrorCallback)
                            {
                                context.ErrorCallback(QueryErrorCode.SUGGEST_FAILED);
                            }
                        }
                    }
                    catch (NotImplementedException)
                    {
                        if (null != context.ErrorCallback)
                        {
                            context.ErrorCallback(QueryErrorCode.SUGGEST_NOT_SUPPORT);
                        }
                    }
                }
                else
                {
                    if (null != context.ErrorCallback)
                    {
                        context.ErrorCallback(QueryErrorCode.PROVIDER_NOT_EXIST);
                    }
                }
            }
            else if (state is GetMetadataContext)
            {
                GetMetadataContext context = state as GetMetadataContext;
                BaseProvider provider = context.Provider;

                if (null != provider)
                {
                    try
                    {
                        // The provider fills the context's Book by ref, keyed by that book's
                        // BookId, and the finish event carries context.Book as it stands after
                        // this call.
                        if (provider.GetBookMetadata(context.Book.BookId, ref context.Book))
                        {
                            if (null != context.FinishCallback)
                            {
                                context.FinishCallback(context.Book);
                            }
                        }
                        else
                        {
                            if (null != context.ErrorCallback)
                            {
                                context.ErrorCallback(QueryErrorCode.GET_METADATA_FAILED);
                            }
                        }
                    }
                    catch (NotImplementedException)
                    {
                        if (null != context.ErrorCallback)
                        {
                            context.ErrorCallback(QueryErrorCode.GET_METADATA_NOT_SUPPORT);
                        }
                    }
                }
                else
                {
                    if (null != context.ErrorCallback)
                    {
                        context.ErrorCallback(QueryErrorCode.PROVIDER_NOT_EXIST);
                    }
                }
            }
        }

        /// <summary>
        /// Asynchronous despite the ref parameter: the call only queues the request and returns
        /// true, and the filled book is delivered through GetBookMetadataFinished, not through
        /// book.
        /// </summary>
        public bool GetBookMetadata(String provider, ref Book book)
        {
            if (String.IsNullOrEmpty(provider))
            {
                throw new ArgumentNullException("Provider");
            }

            bool result = false;
            lock (mProviders)
            {
                if (mProviders.ContainsKey(provider))
                {
                    GetMetadataContext context = new GetMetadataContext()
                    {
                        Cancel = false,
                        MsgId = GetNextMessageId(),
                        Provider = mProviders[provider],
                        Book = book,
                        FinishCallback = ((ebook) =>
                        {
                            OnGetBookMetadataFinished(ebook);
                        }),
                        ErrorCallback = ((code) =>
                        {
                            OnGetBookMetadataError(code, ErrorMessage.GetMessage(code));
                        }),
                    };

                    SwitchContext(context);
                    ThreadPool.QueueUserWorkItem(Query, mGetMetadataContext);
                    result = true;
                }
                else
                {
                    SwitchContext(null);
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Synchronous: the provider is called on the caller's thread with book.BookId and the
        /// requested format, and its string is returned as it is; null comes back for an unknown
        /// provider.
        /// </summary>
        public String GetBookContent(String provider, ref Book book, BookFormat format)
        {
            if (String.IsNullOrEmpty(provider))
            {
                throw new ArgumentNullException("Provider");
            }

            bool exist = false;
            lock (mProviders)
            {
                if (mProviders.ContainsKey(provider))
                {
                    exist = true;
                }
            }

            if (exist)
            {
                // The dictionary is read again here, after the lock taken for the existence check
                // has been released.
                return mProviders[provider].GetBookContent(book.BookId, format);
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Books holds the page filled by the provider; Total is the count the provider reported
    /// through its out parameter.
    /// </summary>
    class QueryFinishArgs : EventArgs
    {
        public List<Book> Books;
        public int Total = 0;
    }

    class QueryErrorArgs : EventArgs
    {
        public QueryErrorCode ErrorCode;
        public String ErrorMessage;
    }

    class GetMetadataFinishArgs : EventArgs
    {
        public Book Book;
    }

    /// <summary>
    /// TaskID matches the message id used by the progress and error events for the same fetch;
    /// Cancel starts as false.
    /// </summary>
    class FetchFinishArgs : EventArgs
    {
        public int TaskID;
        public String LocalFilePath;
        public Boolean Cancel = false;
    }

    class FetchErrorArgs : EventArgs
    {
        public int TaskID;
        public FetchErrorCode ErrorCode;
        public String ErrorMessage;
    }

    /// <summary>
    /// TaskID ties each report to a fetch; the sizes, percentage and speed are copied unchanged
    /// from the provider's report.
    /// </summary>
    class FetchProgressArgs : EventArgs
    {
        public int TaskID;
        public long TotalSize;
        public long FetchSize;
        public double Percentage;
        public double Speed;
    }
}
