/*
 * Asks for a video list, optionally forcing a refresh. Default builds a new request on each read,
 * with forceRefresh true and no videos given.
 */
using System.Collections.Generic;

namespace Requests
{
    internal class VideoListRequest
    {
        public bool forceRefresh;
        public List<VideoModels.VideoItem> videos;

        public static VideoListRequest Default
        {
            get
            {
                VideoListRequest request = new VideoListRequest();
                request.forceRefresh = true;
                request.videos = null;
                return request;
            }
        }
    }
}
