/*
 * Data shapes for the welcome and connection screens. The first three classes match the JSON
 * results named in the region label, and WelcomeActions holds the string names of the screen's
 * actions. The remaining field-only classes are spread over their own namespaces and carry device,
 * progress, prompt, layout, option, Wi-Fi and adword data. Almost nothing here runs logic. The
 * exceptions are two factory methods, which copy chosen DeviceSystemInfo fields into summary
 * objects, and constructors that only assign their arguments.
 */
using System;


using DALMEVIA.PCSuit.View.Music;
using System.Collections.Generic;
using System.Windows.Forms;
using DALMEVIA.PCSuit.View.Welcome;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Model.App;
using DALMEVIA.PCSuit;
using StorageModels;
using ProgressModels;
using UpdateModels;
using DriverInstallModels;
using SelectedDeviceModels;
using ConnectedDeviceModels;
using DevicePromptModels;
using WelcomeStateModels;
using WindowModels;
using PromptModels;
using DeviceIdentityModels;
using ConfigOptionModels;
using WifiModels;
using OptionModels;
using AdwordModels;
using DeviceType = DALMEVIA.PCSuit.View.Welcome.DeviceType;
namespace DALMEVIA.PCSuit.View.Welcome
{
    #region Json返回定义

    /// <summary>
    /// The nested class mirrors one level of object nesting, as in {"welcome":{"wandoucai":""}};
    /// both levels start non-null, so a fresh instance can be read without null checks.
    /// </summary>
    public class WandoucaiInfo
    {
        public Welcome welcome = new Welcome();
        
        public class Welcome
        {
            public string wandoucai= string.Empty;
        }
    }

    /// <summary>
    /// All three strings start empty rather than null; AdwordEntry further down carries the same
    /// data plus an id.
    /// </summary>
    public class WelcomeAdword
    {
        public string path = string.Empty;
        public String url = string.Empty;
        public string action = string.Empty;
    }

    /// <summary>
    /// The list starts null, so code reading a fresh instance must check for null before iterating.
    /// </summary>
    public class ApksInfo
    {
        public string[] appList = null;
    }
    #endregion

    /// <summary>
    /// Only the string values name an action, not the identifiers. Several identifiers differ from
    /// their values: SHOW_SCREEN_VIDEO is "showscreenshot", SWITCH_WIFI_PWD_AREA is "switchpwdarea"
    /// and CONECT_LIST_WIFI_DEVICE is "connectindevicelist". Any match is therefore against the
    /// exact value.
    /// </summary>
    public class WelcomeActions : Actions
    {
        public WelcomeActions()
        {
            
        }
        /// <summary>
        /// Actions for showing an Android device's or a USB-disk device's details, for an APK
        /// update in progress, and for a timeout while fetching device info.
        /// </summary>
        public const string ANDROID_DEVICE_SHW = "showandroiddeviceinfo";
        public const string UDISK_DEVICE_SHW = "showudiskdeviceinfo";
        public const string APK_UPDATING = "updatingapk";
        public const string GET_DEVICE_INFO_TIMEOUT = "getdeviceinfotimeout";

        /// <summary>
        /// 驱动安装params:step
        /// </summary>
        public const string DRIVER_INSTALL = "installdriver";
        /// <summary>
        /// 进度条显示
        /// </summary>
        public const string DRIVER_INSTALL_PROGRESS = "showinstallprogress";
        /// <summary>
        /// 各种场景下实现不同的操作
        /// </summary>
        public const string CONNECTION_OPEN = "openconnection";
        /// <summary>
        /// 连接旧版本手机的失败提示
        /// </summary>
        public const string OLDDEVICE_CONNECT_FAILED = "olddeviceconnectfailed";
        /// <summary>
        /// 重新连接, '重新连接计时'取消, 重新连接
        /// </summary>
        public const string RE_CONNECTION = "reconnection";

        /// <summary>
        /// Moto驱动有问题，显示卸载对话框
        /// </summary>
        public const string MOTO_DRIVER_ERROR = "motodrivererror";
        /// <summary>
        /// 驱动已安装链接
        /// </summary>
        public const string DRIVER_HAS_INSTALL = "driverhasinstall";

        /// <summary>
        /// 'Using HuaWei phone storage'
        /// </summary>
        public const string HUAWEI_STORAGE = "huaweistorage";
        /// <summary>
        /// 切换页面
        /// </summary>
        public const string SWITCH_VIEW = "switchview";


        #region 版本管理 前端[load / 显示新版本提示]
        /// <summary>
        /// Version display action, grouped with the update-check, start, stop and progress actions
        /// below it.
        /// </summary>
        public const string VERSION_SHW = "showversion";

        /// <summary>
        /// 更新检查
        /// </summary>
        public const string UPDATE_CHECK = "checkupdate";

        /// <summary>
        /// 启动更新
        /// </summary>
        public const string UPDATE_START = "startupdate";

        /// <summary>
        /// 中断更新
        /// </summary>
        public const string UPDATE_STOP = "stopupdate";

        /// <summary>
        /// 更新进度显示
        /// </summary>
        public const string UPDATE_PROGRESS_SHW = "showupdateprogress";
        #endregion 版本更新

        #region 多设备切换
        /// <summary>
        /// 显示多设备连接画面
        /// </summary>
        public const string SHOW_MULTI_DEVICES = "showmultidevices";

        /// <summary>
        /// 显示多设备连接画面 for ent
        /// </summary>
        public const string SHOW_MULTI_DEVICES_ENT = "showmultidevicesent";

        /// <summary>
        /// 显示多设备连接画面 for general
        /// </summary>
        public const string SHOW_MULTI_DEVICES_GENERAL = "showmultidevicesgeneral";

        /// <summary>
        /// 手动选择设备
        /// </summary>
        public const string SELECT_DEVICE = "selectdevice";

        /// <summary>
        /// 重新扫描设备
        /// </summary>
        public const string RESCAN_DEIVCES = "rescandevices";

        /// <summary>
        /// 採集機型多屏確認
        /// </summary>
        public const string COLLECT_DEVICE_IDENTIFICATION_INFO = "collectdeviceidentificationinfo";
        #endregion 多设备切换

        #region mountParameter
        /// <summary>
        /// 连接设备指引界面上的参数
        /// </summary>
        public const string CONNECTION_GUIDE_PARAMETER = "connectionguideparameter";

        /// <summary>
        /// 初始化挂载
        /// </summary>
        public const string MOUNT_GUIDE_PARAMETER = "mountguideparameter";

        /// <summary>
        /// 进入网络错误页面
        /// </summary>
        public const string SWITCH_CH_PAGE = "switchchpage";
        #endregion

        #region Screen 
        /// <summary>
        /// 显示屏幕视频
        /// </summary>
        public const string START_SCREEN_VIDEO = "startscreenvideo";

        /// <summary>
        /// 关闭屏幕视频
        /// </summary>
        public const string CANCEL_SHOW_SCREEN_VIDEO = "cancelshowscreenvideo";

        /// <summary>
        /// 显示屏幕截图
        /// </summary>
        public const string SHOW_SCREEN_VIDEO = "showscreenshot";

        /// <summary>
        /// 保存屏幕截图
        /// </summary>
        public const string SAVE_SCREEN_SHOT = "savescreenshot";

        /// <summary>
        /// 复制屏幕截图
        /// </summary>
        public const string COPY_SCREEN_SHOT = "copyscreenshot";

        /// <summary>
        /// 刷新屏幕截图
        /// </summary>
        public const string REFRESH_SCREEN_SHOT = "refreshscreenshot";

        /// <summary>
        /// 全屏截图
        /// </summary>
        public const string FULL_SCREEN_SHOT = "fullscreenshot";
        #endregion

        #region 连线模式
        /// <summary>
        /// 显示链接模式
        /// </summary>
        public const string SHOW_CONNECTION_MODE = "showconnectionmode";

        /// <summary>
        /// 选择链接模式
        /// </summary>
        public const string SELECT_CONNECTION_MODE = "selectconnectionmode";
        #endregion
        #region 挂载驱动连结
        /// <summary>
        /// 显示fallback强制挂载链接
        /// </summary>
        public const string SHOW_FALLBACKS = "showfallbacks";

        /// <summary>
        /// 强制挂载相机模式 USB
        /// </summary>
        public const string USB_FALLBACK = "usbfallback";

        /// <summary>
        /// 强制挂载相机模式 Android
        /// </summary>
        public const string ANDROID_FALLBACK = "androidfallback";
        #endregion

        #region 微博
        /// <summary>
        /// 微博截屏的登录状态回调,需要将登录状态发给前端页面
        /// </summary>
        public const string WEIBO_SCREENSHOW_CHECK_LOGIN = "weiboscreenshowchecklogin";

        /// <summary>
        /// 微博截屏登录
        /// </summary>
        public const string WEIBO_SCREENSHOW_LOGIN = "weiboscreenshowlogin";

        /// <summary>
        /// 微博截屏退出
        /// </summary>
        public const string WEIBO_SCREENSHOW_LOGOUT = "weiboscreenshowlogout";

        /// <summary>
        /// 发微博
        /// </summary>
        public const string WEIBO_SCREENSHOW_SEND = "weiboscreenshowsend";
        #endregion

        /// <summary>
        /// 设置设备昵称
        /// </summary>
        public const string SET_NICK_NAME = "setnickname";

        /// <summary>
        /// 用户诊断
        /// </summary>
        public const string SHOW_DIAGNOSIS = "showdiagnosis";

        /// <summary>
        /// 推送内容
        /// </summary>
        public const string PUSH_CONTENT = "pushcontent";

        /// <summary>
        /// 推送广告
        /// </summary>
        public const string PUSH_ADWORDS = "pushadwords";

        #region Wifi连接相关
        /// <summary>
        /// 进入连接确认页面
        /// </summary>
        public const string CONNECT_WIFI_DEVICE = "connectwifidevice";

        /// <summary>
        /// 连接设备指引界面上的参数
        /// </summary>
        public const string WIFI_GUIDE_PARAMETER = "wifiguideparameter";

        /// <summary>
        /// 保存设备别名
        /// </summary>
        public const string SET_WIFI_NICK_NAME = "setwifinickname";

        /// <summary>
        /// 显示Wifi设备
        /// </summary>
        public const string SHOW_WIFI_DEVICE = "showwifidevice";

        /// <summary>
        /// 显示Wifi连接提示信息
        /// </summary>
        public const string SHOW_WIFI_CONNECT_MESSAGE = "showwificonnectmessage";

        /// <summary>
        /// 切换设备列表
        /// </summary>
        public const string SWITCH_WIFI_DEVICE_LIST = "switchwifidevicelist";

        /// <summary>
        /// 切换密码区
        /// </summary>
        public const string SWITCH_WIFI_PWD_AREA = "switchpwdarea";

        /// <summary>
        /// 刷新设备列表
        /// </summary>
        public const string REFRESH_WIFI_LIST = "refreshwifilist";

        /// <summary>
        /// 显示无oldwifi设备
        /// </summary>
        public const string NONE_WIFI_DEVICE = "nonewifidevice";

        /// <summary>
        /// 打开手机文件夹
        /// </summary>
        public const string OPEN_PHONE_STORAGE = "openphonestorage";

        /// <summary>
        /// 打开SD Card文件夹
        /// </summary>
        public const string OPEN_SDCARD_STORAGE = "opensdcardstorage";

        /// <summary>
        /// 记住密码按钮状态
        /// </summary>
        public const string IS_REMEMBER_WIFI_PASSWD = "isrememberwifipasswd";
        #endregion

        /// <summary>
        /// 设置
        /// </summary>
        public const string SET_OPTIONS = "setoptions";

        #region APPS
        /// <summary>
        /// 显示应用市场的应用推荐
        /// </summary>
        public const string APPS_USER_RECOMMEND_SHOW = "userrecommendappsshow";
        /// <summary>
        /// 移除应用市场的应用推荐
        /// </summary>
        public const string APPS_USER_RECOMMEND_REMOVE = "userrecommendappsremove";

        /// <summary>
        /// 重试
        /// </summary>
        public const string APPS_USER_RECOMMEND_RETRY = "userrecommendretry";

        /// <summary>
        /// 切换到本地应用
        /// </summary>
        public const string SWITCH_TO_APPS_LOCAL = "switchtoappslocal";

        /// <summary>
        /// 直接升级应用
        /// </summary>
        public const string UPDATE_APK = "updateapk";

        /// <summary>
        /// 获得预置apk信息
        /// </summary>
        public const string GET_EMBED_APK_INFO = "getembedapkinfo";

        /// <summary>
        /// 安装选中的apks
        /// </summary>
        public const string INSTALL_APKS = "installapks";
        #endregion

        /// <summary>
        /// Action name for switching the connection-guide page; its value is the identifier in
        /// lower case without underscores.
        /// </summary>
        public const string SWITCH_CONNECTION_GUIDE_PAGE = "switchconnectionguidepage";

        
        /// <summary>
        /// Action name for checking whether debugging is turned on.
        /// </summary>
        public const string CHECK_OPEN_DEBUG = "checkopendebug";

        /// <summary>
        /// Action name for showing a prompt; PromptDialogInfo below holds a prompt's type and text.
        /// </summary>
        public const string DISPLAY_PROMPT = "displayprompt";

        /// <summary>
        /// 直接连接wifi设备列表的设备
        /// </summary>
        public const string CONECT_LIST_WIFI_DEVICE = "connectindevicelist";

        /// <summary>
        /// 移除wifi设备
        /// </summary>
        public const string REMOVE_AUTO_CONNECT_DEVICE = "removeautoconnectdevice";

        /// <summary>
        /// 断开设备
        /// </summary>
        public const string DISCONNECT_DEVICE = "disconnectdevice";

        /// <summary>
        /// 广告点击统计
        /// </summary>
        public const string PUSH_ADWORDS_CLICK = "pushadwordsclick";
    }

    /// <summary>
    /// Recommendations are shown by default, while the item list stays null until assigned.
    /// </summary>
    public class UserRecommendAppsData{
        public bool isShowRecomendApps = true;
        public List<AppMarketHelper.MarketRecommandItem> recommendItems = null;
    }

    /// <summary>
    /// Extends DeviceSystemInfo with display-only fields (names, icons, usage text, backup state)
    /// on top of the base device counts and sizes.
    /// </summary>
    public class AndroidDeviceSummary : DeviceSystemInfo
    {
        public string productId;
        public string displayName;
        public string nickName;
        public string unAvailable;
        public string sdUsagePercentage;
        public string deviceName;
        public string lastBackupTime;
        public bool needBackup;
        public bool mountSDCard;
        public string internetExplorer;
        public int apiValue;
        public string smallIconPath;
        public string largeIconPath;
        /// <summary>
        /// CreateFromDeviceSystemInfo does not set this, so summaries built there always start as
        /// false.
        /// </summary>
        public bool isWifiMode = false;

        /// <summary>
        /// Copies the listed base fields one by one. Any base field not listed keeps its default,
        /// and so do all fields declared in this class except apiValue, which comes from
        /// AdapterParent.GetApiValue() rather than from info. isWifiValid takes
        /// info.isWifiConnected, so both Wi-Fi fields end up equal. A null info throws
        /// NullReferenceException.
        /// </summary>
        public static AndroidDeviceSummary CreateFromDeviceSystemInfo(DeviceSystemInfo info)
        {
            return new AndroidDeviceSummary { 
                appCount = info.appCount,
                brand = info.brand,
                contactCount = info.contactCount,
                modal = info.modal,
                musicCount = info.musicCount,
                osVersion = info.osVersion, 
                sdAvailable = info.sdAvailable,
                sdSize = info.sdSize,
                smsCount = info.smsCount,
                smsDraft = info.smsDraft,
                smsUnread = info.smsUnread,
                isWifiValid = info.isWifiConnected,
                isMobileNetworkValid = info.isMobileNetworkValid,
                isWifiConnected = info.isWifiConnected,
                videoCount = info.videoCount,
                videoSize = info.videoSize,
                musicSize = info.musicSize,
                osStorageAvailable = info.osStorageAvailable,
                osStorageSize = info.osStorageSize,
                screenShotPath = info.screenShotPath,
                ebookCount = info.ebookCount,
                ebookSize = info.ebookSize,
                photoCount = info.photoCount,
                photoSize = info.photoSize,
                apkVerCode = info.apkVerCode,
                imei = info.imei,
                apiValue = AdapterParent.GetApiValue(),
                anotherSmsServiceName = info.anotherSmsServiceName,
                isRoot = info.isRoot,
                idByMac = info.idByMac
            };
        }
    }
}

namespace StorageModels
{
    /// <summary>
    /// With no access modifier this class is internal; it holds only the storage-related counts and
    /// sizes, all as strings.
    /// </summary>
    class StorageSummary
    {
        public string productId;
        public string displayName;
        public string sdSize;
        public string sdAvailable;

        public string musicCount;
        public string musicSize;

        public string videoCount;
        public string VideoUpdateCount;
        public string videoSize;

        public string ebookCount;
        public string ebookSize;

        public string photoCount;
        public string photoSize;

        public string smallIconPath;
        public string largeIconPath;

        /// <summary>
        /// Ten fields are copied. productId, displayName, VideoUpdateCount and both icon paths stay
        /// null for the caller to fill, and a null info throws NullReferenceException.
        /// </summary>
        public static StorageSummary FromDeviceSystemInfo(DeviceSystemInfo info) {
            return new StorageSummary { 
                sdSize = info.sdSize,
                sdAvailable = info.sdAvailable,
                musicSize = info.musicSize,
                musicCount = info.musicCount,
                videoSize = info.videoSize,
                videoCount = info.videoCount,
                ebookCount = info.ebookCount,
                ebookSize = info.ebookSize,
                photoCount = info.photoCount,
                photoSize = info.photoSize,
            };
        }
    }
}

namespace ProgressModels
{
    /// <summary>
    /// The percentage is a string, so whatever formatting the caller applies is kept as is.
    /// </summary>
    class ProgressInfo
    {
        public string percentage = string.Empty;

        public ProgressInfo(string percentage)
        {
            this.percentage = percentage;
        }
    }
}

namespace UpdateModels
{
    class UpdateStatus
    {
        /// <summary>
        /// Both flags are set only through the constructor; there is no parameterless constructor.
        /// </summary>
        public bool hasUpdate;
        public bool autoUpdate;

        public UpdateStatus(bool hasUpdate,bool autoUpdate)
        {
            this.hasUpdate = hasUpdate;
            this.autoUpdate = autoUpdate;
        }
    }
}

namespace DriverInstallModels
{
    class DriverInstallProgress
    {
        /// <summary>
        /// The RequestUAC default is always overwritten, because the only constructor assigns step;
        /// percentage is a plain int with no range check.
        /// </summary>
        public DriverInstallStep step = DriverInstallStep.RequestUAC;
        public int percentage = 0;

        public DriverInstallProgress(DriverInstallStep step,int percentage)
        {
            this.step = step;
            this.percentage = percentage;
        }
    }
}

namespace SelectedDeviceModels
{
    class SelectedDeviceInfo
    {
        public string deviceName;
        /// <summary>
        /// A new instance selects Android mode unless the caller sets another mode.
        /// </summary>
        public CoreUtils.DeviceMgr.Connection.ConnectionMode selectedMode = CoreUtils.DeviceMgr.Connection.ConnectionMode.Android;
        public string largeIconPath;
    }
}

namespace ConnectedDeviceModels
{
    /// <summary>
    /// No defaults are set; the enum fields start at their zero values and the references start
    /// null.
    /// </summary>
    class ConnectedDeviceInfo
    {
        public string deviceName;
        public string nickName;
        public string largeIconPath;
        public CoreUtils.DeviceMgr.Connection.ConnectionMode currentMode;
        public CoreUtils.DeviceMgr.Model.UsbConnection usbConnection;
        public CoreUtils.DeviceMgr.Utility.BrandType brandType;
    }
}

namespace DevicePromptModels
{
    class DevicePromptItem
    {
        public string name;
        public DevicesShowType type = DevicesShowType.Invalid;
        /// <summary>
        /// DeviceType here is the Welcome namespace's DeviceType through the alias at the top of
        /// the file, because a using alias at file level applies to every namespace in the file.
        /// </summary>
        public DeviceType deviceType = DeviceType.Unknown;
        
        public bool saveKey;
    }
}

namespace WelcomeStateModels
{
    /// <summary>
    /// The three device lists start null and are not created here; a caller that leaves one unset
    /// passes null, not an empty list.
    /// </summary>
    class WelcomeViewState
    {
        public DevicesShowType type = DevicesShowType.Invalid;
        public List<DALMEVIA.PCSuit.Network.ConnectionService.AndroidDevice> composite;
        public List<DALMEVIA.PCSuit.Network.ConnectionService.StorageDevice> massStorage;
        public List<DALMEVIA.PCSuit.Network.ConnectionService.WifiDevice> wifiDevices;
        public string selectedDevice;
        public CoreUtils.DeviceMgr.Connection.ConnectionMode connectionMode;
        public bool isRememberWifiPasswd = false;
    }
}

namespace WindowModels
{
    class WindowLayoutState
    {
        /// <summary>
        /// The phone-shaped window defaults to on; position and size default to 0 until set.
        /// </summary>
        public bool needPhoneShape = true;
        public int left;
        public int top;
        public int width;
        public int height;
        public string weibostatus;
    }
}

namespace PromptModels
{
    class PromptDialogInfo
    {
        public PromptType promptType = PromptType.AlertShow;
        public string promptContent = "";

        /// <summary>
        /// Explicit numbers keep each member's integer value fixed even if members are reordered or
        /// added between them.
        /// </summary>
        public enum PromptType
        {
            AlertShow = 0,
            CommonDialog = 1,
            LoadingDriverWin7 = 2,
            LoadingDriverXP = 3,
            CloseDialog = 4,
        }
    }
}

namespace DeviceIdentityModels
{
    class DeviceBuildInfo
    {
        /// <summary>
        /// All four strings start empty rather than null.
        /// </summary>
        public string brand = String.Empty;
        public string product = String.Empty;
        public string rom = String.Empty;
        public string email = String.Empty;
    }
}

namespace ConfigOptionModels
{
    class ConfigOption
    {
        public string key;
        /// <summary>
        /// The value is typed as object, so any type can be stored and readers must cast or convert
        /// it.
        /// </summary>
        public Object value;

        public ConfigOption(string key, object value)
        {
            this.key = key;
            this.value = value;
        }
    }
}

namespace OptionModels
{
    class OptionsContainer
    {
        
        /// <summary>
        /// Starts as an empty list, so options can be added without a null check.
        /// </summary>
        public List<ConfigOptionModels.ConfigOption> options = new List<ConfigOption>();
    }
}
namespace WifiModels
{
    class WifiCredentials
    {
        /// <summary>
        /// The remember flag is a string, not a bool, and both fields default to an empty string.
        /// </summary>
        public string isRememberWifiPasswd = "";
        public string wifiPasswd = "";
    }
}

namespace AdwordModels
{
    class AdwordEntry
    {
        public string adword_id;
        public string adword_path;
        public String adword_url;
        public string adword_action;

        /// <summary>
        /// Arguments map in order onto the adword_-prefixed fields, with id first and action last.
        /// </summary>
        public AdwordEntry(string id, string path, string url, string action)
        {
            adword_id = id;
            adword_path = path;
            adword_url = url;
            adword_action = action;
        }

        /// <summary>
        /// Three action values; each value is spelled exactly like its constant's name.
        /// </summary>
        public class AdwordActions
        {
            public const string openlink = "openlink";
            public const string download = "download";
            public const string openpage = "openpage";
        }
    }
}
