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
        VIDEO_INFO_EXTRACT=4,

        /// <summary>
        /// 最终地址, handled as VIDEO_DOWNLOAD_ALL
        /// </summary>
        RESULT = VIDEO_DOWNLOAD_ALL,

        /// <summary>
        /// 重新获取并分析页面, as VIDEO_DOWNLOAD_BACK
        /// </summary>
        RELOCATION_PAGE_ANALIZE = VIDEO_DOWNLOAD_BACK,
        VIDEO_GET_YOUTUBE_VIDEO = VIDEO_DOWNLOAD_BACK,

        /// <summary>
        /// {url, content, id, code}, the layout of VIDEO_INFO_EXTRACT
        /// </summary>
        ANALIZE_IKU_FOR_VIDEO_PATH = VIDEO_INFO_EXTRACT,
        VIDEO_PARSE_YOUTUBE_VMAP = VIDEO_INFO_EXTRACT
    }
}
