/*
 * Declares an internal contract for types exposing a settable Screen property.
 */
namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    interface IScreen
    {
        DALMEVIA.PCSuit.DeviceConnectionLayer.Screen Screen { get; set; }
    }
}
