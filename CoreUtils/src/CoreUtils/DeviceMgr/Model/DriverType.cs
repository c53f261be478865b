/*
 * Driver kinds numbered from 1: None 1, Android 2, AndroidComposite 3.
 */
namespace CoreUtils.DeviceMgr.Model
{
    // 驱动类型
    public enum DriverType
    {
        None = 1,
        Android,
        AndroidComposite
    }
}
