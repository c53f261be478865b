/*
 * Logging helpers that append timestamped, tagged lines to text files in the application base
 * directory. TRACE, WARN, EXCEPT and ERROR each pass a level prefix, a component tag and a message
 * to private writers. The all-trace file gets lines only after EnableWritingFile(true), while
 * warning, exception and error lines go to a rotating warning file regardless of that switch. The
 * warning file name is chosen on the first warning-level write and then cached. Each write opens,
 * appends and closes the file under a lock on the path string, and discards any exception.
 */
namespace DALMEVIA.PCSuit
{
    using System;
    using System.IO;
    using System.Threading;

    /// <summary>
    /// Fixed bracketed tags meant for the component argument of the LogEx methods.
    /// </summary>
    public class LogTag
    {
        public const string SMS = "[SMS]";
        public const string APP = "[APP]";
        public const string SNS = "[SNS]";
        public const string VIEWS = "[Views]";
        public const string VIDEO = "[Video]";
        public const string MUSIC = "[Music]";
        public const string IMAGE = "[Image]";
        public const string MARKET = "[Market]";
        public const string BACKUP = "[Backup]";
        public const string WELCOME = "[Welcome]";
        public const string CONTACT = "[Contact]";
        public const string SCREENSHOT = "[ScreenShot]";
        public const string CALLLOG = "[CallLog]";
        public const string EBOOKLOCALLOG = "[EBookLocalLog]";
        public const string AUTORUN = "[AUTORUN]";
        public const string TCP = "[TCP]";
        public const string ADB = "[ADB]";
        public const string FORM = "[Form]";
        public const string CACHE = "[Cache]";
        public const string CLOUD = "[Cloud]";
        public const string DRIVER = "[Driver]";
        public const string SDMODE = "[SDMode]";
        public const string IMPORT = "[Import]";
        public const string GENERAL = "[General]";
        public const string DOWNLOAD = "[Download]";
        public const string PROVIDER = "[Provider]";
        public const string CONNECTION = "[Connection]";
    }

    public class LogEx
    {
        /// <summary>
        /// Defaults to false, so nothing reaches the all-trace file until EnableWritingFile(true)
        /// is called.
        /// </summary>
        private static bool mLogEnable;
        /// <summary>
        /// Built once when the type initializes, so the date in the name stays fixed for the life
        /// of the process.
        /// </summary>
        private static string mAllLogFilePath = (AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "ALL_TRACE_" + DateTime.Now.ToString("yyyyMMdd") + ".LOG");
        private const string LOG_TAG_FILLTER = null;
        private static string mWarnLogFilePath;

        public static void EnableWritingFile(bool isenable)
        {
            mLogEnable = isenable;
        }

        public static void ERROR(string component, object msg)
        {
            WriteConsole("ERROR :", component, msg);
            WriteWarningFile("ERROR :", component, msg);
            WriteErrorFile("ERROR :", component, msg);
        }

        public static void EXCEPT(string component, object msg)
        {
            WriteConsole("EXCEPT:", component, msg);
            WriteWarningFile("EXCEPT:", component, msg);
        }

        /// <summary>
        /// Rotates among three files: it picks the first missing one of warning_1 to warning_3 and
        /// deletes the next one in the cycle so the following run finds it free. With 1 present and
        /// 2 missing it picks 2 and deletes 3; next run picks 3 and deletes 1; the run after picks
        /// 1 and deletes 2. If all three exist, or a file check throws, it falls back to
        /// warning_0.log.
        /// </summary>
        private static string GetWarnFilename()
        {
            string applicationBase = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            string fileName = applicationBase + "warning_0.log";
            string warningFile1 = applicationBase + "warning_1.log";
            string warningFile2 = applicationBase + "warning_2.log";
            string warningFile3 = applicationBase + "warning_3.log";
            try
            {
                if (!File.Exists(warningFile1))
                {
                    fileName = warningFile1;
                    if (File.Exists(warningFile2))
                    {
                        File.Delete(warningFile2);
                    }
                }
                else if (!File.Exists(warningFile2))
                {
                    fileName = warningFile2;
                    if (File.Exists(warningFile3))
                    {
                        File.Delete(warningFile3);
                    }
                }
                else if (!File.Exists(warningFile3))
                {
                    fileName = warningFile3;
                    if (File.Exists(warningFile1))
                    {
                        File.Delete(warningFile1);
                    }
                }
            }
            catch (Exception)
            {
            }
            return fileName;
        }

        /// <summary>
        /// Goes only to the all-trace file, so it writes nothing while file writing is disabled.
        /// </summary>
        public static void TRACE(string component, object msg)
        {
            WriteConsole("TRACE :", component, msg);
        }

        public static void WARN(string component, object msg)
        {
            WriteConsole("WARN  :", component, msg);
            WriteWarningFile("WARN  :", component, msg);
        }

        /// <summary>
        /// Writes to the all-trace file rather than the console, and only when enabled.
        /// </summary>
        private static void WriteConsole(string level, string component, object msg)
        {
            if (!mLogEnable)
            {
                return;
            }
            WriteFile(mAllLogFilePath, level, component, msg);
        }

        private static void WriteErrorFile(string level, string component, object msg)
        {
        }

        private static void WriteFile(string filepath, string level, string component, object msg)
        {
            try
            {
                // Threads logging to the same path object take turns; the finally block releases
                // the lock even if the append throws.
                Monitor.Enter(filepath);
                try
                {
                    StreamWriter writer = File.AppendText(filepath);
                    // Concatenating with an empty string turns a null message into an empty one.
                    string message = "" + msg;
                    string timeStamp = DateTime.Now.ToString("[HH:mm:ss:fff]");
                    // Parts are joined with no separators, giving lines such as
                    // "[09:15:02:123]WARN  :[TCP]text".
                    string line = timeStamp + level + component + message;
                    writer.WriteLine(line);
                    writer.Close();
                }
                finally
                {
                    Monitor.Exit(filepath);
                }
            }
            catch (Exception)
            {
            }
        }

        private static void WriteWarningFile(string level, string component, object msg)
        {
            // Resolved once, so all warning-level lines of a run share one file and the rotation
            // advances once per run.
            if (mWarnLogFilePath == null)
            {
                mWarnLogFilePath = GetWarnFilename();
            }
            WriteFile(mWarnLogFilePath, level, component, msg);
        }
    }
}
