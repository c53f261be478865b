using System;
using System.Collections.Generic;
using DALMEVIA.PCSuit.Network.ConnectionService.SD;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// Result of a phone video query: the list and whether its thumbnails are loaded.
    /// </summary>
    class VideoEventArgs : EventArgs
    {
        public FileTransferStatusCode statusCode;
        public string statusString;
        public List<Video> videoList;
        public ImageThumbnailStatus thumbnailStatus;
    }

    /// <summary>
    /// Result of a phone video edit or delete.
    /// </summary>
    class VideoStatusEventArgs : EventArgs
    {
        public FileTransferStatusCode statusCode;
        public string statusString;
    }
}
