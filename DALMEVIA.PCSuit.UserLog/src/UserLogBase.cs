/*
 * Common base of the log records; each subclass returns its event-type name.
 */
using System;

namespace DALMEVIA.PCSuit.UserLog
{
    public abstract class UserLogBase
    {
        public abstract String GetClassName();
    }
}
