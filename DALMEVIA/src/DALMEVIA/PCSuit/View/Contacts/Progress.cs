/*
 * Progress report pairing a message text with a whole-number percentage.
 */
using System;

namespace DALMEVIA.PCSuit.View.Contacts
{
    public class Progress
    {
        public string msg;
        public int percentage;
    }
}
