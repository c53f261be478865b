/*
 * Declares an empty device connector class that has only a parameterless constructor and holds no
 * state.
 */
using DALMEVIA.PCSuit.DeviceConnectionLayer;
using System.Management;
using DALMEVIA.PCSuit.DeviceConnectionLayer.Utility;


namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    class DeviceConnector
    {
        public DeviceConnector()
        {
        }
    }
}
