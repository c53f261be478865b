using System;

namespace Video.VideoDownloadPathParser
{

    [Serializable]
    public enum DownloadCommandCode
    {
        /// <summary>
        /// 下载所有，然后返回下载路径
        /// </summary>
        VIDEO_DOWNLOAD_ALL = 0,
        /// <summary>
        /// 下载所有
        /// </summary>
        VIDEO_DOWNLOAD_BACK = 1,

        /// <summary>
        /// 下载某一个，然后返回下一个下载路径
        /// </summary>
        VIDEO_DOWNLOAD_EITHER = 2,

        /// <summary>
        /// 下载所有但是不返回
        /// </summary>
        VIDEO_DOWNLOAD_BACK_NO_REPLY = 3,


        /// <summary>
        /// 信息获取
        /// </summary>
        VIDEO_INFO_EXTRACT=4
    }
}
