/*
 * Event data that reports the progress of one e-book import task, identified by TaskID.
 */
using System;

namespace EBookImportEvents
{
    class EBookImportProgressArgs : EventArgs
    {
        public int TaskID;
        public DALMEVIA.PCSuit.View.EBook.Import.EBookImportTaskState State;
        public double Percentage;
        public double Speed;
        public string LocalFilePath;
    }
}
