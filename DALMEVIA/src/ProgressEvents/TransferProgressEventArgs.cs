using System;
using System.Collections.Generic;
using FileTransferModels;
using static DALMEVIA.PCSuit.Model.AppMarketUpgrade;

namespace ProgressEvents
{
    /// <summary>
    /// File transfer task progress arg 
    /// </summary>
    internal class TransferProgressEventArgs : EventArgs
    {
        /// <summary>
        /// File transfer task item information
        /// </summary>
        public FileTransferTask taskItem;
        /// <summary>
        /// The length of bytes has been transfered
        /// </summary>
        public long transferBytes;
        /// <summary>
        /// The total length of bytes
        /// </summary>
        public long totalBytes;
        /// <summary>
        /// Transfer speed
        /// </summary>
        public double speed;
        /// <summary>
        /// Transfer progress
        /// </summary>
        public double progress;
        /// <summary>
        /// The time used
        /// </summary>
        public TimeSpan usedTime;
        /// <summary>
        /// The estimated time left
        /// </summary>
        public TimeSpan leftTime;
        /// <summary>
        /// The define message can be shown on GUI
        /// </summary>
        public string defineMessage;

        public List<SecurityInfo> secInfo;

        /// <summary>
        /// Every numeric and time field starts at its type's MinValue, which marks it as "not set";
        /// handlers should treat MinValue as missing, not as a real reading.
        /// </summary>
        public TransferProgressEventArgs()
            : base()
        {
            // long.MinValue cannot be a real byte count, so a progress display can tell "unknown"
            // apart from 0 bytes.
            transferBytes = long.MinValue;
            totalBytes = long.MinValue;
            speed = double.MinValue;
            progress = double.MinValue;
            // TimeSpan.MinValue likewise stands for "no estimate yet" in usedTime and leftTime.
            usedTime = TimeSpan.MinValue;
            leftTime = TimeSpan.MinValue;
        }
    }
}
