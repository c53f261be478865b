/*
 * Declares a contract for types exposing a settable UsbConnection property.
 */
using DALMEVIA.PCSuit.DeviceConnectionLayer;
namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    public interface IConnection
    {
        UsbConnection UsbConnection { get; set; }
    }
}
