/*
 * Holds the XmlSerializer shapes for chapter list, recommendation, category, search and ranking
 * replies. Each response type maps an element named root, and its public fields bind to child
 * elements of the same names, with the totals and paging values read as ints.
 */
using System.Web;
using System.Xml.Serialization;
using System.Collections.Generic;
using CoreUtils.Common;

namespace DALMEVIA.PCSuit.View.EBook.BookProvider
{
    [XmlRoot(ElementName = "root")]
    public class SinaChapterResponse
    {
        public string book_name;
        public string book_author;
        public int chapter_total;
        public List<chapter> chapters;
    }

    /// <summary>
    /// XmlSerializer names each list item element after its type, so List&lt;chapter&gt; expects
    /// chapter elements; renaming the class changes the XML it reads.
    /// </summary>
    public class chapter
    {
        public int cid;
        public string title;
        public string link;
    }

    [XmlRoot(ElementName = "root")]
    public class SinaRecommendResponse
    {
        public string title;
        public List<book> books;
    }

    [XmlRoot(ElementName = "root")]
    public class SinaCategorizeResponse
    {
        public string title;
        public int book_total;
        public int page_current;
        public int page_size;
        public int page_total;
        public List<book> books;
    }

    [XmlRoot(ElementName = "root")]
    public class SinaSearchResponse
    {
        public int book_total;
        public int page_current;
        public int page_size;
        public int page_total;
        public List<result> results;
    }

    /// <summary>
    /// Same naming rule: the items of results are read from result elements.
    /// </summary>
    public class result
    {
        public int result_id;
        public string book_id;
        public string title;
        public string intro;
        public string author;
        public string tag;
        public string updatetime;
        public int read_count;
        public string status;
        public string book_cover_tiny85;
        public string book_cover_thumb;
        public string book_cover_big;
    }

    [XmlRoot(ElementName = "root")]
    public class SinaRankResponse
    {
        public int book_total;
        public int page_current;
        public int page_size;
        public int page_total;
        public List<book> books;
    }
}
