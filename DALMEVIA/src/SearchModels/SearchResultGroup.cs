/*
 * Groups book search matches under the keyword that produced them; the constructor stores both
 * references as given.
 */
using System.Collections.Generic;

namespace SearchModels
{
    class SearchResultGroup
    {
        public string keyword;
        public List<BookSearchModels.BookSearchMatch> items;

        public SearchResultGroup(string keyword, List<BookSearchModels.BookSearchMatch> items)
        {
            this.keyword = keyword;
            this.items = items;
        }
    }
}
