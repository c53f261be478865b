namespace DALMEVIA.PCSuit.DataBases.Bookmarks
{
    /// <summary>
    /// One browser bookmark row of the phone, columns as the bookmarks query returns them.
    /// </summary>
    public class BookmarkInfo
    {
        public string _id;
        public string title;
        public string url;
        public string visits;
        public string date;
        public string created;
        public string description;
        public string bookmark;
        public byte[] favicon;
    }
}
