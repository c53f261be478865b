/*
 * Types for e-book providers: a query of subject and keyword, rank attributes and periods, and
 * callbacks for query results with a total count, book metadata, fetch progress, and fetch
 * completion with a local file path. Errors are reported as enum codes where OK is 0, and each
 * query operation has both a FAILED and a NOT_SUPPORT code.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace DALMEVIA.PCSuit.View.EBook.BookProvider
{
	public enum QuerySubject { All = 0, Title, Author, ChiefActor }
	public enum RankAttribute { UpdatedTime = 0, ReadCount }
	public enum RankPeriod { All = 0, Day, Week, Month };
	public struct Query
	{
		public QuerySubject Subject;
		public string Keyword;
	}
	
	delegate void QueryFinishCallback(List<DALMEVIA.PCSuit.View.EBook.Model.Book> books, int total);
	delegate void GetMetadataFinishCallback(DALMEVIA.PCSuit.View.EBook.Model.Book book);

	enum QueryErrorCode
	{
		OK = 0,
		PROVIDER_NOT_EXIST,
		CATEGORY_NOT_EXIST,
		CATEGORY_FAILED,
		CATEGORY_NOT_SUPPORT,
		SEARCH_FAILED,
		SEARCH_NOT_SUPPORT,
		RANK_FAILED,
		RANK_NOT_SUPPORT,
		SUGGEST_FAILED,
		SUGGEST_NOT_SUPPORT,
		GET_METADATA_FAILED,
		GET_METADATA_NOT_SUPPORT,
	}
	delegate void QueryErrorCallback(QueryErrorCode code);

	delegate void FetchProgressCallback(long totalSize, long fetchSize, double percentage, double speed);
	delegate void FetchFinishCallback(string localFilePath);

	enum FetchErrorCode
	{
		OK = 0,
		PROVIDER_NOT_EXIST,
		BOOK_NOT_EXIST,
		BOOKFORMAT_NOT_SUPPORT,
		GETCONTENT_FAILED,
		CREATE_DIRECTORY_FAILED,
		FILE_ALREADY_EXIST,
	}
	delegate void FetchErrorCallback(FetchErrorCode errorCode);
}
