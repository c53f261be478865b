namespace CoreUtils.DeviceMgr.Connection
{
    /// <summary>
    /// 设备连接模式
    /// </summary>
    public enum ConnectionMode
    {
        /// <summary>
        /// Zero means the mode is unknown, which is the enum default.
        /// </summary>
        None = 0,//未知
        Android,//ADB连接
        Usb,//USB连接
        Wifi,//Wifi连接
        Offline//离线模式
    }
}
