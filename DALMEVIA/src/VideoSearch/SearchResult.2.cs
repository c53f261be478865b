/*
 * One search hit: the result's id and its title matches, both stored as given by the constructor.
 */
using System.Collections.Generic;
using DALMEVIA.PCSuit;

namespace VideoSearch
{
    internal class SearchResult
    {
        public string id;
        public List<SearchMatch> titleMatchs;

        public SearchResult(string resultId, List<SearchMatch> titleMatchs)
        {
            this.id = resultId;
            this.titleMatchs = titleMatchs;
        }
    }
}
