/*
 * Event payloads for e-book work: one carries a transfer status code, a status text and a single
 * book; the other carries the same status pair with a list of books.
 */
using System;
using System.Collections.Generic;
using DALMEVIA.PCSuit.Network.ConnectionService.SD;
using DALMEVIA.PCSuit.DataStruct;

namespace DALMEVIA.PCSuit.Adapter.EBook
{
    class EBookStatusEventArgs : System.EventArgs
    {
        /// <summary>
        /// Stays Unknown unless the raiser assigns a code.
        /// </summary>
        public FileTransferStatusCode statusCode = FileTransferStatusCode.Unknown;
        public string statusString;
        public DALMEVIA.PCSuit.DataStruct.EBook item;
    }
    class EBookDeleteEventArgs : System.EventArgs
    {
        public FileTransferStatusCode statusCode = FileTransferStatusCode.Unknown;
        public string statusString;
        public List<DALMEVIA.PCSuit.DataStruct.EBook> deletedUnsuccessList;
    }
}
