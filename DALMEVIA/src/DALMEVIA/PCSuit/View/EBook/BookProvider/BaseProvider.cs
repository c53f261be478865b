/*
 * Base for e-book sources. A subclass supplies the catalogue, search, ranking, recommendation and
 * content calls. This class loads the category tree once at construction and offers short
 * overloads that fill in paging defaults. Categories are kept both as a root list and as a
 * title-keyed dictionary.
 */
using System;
using System.Collections.Generic;

namespace DALMEVIA.PCSuit.View.EBook.BookProvider
{
    public abstract class BaseProvider
    {
        public abstract string ProviderId { get; }
        public abstract string ProviderName { get; }
        /// <summary>
        /// Categories with no Parent, in the order GetCategories returned them.
        /// </summary>
        private List<Model.Category> mRootCategories;
        /// <summary>
        /// Every category keyed by Title. Titles must be unique, or Initialize throws
        /// ArgumentException from Dictionary.Add.
        /// </summary>
        private Dictionary<string, Model.Category> mCategories;
        /// <summary>
        /// Page size used by the short overloads; it is 0 until set.
        /// </summary>
        private int mPageSize;
        private bool mReady;
        private int mSuggestionSize;

        public abstract bool GetBookMetadata(string id, ref Model.Book book);
        public abstract bool Categorize(string category, ref List<Model.Book> books, int page, int pageSize, out int total);
        public abstract bool GetCategories(ref List<Model.Category> categories);
        public abstract bool Search(Query query, ref List<Model.Book> books, int page, int pageSize, out int total);
        public abstract bool Rank(ref List<Model.Book> books, RankAttribute rankAttribute, RankPeriod rankPeriod, int page, int pageSize, out int total);
        public abstract bool Recommend(ref List<Model.Book> books, Guid user,int page, int pageSize , out int total);

        public abstract string GetBookContent(string id,DALMEVIA.PCSuit.View.EBook.Model.BookFormat format);

        public List<Model.Category> RootCategories
        {
            get { return mRootCategories; }
        }
        public Dictionary<string , Model.Category> Categories
        {
            get { return mCategories; }
        }
        /// <summary>
        /// Set from the GetCategories result during construction, and writable afterwards.
        /// </summary>
        public bool Ready
        {
            get { return mReady; }
            set { mReady = value; }
        }
        public int PageSize
        {
            get { return mPageSize; }
            set { mPageSize = value; }
        }
        internal event EventHandler<FetchProgressArgs> GetContentProgressChanged;
        public int RecommendSize
        {
            get { return mSuggestionSize; }
            set { mSuggestionSize = value; }
        }
        /// <summary>
        /// Initialize calls the abstract GetCategories from here. A subclass's implementation
        /// therefore runs before that subclass's constructor body and can't rely on fields set
        /// there.
        /// </summary>
        public BaseProvider()
        {
            mCategories = new Dictionary<string, Model.Category>();
            mRootCategories = new List<Model.Category>();
            Initialize();
        }
        /// <summary>
        /// Overloads without a page use page 1, and those without a page size pass PageSize. For
        /// example, Categorize(c, ref books, out total) calls Categorize(c, ref books, 1, PageSize,
        /// out total).
        /// </summary>
        public bool Categorize(string category, ref List<Model.Book> books, int page, out int total)
        {
            return Categorize(category, ref books, page, mPageSize, out total);
        }
        public bool Categorize(string category, ref List<Model.Book> books, out int total)
        {
            return Categorize(category, ref books, 1, mPageSize, out total);
        }
        protected void Initialize()
        {
            List<Model.Category> categories = new List<DALMEVIA.PCSuit.View.EBook.Model.Category> ();
            // Ready reflects the provider's result, but any categories it added are stored even
            // when it returns false.
            Ready = GetCategories(ref categories);
            foreach (Model.Category cat in categories)
            {
                if (cat.Parent == null)
                {
                    mRootCategories.Add(cat);
                }
                mCategories.Add(cat.Title, cat);
            }
        }
        public bool Search(Query query, ref List<Model.Book> books, int page, out int total)
        {
            return Search(query, ref books, page, mPageSize, out total);
        }
        public bool Search(Query query, ref List<Model.Book> books, out int total)
        {
            return Search(query, ref books, 1, mPageSize, out total);
        }

        public bool Rank(ref List<Model.Book> books, RankAttribute rankAttribute, RankPeriod rankPeriod, int page, out int total)
        {
            return Rank(ref books, rankAttribute, rankPeriod, page, mPageSize, out total);
        }
        public bool Rank(ref List<Model.Book> books, RankAttribute rankAttribute, RankPeriod rankPeriod, out int total)
        {
            return Rank(ref books, rankAttribute, rankPeriod, 1, mPageSize, out total);
        }

        public bool Recommend(ref List<Model.Book> books, Guid user, int page, out int total)
        {
            return Recommend(ref books, user, page, mPageSize, out total);
        }
        public bool Recommend(ref List<Model.Book> books, Guid user, out int total)
        {
            return Recommend(ref books, user, 1, mPageSize, out total);
        }
    }
}
