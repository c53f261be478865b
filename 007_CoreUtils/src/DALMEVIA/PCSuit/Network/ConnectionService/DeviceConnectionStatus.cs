namespace DALMEVIA.PCSuit.Network.ConnectionService
{
    using System;

    /// <summary>
    /// 设备连接状态
    /// </summary>
    public enum DeviceConnectionStatus
    {
        /// <summary>
        /// SD卡已挂载到手机上
        /// 说明此时手机已经在使用SD卡（no effects）
        /// </summary>
        [Obsolete]
        SDMount2Phone,
        /// <summary>
        /// SD卡已挂载到PC机上
        /// 此时应提示用户将卡拔出，插入其他设备使用
        /// </summary>
        [Obsolete]
        SDMount2PC,
        /// <summary>
        /// 没有SD卡（此时手机一定可以使用SD卡）
        /// </summary>
        PurePhone,
        /// <summary>
        /// SD卡已挂载到PC固定为（原U盘模式状态）
        /// </summary>
        PureDiskMode,
        /// <summary>
        /// 后台应用srv退出连接失败
        /// </summary>
        Offline,
        /// <summary>
        /// 无效值
        /// </summary>
        Invalid

    }
    
}
