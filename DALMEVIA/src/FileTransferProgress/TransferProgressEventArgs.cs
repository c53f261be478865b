using System;

namespace FileTransferProgress
{
    /// <summary>
    /// Progress of an install or transfer run: the item now sent (name, size, bytes done) and the
    /// place of the run in its queue (index of count, precent done).
    /// </summary>
    public class TransferProgressEventArgs : EventArgs
    {
        public string itemname;
        public long size;
        public long transferedbytes;
        public int index;
        public int count;
        public int precent;
    }
}
