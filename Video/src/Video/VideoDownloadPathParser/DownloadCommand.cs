/*
 * Plain data holder for one instruction a parser returns: a command code, the strings it acts on,
 * and an optional title and image source.
 */
using System;
using CoreUtils.Network.Utilitis;

namespace Video.VideoDownloadPathParser
{
    [Serializable]
    public class DownloadCommand
    {
        ///<summary>
        ///执行下载流操作的指定
        ///0，下载所要的流
        ///1，用指定的页面分析，得到视频下载地址
        ///2，用指定的页面分析，得到图片地址
        ///3，用指定的流分析，得到视频下载地址
        ///</summary>
        public DownloadCommandCode code;
        private String title;
        public String ImgSrc { get; set; }

        public String Title
        {
            get { return title; }
            set { title = value; }
        }
        /// <summary>
        /// What the entries mean depends on code. Most commands carry one or more URLs, but
        /// ANALIZE_IKU_FOR_VIDEO_PATH commands carry the query URL, page content, an id and a code.
        /// </summary>
        private String[] url;
        public String[] Url {
            get { return url; }
            set { url = value; }
        }


        public DownloadCommand() { }

        public DownloadCommand(DownloadCommandCode code, String[] url)
        {
            this.code = code;
            this.url = url;
        }

        public DownloadCommand(DownloadCommandCode code, String[] url, String title)
        {
            this.code = code;
            this.url = url;
            this.title = title;
        }
    }
}
