namespace FileModels
{
    /// <summary>
    /// 记录本地文件的导入状态，用于前端的显示
    /// </summary>
    class FileEntry
    {
        /// <summary>
        /// ID
        /// </summary>
        public string Id;
        /// <summary>
        /// 完整路径
        /// </summary>
        public string fullPath;
        /// <summary>
        /// 标题
        /// </summary>
        public string title;
        /// <summary>
        /// 大小
        /// </summary>
        public long size;
        /// <summary>
        /// 文件扩展名
        /// </summary>
        public string extension;
    }
}
