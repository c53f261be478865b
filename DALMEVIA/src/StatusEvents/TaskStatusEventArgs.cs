using System;
using FileTransferModels;
using DALMEVIA.PCSuit.Network.ConnectionService.SD;

namespace StatusEvents
{
    /// <summary>
    /// Status of a file transfer task.
    /// </summary>

    internal class TaskStatusEventArgs : EventArgs
    {
        /// <summary>
        /// File transfer task status code
        /// </summary>
        public FileTransferStatusCode statusCode;
        /// <summary>
        /// File transfer task item
        /// </summary>
        public FileTransferTask taskItem;

        /// <summary>
        /// Free-text description of the status, alongside statusCode.
        /// </summary>
        public string statusString;

    }
}
