/*
 * Builds the application's working folders under the common application-data folder and creates
 * each one on request. It also stores string settings in the registry. Reads try the per-user key
 * first, then fall back to the same path under the current-config hive and copy any value found
 * there into the per-user key. Writes go only to the per-user key. Every registry failure is
 * logged and turned into null.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Download
{
	static class Config
	{
		/// <summary>
		/// 获取外部温暖路径
		/// </summary>
		/// <returns></returns>
		internal static string GetExternalTempPath()
		{
            // The trailing backslash matters because the screen and video helpers add their
            // subfolder names with plain string concatenation.
            string directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"ObveVanNorviTec\Temp\");
            FileUtil.SafeDirectoryCreate(directory);
			return directory;
		}

		/// <summary>
		/// 获取本地温暖里面联系人照片的路径
		/// </summary>
		/// <returns></returns>
		internal static string GetExternalContactPhotoPath()
		{
			string directory = Path.Combine(GetExternalTempPath(), @"ContactPhoto\");
            FileUtil.SafeDirectoryCreate(directory);
			return directory;
		}

		/// <summary>
		/// 获取本地温暖里面截图的路径
		/// </summary>
		/// <returns></returns>
		internal static string GetExternalScreenPath()
		{
			string directory = GetExternalTempPath() + @"Screen\";
            FileUtil.SafeDirectoryCreate(directory);
			return directory;
		}

		/// <summary>
		/// 获取外部温暖路径
		/// </summary>
		/// <returns></returns>
		internal static string GetExternalAppDataPath()
		{
			// The separator is added by hand because Path.Combine does not add a trailing one.
			// Unlike the temp-path helper, this one does not create the folder.
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"ObveVanNorviTec") + "\\";
		}

		/// <summary>
		/// 获取Module的下载路径
		/// </summary>
		/// <returns></returns>
		internal static string GetExternalModuleDownloadPath()
		{
			string directory = Path.Combine(GetExternalTempPath(), @"Modules") + "\\";
            FileUtil.SafeDirectoryCreate(directory);
			return directory;
		}

		internal static string GetAssemblyDownloadPath(string assemblyName, Version version)
		{
			return Path.Combine(Path.Combine(GetExternalAppDataPath(), assemblyName), version.ToString());
		}
		#region 判断资源文件夹是否存在

		/// <summary>
		/// 获取音乐资源的路径
		/// </summary>
		/// <returns></returns>
		internal static string GetExternalMusicPath()
		{
			// Path.Combine leaves no trailing separator on this path, unlike the temp-based
			// helpers.
			string resourceLocalPath = Path.Combine(GetExternalAppDataPath(), @"Music");
			if (!Directory.Exists(resourceLocalPath))
				Directory.CreateDirectory(resourceLocalPath);
			if (!Directory.Exists(resourceLocalPath + @"Picture\"))
				Directory.CreateDirectory(resourceLocalPath + @"Picture\");
			if (!Directory.Exists(resourceLocalPath + @"Lyric\"))
				Directory.CreateDirectory(resourceLocalPath + @"Lyric\");
			if (!Directory.Exists(resourceLocalPath + @"Temp\"))
				Directory.CreateDirectory(resourceLocalPath + @"Temp\");
			return resourceLocalPath;
		}

		/// <summary>
		/// 获取视屏保存的路径
		/// </summary>
		/// <returns></returns>
		internal static string GetExternalVideoPath()
		{
			string resourceLocalPath = GetExternalTempPath() + @"Video\";
			if (!Directory.Exists(resourceLocalPath))
				Directory.CreateDirectory(resourceLocalPath);
			return resourceLocalPath;
		}
		#endregion

		/// <summary>
		/// 设置任意的config
		/// </summary>
		/// <param name="key"></param>
		/// <param name="value"></param>
		internal static string SetConfigValue(string key, string value)
		{
			// Returns the value as read back from the per-user key after writing, or null if the
			// write failed.
			try
			{
				return SetCurrentUserValue(key, value);
			}
			catch (Exception ex)
			{
				LogEx.WARN("[General]", "GetConfigValue Exception " + ex.Message);
				return null;
			}
		}

		/// <summary>
		/// 获取不同的config
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		internal static string GetConfigValue(string key)
		{
			try
			{
				string value = GetCurrentUserValue(key);
				// An empty per-user value counts as missing, so the read goes on to the fallback
				// hive.
				if (!string.IsNullOrEmpty(value))
					return value;

				Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentConfig;
				rk = rk.OpenSubKey(@"Software\PririlorLab\ObveVanNorviTec");
				if (rk == null)
				{
					return null;
				}
				else
				{
					object option = rk.GetValue(key);
					rk.Close();
					if (option == null)
					{
						return null;
					}
					value = option.ToString();
					// Copies the fallback value into the per-user key so that later reads find it
					// on the first lookup.
					SetCurrentUserValue(key, value);
					return value;
				}
			}
			catch (Exception ex)
			{
				LogEx.WARN("[General]", "GetConfigValue Exception " + ex.Message);
				return null;
			}
		}

		/// <summary>
		/// The key is opened for writing. If it is missing, the three-level chain is created one
		/// level at a time, and CreateSubKey also opens levels that already exist. The value is
		/// read back after writing and returned as a string.
		/// </summary>
		private static string SetCurrentUserValue(string key, string value)
		{
			try
			{
				RegistryKey rk = Registry.CurrentUser;
				rk = rk.OpenSubKey(@"Software\PririlorLab\ObveVanNorviTec", true);
				if (rk == null)
				{
					rk = Registry.CurrentUser.CreateSubKey("Software");
					if (rk == null)
					{
						return null;
					}
					rk = rk.CreateSubKey("PririlorLab");
					if (rk == null)
					{
						return null;
					}
					rk = rk.CreateSubKey("ObveVanNorviTec");
				}
				if (rk == null)
				{
					return null;
				}
				rk.SetValue(key, value);
				object option = rk.GetValue(key);
				rk.Close();
				if (option == null)
				{
					return null;
				}
				return option.ToString();
			}
			catch (Exception ex)
			{
				LogEx.WARN("[General]", "SetCurrentUserValue Exception " + ex.Message);
				return null;
			}
		}

		/// <summary>
		/// Returns null when the key or the value is missing, and otherwise the stored object's
		/// ToString.
		/// </summary>
		private static string GetCurrentUserValue(string key)
		{
			try
			{
				RegistryKey rk = Registry.CurrentUser;
				rk = rk.OpenSubKey(@"Software\PririlorLab\ObveVanNorviTec");
				if (rk == null)
				{
					return null;
				}
				else
				{
					object option = rk.GetValue(key);
					rk.Close();
					if (option == null)
					{
						return null;
					}
					return option.ToString();
				}
			}
			catch (Exception ex)
			{
				LogEx.WARN("[General]", "GetCurrentUserValue Exception " + ex.Message);
				return null;
			}
		}
		/// <summary>
		/// 获取电脑的guid
		/// </summary>
		/// <returns></returns>
		internal static string GetGUIDValue()
		{
			return GetConfigValue("Pririlor_GUID");
		}

		internal static string GetLastSource()
		{
			return GetConfigValue("LastSource");
		}

		internal static string GetFirstSource()
		{
			return GetConfigValue("FirstSource");
		}

		internal static void SetLastSource(string source)
		{
			SetConfigValue("LastSource", source);
		}

		internal static void SetFirstSource(string source)
		{
			SetConfigValue("FirstSource", source);
		}

		/// <summary>
		/// A new GUID is written only when neither hive has a usable value. A GUID found in the
		/// fallback hive is copied to the per-user key instead of being replaced.
		/// </summary>
		internal static void InitGUID()
		{
			if (GetGUIDValue() == null)
				SetConfigValue("Pririlor_GUID", Guid.NewGuid().ToString());
		}
	}
}
