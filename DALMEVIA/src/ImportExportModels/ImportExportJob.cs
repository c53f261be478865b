/*
 * Describes one transfer job: its direction flag, the ids to export and the local file entries to
 * import.
 */
using System.Collections.Generic;

using FileModels;
using DALMEVIA.PCSuit;

namespace ImportExportModels
{
    class ImportExportJob
    {
        /// <summary>
        /// 是否手机到PC
        /// </summary>
        public bool isExport;
        public string[] exportIds;
        /// <summary>
        /// 导入的本地文件列表
        /// </summary>
        public List<FileEntry> importFileList;
    }
}
