/*
 * Pairs a video id with the title matches found for it; both are stored as given, the list by
 * reference.
 */
using System;
using System.Collections.Generic;

namespace VideoSearch
{
    class SearchResult
    {
        public String id;
        public List<DALMEVIA.PCSuit.SearchMatch> titleMatchs;
        public SearchResult(String id,List<DALMEVIA.PCSuit.SearchMatch> titleMatchs)
        {
            this.id = id;
            this.titleMatchs = titleMatchs;
        }

    }
}
