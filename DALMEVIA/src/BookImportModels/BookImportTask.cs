using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.DataStruct;

namespace BookImportModels
{
    /// <summary>
    /// Tracks one e-book transfer and its progress for display.
    /// </summary>
    class BookImportTask
    {
        /// <summary>
        /// 导入状态
        /// true=导入
        /// false=导出
        /// </summary>
        public bool isImport;
        /// <summary>
        /// 当前同步进度
        /// </summary>
        public int progress;
        /// <summary>
        /// 电子书相关信息
        /// </summary>
        public EBook ebook;

        /// <summary>
        /// A new task defaults to an import; set isImport to false for an export.
        /// </summary>
        public BookImportTask()
        {
            isImport = true;
        }
    }
}
