/*
 * Event data with a progress title, percentage and speed as strings.
 */
using System;

namespace Progress
{
    class ProgressEventArgs : EventArgs {
        public string Title;
        public string Percentage;
        public string Speed;
    }     

}
