/*
 * Holds four settable strings for video, music, book and picture storage; the parameterless
 * constructor fills them with fixed defaults and the other constructor takes them as given.
 */
namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    public class Storage
    {
        private const string VIDEO = "Video";
        private const string MUSIC = "Music";
        private const string BOOK = "Book";
        private const string PICTURE = "Picture";
        public string Video { get; set; }
        public string Music { get; set; }
        public string Book { get; set; }
        public string Picture { get; set; }
        /// <summary>
        /// Each read builds a new instance, so edits made to one result never reach the next.
        /// </summary>
        public static Storage Default { get { return new Storage(); } }
        public Storage()
        {
            this.Video = VIDEO;
            this.Music = MUSIC;
            this.Book = BOOK;
            this.Picture = PICTURE;
        }
        public Storage(string video, string music, string book, string picture)
        {
            this.Video = video;
            this.Music = music;
            this.Book = book;
            this.Picture = picture;
        }
    }
}
