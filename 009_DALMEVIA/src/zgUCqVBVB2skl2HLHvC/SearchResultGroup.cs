using System.Collections.Generic;
using Search2;

namespace zgUCqVBVB2skl2HLHvC
{
    /// <summary>
    /// Groups search results under the keyword that produced them; the list is kept as given.
    /// </summary>
    internal class SearchResultGroup
    {
        public string keyword;
        public List<Search2.SearchResult> items;

        public SearchResultGroup(string d, List<Search2.SearchResult> items)
        {
            this.keyword = d;
            this.items = items;
        }
    }
}
