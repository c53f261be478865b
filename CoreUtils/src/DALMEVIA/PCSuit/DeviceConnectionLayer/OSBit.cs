/*
 * Lists OS bitness values; None is first, so it takes the default value zero.
 */
namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    public enum OSBit
    {
        None,
        OS32Bits,
        OS64Bits
    }
}
