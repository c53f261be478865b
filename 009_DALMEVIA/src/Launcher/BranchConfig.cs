namespace CoreUtils.Common
{
    /// <summary>
    /// Settings of this build of the suite (branch): upgrade policy, the info tab of the main
    /// window, app settings and the helper APK the phone gets. (Declared with the data holders the
    /// callers read; loading the settings — Init, GetUpgradeInfo, GetInfoTabPara, AppSetting,
    /// DaemonUpgrade — is still to be written.)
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
    }
}
