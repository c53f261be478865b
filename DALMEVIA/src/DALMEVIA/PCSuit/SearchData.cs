/*
 * Plain data carriers for one search: the request holds the keyword, filters and a projection
 * bitmask, the engine fills in its response, and each match marks a span in a matched field.
 */
using System.Collections.Generic;

namespace DALMEVIA.PCSuit
{    
    /// <summary>
    /// SearchRequest
    /// </summary>
    public class SearchRequest
    {
        public string keyword;
        public SearchVertical vertical;
        public List<SearchFilter> filters;
        /// <summary>
        /// Bitmask that chooses which fields each hit adds to the response.
        /// </summary>
        public int projections;
        /// <summary>
        /// Left null here; the engine assigns a fresh response when it runs.
        /// </summary>
        public SearchResponse response;


        public SearchRequest(string keyword, SearchVertical vertical, int projections, List<SearchFilter> filters)
        {
            this.keyword = keyword;
            this.vertical = vertical;
            this.projections = projections;
            this.filters = filters;
        }
    }

    /// <summary>
    /// SearchFilter
    /// </summary>
    public class SearchFilter
    {
        public int filter;
        public SearchFilterOperator op;
        public string content;

        public SearchFilter(int filter, SearchFilterOperator op, string content)
        {
            this.filter = filter;
            this.op = op;
            this.content = content;
        }
    }

    /// <summary>
    /// SearchResponse
    /// </summary>
    public class SearchResponse
    {
        /// <summary>
        /// Flat pairs: a field value, then its match list or null.
        /// </summary>
        public List<object> results;

        public SearchResponse()
        {
            results = new List<object>();
        }
    }

    public class SearchMatch
    {
        public int start;
        public int length;

        public SearchMatch(int start, int length)
        {
            this.start = start;
            this.length = length;
        }
    }
}
