using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.Network.ConnectionService.SD;
using DALMEVIA.PCSuit.DataStruct;
using CoreUtils.Cloud;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// Event data for a phone image transfer; the status code starts as Unknown until a result is
    /// set.
    /// </summary>
    class PhoneImageStatusEventArgs: EventArgs
    {
        /// <summary>
        /// transfer status code
        /// </summary>
        public FileTransferStatusCode statusCode = FileTransferStatusCode.Unknown;

        /// <summary>
        /// transfer status string
        /// </summary>
        public string statusString;
    }

    /// <summary>
    /// Adds the queried images to the transfer status; thumbnailStatus starts as Invalid until a
    /// query fills it in.
    /// </summary>
    class PhoneImageQueryEventArgs : PhoneImageStatusEventArgs
    {
        /// <summary>
        /// image list
        /// </summary>
        public List<PhoneImage> imageList;

        /// <summary>
        /// thumbnail status
        /// </summary>
        public ImageThumbnailStatus thumbnailStatus = ImageThumbnailStatus.Invalid;

    }
}
