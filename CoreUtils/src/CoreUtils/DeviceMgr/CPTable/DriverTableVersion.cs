/*
 * Driver table versions 1 to 4; V2 to V4 count up implicitly.
 */
namespace CoreUtils.DeviceMgr.CPTable
{
    public enum DriverTableVersion
    {
        V1 = 1,
        V2,
        V3,
        V4
    }
}
