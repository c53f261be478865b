/*
 * Plain mutable container for a video's title, format, URL list and cookie.
 */
using System;
using System.Collections.Generic;

namespace DALMEVIA.PCSuit.View.Video
{
    public class VideoObject
    {
        public String title;
        public String format;
        public List<String> urls;
        public String cookie;
    }
}
