/*
 * Lists device enumerator kinds, with NONE as 0 when unset.
 */
namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Utility
{
    internal enum DeviceEnumerator
    {
        NONE = 0,
        USB = 1,
        WPD = 2,
        USBSTOR = 3,
    }
}
