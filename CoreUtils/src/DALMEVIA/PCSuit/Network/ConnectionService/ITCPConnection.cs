/*
 * Minimal TCP connection contract: start with a receiver, send bytes, stop.
 */
using CoreUtils.Network.TCP;

namespace DALMEVIA.PCSuit.Network.ConnectionService
{
    public interface ITCPConnection
    {
        int Start(ITCPReceiver rcv);

        void Stop();

        bool Send(byte[] data);

    }
}
