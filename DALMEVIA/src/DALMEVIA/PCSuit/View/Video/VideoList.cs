/*
 * Pairs a list of videos with a refresh flag; Default builds a new instance on each read, which
 * forces a refresh and carries no videos.
 */
using System.Collections.Generic;
namespace DALMEVIA.PCSuit.View.Video
{
    class VideoList
    {
        public bool forceRefresh;
        public List<LocalVideoInfo> videos;
        public static VideoList Default
        {
            get
            {
                return new VideoList()
                {
                    forceRefresh = true,
                    videos = null
                };
            }
        }
    }
}
