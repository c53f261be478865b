/*
 * Event data for an e-book list query: the list of books found, a file-transfer status code that
 * starts as NONE until a result sets it, and a free-text status string.
 */
using System;
using System.Collections.Generic;
using DALMEVIA.PCSuit.Network.ConnectionService.SD;
using DALMEVIA.PCSuit.DataStruct;
using DALMEVIA.PCSuit.View.EBook.BookProvider;
using DALMEVIA.PCSuit.View.EBook.Model;

namespace DALMEVIA.PCSuit.Adapter.EBook
{
    class EBookQueryEventArgs : EventArgs
    {
        /// <summary>
        /// 电子书列表
        /// </summary>
        public List<DALMEVIA.PCSuit.DataStruct.EBook> eBookList;
        /// <summary>
        /// 状态码
        /// </summary>
        public FileTransferStatusCode statusCode = FileTransferStatusCode.NONE;
        /// <summary>
        /// statusString
        /// </summary>
        public string statusString;
    }
}
