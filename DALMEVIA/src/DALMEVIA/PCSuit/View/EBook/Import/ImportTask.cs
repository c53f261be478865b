/*
 * Links one e-book import to its download and transfer tasks, URL and local file.
 */
using System;

namespace DALMEVIA.PCSuit.View.EBook.Import
{
    internal class ImportTask
    {
        public const int UnAssignedTaskID = -1;
        /// <summary>
        /// Stays -1 until assigned.
        /// </summary>
        public int TaskID = UnAssignedTaskID;
        public ImportTaskState State;
        public int DownloadTaskID;
        public int TransferTaskID;
        public String FileName;
        public String RemoteUrl;
        public String LocalFilePath;
    }
}
