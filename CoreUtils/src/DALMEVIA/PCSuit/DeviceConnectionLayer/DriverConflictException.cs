/*
 * Exception subclass that adds no state or behavior beyond the base constructors, so callers can
 * catch it by type.
 */
using System;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    public class DriverConflictException : Exception
    {
        public DriverConflictException()
        {
        }
        public DriverConflictException(string message) : base(message)
        {
        }
        public DriverConflictException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
