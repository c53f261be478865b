/*
 * Holds the sent SMS and progress counters that SmsSendTask attaches when finishing or failing.
 */
using System;

namespace SmsEvents
{
    class SmsSendProgressArgs : EventArgs
    {
        public DALMEVIA.PCSuit.SMS sentSMS;
        public int sendProgress;
        public int sentSmsCount;
        public int allSmsCount;
    }
}
