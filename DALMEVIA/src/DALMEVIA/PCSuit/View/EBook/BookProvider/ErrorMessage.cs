/*
 * Turns book-provider error codes into display text from the ResourcesEBook string resources, with
 * one overload for query errors and one for fetch errors. Each case returns a fixed resource
 * string. Any enum value without a case gets the shared UnknownError text.
 */
namespace DALMEVIA.PCSuit.View.EBook.BookProvider
{
    internal static class ErrorMessage
    {
        #region Public Methods

        /// <summary>
        /// Query codes with a case are OK, a missing provider, and the failure and not-supported
        /// codes for categorizing, ranking, searching, suggesting and metadata lookup.
        /// </summary>
        public static string GetMessage(QueryErrorCode code)
        {
            switch (code)
            {
                case DALMEVIA.PCSuit.View.EBook.BookProvider.QueryErrorCode.OK:
                    return Properties.ResourcesEBook.QueryError_OK;
                case DALMEVIA.PCSuit.View.EBook.BookProvider.QueryErrorCode.CATEGORY_FAILED:
                    return Properties.ResourcesEBook.QueryError_CategoizeFailed;
                case DALMEVIA.PCSuit.View.EBook.BookProvider.QueryErrorCode.CATEGORY_NOT_EXIST:
                    return Properties.ResourcesEBook.QueryError_CategoryNotExist;
                case DALMEVIA.PCSuit.View.EBook.BookProvider.QueryErrorCode.CATEGORY_NOT_SUPPORT:
                    return Properties.ResourcesEBook.QueryError_CategoizeNotSupport;
                case DALMEVIA.PCSuit.View.EBook.BookProvider.QueryErrorCode.PROVIDER_NOT_EXIST:
                    return Properties.ResourcesEBook.QueryError_ProviderNotExist;
                case DALMEVIA.PCSuit.View.EBook.BookProvider.QueryErrorCode.RANK_FAILED:
                    return Properties.ResourcesEBook.QueryError_RankFailed;
                case DALMEVIA.PCSuit.View.EBook.BookProvider.QueryErrorCode.RANK_NOT_SUPPORT:
                    return Properties.ResourcesEBook.QueryError_RankNotSupport;
                case DALMEVIA.PCSuit.View.EBook.BookProvider.QueryErrorCode.SEARCH_FAILED:
                    return Properties.ResourcesEBook.QueryError_SearchFailed;
                case DALMEVIA.PCSuit.View.EBook.BookProvider.QueryErrorCode.SEARCH_NOT_SUPPORT:
                    return Properties.ResourcesEBook.QueryError_SearchNotSupport;
                // Both SUGGEST codes take their text from the QueryError_Recommend resources.
                case DALMEVIA.PCSuit.View.EBook.BookProvider.QueryErrorCode.SUGGEST_FAILED:
                    return Properties.ResourcesEBook.QueryError_RecommendFailed;
                case DALMEVIA.PCSuit.View.EBook.BookProvider.QueryErrorCode.SUGGEST_NOT_SUPPORT:
                    return Properties.ResourcesEBook.QueryError_RecommendNotSupport;
                case DALMEVIA.PCSuit.View.EBook.BookProvider.QueryErrorCode.GET_METADATA_FAILED:
                    return Properties.ResourcesEBook.QueryError_GetMetadataFailed;
                case DALMEVIA.PCSuit.View.EBook.BookProvider.QueryErrorCode.GET_METADATA_NOT_SUPPORT:
                    return Properties.ResourcesEBook.QueryError_GetMetadataNotSupport;
                // Reached for any code not listed above, including integers cast to the enum that
                // match no named value.
                default:
                    return Properties.ResourcesEBook.UnknownError;
            }
        }

        /// <summary>
        /// Fetch codes with a case are success, a missing book, an unsupported format, a failed
        /// directory creation, an existing file, a failed content fetch and a missing provider.
        /// </summary>
        public static string GetMessage(FetchErrorCode code)
        {
            switch (code)
            {
                case DALMEVIA.PCSuit.View.EBook.BookProvider.FetchErrorCode.BOOK_NOT_EXIST:
                    return Properties.ResourcesEBook.FetchError_BookNotExist;
                case FetchErrorCode.BOOKFORMAT_NOT_SUPPORT:
                    return Properties.ResourcesEBook.FetchError_BookformatNotSupport;
                case FetchErrorCode.CREATE_DIRECTORY_FAILED:
                    return Properties.ResourcesEBook.FetchError_CreateDirectoryFailed;
                case FetchErrorCode.FILE_ALREADY_EXIST:
                    return Properties.ResourcesEBook.FetchError_FileAlreadyExist;
                case FetchErrorCode.GETCONTENT_FAILED:
                    return Properties.ResourcesEBook.FetchError_GetContentFailed;
                case DALMEVIA.PCSuit.View.EBook.BookProvider.FetchErrorCode.OK:
                    return Properties.ResourcesEBook.FetchError_OK;
                case DALMEVIA.PCSuit.View.EBook.BookProvider.FetchErrorCode.PROVIDER_NOT_EXIST:
                    return Properties.ResourcesEBook.FetchError_ProviderNotExist;
                // Uses the same UnknownError text as the query overload, so the message alone does
                // not show which kind of code it came from.
                default:
                    return Properties.ResourcesEBook.UnknownError;
            }
        }

        #endregion Public Methods
    }
}
