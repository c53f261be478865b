/*
 * Gives an install step's signature: it takes a device and a connection pair and returns a bool
 * result.
 */
using DALMEVIA.PCSuit.DeviceConnectionLayer.Connection;
using DALMEVIA.PCSuit.DeviceConnectionLayer.DTable;
using DALMEVIA.PCSuit.DeviceConnectionLayer.CPTable;
using DALMEVIA.PCSuit.DeviceConnectionLayer.Utility;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Install
{
    internal delegate bool InstallDelegate(Device device, ConnectionPair cp);
}
