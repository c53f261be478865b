/*
 * Scans the top level of one directory and builds a DownloadFile, through InitFromFile, for each
 * file that DownloadFile.IsDownloadFile accepts.
 */
using System.Collections.Generic;
using System.IO;
namespace DALMEVIA.PCSuit.Downloading
{
    /// <summary>
    /// 获取下载目录中的下载文件
    /// </summary>
    internal static class DownloadDirectory
    {
        public static List<DownloadFile> GetDownloadFiles(string dir)
        {
            // A missing directory gives null, while an existing directory with no matching files
            // gives an empty list.
            if (!Directory.Exists(dir)) return null;
            List<DownloadFile> results = new List<DownloadFile>();
            DirectoryInfo di = new DirectoryInfo(dir);
            foreach (FileInfo fi in di.GetFiles())
            {
                if (DownloadFile.IsDownloadFile(fi.FullName))
                {
                    DownloadFile df = new DownloadFile();
                    df.InitFromFile(fi.FullName);
                    results.Add(df);
                }
           }
            return results;
        }
    }
}
