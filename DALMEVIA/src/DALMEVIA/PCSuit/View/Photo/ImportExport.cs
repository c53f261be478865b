/*
 * Holds an export flag with a list of ids, and a list of import file records giving id, paths,
 * title, size and extension.
 */
using System.Collections.Generic;

namespace DALMEVIA.PCSuit.View.Photo
{
    internal class ImportExport
    {
        public bool isExport = false;
        public string[] exportIds = null;

        public List<ImportData> importFileList = null;
    }

    internal class ImportData
    {
        public string id;
        public string fullPath;
        public string thumbnailPath;
        public string title;
        public long size;
        public string extension;
    }
}
