/*
 * Groups the search results for one keyword, storing the keyword and the result list exactly as
 * passed in.
 */
using System.Collections.Generic;

namespace VideoSearch
{
    internal class SearchResultGroup
    {
        public string keyword;
        public List<VideoSearch.SearchResult> items;

        public SearchResultGroup(string searchKeyword, List<VideoSearch.SearchResult> items)
        {
            this.keyword = searchKeyword;
            this.items = items;
        }
    }
}
