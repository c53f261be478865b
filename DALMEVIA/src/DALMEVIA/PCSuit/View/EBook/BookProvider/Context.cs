/*
 * Carries per-request state for book-provider work. The base class holds a cancel flag and a
 * message id, and the query subclasses add paging, callbacks and the parameters of each query
 * type. Stop marks a context cancelled and, in the query contexts, also drops its callbacks; the
 * finalizer calls it too.
 */
namespace DALMEVIA.PCSuit.View.EBook.BookProvider
{
    internal class Context
    {
        #region Public Fields

        /// <summary>
        /// Volatile so that another thread reading the flag sees the write from Stop without taking
        /// the lock.
        /// </summary>
        public volatile bool Cancel = false;
        public volatile int MsgId = 0;
        public BaseProvider Provider;

        #endregion Public Fields

        #region Public Methods

        public virtual void Stop()
        {
            lock (this)
            {
                Cancel = true;
            }
        }

        #endregion Public Methods

        /// <summary>
        /// Stop is virtual, so the finalizer runs the most derived override and subclass callbacks
        /// are cleared as well.
        /// </summary>
        ~Context()
        {
            Stop();
        }
    }

    internal class QueryContext : Context
    {
        #region Public Fields

        public volatile int Page;
        public volatile int PageSize;
        public QueryFinishCallback FinishCallback;
        public QueryErrorCallback ErrorCallback;

        #endregion Public Fields

        #region Public Methods

        public override void Stop()
        {
            // The callbacks are dropped before the cancel flag is set.
            FinishCallback = null;
            ErrorCallback = null;
            base.Stop();
        }

        #endregion Public Methods
    }

    internal class CategorizeContext : QueryContext
    {
        #region Public Fields

        public string Category;

        #endregion Public Fields
    }

    internal class RankContext : QueryContext
    {
        #region Public Fields

        public RankAttribute Attribute;
        public RankPeriod Period;

        #endregion Public Fields
    }

    internal class SearchContext : QueryContext
    {
        #region Public Fields

        public Query Query;

        #endregion Public Fields
    }

    internal class RecommendContext : QueryContext
    {
        #region Public Fields

        public System.Guid User;

        #endregion Public Fields
    }

    internal class GetMetadataContext : QueryContext
    {
        #region Public Fields

        public View.EBook.Model.Book Book;
        /// <summary>
        /// This field hides QueryContext.FinishCallback, so Stop below clears it as well as the
        /// base field.
        /// </summary>
        public GetMetadataFinishCallback FinishCallback;

        #endregion Public Fields

        #region Public Methods

        public override void Stop()
        {
            FinishCallback = null;
            base.Stop();
        }

        #endregion Public Methods
    }
}
