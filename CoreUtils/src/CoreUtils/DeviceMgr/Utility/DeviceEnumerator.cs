namespace CoreUtils.DeviceMgr.Utility
{
    /// <summary>
    /// 设备枚举接口名称
    /// </summary>
    public enum DeviceEnumerator
    {
        /// <summary>
        /// NONE is the default value, meaning no enumerator is known.
        /// </summary>
        NONE = 0,
        USB,//USB
        WPD,//Windows Portable Device
        USBSTOR//USB STOR
    }
}
