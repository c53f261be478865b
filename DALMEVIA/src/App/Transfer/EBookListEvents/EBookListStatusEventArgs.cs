/*
 * Event data carrying an e-book list and its status; statusCode starts as GET_FILE_LIST_UNKNOWN,
 * and eBookList stays null unless the sender assigns it.
 */
using System;
using System.Collections.Generic;
using DALMEVIA.PCSuit.Network;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Cache;
using FileTransferStatusCode = DALMEVIA.PCSuit.Network.ConnectionService.SD.FileTransferStatusCode;
using DALMEVIA.PCSuit.DataStruct;


namespace App.Transfer.EBookListEvents
{
    class EBookListStatusEventArgs : EventArgs
    {
        public FileTransferStatusCode statusCode = FileTransferStatusCode.GET_FILE_LIST_UNKNOWN;
        public List<EBook> eBookList;
        public String statusString;
    }
}
