/*
 * Defines the numeric header-type codes that tag each packet, grouped by range: a negative code
 * for exceptions, single digits for notification, data and query/delete/insert/update replies,
 * tens for SMS and app lists, hundreds for media, ebooks, APK install and FE start/stop, and large
 * values for system info, heartbeat and service stop. The codes live in a nested enum, so callers
 * write DataTableHeaderType.Type. Several members take their value implicitly from the explicit
 * one before them, so inserting a member in the middle of a run shifts every code after it.
 */
using System;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// The class is only a static holder; values are reached as DataTableHeaderType.Type.X. Because
    /// Exception is -1, SystemNotification through Update follow implicitly as 0 to 5, and
    /// InsertProgress = 50 makes UpdateProgress 51 and DeleteProgress 52. Casting an unlisted
    /// integer such as 7 to Type raises no error, so Enum.IsDefined is needed to spot unknown
    /// headers.
    /// </summary>
    public static class DataTableHeaderType
    {
        /// <summary>包头标识类型，增加负1，表示用于捕获Exception</summary>
        public enum Type
        {
            /// <summary>为负1，用于捕获异常</summary>
            Exception = -1,
            /// <summary>为0表示通知类型</summary>
            SystemNotification,
            /// <summary>为1表示数据包</summary>
            Data,
            /// <summary>为2表示查询包返回数据</summary>
            Query,
            /// <summary>为3表示删除包返回数据</summary>
            Delete,
            /// <summary>为4表示添加包返回数据</summary>
            Insert,
            /// <summary>为5表示修改包返回数据</summary>
            Update,
            /// <summary>为50表示添加过程中的进度数据包</summary>
            InsertProgress = 50,
            /// <summary>为51表示修改过程中的进度数据包</summary>
            UpdateProgress,
            /// <summary>为52表示删除过程中的进度数据包</summary>
            DeleteProgress,
            /// <summary>为9分页请求数据包</summary>
            QueryPartData = 9,

            /// <summary>10：Send SMS（发送短信）的返回结果</summary>
            SMSSend = 10,
            /// <summary>11：Receive SMS（接收短信）的返回结果</summary>
            SMSReceive,
            /// <summary>12：Resend SMS （重新发送短信接口）</summary>
            SMSReSend,

            /// <summary>20：GetAppList（获取app列表）</summary>
            GetAppList = 20,
            /// <summary>21：AppList</summary>
            AppList = 21,

            /// <summary>80：为80表示设置手机头像数据包</summary>
            SetPhoto = 80,

            /// <summary>400：为400表示视频查询包返回数据</summary>
            MediaScan = 400,
            /// <summary>401：为401表示视频缩略图返回数据</summary>
            VideoThumbnail,

            /// <summary>600：为600表示图片查询包返回数据</summary>
            ImageScan = 600,
            /// <summary>601：为601表示图片缩略图返回数据</summary>
            ImageThumbnail,
            /// <summary>602：为602表示为壁纸</summary>
            ImageSetWallpaper,

            /// <summary>701：电子书查询</summary>
            EbookQuery = 701,
            /// <summary>702：为702表示电子书编辑包返回数据</summary>
            EbookEdit,
            /// <summary>703：为703表示电子书删除包返回数据</summary>
            EbookDelete,

            /// <summary>801：为801表示安装包</summary>
            ApkInstall = 801,
            /// <summary>802：为802表示卸载包</summary>
            ApkUnInstall,

            /// <summary>901：为901表示启动包</summary>
            FEStart = 901,
            /// <summary>902：为902表示停止包</summary>
            FEStop,

            /// <summary>系统信息（版本发布等信息）：10000</summary>
            SystemInfo = 10000,
            /// <summary>心跳检测：10001</summary>
            HeartBeat = 10001,

            /// <summary>100000：为100000表示要求将服务关闭</summary>
            ServicesStop = 100000
        }
    }
}
