/*
 * Builds the program's folder and file paths and keeps string settings in the registry. Folder
 * getters join a base folder (common application data, the user's Documents, or a folder stored
 * through UserSettings) with fixed names, and most pass the result through SafeDir so the folder
 * exists before it is returned. Registry values live under one current-user key; GetConfigValue
 * can pull a missing value from the CurrentConfig hive and copy it into that key. The first-run
 * check keeps its answer in a static field. Encrypt and Decrypt use the same fixed DES key and IV
 * and pass text as Base64.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace CoreUtils.Common
{
    /// <summary>
    /// The program's folders and paths, and settings kept under the current user's registry key.
    /// Joined from the partial copies in DALMEVIA.PCSuit.DeviceConnectionLayer (Download/Config.cs: paths, registry) and Video
    /// (Video/Config.cs: first run, sources, DES Encrypt/Decrypt). Folder paths end with a separator
    /// so callers can append file names.
    /// </summary>
    public static class Config
    {
        private const string mApplicationName = "Norvitec";
        private const string mRegistryKey = @"Software\PririlorLab\ObveVanNorviTec";
        /// <summary>
        /// The platform separator string; appended to every built folder so callers can concatenate
        /// file names, e.g. GetExternalTempPath gives "...\ObveVanNorviTec\Temp\" on Windows.
        /// </summary>
        private static readonly string S = Path.DirectorySeparatorChar.ToString();
        /// <summary>
        /// Holds a true first-run answer for the rest of the process, because IsFirstRunAfterSetup
        /// sets the registry value to "0" on its first true answer and later reads would then give
        /// false.
        /// </summary>
        private static bool mIsFirstRunAfterSetup = false;

        public static string GetApplicationName()
        {
            return mApplicationName;
        }

        public static string GetApplicationVersion()
        {
            return Application.ProductVersion;
        }

        /// <summary>
        /// Returns its argument unchanged after FileUtil creates the folder, so a getter can build,
        /// create and return a path in one expression; every call to such a getter runs the
        /// creation again.
        /// </summary>
        private static string SafeDir(string directory)
        {
            FileUtil.SafeDirectoryCreate(directory);
            return directory;
        }

        #region Application data (all users)

        public static string GetExternalAppDataPath()
        {
            // The base folder is not passed through SafeDir, unlike the subfolders built on it.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ObveVanNorviTec") + S;
        }

        public static string GetExternalTempPath()
        {
            return SafeDir(GetExternalAppDataPath() + "Temp" + S);
        }

        public static string GetExternalContactPhotoPath()
        {
            return SafeDir(GetExternalTempPath() + "ContactPhoto" + S);
        }

        public static string GetExternalPhotoPath()
        {
            return SafeDir(GetExternalTempPath() + "Photo" + S);
        }

        public static string GetExternalVideoPath()
        {
            return SafeDir(GetExternalTempPath() + "Video" + S);
        }

        public static string GetExternalLocalAppsPath()
        {
            return SafeDir(GetExternalTempPath() + "LocalApps" + S);
        }

        /// <summary>
        /// The music folder with its Picture, Lyric and Temp subfolders, which callers append.
        /// </summary>
        public static string GetExternalMusicPath()
        {
            // Each call creates the three subfolders, but only the Music root is returned.
            string path = SafeDir(GetExternalAppDataPath() + "Music" + S);
            SafeDir(path + "Picture" + S);
            SafeDir(path + "Lyric" + S);
            SafeDir(path + "Temp" + S);
            return path;
        }

        public static string GetExternalCachePath()
        {
            return SafeDir(GetExternalAppDataPath() + "Cache" + S);
        }

        public static string GetExternalCacheUnSentSmsPath()
        {
            // A file path, not a folder: only the Cache folder is created here, not the file.
            return GetExternalCachePath() + "UnSentSms.cache";
        }

        public static string GetExternalDevicePath()
        {
            return SafeDir(GetExternalAppDataPath() + "Device" + S);
        }

        public static string GetExternalDriverPath()
        {
            return SafeDir(GetExternalAppDataPath() + "Driver" + S);
        }

        public static string GetNewWebPath()
        {
            return SafeDir(GetExternalAppDataPath() + "NewWeb" + S);
        }

        public static string GetAssemblyDownloadPath(string assemblyName, Version version)
        {
            return Path.Combine(Path.Combine(GetExternalAppDataPath(), assemblyName), version.ToString());
        }

        public static string GetOfflineAutoUpgradeFileName()
        {
            // A file inside Temp; the Temp folder is created, the file is not.
            return GetExternalTempPath() + "AutoUpgrade.exe";
        }

        public static string GetOfflineAutoUpgradeCheckFileName()
        {
            return GetExternalTempPath() + "AutoUpgrade.check";
        }

        public static string GetUserTempPath()
        {
            // The system temp folder, unrelated to the application data tree.
            return Path.GetTempPath();
        }

        #endregion

        #region Documents (current user)

        public static string GetDocumentPath()
        {
            return SafeDir(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), mApplicationName) + S);
        }

        public static string GetDocumentBackupPath()
        {
            // Unlike the Driver folder below, the Backup folder is not created here.
            return GetDocumentPath() + "Backup" + S;
        }

        public static string GetDocumentDriverPath()
        {
            return SafeDir(GetDocumentPath() + "Driver" + S);
        }

        /// <summary>
        /// The backup folder chosen in the settings.
        /// </summary>
        public static string GetBackupPath()
        {
            // The stored value is used as is, so whether it ends with a separator depends on what
            // was saved.
            return SafeDir(UserSettings.GetKeyValue(UserSettings.Type.BackupRestore_BackupPath));
        }

        /// <summary>
        /// The download folder chosen in the settings; the Offline* folders lie inside it.
        /// </summary>
        public static string GetExternalDownloadFolderPath()
        {
            return SafeDir(UserSettings.GetKeyValue(UserSettings.Type.Common_DownloadFolder));
        }

        public static string GetOfflineDownloadPath()
        {
            string path = GetExternalDownloadFolderPath();
            // Checks both S and a backslash, so "D:\Downloads" becomes "D:\Downloads\" and
            // "D:\Downloads\" is left alone; the Offline* getters then append their names.
            if (!path.EndsWith(S) && !path.EndsWith("\\"))
            {
                path += S;
            }
            return path;
        }

        public static string GetOfflineAppPath()
        {
            return SafeDir(GetOfflineDownloadPath() + "App" + S);
        }

        public static string GetOfflineMusicPath()
        {
            return SafeDir(GetOfflineDownloadPath() + "Music" + S);
        }

        public static string GetOfflineVideoPath()
        {
            return SafeDir(GetOfflineDownloadPath() + "Video" + S);
        }

        public static string GetOfflineEBookPath()
        {
            return SafeDir(GetOfflineDownloadPath() + "EBook" + S);
        }

        public static string GetOfflinePhotoPath()
        {
            return SafeDir(GetOfflineDownloadPath() + "Photo" + S);
        }

        #endregion

        #region Registry values

        /// <summary>
        /// Returns the value read back after writing, or null on any failure.
        /// </summary>
        public static string SetConfigValue(string key, string value)
        {
            try
            {
                // CreateSubKey opens the key for writing, creating it if missing.
                RegistryKey rk = Registry.CurrentUser.CreateSubKey(mRegistryKey);
                if (rk == null)
                {
                    return null;
                }
                rk.SetValue(key, value);
                // Reading the value back makes the return value what the registry actually holds.
                object option = rk.GetValue(key);
                rk.Close();
                return option != null ? option.ToString() : null;
            }
            catch (Exception ex)
            {
                LogEx.WARN("[General]", "SetConfigValue Exception " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// A current-user value wins; the machine configuration key is only a fallback, and a
        /// fallback hit is copied into the current user's key.
        /// </summary>
        public static string GetConfigValue(string key)
        {
            try
            {
                RegistryKey rk = Registry.CurrentUser.OpenSubKey(mRegistryKey);
                object option = null;
                if (rk != null)
                {
                    option = rk.GetValue(key);
                    rk.Close();
                }
                // A null or empty current-user value counts as missing and moves on to the
                // CurrentConfig fallback.
                if (option != null && !string.IsNullOrEmpty(option.ToString()))
                {
                    return option.ToString();
                }
                rk = Registry.CurrentConfig.OpenSubKey(mRegistryKey);
                if (rk == null)
                {
                    return null;
                }
                option = rk.GetValue(key);
                rk.Close();
                // Only null ends the fallback; an empty string found there is copied and returned.
                if (option == null)
                {
                    return null;
                }
                // Copies the value so the next read is answered from the current-user key; the
                // result of the write is ignored.
                SetConfigValue(key, option.ToString());
                return option.ToString();
            }
            catch (Exception ex)
            {
                LogEx.WARN("[General]", "GetConfigValue Exception " + ex.Message);
                return null;
            }
        }

        public static string GetGUIDValue()
        {
            return GetConfigValue("Pririlor_GUID");
        }

        public static void InitGUID()
        {
            // A new GUID is written only when GetConfigValue returns null in both hives; an
            // existing one is kept.
            if (GetGUIDValue() == null)
            {
                SetConfigValue("Pririlor_GUID", Guid.NewGuid().ToString());
            }
        }

        public static string GetLastSource()
        {
            return GetConfigValue("LastSource");
        }

        public static string GetFirstSource()
        {
            return GetConfigValue("FirstSource");
        }

        public static void SetLastSource(string source)
        {
            // A null or empty source is stored as the lowercased application name.
            SetConfigValue("LastSource", string.IsNullOrEmpty(source) ? mApplicationName.ToLower() : source);
        }

        public static void SetFirstSource(string source)
        {
            SetConfigValue("FirstSource", string.IsNullOrEmpty(source) ? mApplicationName.ToLower() : source);
        }

        public static string GetLastBRMission()
        {
            return GetConfigValue("LastBRMission");
        }

        public static bool IsFirstRunAfterSetup()
        {
            if (mIsFirstRunAfterSetup)
            {
                return true;
            }
            string value = GetConfigValue("FirstRun");
            // A missing, empty or "0" value means this is not the first run.
            if (string.IsNullOrEmpty(value) || value == "0")
            {
                return false;
            }
            mIsFirstRunAfterSetup = true;
            // Writing "0" uses up the flag in the registry; the static field set above keeps
            // returning true in this process.
            SetConfigValue("FirstRun", "0");
            return true;
        }

        #endregion

        #region DES over stored credentials

        /// <summary>
        /// Both methods use these same 8-byte IV and key arrays, so a string from Encrypt is read
        /// back only by Decrypt with these arrays.
        /// </summary>
        private static byte[] IV = new byte[] { 0x20, 0x09, 0x09, 0x07, 0x20, 0x10, 0x04, 0x10 };
        private static byte[] KEY = new byte[] { 0x11, 0x22, 0x33, 0x44, 0x55, 0x66, 0x77, 0x88 };

        public static string Encrypt(string encryptString)
        {
            // Empty or null input gives an empty string without touching DES.
            if (string.IsNullOrEmpty(encryptString))
            {
                return string.Empty;
            }
            try
            {
                // Text goes in as UTF-8; with the provider's default CBC mode and PKCS7 padding, 5
                // input bytes become one 8-byte block, i.e. 12 Base64 characters.
                byte[] inputBytes = Encoding.UTF8.GetBytes(encryptString);
                DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
                MemoryStream msOut = new MemoryStream();
                CryptoStream csEncrypt = new CryptoStream(msOut, dCSP.CreateEncryptor(KEY, IV), CryptoStreamMode.Write);
                csEncrypt.Write(inputBytes, 0, inputBytes.Length);
                // Writes the padded last block; without it the final block would be missing from
                // msOut.
                csEncrypt.FlushFinalBlock();
                return Convert.ToBase64String(msOut.ToArray());
            }
            catch
            {
                // Any failure gives an empty string, the same result as empty input, so callers
                // cannot tell them apart.
                return string.Empty;
            }
        }

        public static string Decrypt(string decryptStr)
        {
            if (string.IsNullOrEmpty(decryptStr))
            {
                return string.Empty;
            }
            try
            {
                // Input that is not valid Base64, or whose padding does not check out after
                // decryption, throws and ends in the catch below.
                byte[] inputBytes = Convert.FromBase64String(decryptStr);
                DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
                MemoryStream msOut = new MemoryStream();
                CryptoStream csDecrypt = new CryptoStream(msOut, dCSP.CreateDecryptor(KEY, IV), CryptoStreamMode.Write);
                csDecrypt.Write(inputBytes, 0, inputBytes.Length);
                csDecrypt.FlushFinalBlock();
                return Encoding.UTF8.GetString(msOut.ToArray());
            }
            catch
            {
                return string.Empty;
            }
        }

        #endregion
    }
}
