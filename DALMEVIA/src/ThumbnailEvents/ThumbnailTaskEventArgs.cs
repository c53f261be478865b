using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Network.ConnectionService.SD;
using System.Collections.Generic;
using CoreUtils.Common;
using DALMEVIA.PCSuit;
using StatusEvents;

namespace ThumbnailEvents
{
    /// <summary>
    /// Thumbnail task status event arg
    /// </summary>
    internal class ThumbnailTaskEventArgs : TaskStatusEventArgs
    {
        /// <summary>
        /// Video list
        /// </summary>
        public List<DALMEVIA.PCSuit.Video> videoList;
        /// <summary>
        /// Thumbnail status
        /// </summary>
        public ImageThumbnailStatus thumbnailStatus = ImageThumbnailStatus.Invalid;
    }
}
