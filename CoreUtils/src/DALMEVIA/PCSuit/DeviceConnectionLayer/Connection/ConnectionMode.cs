/*
 * Lists connection modes; None is first, so it takes the default value zero.
 */
namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Connection
{
    public enum ConnectionMode
    {
        None,
        Android,
        Usb,
        Wifi,
        Offline
    }
}
