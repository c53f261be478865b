/*
 * Event data for the result of deleting e-books: a status code that stays DELETE_EBOOK_UNKNOWN
 * until set, the e-books whose deletion failed, and a status text.
 */
using System;
using System.Collections.Generic;
using DALMEVIA.PCSuit.Network;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Cache;
using FileTransferStatusCode = DALMEVIA.PCSuit.Network.ConnectionService.SD.FileTransferStatusCode;
using DALMEVIA.PCSuit.DataStruct;


namespace App.Transfer.DeletedEBookEvents
{
    class DeletedEBookListEventArgs : EventArgs
    {
        public FileTransferStatusCode statusCode = FileTransferStatusCode.DELETE_EBOOK_UNKNOWN;
        public List<EBook> deletedUnsuccessList;
        public String statusString;
    }
}
