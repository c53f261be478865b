/*
 * Declares two internal exception types that add no members and only forward the three standard
 * Exception constructor forms (none, message, message plus inner exception) to the base class, so
 * their names are all that tell them apart.
 */
using System;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    internal class ConnectionPairTableParseException : Exception
    {
        public ConnectionPairTableParseException() : base() { }
        public ConnectionPairTableParseException(string message) : base(message) { }
        public ConnectionPairTableParseException(string message, Exception innerException) : base(message, innerException) { }
    }

    internal class DriverConflictException : Exception
    {
        public DriverConflictException() : base() { }
        public DriverConflictException(string message) : base(message) { }
        public DriverConflictException(string message, Exception innerException) : base(message, innerException) { }
    }
}
