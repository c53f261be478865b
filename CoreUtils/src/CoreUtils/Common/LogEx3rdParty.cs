/*
 * Gives each instance its own log at the temp folder's <appname>.log, with the same line format as
 * LogEx but without a component tag. The constructor deletes any earlier file of that name and
 * creates an empty one. Error, Warning and Trace then append one timestamped line each. If that
 * create failed, every later write is skipped.
 */
using System;
using System.IO;
/**
 * 保持 TRACE, ERROR, EXCEPT 的输出水平
 * 仅用于解决PCclient 没有log 的情况下, 帮助plugin作者排查问题.
*/


namespace CoreUtils.Common
{
    public class LogEx3rdParty
    {
        private bool mLogFileExist = false;
        public string mLogFile;

        /// <summary>
        /// Two instances built with the same appname use one file, and the second constructor
        /// empties whatever the first had written.
        /// </summary>
        public LogEx3rdParty(string appname)
        {
            mLogFile = Path.Combine(Path.GetTempPath(), appname + ".log");
            try
            {
                if (File.Exists(mLogFile))
                    File.Delete(mLogFile);
                File.Create(mLogFile).Close();
                mLogFileExist = true;
            }
            catch (System.Exception)
            {
                mLogFileExist = false;
            }
        }


        public void Error(string err)
        {
            WriteLog(mLogFile, "ERROR:", err);
        }

        public void Warning(string err)
        {
            WriteLog(mLogFile, "Warning:", err);
        }

        public void Trace(string err)
        {
            WriteLog(mLogFile, "Trace:", err);
        }

        private void WriteLog(String filePath, String lvl, string msg)
        {

            // Only the constructor sets this flag, so a failed create is never retried by later
            // writes.
            if (!mLogFileExist)
                return;
            try
            {
                lock (mLogFile)
                {
                    StreamWriter file = File.AppendText(filePath);
                    // A null message is written as nothing after the level prefix.
                    string msgStr = "" + (msg == null ? "" : msg);
                    string time = DateTime.Now.ToString("[HH:mm:ss:fff]");
                    String logstr = time + lvl + msgStr;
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
