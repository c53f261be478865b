/*
 * Lists the connection modes, with None as 0, the default of an unset value.
 */
namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Connection
{
    public enum ConnectionMode
    {
        None = 0,
        Android = 1,
        Usb = 2,
        Wifi = 3,
        Offline = 4,
    }
}
