/*
 * Extends the shared Video type with format, tags, thumbnails and review data; a new instance
 * defaults format to "flv", starts with empty lists and leaves review null.
 */
using System.Collections.Generic;
using DALMEVIA.PCSuit;

namespace Details
{
    internal class VideoDetail : DALMEVIA.PCSuit.Video
    {
        public string format;
        public List<string> tags;
        public List<Thumbnails.ThumbnailFile> thumbnails;
        public Reviews.VideoReview review;

        public VideoDetail()
        {
            this.format = "flv";
            this.tags = new List<string>();
            this.thumbnails = new List<Thumbnails.ThumbnailFile>();
        }
    }
}
