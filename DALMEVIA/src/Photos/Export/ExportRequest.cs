/*
 * Plain holder for a bool flag, a string id array and a PhotoFile list.
 */
using System.Collections.Generic;
using Photos.ImportProgressEvents;

namespace Photos.Export
{
    class ExportRequest
    {
        // Fields
        public bool isExport;
        public string[] exportIds;
        public List<Photos.Files.PhotoFile> importFileList;
    }
}
