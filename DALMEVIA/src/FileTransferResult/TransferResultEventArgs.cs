using System;
using DALMEVIA.PCSuit.Network.ConnectionService.SD;

namespace FileTransferResult
{
    /// <summary>
    /// Outcome of an install or transfer run. errorCode and errorString are set on failure;
    /// isNetworkDisconnect tells a lost link apart from other failures.
    /// </summary>
    public class TransferResultEventArgs : EventArgs
    {
        public bool isSuccess;
        public string errorString;
        public bool isNetworkDisconnect;
        public FileTransferStatusCode errorCode;
    }
}
