/*
 * An Exception subclass with no members of its own; its three constructors pass an optional
 * message and inner exception straight to Exception.
 */
namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    using System;

    public class ConnectionPairTableParseException: Exception
    {
        public ConnectionPairTableParseException() {}
        public ConnectionPairTableParseException(string message) : base(message) { }
        public ConnectionPairTableParseException(string message, Exception innerException) : base(message, innerException) { }
    }
}
