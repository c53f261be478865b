/*
 * Keeps a process-wide map from each Type key to a string, loaded from a JSON file named
 * Helper.Setting and written back only by Commit. The static constructor loads the file once.
 * InitSetting, also reached through RefreshContent and GetInstanceKeyValue, rereads it into a new
 * map, so uncommitted changes are dropped. After each load, InitAllDefaultSettings adds any key
 * the file lacks, so SetKeyValue, which only updates existing keys, can reach every listed key.
 * Errors are logged rather than thrown.
 */
using CoreUtils.Consts;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

namespace CoreUtils.Common
{
    public class HelperSettings
    {
        #region ENUM

        /// <summary>
        /// Keys of the settings map; Json.NET writes enum dictionary keys by name, so renaming a
        /// member leaves its saved value unmatched and a default is added in its place.
        /// </summary>
        public enum Type 
        {
            POP_VERIFY = 1,
            APP_INITINAL_DATA,
            APP_UPDATE_DATA,
            APP_UPDATE_NOTIFY_INFO,
            APP_WEEKLY_NOTIFY_INFO,
            APP_WEEKLY_DATA,
            FENVILIA_LAST_START,
            LAST_NOTIFICATION
        }

        #endregion

        /// <summary>
        /// Set by InitSetting and used by Commit as the file to write; it stays null if InitSetting
        /// fails before assigning it.
        /// </summary>
        private static string mPath = null;

        /// <summary>
        /// Each method locks on whichever dictionary instance this field holds at the time; code
        /// outside the class can also replace or change it.
        /// </summary>
        public static Dictionary<Type, String> mSettingCollection = null;

        static HelperSettings()
        {
            InitSetting();
        }

        /// <summary>
        /// Overwrites the file with defaults only, including a fresh FENVILIA_LAST_START time.
        /// </summary>
        public static void Reset()
        {
            try
            {
                if (mSettingCollection == null)
                {
                    mSettingCollection = new Dictionary<Type, string>();
                }

                lock (mSettingCollection)
                {
                    mSettingCollection.Clear();
                }

                InitAllDefaultSettings();

                // After the defaults are added the map holds eight keys, so Commit always writes
                // and the file is overwritten.
                Commit();
            }
            catch (Exception e)
            {
                LogEx.EXCEPT("[UserSettings]", e.Message + e.StackTrace);
            }
        }

        private static void InitSetting()
        {
            try
            {
                // No separator is inserted between the returned folder path and the file name.
                mPath = Config.GetExternalAppDataPath() + "Helper.Setting";
                if (File.Exists(mPath))
                {
                    string settings = FileUtil.SafeReadAllFileContent(mPath);
                    if (!string.IsNullOrEmpty(settings))
                    {
                        // The empty map is set first, so if deserialization throws, the map is
                        // empty rather than still holding the previous contents.
                        mSettingCollection = new Dictionary<Type, string>();

                        try
                        {
                            mSettingCollection = JsonConvert.DeserializeObject<Dictionary<Type, string>>(settings);
                        }
                        catch (Exception)
                        {
                            LogEx.ERROR("[LOG]", "Fail to resolve user's settings!");
                        }

                        // DeserializeObject returns null for JSON text that is just null.
                        if (mSettingCollection == null)
                        {
                            mSettingCollection = new Dictionary<Type, string>();
                        }
                    }
                    else
                    {
                        mSettingCollection = new Dictionary<Type, string>();
                    }

                    // Fills only keys missing from the file; a file holding just POP_VERIFY ends
                    // with all eight keys. The added defaults stay in memory until Commit.
                    InitAllDefaultSettings();
                }
                else
                {
                    mSettingCollection = new Dictionary<Type, string>();
                    InitAllDefaultSettings();
                }
            }
            catch (Exception e)
            {
                LogEx.EXCEPT("[UserSettings]", e.Message + e.StackTrace);
            }
        }

        private static void InitAllDefaultSettings()
        {
            try
            {
                if (IsEmptyPair(Type.APP_INITINAL_DATA))
                {
                    AppendKeyValue(Type.APP_INITINAL_DATA, null);
                }

                if (IsEmptyPair(Type.APP_UPDATE_DATA))
                {
                    AppendKeyValue(Type.APP_UPDATE_DATA, null);
                }

                if (IsEmptyPair(Type.APP_UPDATE_NOTIFY_INFO))
                {
                    AppendKeyValue(Type.APP_UPDATE_NOTIFY_INFO, null);
                }

                if (IsEmptyPair(Type.APP_WEEKLY_DATA))
                {
                    AppendKeyValue(Type.APP_WEEKLY_DATA, null);
                }

                if (IsEmptyPair(Type.APP_WEEKLY_NOTIFY_INFO))
                {
                    AppendKeyValue(Type.APP_WEEKLY_NOTIFY_INFO, null);
                }

                if (IsEmptyPair(Type.POP_VERIFY))
                {
                    AppendKeyValue(Type.POP_VERIFY, null);
                }

                if (IsEmptyPair(Type.FENVILIA_LAST_START))
                {
                    // The time is stored as serialized JSON, quotes included, so readers must
                    // deserialize the string back into a DateTime.
                    AppendKeyValue(Type.FENVILIA_LAST_START, JsonConvert.SerializeObject(DateTime.Now));
                }

                if (IsEmptyPair(Type.LAST_NOTIFICATION))
                {
                    AppendKeyValue(Type.LAST_NOTIFICATION, null);
                }
            }
            catch (Exception e)
            {
                LogEx.EXCEPT("[UserSettings]", e.Message + e.StackTrace);
            }
        }

        public static void RefreshContent()
        {
            InitSetting();
        }

        /// <summary>
        /// Returns null both for a missing key and for a key whose stored value is null; callers
        /// cannot tell these apart.
        /// </summary>
        public static string GetKeyValue(Type type)
        {
            string settingValue = null;

            if (mSettingCollection != null)
            {
                lock (mSettingCollection)
                {
                    if (mSettingCollection.ContainsKey(type))
                    {
                        settingValue = mSettingCollection[type];
                    }
                }
            }

            return settingValue;
        }

        public static string GetInstanceKeyValue(Type type)
        {
            // Rereads the file first, so this returns the committed value and discards any
            // uncommitted SetKeyValue changes.
            InitSetting();

            string settingValue = null;

            if (mSettingCollection != null)
            {
                lock (mSettingCollection)
                {
                    if (mSettingCollection.ContainsKey(type))
                    {
                        settingValue = mSettingCollection[type];
                    }
                }
            }

            return settingValue;
        }

        /// <summary>
        /// Only updates a key that already exists and returns false otherwise without adding it;
        /// the change is kept in memory until Commit.
        /// </summary>
        public static bool SetKeyValue(Type type, string value)
        {
            if (mSettingCollection != null)
            {
                bool ret = false;
                lock (mSettingCollection)
                {
                    if (mSettingCollection.ContainsKey(type))
                    {
                        ret = true;
                        mSettingCollection[type] = value;
                    }
                }

                return ret;
            }

            return false;
        }

        /// <summary>
        /// A key whose value is null still counts as present, so the defaults never overwrite a
        /// stored null.
        /// </summary>
        private static bool IsEmptyPair(Type type)
        {
            bool ret = true;
            if (mSettingCollection != null)
            {
                lock (mSettingCollection)
                {
                    if (mSettingCollection.ContainsKey(type))
                    {
                        ret = false;
                    }
                }
            }

            return ret;
        }

        private static bool AppendKeyValue(Type type, string value)
        {
            bool ret = false;
            if (mSettingCollection == null)
            {
                mSettingCollection = new Dictionary<Type, string>();
            }

            bool isContained = false;
            lock (mSettingCollection)
            {
                if (mSettingCollection.ContainsKey(type))
                {
                    isContained = true;
                }
            }

            // The containment check and the Add each take the lock on their own.
            if (isContained)
            {
                ret = false;
            }
            else
            {
                lock (mSettingCollection)
                {
                    mSettingCollection.Add(type, value);
                    ret = true;
                }
            }

            return ret;
        }

        public static void Commit()
        {
            try
            {
                if (mSettingCollection != null)
                {
                    string stringJson = null;
                    
                    lock (mSettingCollection)
                    {
                        // An empty map writes nothing, so the file keeps its old contents.
                        if (mSettingCollection.Count > 0)
                        {
                            stringJson = JsonConvert.SerializeObject(mSettingCollection);
                        }
                    }

                    if (stringJson != null)
                    {
                        // The whole map is written as one JSON object, for example
                        // {"POP_VERIFY":null,...}.
                        FileUtil.SafeFileCreate(mPath, stringJson);
                    }
                }
            }
            catch (Exception e)
            {
                LogEx.EXCEPT("[UserSettings]", e.Message + e.StackTrace);
            }
        }
    }
}
