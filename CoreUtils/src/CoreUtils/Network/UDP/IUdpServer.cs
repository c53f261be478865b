/*
 * UDP listener contract: Start takes a data callback, and Stop, SetPort and IsRunning manage the
 * listener.
 */
namespace CoreUtils.Network.UDP
{
    public interface IUdpServer
    {
        /// <returns>否则，返回false-指定端口已被占用</returns>
        bool Start(UDPServer.OnDataDelgate ondata);
        void Stop();
        void SetPort(int port);
        /// <returns>是否在运行</returns>
        bool IsRunning();
    }
}
