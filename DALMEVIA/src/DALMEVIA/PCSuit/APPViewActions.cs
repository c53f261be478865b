/*
 * Holds the string names that the app-management page and the host code pass between them. Most
 * are names of page callbacks that the host invokes. The do_-prefixed members are requests that
 * the page sends. The last two are keys for the stored auto-upgrade choice. Because these are
 * const strings, each value is copied into every caller when it is compiled. A changed value
 * therefore has to match whatever text the other side sends or expects.
 */
using DALMEVIA.PCSuit.View;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// Adds only constants to Actions and declares no behaviour of its own.
    /// </summary>
    internal class AppViewActions : Actions
    {
        /// <summary>
        /// Several values differ from their constant names, and the value is what travels. For
        /// example, GetMarketCategory is "GetNetworkData" and RefreshCallback is
        /// "refreshApplistCallback", so search by value when tracing a callback.
        /// </summary>
        public const string Uninstall = "UninstallCallback";
        public const string IntallingCallback = "IntallingCallback";
        public const string RefreshCallback = "refreshApplistCallback";
        public const string GetInstallappListCallback = "GetInstallappListCallback";

        //首页推送优秀应用，该方法用于页面回调
        public const string PushAdviseApplist = "PushAdviseApplist";

        public const string DownloadCallback = "DownloadCallback";
        public const string SearchCallback = "SearchCallback";
        public const string ResetSearch = "page_reset_search";
        /// <summary>
        /// SwitchTabCallback and switchmarketpage below hold the same value, "SwitchCallback", so
        /// they name one and the same page callback.
        /// </summary>
        public const string SwitchTabCallback = "SwitchCallback";
        public const string GetMarketCategory = "GetNetworkData";
        public const string GetHandersetInfoCallback = "GetHandersetInfoCallback";
        public const string ShowExportAppProgress = "ShowExportAppProgress";
        public const string ShowExportAppWaiting = "ShowExportAppWaiting";
        public const string AppTagCallback = "AppTagCallback";
        public const string IsAutoUpgradeAppCallback = "IsAutoUpgradeAppCallback";
        public const string SetGuidAndVersion = "SetGuidAndVersion";
        /// <summary>
        /// The value is lower-case "wifiDeleteCallback", which is unlike the pattern of its name.
        /// </summary>
        public const string WifiUninstallCallback = "wifiDeleteCallback";
        public const string UpdateOmitUpgradeState = "UpdateOmitUpgradeState";
        public const string SetAppInstallLocation = "SetAppInstallLocation";

        //前端调用 do方法 后台执行后调用ret方法
        public const string show_sysapp = "show_sysapp";

        public const string do_uninstall = "do_uninstall";
        public const string do_install = "do_install";
        public const string do_selectapppath = "do_selectapppath";
        public const string do_getapplist = "do_getapplist";
        public const string do_cancelInstallappList = "do_cancelInstallappList";
        /// <summary>
        /// The constant is named Refresh but carries the request text "do_refresh".
        /// </summary>
        public const string Refresh = "do_refresh";
        public const string do_downloadInstallApps = "do_downloadInstallApps";
        public const string do_switchtab = "do_switchtab";
        public const string getHandersetInfo = "getHandersetInfo";
        /// <summary>
        /// The value is "do_uptoupgrade", not "do_autoupgrade", and that spelling is the text a
        /// matching request must carry.
        /// </summary>
        public const string do_autoupgrade = "do_uptoupgrade";
        public const string do_update_item = "do_update_item";
        public const string do_enterAppTag = "do_enterAppTag";
        public const string do_getisautoupgrade = "do_getisautoupgrade";
        public const string do_setisautoupgrade = "do_setisautoupgrade";
        public const string do_cancelExportApp = "do_cancelExportApp";
        public const string do_sendsms = "do_sendsms";
        // false->隐藏Market标签页，true->显示Market标签页
        public const string do_appmarketswitch = "do_appmarketswitch";
        /// <summary>
        /// Unlike its neighbours, this request value has no do_ prefix.
        /// </summary>
        public const string export_apps = "export_apps";
        public const string switchmarketpage = "SwitchCallback";

        //保存1.5.1下是否默认自动升级的选择
        public const string AUTOUPGRADEAPPSETTING = "AppAutoUpgrade";
        /// <summary>
        /// This key is a separate string from AUTOUPGRADEAPPSETTING, so the two stored settings are
        /// independent.
        /// </summary>
        public const string ISAUTOUPGRADEAPPS = "IsAutoUpgradeApps";
    }
}
