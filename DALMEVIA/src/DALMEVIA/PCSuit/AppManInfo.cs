using System;
using System.Collections.Generic;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// 设备连接时获取到的系统信息
    /// </summary>
    public class DeviceSystemInfo
    {
        /// <summary>
        /// Defaults to false until set, so a default instance holds no valid device info.
        /// </summary>
        public bool isValidDeviceInfo;

        public string modal;//机型
        public string osVersion;//系统版本
        public string osVersionSdkApi;//系统版本
        public string brand;//手机品牌
        public string sdSize; //SD卡大小
        public string sdAvailable; //SD卡可用大小
        public string osStorageSize; //手机存储大小
        public string osStorageAvailable; //手机存储可用大小
        public int contactCount;//联系人数
        public int smsCount;// 短信条数
        public int smsUnread; //未读短信数
        public int smsDraft;//草稿数
        /// <summary>
        /// Media counts are strings, unlike the int contact and SMS counts.
        /// </summary>
        public string musicCount;//音乐数
        public string musicSize;//音乐占用
        public string ebookCount;// 电子书数
        public string ebookSize;//电子书空间
        public string photoCount;// 照片数
        public string photoSize;//相片占用

        public int appCount;// 应用数
        public string videoCount;// 视频数
        public string videoSize;//视频占用

        /// <summary>
        /// These network flags are strings, not bools, so callers compare text rather than test a
        /// bool.
        /// </summary>
        public string isWifiValid;
        public string isMobileNetworkValid;
        public string isWifiConnected;
        /// <summary>
        /// Level and scale are kept apart; the percent is level * 100 / scale, e.g. 45 of 50 gives
        /// 90, and a zero scale must be skipped.
        /// </summary>
        public int betteryLevel;
        public int betteryScale;

        public bool isSNSProviderInstalled;
        public string screenShotPath;

        public string newestSMSDate;
        public string screenHeight;
        public string screenWidth;

        /// <summary>
        /// Left unset, this reads as UNKNOWN, because UNKNOWN is the zero value.
        /// </summary>
        public SIMSTATE simState;

        // Daemon version, phone identity and root state, read with the system info.
        public int apkVerCode;
        public string imei;
        public string anotherSmsServiceName;
        public bool isRoot;
        public string idByMac;

        public enum SIMSTATE
        {
            UNKNOWN = 0,
            ABSENT = 1,
            /// <summary>
            /// READY is 5, not 2, so the values are not contiguous; a cast from an unlisted number
            /// gives an unnamed SIMSTATE value.
            /// </summary>
            READY = 5
        }
    }

    /// <summary>
    /// 应用信息
    /// </summary>
    public class AppItemInfo
    {
        /// <summary>
        /// 安装位置选项
        /// </summary>
        public Type installLocation;

        /// <summary>
        /// 资源路径
        /// </summary>
        public string sourcePath;

        /// <summary>
        /// appID
        /// </summary>
        public string appID;

        /// <summary>
        /// 应用icon路径
        /// </summary>
        public string appIconPath;

        /// <summary>
        /// 应用名
        /// </summary>
        public string appName;

        /// <summary>
        /// 应用版本号
        /// </summary>
        public string appVersion;

        /// <summary>
        /// 版本编码
        /// </summary>
        public string versionCode;

        /// <summary>
        /// 应用内容
        /// </summary>
        public string appContent;

        /// <summary>
        /// 应用所属包
        /// </summary>
        public string package;

        /// <summary>
        /// size holds display text, while intSize holds the numeric size for sorting and sums.
        /// </summary>
        public string size;
        public long intSize;

        public List<string> perssion;

        public string labelName;
        public string packageName;
        public string signature;
        public bool isSys;

        /// <summary>
        /// Memory is 0, so a new AppItemInfo defaults to installing in device memory.
        /// </summary>
        public enum Type
        {
            Memory,  //设备内存
            Sdcard   //SD卡            
        }
    }

    /// <summary>
    /// 桌面管理相关的信息
    /// </summary>
    public class AppManInfo
    {
        public int sysAppNum;
        public int usrAppNum;
        public AppListInfo appList;
        public AppListInfo systemAppList;
        public LocalAppInfo appDir;
        public List<AppItemInfo> sysAppList;
    }

    /// <summary>
    /// 常用应用
    /// </summary>
    public class AppItem
    {
        public string name;
        public string[] permission;
        public string size;
        public string minApi;
        public string iconUrl;
        public string downloadUrl;
        public string star;
        public string version;
    }

    /// <summary>
    /// 按分类显示内容
    /// </summary>
    public class AppCategory
    {
        public string category;
        public List<AppItem> appItems;
    }

    /// <summary>
    /// 建议安装的app流
    /// </summary>
    public class AdviseAppList
    {
        /// <summary>
        /// The suggested apps arrive as one raw string that callers must parse.
        /// </summary>
        public string appsList;
    }

    /// <summary>
    /// 按分类显示内容
    /// </summary>
    public class AdviseAppInfo
    {
        public string phoneVersion;
        public string status;
        public List<AppCategory> apps;
    }


    /// <summary>
    /// 应用市场分类列表
    /// </summary>
    public class MarketCategory
    {
        /// <summary>
        /// 游戏及应用列表，打开应用市场时调用，返回分类Id列表
        /// </summary>
        public string categoryList;
    }

    /// <summary>
    /// 应用市场分类内容
    /// </summary>
    public class MarketCategoryList
    {
        /// <summary>
        /// Apps and games are separate arrays; either may be null if not filled.
        /// </summary>
        public MarketCategoryItem[] apps;
        public MarketCategoryItem[] games;
    }

    public class MarketCategoryItem
    {
        public string categoryId;
        public string categoryName;
    }
}
