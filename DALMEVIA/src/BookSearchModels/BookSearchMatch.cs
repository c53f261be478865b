/*
 * Pairs one e-book with the list of title matches found for it, both stored as given.
 */
using System.Collections.Generic;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.DataStruct;

namespace BookSearchModels
{
    class BookSearchMatch
    {
        public EBook book;
        public List<SearchMatch> titleMatchs;

        public BookSearchMatch(EBook book, List<SearchMatch> titleMatchs)
        {
            this.book = book;
            this.titleMatchs = titleMatchs;
        }
    }
}
