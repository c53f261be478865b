/*
 * Writes timestamped log lines to files under Config.GetExternalAppDataPath(). LogTag holds the
 * bracketed component prefixes that callers pass as the component argument. TRACE goes only to the
 * daily all-log, and only after EnableWritingFile(true). WARN and EXCEPT also go to a warning
 * file, which is written whether or not the all-log is enabled. All writes end in WriteFile, which
 * appends one line per call and swallows any failure, so logging never throws.
 */
using System;
using System.IO;
using System.Threading;
namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Download
{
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
	internal class LogEx
	{
		private const string LOG_TAG_FILLTER = null;
		/// <summary>
		/// Computed once when the type is initialised, so a process running past midnight keeps
		/// writing to the file named for its start day.
		/// </summary>
		private static string mAllLogFilePath = Config.GetExternalAppDataPath() + "all_" + System.DateTime.Now.ToString("yyyyMMdd") + ".log";
		private static string mWarnLogFilePath;
		/// <summary>
		/// Defaults to false, so the all-log stays empty until EnableWritingFile(true) is called.
		/// </summary>
		private static bool mLogEnable;
		public static void EnableWritingFile(bool isenable)
		{
			LogEx.mLogEnable = isenable;
		}
		public static void TRACE(string component, object msg)
		{
			LogEx.WriteConsole("TRACE :", component, msg);
		}
		public static void WARN(string component, object msg)
		{
			LogEx.WriteConsole("WARN  :", component, msg);
			LogEx.WriteWarningFile("WARN  :", component, msg);
		}
		public static void ERROR(string component, object msg)
		{
			LogEx.WriteConsole("ERROR :", component, msg);
			LogEx.WriteWarningFile("ERROR :", component, msg);
			LogEx.WriteErrorFile("ERROR :", component, msg);
		}
		public static void EXCEPT(string component, object msg)
		{
			LogEx.WriteConsole("EXCEPT:", component, msg);
			LogEx.WriteWarningFile("EXCEPT:", component, msg);
		}
		private static void WriteConsole(string level, string component, object msg)
		{
			if (LogEx.mLogEnable)
			{
				LogEx.WriteFile(LogEx.mAllLogFilePath, level, component, msg);
			}
		}
		private static void WriteWarningFile(string level, string component, object msg)
		{
			// The warning file is chosen once per process, on the first warning, and reused
			// afterwards.
			if (LogEx.mWarnLogFilePath == null)
			{
				LogEx.mWarnLogFilePath = LogEx.GetWarnFilename();
			}
			LogEx.WriteFile(LogEx.mWarnLogFilePath, level, component, msg);
		}
		private static void WriteErrorFile(string level, string component, object msg)
		{
		}
		private static void WriteFile(string filepath, string level, string component, object msg)
		{
			try
			{
				object obj2;
				// Locks on the path string object, so calls passing the same static field are
				// serialised.
				Monitor.Enter(obj2 = filepath);
				try
				{
					StreamWriter streamWriter = System.IO.File.AppendText(filepath);
					string text = string.Concat(msg);
					string text2 = System.DateTime.Now.ToString("[HH:mm:ss:fff]");
					// Parts are joined without separators, e.g. "[12:30:05:123]WARN
					// :[Download]message".
					string value = text2 + level + component + text;
					streamWriter.WriteLine(value);
					streamWriter.Close();
				}
				finally
				{
					Monitor.Exit(obj2);
				}
			}
			catch (System.Exception)
			{
			}
		}
		/// <summary>
		/// Rotates warning_1 to warning_3 across runs. It uses the first missing file in that order
		/// and deletes the next one in the cycle so the following run can take it. Starting from
		/// none, run 1 uses warning_1 and deletes warning_2, run 2 uses warning_2 and deletes
		/// warning_3, run 3 uses warning_3 and deletes warning_1, and run 4 uses warning_1 again.
		/// If all three exist, warning_0 is used and nothing is deleted.
		/// </summary>
		private static string GetWarnFilename()
		{
			string text = Config.GetExternalAppDataPath() + "warning_0.log";
			string text2 = Config.GetExternalAppDataPath() + "warning_1.log";
			string text3 = Config.GetExternalAppDataPath() + "warning_2.log";
			string text4 = Config.GetExternalAppDataPath() + "warning_3.log";
			if (!System.IO.File.Exists(text2))
			{
				text = text2;
				if (System.IO.File.Exists(text3))
				{
					System.IO.File.Delete(text3);
				}
			}
			else
			{
				if (!System.IO.File.Exists(text3))
				{
					text = text3;
					if (System.IO.File.Exists(text4))
					{
						System.IO.File.Delete(text4);
					}
					return text;
				}
				if (!System.IO.File.Exists(text4))
				{
					text = text4;
					if (System.IO.File.Exists(text2))
					{
						System.IO.File.Delete(text2);
					}
				}
			}
			return text;
		}
	}
}
