/*
 * Pairs an id with a thumbnail url.
 */
using VideoModels;

namespace Images
{
    internal class ThumbnailInfo
    {
        public string id;
        public string url;
    }
}
