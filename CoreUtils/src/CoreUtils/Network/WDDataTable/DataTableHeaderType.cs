using System;

namespace CoreUtils.Network.WDDataTable
{
   public static class DataTableHeaderType
    {
        /// <summary>
        /// Values are wire codes, so each number must stay fixed; the members are not in numeric
        /// order, and QueryPartData (9) sits among codes in the hundreds.
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// 异常
            /// </summary>
            Exception = -1,
            /// <summary>
            /// 倍受断用的协议类型 （bind_unbind）
            /// </summary>
            SystemNotification = 0,

            // 数据查询和操作类型定义

            /// <summary>
            /// 包含xml数据
            /// </summary>
            Data = 1,
            /// <summary>
            /// 数据查询
            /// </summary>
            Query = 2,
            /// <summary>
            /// 删除数据
            /// </summary>
            Delete = 3,
            /// <summary>
            /// 插入数据
            /// </summary>
            Insert = 4,
            /// <summary>
            /// 更新数据
            /// </summary>
            Update = 5,

            /// <summary>
            /// 系统应用
            /// </summary>
            AppSys = 34,
            /// <summary>
            /// 应用用户
            /// </summary>
            AppUser = 35,

            /// <summary>
            /// 大量数据查询后台回传
            /// </summary>
            AppSysBack = 36,
            /// <summary>
            /// Reply code for AppUser, one above it, just as AppSysBack (36) follows AppSys (34).
            /// </summary>
            AppUserBack = 37,

            /// <summary>
            /// 每用户返回一条数据，返回用户ID，进度，总数
            /// </summary>
            InsertProgress = 50,
            /// <summary>
            /// InsertProgress, UpdateProgress and DeleteProgress must stay consecutive from 50, in
            /// the same order as Insert, Update and Delete (4, 5, 6).
            /// </summary>
            UpdateProgress = 51,
            DeleteProgress = 52,

            /// <summary>
            /// 分段查询
            /// </summary>
            QueryPartData = 9,

            /// <summary>
            /// android发送短信请求
            /// </summary>
            SMSSend = 10,
            /// <summary>
            /// SMS codes 10 to 12 form one block after SMSSend.
            /// </summary>
            SMSReceive = 11,
            SMSReSend = 12,

            /// <summary>
            /// 获取彩信列表
            /// </summary>
            GetMmsList = 16,
            /// <summary>
            /// 手机下发消息框
            /// </summary>
            SHOW_PHONE_MESSAGE = 17,

            /// <summary>
            /// 获取应用列
            /// </summary>
            GetAppList = 20,

            /// <summary>
            /// 安装应用通知
            /// </summary>
            AppList = 21,

            /// <summary>
            /// Number spacing groups features by hundreds: media from 400, images from 600, ebooks
            /// from 701, APK from 801, file service from 901.
            /// </summary>
            SetPhoto = 80,

            MediaScan = 400,
            /// <summary>
            /// A header-only reply; receivers that do not handle thumbnails may skip it.
            /// </summary>
            VideoThumbnail = 401, //返回的头部信息，其他人可以忽略

            /// <summary>
            /// ImageThumbnail and ImageSetWallpaper are the next two values after ImageScan.
            /// </summary>
            ImageScan = 600,
            ImageThumbnail = 601,
            ImageSetWallpaper = 602,

            EbookQuery = 701,  //扫描手机目录下的电子书。返回的xml格式和telephone电子书格式相同
            EbookEdit = 702,   //重命名。直接在手机端操作，不返回数据
            EbookDelete = 703, //删除。直接在手机端操作，不返回数据

            /// <summary>
            /// 安装软件
            /// </summary>
            ApkInstall = 801,
            /// <summary>
            /// 卸载/系统程序也走这个
            /// </summary>
            ApkUnInstall = 802,

            /// <summary>
            /// 卸载系统程序
            /// </summary>
            UnInstallSystemApk = 803,

            /// <summary>
            /// 文件解析器启动
            /// </summary>
            FEStart = 901,

            /// <summary>
            /// 卸载客户端
            /// </summary>
            FEStop = 902,

            /// <summary>
            /// 请求get system information
            /// </summary>
            SystemInfo = 10000,

            /// <summary>
            /// heart beat package
            /// </summary>
            HeartBeat = 10001,
            /// <summary>
            /// 获取可配置的wifi列表请求
            /// </summary>
            GetWifiAutoConnectInfo = 10002,

            /// <summary>
            /// services stop
            /// </summary>
            ServicesStop = 100000,

            /// <summary>
            /// 日志收集
            /// </summary>
            LogClean = 100001,
        }
    }
}
