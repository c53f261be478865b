using System;
using System.Collections;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Download
{
    public class DownloadStateArgs : EventArgs
    {
        /// <summary>
        /// session id
        /// </summary>
        public int sid;

        public DownloadState state;
        /// <summary>
        /// 下载进度
        /// </summary>
        public int progress;

        public double rate;
        /// <summary>
        /// 下载完成后的本地文件名（决定了下载的文件的类型Mp3, Mp4, Image etc..）
        /// </summary>
        public string localFile;

        /// <summary>
        /// 文件标题
        /// </summary>
        public string title;

        //file information
        public Hashtable pairs;
    }
}
