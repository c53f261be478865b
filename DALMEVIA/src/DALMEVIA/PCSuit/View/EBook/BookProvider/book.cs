namespace DALMEVIA.PCSuit.View.EBook.BookProvider
{
    /// <summary>
    /// One book item of the online book service's list answers. The lower-case class and field
    /// names are the XML element names.
    /// </summary>
    public class book
    {
        public string book_id;
        public string name;
        public string author;
        public string intro;
        public string status;
        public string updatetime;
        public string book_cover_thumb;
    }
}
