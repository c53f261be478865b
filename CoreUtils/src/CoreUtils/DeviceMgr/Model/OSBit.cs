/*
 * Operating-system bitness: None is 0, 32-bit 1, 64-bit 2.
 */
namespace CoreUtils.DeviceMgr.Model
{
    public enum OSBit
    {
        None = 0,
        OS32Bits,
        OS64Bits
    }
}
