/*
 * Holds a title, image and URL for one Youku entry.
 */
using System;

namespace DALMEVIA.PCSuit
{
    class Youku : IDAttribute
    {
        public String title;
        public String img;
        public String url;
    }
}
