namespace DALMEVIA.PCSuit.View.Video
{
    /// <summary>
    /// A video file on this computer, as the video page lists it: size in bytes and duration in
    /// milliseconds as text, with their display forms.
    /// </summary>
    class LocalVideoInfo
    {
        public string _id;
        public string title;
        public string display_name;
        public string path;
        public string format;
        public string size;
        public string sizeString;
        public string duration;
        public string durationString;
        public string thumbnail_Path;
    }
}
