/*
 * Event data reporting one book transfer's outcome: status code, the book and a message.
 */
using DALMEVIA.PCSuit.DataStruct;
namespace App.Transfers
{
    using DALMEVIA.PCSuit;
    using System;
    using DALMEVIA.PCSuit.Network.ConnectionService.SD;

    internal class BookTransferEventArgs : EventArgs
    {
        public FileTransferStatusCode statusCode;
        public EBook item;
        public string statusString;

        public BookTransferEventArgs()
        {
            // Starts as USBErrorException, so a status the sender never sets reads as an error.
            this.statusCode = FileTransferStatusCode.USBErrorException;
        }
    }
}
