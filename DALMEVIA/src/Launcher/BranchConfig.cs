using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace CoreUtils.Common
{
    /// <summary>
    /// Settings of this build of the suite (branch): upgrade policy, the info tab of the main
    /// window, app settings and the helper APK the phone gets. Init reads them from branch.json
    /// beside the program; without that file the plain build runs: no forced upgrade, no info
    /// tab, no top-most time, every action log sent.
    /// </summary>
    public static class BranchConfig
    {
        /// <summary>Upgrade policy: the offered version and whether the upgrade is forced.</summary>
        public class UpgradeInfo
        {
            public string version;
            public bool force;
        }

        /// <summary>Whether the main window shows the info tab, and the images of its button.</summary>
        public class InfoTabInfo
        {
            public bool isShowInfoTab;
            public System.Drawing.Image button_on;
            public System.Drawing.Image button_off;
            public System.Drawing.Image button_focus;
            public System.Drawing.Image button_hover;
        }

        /// <summary>The branch file: the info tab images are file names beside it.</summary>
        private class BranchFile
        {
            public UpgradeInfo upgrade;
            public bool isShowInfoTab;
            public string button_on, button_off, button_focus, button_hover;
            public AppSetting.SettingInfo setting;
            public Dictionary<string, bool> actionLogs;
        }

        private static BranchFile mBranch = new BranchFile();
        private static InfoTabInfo mInfoTab = new InfoTabInfo();

        /// <summary>
        /// For the views to rebuild their side bar when a newer branch configuration arrives; this
        /// build reads the configuration once at start, before any view exists, and fetches none.
        /// </summary>
        public static event EventHandler UpdateConfigCompleted;

        public static string GetConfigFilePath()
        {
            return Path.Combine(Application.StartupPath, "branch.json");
        }

        public static void Init()
        {
            try
            {
                string path = GetConfigFilePath();
                BranchFile branch = File.Exists(path) ? JsonConvert.DeserializeObject<BranchFile>(File.ReadAllText(path)) : null;
                mBranch = branch ?? new BranchFile();
                InfoTabInfo info = new InfoTabInfo();
                info.isShowInfoTab = mBranch.isShowInfoTab;
                info.button_on = LoadImage(mBranch.button_on);
                info.button_off = LoadImage(mBranch.button_off);
                info.button_focus = LoadImage(mBranch.button_focus);
                info.button_hover = LoadImage(mBranch.button_hover);
                mInfoTab = info;
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[BranchConfig]", ex.Message);
                mBranch = new BranchFile();
                mInfoTab = new InfoTabInfo();
            }
        }

        private static Image LoadImage(string name)
        {
            string path = string.IsNullOrEmpty(name) ? null : Path.Combine(Application.StartupPath, name);
            return (path != null && File.Exists(path)) ? Image.FromFile(path) : null;
        }

        /// <summary>The branch's upgrade policy; null when it sets none.</summary>
        public static UpgradeInfo GetUpgradeInfo()
        {
            return mBranch.upgrade;
        }

        public static InfoTabInfo GetInfoTabPara()
        {
            return mInfoTab;
        }

        /// <summary>Whether the action log of this name goes to the server (all do unless the branch says no).</summary>
        public static bool GetIsActionLogSent(string logName)
        {
            bool sent;
            return mBranch.actionLogs == null || !mBranch.actionLogs.TryGetValue(logName, out sent) || sent;
        }

        public static class AppSetting
        {
            public class SettingInfo
            {
                /// <summary>Seconds the main window stays top-most after it is shown; 0 for none.</summary>
                public int TopMostTime;
            }

            public static SettingInfo GetSettingInfo()
            {
                return mBranch.setting ?? new SettingInfo();
            }
        }

        /// <summary>The helper APK installed on the phone: AndroidDaemon.apk beside the program.</summary>
        public static class DaemonUpgrade
        {
            public static string GetLocalApkPath()
            {
                return Path.Combine(Application.StartupPath, "AndroidDaemon.apk");
            }
        }
    }
}
