/*
 * Numbers the device table formats by version.
 */
using DALMEVIA.PCSuit.DeviceConnectionLayer.Connection;
using DALMEVIA.PCSuit.DeviceConnectionLayer.Download;
using DALMEVIA.PCSuit.DeviceConnectionLayer.Install;
using DALMEVIA.PCSuit.DeviceConnectionLayer.Utility;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.DTable
{
    internal enum DeviceTableVersion
    {
        V1 = 1,
        /// <summary>
        /// Values 2 to 10 are unused, so casting an int such as 2 gives a value that matches no
        /// named member.
        /// </summary>
        V11 = 11
    }
}
