/*
 * Defines the app-management keys as string constants on top of the shared set in Actions, so code
 * can reach both through AppActions. Each key is a plain literal, and nothing here links it to
 * anything else.
 */
using DALMEVIA.PCSuit.View;

namespace DALMEVIA.PCSuit.Apps
{
    /// <summary>
    /// Inheriting Actions adds no behaviour. It only lets names such as AppActions.PAGE_READY
    /// resolve to the base constants, so a new name here must not repeat a base name or it would
    /// hide it.
    /// </summary>
    internal class AppActions : Actions
    {
        public const string APP_INIT = "appinit";
        public const string APP_DATA_CALLBACK = "appdatacallback";
        public const string APP_DATA_COMMENT_CALLBACK = "appdatacommentcallback";
        public const string APP_DOWNLOAD = "appdownload";
        /// <summary>
        /// Unlike its neighbours, this value is not the lowercase name run together. It has a do_
        /// prefix and mixed case, like do_switchtab in Actions.
        /// </summary>
        public const string APP_DOWNLOAD_INSTALL = "do_downloadInstallApps";
        public const string APP_DOWNLOAD_ITEM_RECOMMEND = "appdownloaditemrecommend";
        public const string APP_DOWNLOAD_USER_RECOMMEND = "appdownloaduserrecommend";
        public const string APP_DOWNLOAD_WELCOME_RECOMMEND = "appdownloadwelcomerecommend";
        public const string APP_TAB_SWITCH = "appswitchtab";
        public const string APP_SENDSMS = "appsendsms";
        public const string APP_UPGRADE_AUTO = "appupgradeauto";
        public const string APP_UPGRADE_ITEM = "appupgradeitem";
        public const string APP_UPGRADE_APPS = "appupgradeapps";
        public const string APP_UPGRADE_OMIT = "appupgradeomit";
        public const string APP_REFRESH = "apprefresh";
        public const string APP_INSTALL = "appinstall";
        public const string APP_MARKET_SWITCH = "appmarketswitch";
        public const string APP_MARKET_CATEGORY = "appmarketcategory";
        /// <summary>
        /// The constant is named APP_SERACH, but its value reads appsearch.
        /// </summary>
        public const string APP_SERACH = "appsearch";
        public const string APP_UNINSTALL_WIFI = "appuninstallwifi";
        public const string APP_UNINSTALL = "appuninstall";
        public const string APP_UNINSTALL_SYSAPP = "appuninstallsysapp";
        public const string APP_IMPORT = "appimport";
        public const string APP_IMPORT_CANCEL = "appimportcancel";
        public const string APP_EXPORT = "appexport";
        public const string APP_EXPORT_CANCEL = "appexportcancel";
        public const string APP_EXPORT_WAITING = "appexportwaiting";
        public const string APP_STOREAGE = "appstorage";
        public const string APP_ITEM_RECOMMEND = "appitemrecommend";
        public const string APP_USER_RECOMMEND = "appuserrecommend";
        public const string APP_USER_RECOMMEND_REMOVE = "appuserrecommendremove";
        public const string APP_LOAD_DEFAULT = "loaddefault";
        public const string APP_RECOVERYSHOW = "apprecoveryshow";
        public const string APP_REMOVERECOVERY = "removerecovery";
    }
}
