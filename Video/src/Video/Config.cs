/*
 * Keeps per-user settings as string values under one application subkey of HKEY_CURRENT_USER,
 * creating that path on the first write, and builds the GUID, source and first-run values on top
 * of them. Both registry accessors catch every exception and return null, so a caller cannot tell
 * a missing value from a failure. A DES encrypt and decrypt pair over fixed key and IV fields
 * round-trips UTF-8 text through Base64.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace Video
{
    internal static class Config
    {
        private const string mApplicationName = "Norvitec";
        /// <summary>
        /// Holds a positive first-run answer for the rest of the process, because the registry flag
        /// is reset to "0" the first time it is found set.
        /// </summary>
        private static bool mIsFirstRunAfterSetup = false;

        /// <summary>
        /// 向PC注册表中写相关配置信息
        /// </summary>
        /// <param name="key">相关属性名称</param>
        /// <param name="value">相关属性值</param>
        /// <returns>如果成功获取值返回非空</returns>
        internal static string SetConfigValue(string key, string value)
        {
            try
            {
                Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser;
            
                string subkey = @"Software\BrineZo\" + mApplicationName;

            	// Opening with write access is needed for SetValue; a read-only key would make it
            	// throw, and the catch would turn that into null.
            	rk = rk.OpenSubKey(subkey, true);
                if (rk == null)
                {
                    // CreateSubKey opens a level that exists and creates one that doesn't, so the
                    // path is built one level at a time and the last level is returned writable.
                    rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software");
                    if (rk == null)
                    {
                        return null;
                    }

                    rk = rk.CreateSubKey("BrineZo");
                    if (rk == null)
                    {
                        return null;
                    }

                    rk = rk.CreateSubKey(mApplicationName);
                }

                if (rk == null)
                {
                    return null;
                }
                rk.SetValue(key, value);

            	// Reading back means the result is what the registry now holds, not just the
            	// argument.
            	var storedValue = rk.GetValue(key);
                
                rk.Close();

            	return storedValue != null ? storedValue.ToString() : null;

            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 从PC注册表中获取
        /// </summary>
        /// <param name="key">相关key值</param>
        /// <returns>相关配置信息</returns>
        internal static string GetConfigValue(string key)
        {
            try
            {
                Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser;

                string subkey = @"Software\BrineZo\" + mApplicationName;

                // Opened read-only; a missing subkey, as before any write, gives null just like a
                // missing value.
                rk = rk.OpenSubKey(subkey);
                if (rk == null)
                {
                    return null; ;
                }

                var storedValue = rk.GetValue(key);

                rk.Close();

                return storedValue != null ? storedValue.ToString() : null;

            }
            catch (Exception)
            {
                return null;
            }
        }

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

        internal static bool IsFirstRunAfterSetup()
        {
            if (mIsFirstRunAfterSetup)
            {
                return true;
            }

            // A missing, empty or "0" value means not the first run; any other value, such as "1",
            // counts as the first run.
            string _tmp = GetConfigValue("FirstRun");

            if (string.IsNullOrEmpty(_tmp) || _tmp == "0")
            {
                return false;
            }
            mIsFirstRunAfterSetup = true;
            // Clearing the flag makes later processes see "0", while the static field keeps the
            // answer true for callers in this process.
            SetConfigValue("FirstRun", "0");
            return true;
        }

        internal static void SetLastSource(string source)
        {
            // A null or empty source stores the application name in lower case, so the value is
            // never left empty.
            if (string.IsNullOrEmpty(source))
            {
                SetConfigValue("LastSource", mApplicationName.ToLower());
            }
            else
            {
                SetConfigValue("LastSource", source);
            }
        }

        internal static void SetFirstSource(string source)
        {
            if (string.IsNullOrEmpty(source))
            {
                SetConfigValue("FirstSource", mApplicationName.ToLower());
            }
            else
            {
                SetConfigValue("FirstSource", source);
            }
        }

        internal static void InitGUID()
        {
            // A GUID is written only when the read gives null, so a stored one persists across
            // runs; a failed read also leads to a new one being written.
            if (GetGUIDValue() == null)
            {
                SetConfigValue("Pririlor_GUID", System.Guid.NewGuid().ToString());
            }
        }


        /// <summary>
        /// Eight bytes each, the block and key size DES requires; Encrypt and Decrypt share this
        /// pair, so a value round-trips only while both stay unchanged.
        /// </summary>
        private static byte[] IV = new byte[] { 0x20, 0x09, 0x09, 0x07, 0x20, 0x10, 0x04, 0x10 };
        private static byte[] KEY = new byte[] { 0x11, 0x22, 0x33, 0x44, 0x55, 0x66, 0x77, 0x88 };

        public static string Encrypt(string encryptString)
        {
            // Decrypt also maps empty input to an empty string, so empty values round-trip.
            if (string.IsNullOrEmpty(encryptString))
            {
                return string.Empty;
            }

            byte[] key = KEY;
            byte[] iv = IV;

            byte[] inputBytes = Encoding.UTF8.GetBytes(encryptString);

            try
            {
                DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
                System.IO.MemoryStream msOut = new System.IO.MemoryStream();
                CryptoStream csEncrypt = new CryptoStream(msOut, dCSP.CreateEncryptor(key, iv), CryptoStreamMode.Write);
                csEncrypt.Write(inputBytes, 0, inputBytes.Length);
                // FlushFinalBlock writes the last padded block, without which the output would
                // lack it; with the default PKCS7 padding, a 5-byte input becomes one 8-byte
                // block, 12 Base64 characters.
                csEncrypt.FlushFinalBlock();

                return Convert.ToBase64String(msOut.ToArray());
            }
            catch
            {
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
                // Convert the encrypted string to a byte array.  	
                byte[] key = KEY;
                byte[] iv = IV;

                // Invalid Base64 throws FormatException here, and bad padding throws at
                // FlushFinalBlock; both fall to the catch and give an empty string, the same as
                // empty input.
                byte[] inputBytes = Convert.FromBase64String(decryptStr);

                DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
                System.IO.MemoryStream msOut = new System.IO.MemoryStream();
                CryptoStream csEncrypt = new CryptoStream(msOut, dCSP.CreateDecryptor(key, iv), CryptoStreamMode.Write);
                csEncrypt.Write(inputBytes, 0, inputBytes.Length);
                csEncrypt.FlushFinalBlock();

                return Encoding.UTF8.GetString(msOut.ToArray());
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
