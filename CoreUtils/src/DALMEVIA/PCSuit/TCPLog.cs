/*
 * Sends TCP client log lines to LogEx under a "[TCP]" tag: e as errors, d as traces.
 */
namespace DALMEVIA.PCSuit
{
    public static class TCPLog
    {
        public static void e(string msg)
        {
            LogEx.ERROR("[TCP]", msg);
        }

        public static void d(string msg)
        {
            LogEx.TRACE("[TCP]", msg);
        }
    }
}
