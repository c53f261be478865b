using System;
using System.Collections.Generic;
using DALMEVIA.PCSuit.DataStruct;
using DALMEVIA.PCSuit.Network.ConnectionService.SD;

namespace EBookSync
{
    /// <summary>
    /// Result of an e-book list query on the phone.
    /// </summary>
    class QueryResultArgs : EventArgs
    {
        public FileTransferStatusCode statusCode;
        public string statusString;
        public List<EBook> eBookList;
    }

    /// <summary>
    /// Result of an e-book edit; item is the edited book.
    /// </summary>
    class EditResultArgs : EventArgs
    {
        public FileTransferStatusCode statusCode;
        public string statusString;
        public EBook item;
    }

    /// <summary>
    /// A rename request: the book id and its new name.
    /// </summary>
    class EditRequest
    {
        public string id;
        public string newName;
    }
}
