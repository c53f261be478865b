/*
 * Event data that carries a task identifier and wraps inner event arguments.
 */
using System;

namespace DALMEVIA.PCSuit
{
    public class TaskEventArgs : EventArgs
    {
        public EventArgs Args;
        public int TaskID;
    }
}
