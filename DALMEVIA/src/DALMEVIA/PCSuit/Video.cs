/*
 * Holds a video's metadata as public fields on top of IDAttribute; size and duration are strings,
 * and the three dates stay at DateTime.MinValue until set.
 */
using System;

namespace DALMEVIA.PCSuit
{
    class Video:IDAttribute
    {
        public String display_name;
        public String mime_type;
        public String size;
        public DateTime datetaken = DateTime.MinValue;
        public DateTime date_added = DateTime.MinValue;
        public DateTime date_modified = DateTime.MinValue;
        public String title;
        public String description;
        public String duration;
        public String path;
        public String resolution;
        public String tags;
        public String category;
        public String thumbnail_Path;
    }
}
