/*
 * Declares an internal contract for types exposing a settable Storage property.
 */
namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    interface IStorage
    {
        DALMEVIA.PCSuit.DeviceConnectionLayer.Storage Storage { get; set; }
    }
}
