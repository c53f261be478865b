/*
 * Declares an install callback signature: any method that takes a Device and a ConnectionPair and
 * returns a bool fits it.
 */
using DALMEVIA.PCSuit.Connection;
using DALMEVIA.PCSuit.DeviceConnectionLayer.CPTable;
using DALMEVIA.PCSuit.DeviceConnectionLayer.DTable;
using DALMEVIA.PCSuit.DeviceConnectionLayer.Utility;
using DALMEVIA.PCSuit.Utilities;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Install
{
    public delegate bool InstallDelegate(Device device, ConnectionPair cp);
}
