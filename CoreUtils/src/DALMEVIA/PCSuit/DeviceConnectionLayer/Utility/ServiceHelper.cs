/*
 * Groups three parameterless static methods for the ADB service, each of which returns without
 * doing any work.
 */
using DALMEVIA.PCSuit.DeviceConnectionLayer;
using DALMEVIA.PCSuit.DeviceConnectionLayer.Utility;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Utility
{
    public class ServiceHelper
    {
        public static void UninstallADBService()
        {
        }

        public static void StopADBService()
        {
        }

        public static void StartADBService()
        {
        }
    }
}
