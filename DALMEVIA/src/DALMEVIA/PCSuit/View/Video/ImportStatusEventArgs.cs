/*
 * Event data reporting an import task's progress, speed, state, current step and message.
 */
using System;

namespace DALMEVIA.PCSuit.View.Video
{
    public class ImportStatusEventArgs : EventArgs
    {
        public int taskId;
        public double progress;
        public double speed;
        public ImportTaskState state;
        public Step Step;
        public string message;
    }
}
