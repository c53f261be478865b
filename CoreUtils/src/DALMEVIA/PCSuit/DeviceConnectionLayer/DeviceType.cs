/*
 * Names the device kinds; Unknown comes first, so it equals zero and is the default value.
 */
namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    using System.Runtime.CompilerServices;

    public enum DeviceType
    {
        Unknown,
        AndroidPhone,
        Player,
        M8,
        IPhone,
        UsbStorage,
        MP4
    }
}
