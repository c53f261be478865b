/*
 * Device table versions numbered 1 to 3; V2 and V3 are implicit.
 */
namespace CoreUtils.DeviceMgr.DTable
{
    public enum DeviceTableVersion
    {
        V1 = 1,
        V2,
        V3
    }
}
