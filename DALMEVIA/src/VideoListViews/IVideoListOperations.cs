/*
 * Declares query, edit and delete operations over video lists; the alias binds the name Video to
 * DALMEVIA.PCSuit.Video.
 */
using System.Collections.Generic;
using DALMEVIA.PCSuit;

namespace VideoListViews
{
    using Video = DALMEVIA.PCSuit.Video;
    internal interface IVideoListOperations
    {
        void QueryVideoList();

        void EditVideoList(List<Video> videoList);

        void DeleteVideoList(List<Video> idList);
    }
}
