using System.Net;

namespace CoreUtils.Network.UDP
{
    /*
     * 本接口更多的是给定ip:port后发送udp数据
     */
    public interface IUdpSender
    {
        /*
         * return : false-不合法（非局域网地址）
         */
        bool SetAddr(string ip, int port);
        /*
         * SetAddr后，向目标发送数据
         */
        bool Send(byte[] data);
        /*
         * 向指定ip:port发送数据
         */
        bool SendTo(byte[] data, IPEndPoint remote);
    }
}
