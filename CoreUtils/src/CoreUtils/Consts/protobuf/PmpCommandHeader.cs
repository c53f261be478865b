/*
 * One int command header constant, for Wi-Fi auto-connect.
 */
namespace CoreUtils.Consts.protobuf
{
    public static class PmpCommandHeader
    {
        public const int WIFI_AUTO_CONNECT = 8888;
    }
}
