/*
 * Callback contracts for TCP data and errors. The second version also passes the connection, a
 * typed ErrorStatus and a finish notice. Its codes differ from ErrorCodes, where SEND_ERROR is 2,
 * not 0.
 */
using DALMEVIA.PCSuit.Network.ConnectionService;

namespace CoreUtils.Network.TCP{
    public interface ITCPReceiver
    {
        void OnData(byte[] data);
        void OnError(int ErrorCode);
    }

    public interface ITCPReceiverV2
    {
        void OnData(byte[] data,ITCPConnectionV2 tcpconn);
        void OnError(ErrorStatus ErrorCode,ITCPConnectionV2 tcpconn);
        void OnFinish(ITCPConnectionV2 tcpconn);
    }

        public enum ErrorStatus{                //对应WHManager里的errorMsgCode
        SEND_ERROR = 0,
        RECEIVED_ERROR = 1,
        CONNECTION_LOST = 2,
        INTERNAL_ERROR = 3
    }
}
