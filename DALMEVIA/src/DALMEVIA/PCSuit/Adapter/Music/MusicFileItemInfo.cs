namespace DALMEVIA.PCSuit.Music
{
    /// <summary>
    /// One song found by an online music search: the parsers fill it from the result page, and the
    /// importer copies it into a SongItem. size is the text shown on the page, filesize the bytes
    /// parsed from it.
    /// </summary>
    internal class MusicFileItemInfo
    {
        public string songid;
        public string url;
        public string title;
        public string album;
        public string artist;
        public string format;
        public string size;
        public long filesize;
        public long duration;
        public string alpic;
    }
}
