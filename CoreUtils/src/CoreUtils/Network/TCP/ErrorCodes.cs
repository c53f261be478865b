/*
 * TCP error codes as plain ints, matching the int parameter of ITCPReceiver.OnError; NOT_CONNECTED
 * is 0.
 */
namespace CoreUtils.Network.TCP
{
    public static class ErrorCodes
    {
        public const int NOT_CONNECTED = 0;
        public const int NOT_BINDED = 1;
        public const int SEND_ERROR = 2;
        public const int RECEIVE_FAILED = 3;
        public const int CONNECTION_LOST = 4;
        public const int ERROR_IN_ONDATA = 5;
        public const int UNKNOWN_ERRO = 100;
    }


}
