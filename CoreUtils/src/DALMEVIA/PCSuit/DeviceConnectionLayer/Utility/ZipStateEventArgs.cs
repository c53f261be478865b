/*
 * Event data pairing a zip operation's state with a double progress value; the only constructor
 * sets both, overriding the field initialisers, and either can be changed afterwards.
 */
using System;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Utility
{
    public class ZipStateEventArgs : EventArgs
    {
        private double progress = 0.00;
        private ZipState state = ZipState.None;

        public ZipStateEventArgs(ZipState state, double progress)
        {
            this.state = state;
            this.progress = progress;
        }

        public ZipState State
        {
            get { return state; }
            set { this.state = value; }
        }
        public double Progress
        {
            get { return progress; }
            set { progress = value; }
        }
    }
}
