/*
 * Event data for one photo import task's progress: its id, state, percentage, speed and local file
 * path.
 */
using System;
using DALMEVIA.PCSuit;

namespace Photos.ImportProgressEvents
{
    class ImportProgressEventArgs : EventArgs
    {
        // Fields
        public int TaskID;
        public DALMEVIA.PCSuit.View.Photo.Import.ImportTaskState State;
        public double Percentage;
        public double Speed;
        public string LocalFilePath;
    }
}
