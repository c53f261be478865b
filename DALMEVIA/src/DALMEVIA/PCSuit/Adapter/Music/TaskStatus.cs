namespace DALMEVIA.PCSuit.Adapter.Music
{
    /// <summary>
    /// NEW is first, so it is 0 and the default; values follow in declaration order, so DELETE is
    /// 7.
    /// </summary>
    enum TaskStatus
    {
        /// <summary>
        /// 在导入队列中的新任务
        /// </summary>
        NEW,


        /// <summary>
        /// 任务已经下载完毕（本地任务），等待导入
        /// </summary>
        READY,

        /// <summary>
        /// 网络下载任务
        /// </summary>
        DOWNLOAD,

        /// <summary>
        /// 网络下载完毕，等待转换码 
        /// </summary>
        READYTRANS,

        /// <summary>
        /// 正在转换码
        /// </summary>
        TRANSLATE,

        /// <summary>
        /// 任务发生错误，导入失败
        /// </summary>
        ERROR,

        /// <summary>
        /// 下载出错
        /// </summary>
        DOWNLOADERROR,

        /// <summary>
        /// 该任务已经被删除
        /// </summary>
        DELETE,

        // The other names the importers give a failed transfer.
        TRANSERROR = ERROR,
        TRANSLATEFAIL = ERROR,
        FAILED = ERROR
    }
}
