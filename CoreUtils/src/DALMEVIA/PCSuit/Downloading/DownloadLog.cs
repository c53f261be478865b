/*
 * Routes download messages to LogEx at trace, error and warning levels, each tagged with the same
 * "[Download]" label.
 */
namespace DALMEVIA.PCSuit.Downloading
{
    using CoreUtils.Common;


    public static class DownloadLog
    {
        private const string LABEL = "[Download]";

        public static void D(string msg)
        {
            LogEx.TRACE(LABEL, msg);
        }

        public static void E(string msg)
        {
            LogEx.ERROR(LABEL, msg);
        }

        public static void W(string msg)
        {
            LogEx.WARN(LABEL, msg);
        }
    }
}
