using System;
using System.Diagnostics;
using System.Windows.Forms;
using CoreUtils.Common;
using DALMEVIA.PCSuit;
using LogEx = CoreUtils.Common.LogEx;
using DALMEVIA.PCSuit.UserLog;

namespace CoreUtils.ExceptionHandler
{
    /// <summary>
    /// Last-chance handling of exceptions nothing else caught (the launcher's crash handlers).
    /// Each one is logged and sent with the usage log. An exception that reached Main is a crash:
    /// the crash dialog asks whether to report it (the crash page opens and the program
    /// restarts) or to quit. Others only are logged and the program goes on.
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
                UserActionLog.GetInstance().AddLog(new LogDataItem(new DALMEVIA.PCSuit.UserLog.Exception.UnhandledExceptionLog().GetClassName(), e.Message + e.StackTrace));
                UserActionLog.GetInstance().ForceSendLogtoServer();
            }
        }

        public static ExceptionResult Handle(bool isFromMain, Exception e)
        {
            if (!isFromMain)
            {
                if (e != null)
                {
                    LogEx.EXCEPT("[General]", e.Message + e.StackTrace);
                    UserActionLog.GetInstance().AddLog(new LogDataItem(new DALMEVIA.PCSuit.UserLog.Exception.ThreadExceptionLog().GetClassName(), e.Message + e.StackTrace));
                }
                return ExceptionResult.Continue;
            }

            // The crash record goes in first: ReportException's one send then carries it.
            UserActionLog.GetInstance().AddLog(new LogDataItem(new DALMEVIA.PCSuit.UserLog.Exception.CrashLog().GetClassName(), null));
            ReportException(e);
            if (DialogResult.OK == MessageBox.Show(DALMEVIA.PCSuit.Properties.Resources.Norvitec_Crash_Text, DALMEVIA.PCSuit.Properties.Resources.Norvitec_Crash_Title,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Error))
            {
                try
                {
                    Process.Start(DALMEVIA.PCSuit.Properties.Resources.Crash_Norvitec_Ent);
                }
                catch (Exception ex)
                {
                    LogEx.ERROR("[General]", ex.Message);
                }
                return ExceptionResult.Restart;
            }
            return ExceptionResult.Exit;
        }
    }
}
