/*
 * Forwards TCP log messages to LogEx, tagging each with "[TCP]".
 */
using CoreUtils.Common;
namespace CoreUtils.Network.TCP
{
    public static class TCPLog
    {
        public static void e(string msg)
        {
            LogEx.ERROR("[TCP]", msg);
        }

        /// <summary>
        /// Logs at TRACE level, unlike e, which logs at ERROR.
        /// </summary>
        public static void d(string msg)
        {
            LogEx.TRACE("[TCP]", msg);
        }
    }
}
