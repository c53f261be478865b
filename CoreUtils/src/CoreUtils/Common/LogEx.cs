/*
 * Appends timestamped, level-prefixed lines to one trace file under the user's Personal folder,
 * named by the day the class was first used. TRACE, WARN, ERROR and EXCEPT all pass through
 * Output. Output writes only after EnableWritingFile(true) has set the shared static flag, and
 * then hands the fixed path to WriteLog. Only Output leads to a write, so the level changes only
 * the line's prefix. GetCurrWarningLogPath rotates among four warning_N.log files in the
 * application base folder.
 */
using System;
using System.IO;

namespace CoreUtils.Common
{
    public class LogEx
    {
        /// <summary>
        /// Built once, when the class is first touched, so the yyyyMMdd part is that day's date; a
        /// process that runs past midnight keeps appending to the earlier day's file.
        /// </summary>
        static string mAllLogFilePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\norvitec\\ALL_TRACE_" 
                                        + DateTime.Now.ToString("yyyyMMdd") + ".LOG";

        static string mWarnLogFilePath;
        private const string LOG_TAG_FILLTER = null;
        /// <summary>
        /// Shared by every caller in the process and false by default, so nothing reaches disk
        /// until EnableWritingFile(true) runs.
        /// </summary>
        static bool mLogEnable = false;
        public static void EnableWritingFile(bool isenable)
        {
            mLogEnable = isenable;
        }
        public static void TRACE(string component, object msg)
        {
            Output("TRACE :", component, msg);
        }
        public static void WARN(string component, object msg)
        {
            Output("WARN  :", component, msg);
            WriteWarningLog("WARN  :", component, msg);
        }
        public static void ERROR(string component, object msg)
        {
            Output("ERROR :", component, msg);
            WriteWarningLog("ERROR :", component, msg);
            WriteDebugLog("ERROR :", component, msg);
        }
        public static void EXCEPT(string component, object msg)
        {
            // Any exception from the two calls below is swallowed, so EXCEPT never throws back
            // into the caller's own catch block.
            try
            {
                Output("EXCEPT:", component, msg);
                WriteWarningLog("EXCEPT:", component, msg);            
            }
            catch (Exception)
            {
            }
        }

        private static void Output(String lvl, string tag, object msg)
        {
            if (!mLogEnable)
                return;
            WriteLog(mAllLogFilePath, lvl, tag, msg);
        }
        private static void WriteWarningLog(String lvl, string tag, object msg)
        {
        }
        /// <summary>
        /// Picks the first of warning_1, warning_2 and warning_3 that does not exist, and deletes
        /// the next one in the cycle so a free slot remains; if all three exist it returns
        /// warning_0. Example: with 1 and 2 present and 3 absent, it returns warning_3 and deletes
        /// warning_1, so the next call returns warning_1. File errors are ignored and the path
        /// chosen so far is returned.
        /// </summary>
        private static string GetCurrWarningLogPath()
        {
            string appPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            string warningLog0 = appPath + @"warning_0.log";
            string warningLog1 = appPath + @"warning_1.log";
            string warningLog2 = appPath + @"warning_2.log";
            string warningLog3 = appPath + @"warning_3.log";

            string logPath = warningLog0;

            try
            {
                //先删除旧的
                if (!File.Exists(warningLog1))
                {
                    logPath = warningLog1;
                    if (File.Exists(warningLog2))
                    {
                        File.Delete(warningLog2);
                    }
                }
                else if (!File.Exists(warningLog2))
                {
                    logPath = warningLog2;

                    if (File.Exists(warningLog3))
                    {
                        File.Delete(warningLog3);
                    }
                }
                else if (!File.Exists(warningLog3))
                {
                    logPath = warningLog3;
                    if (File.Exists(warningLog1))
                    {
                        File.Delete(warningLog1);
                    }
                }
            }
            catch (System.Exception)
            {
            }

            return logPath;
        }
        private static void WriteDebugLog(String lvl, string tag, object msg)
        {
        }
        /// <summary>
        /// Opens the file, appends one line and closes it on every call, so no handle stays open
        /// between calls; any I/O failure is swallowed and that line is lost.
        /// </summary>
        private static void WriteLog(String filePath, String lvl, string tag, object msg)
        {
            try
            {
                // Locks on the path string object; callers that pass the same static field share
                // one lock instance, so their appends are serialized within this process.
                lock (filePath)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                    StreamWriter file = File.AppendText(filePath);
                    // Concatenating with an empty string turns a null message into empty text and
                    // any other object into its ToString result.
                    string msgStr = "" + msg;
                    string time = DateTime.Now.ToString("[HH:mm:ss:fff]");
                    String logstr = time + lvl + tag + msgStr;
                    file.WriteLine(logstr);
                    file.Close();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
