using System;
using System.Collections.Generic;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Network.ConnectionService.SD;

namespace App.Video
{
    using Video = DALMEVIA.PCSuit.Video;

    /// <summary>
    /// Result of a video list query: the list and whether its thumbnails are loaded.
    /// </summary>
    class QueryResultEventArgs : EventArgs
    {
        public FileTransferStatusCode statusCode;
        public string statusString;
        public List<Video> videoList;
        public ImageThumbnailStatus thumbnailStatus;
    }

    /// <summary>
    /// Result of a video edit or delete.
    /// </summary>
    class OperationResultEventArgs : EventArgs
    {
        public FileTransferStatusCode statusCode;
        public string statusString;
    }
}
