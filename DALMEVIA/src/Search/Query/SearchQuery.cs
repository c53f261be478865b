/*
 * Holds a search keyword, a requested count and a start offset, with no logic.
 */
namespace Search.Query {
	using Newtonsoft.Json;

	internal class SearchQuery {

		public string keyword;
		public int reqcount;
		public int start;

		public SearchQuery() {
			keyword = null;
			reqcount = 0;
		}
	}
}
