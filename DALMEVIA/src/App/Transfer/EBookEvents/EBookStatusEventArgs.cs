/*
 * Event data for one e-book's status; statusCode defaults to GET_DOWNLOAD_CONFIRMATION_UNKNOWN,
 * and item and statusString stay null unless the sender sets them.
 */
using System;
using DALMEVIA.PCSuit.Network;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Cache;
using FileTransferStatusCode = DALMEVIA.PCSuit.Network.ConnectionService.SD.FileTransferStatusCode;
using DALMEVIA.PCSuit.DataStruct;


namespace App.Transfer.EBookEvents
{
    class EBookStatusEventArgs : EventArgs
    {
        public FileTransferStatusCode statusCode = FileTransferStatusCode.GET_DOWNLOAD_CONFIRMATION_UNKNOWN;
        public EBook item;
        public String statusString;
    }
}
