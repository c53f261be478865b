using CoreUtils.Network.TCP;

namespace DALMEVIA.PCSuit.Network.ConnectionService
{
    /// <summary>
    /// Unlike ITCPConnection, Start takes separate data, error and finish delegates, and the
    /// interface adds restart and resend support.
    /// </summary>
    public interface ITCPConnectionV2
    {
        /// <summary>
        /// 开始连接手机
        /// </summary>
        bool Start(TCPConnectionClientV2.OnDataDelgate ondata, TCPConnectionClientV2.OnErrorDelgate onerror, TCPConnectionClientV2.OnFinishDelgate onfin);

        /// <summary>
        /// 重新连接手机
        /// </summary>
        bool Restart();

        /// <summary>
        /// 停止手机连接
        /// </summary>
        void Stop();

        /// <summary>
        /// 发送数据到手机
        /// </summary>
        bool Send(byte[] data);

        /// <summary>
        /// 需要重发之前发送未完成的数据
        /// </summary>
        bool Resend();

        /// <summary>
        /// 获取重发数据次数
        /// </summary>
        int GetResendCount();

        /// <summary>
        /// 获取未发送的数据
        /// </summary>
        byte[] GetUnSendData();

        /// <summary>
        /// 检查是否连接可用
        /// </summary>
        ///<returns>true/false</returns>
        bool IsConnected();
    }
}
