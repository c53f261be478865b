/*
 * Sends download-related trace, error and warning messages to LogEx, tagging each one with the
 * shared "[Download]" category.
 */
using System.Management;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Download
{
    internal static class DownloadLog
    {
        public static void D(string msg)
        {
            LogEx.TRACE("[Download]", msg);
        }

        public static void E(string msg)
        {
            LogEx.ERROR("[Download]", msg);
        }

        public static void W(string msg)
        {
            LogEx.WARN("[Download]", msg);
        }
    }


}
