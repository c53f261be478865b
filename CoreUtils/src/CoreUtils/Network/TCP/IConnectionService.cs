using System.Net.Sockets;

namespace CoreUtils.Network.TCP
{
    public abstract class IConnectionService
    {
        //以下方法需要子类重载
        /// <summary>
        /// enum for the status of connection
        /// </summary>
        public enum ConnectionStatus
        {
            CONNECTION_FIN = 0,
            CONNECTION_NOK = 1,
            CONNECTION_RESET = 2,
        };
        
        public delegate void ConnectionStatusListener(ConnectionStatus status);

        /// <summary>
        /// 注册连接状态监听者
        /// </summary>
        /// <param name="listener"></param>
        public abstract void RegisterConnectionStatusListener(ConnectionStatusListener listener);

        /// <summary>
        /// 设置Ip和端口
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        public abstract void SetIpPort(string ip, int port);

        public enum DataTransferStatus
        {
            DATASEND_OK = 0,
            DATASEND_FAIL = 1,
            DATARECEIVED_OK = 2,
            DATARECEIVED_FAIL = 3,
        };
        public delegate void DataTransferStatusCallbak(DataTransferStatus status, byte[] data);

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public abstract bool SendData(byte[] data, DataTransferStatusCallbak callback);

        /// <summary>
        /// 关闭服务
        /// </summary>
        /// <param name="callback"></param>
        public abstract void Stop(DataTransferStatusCallbak callback);

        /// <summary>
        ///  建立长连接，并发送数据(非阻塞）
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public abstract bool SendDataViaLongConnection(byte[] data, DataTransferStatusCallbak callback);

    }
}
