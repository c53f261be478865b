/*
 * Numbers the connection pair table formats, with V1 as 1 and V2 as 2.
 */
using DALMEVIA.PCSuit.DeviceConnectionLayer.Utility;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.CPTable
{
    internal enum ConnectionPairTableVersion
    {
        V1 = 1,
        V2 = 2,
    }
}
