namespace DALMEVIA.PCSuit.Downloading
{
    /// <summary>
    /// 下载任务状态
    /// </summary>
    public enum DownloadState
    {
        /// <summary>
        /// 准备下载
        /// </summary>
        READY,
        /// <summary>
        /// 开始预下载，准备断点续传的文件信息
        /// </summary>
        STARTING,
        /// <summary>
        /// 正在下载
        /// </summary>
        DOWNLOADING,
        /// <summary>
        /// 正在暂停
        /// </summary>
        PAUSING,
        /// <summary>
        /// 暂停
        /// </summary>
        PAUSED,
        /// <summary>
        /// 正在停止
        /// </summary>
        STOPING,
        /// <summary>
        /// 停止
        /// </summary>
        STOPPED,
        /// <summary>
        /// 下载完成
        /// </summary>
        FINISHED,
        /// <summary>
        /// 下载出错
        /// </summary>
        ERROR
    }
}
