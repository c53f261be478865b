using System;
using CoreUtils.Common;

namespace CoreUtils.ExceptionHandler
{
    /// <summary>
    /// Last-chance handling of exceptions nothing else caught (the launcher's crash handlers).
    /// Each one is written to the log; Handle then says whether the program goes on, restarts or
    /// exits: an exception that reached Main ends the program, others let it go on.
    /// </summary>
    public static class GlobalExceptionHandler
    {
        public enum ExceptionResult
        {
            Continue,
            Restart,
            Exit
        }

        public static void ReportException(Exception e)
        {
            if (e != null)
            {
                LogEx.EXCEPT("[General]", e.Message + e.StackTrace);
            }
        }

        public static ExceptionResult Handle(bool isFromMain, Exception e)
        {
            ReportException(e);
            return isFromMain ? ExceptionResult.Exit : ExceptionResult.Continue;
        }
    }
}
