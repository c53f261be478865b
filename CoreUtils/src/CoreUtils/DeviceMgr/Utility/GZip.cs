/*
 * Extracts a zip archive into a target directory on a thread-pool thread and reports progress
 * through the ZipStateChanged event. Unzip checks the paths and creates the target directory on
 * the calling thread, then returns while DoUnzip streams each entry out in BUFFER_SIZE chunks.
 * Every entry path goes through GetEntryPath before anything is created on disk. Callers learn the
 * outcome only from events, which are raised on the pool thread in the order StartZip, repeated
 * Zip, then FinishZip or ErrorZip.
 */
using System;     
using System.IO;     
using ICSharpCode.SharpZipLib.Zip;     
using System.Threading;   
 
namespace CoreUtils.DeviceMgr.Utility     
{     
    public class GZip     
    { 
        /// <summary>
        /// Chunk size for copying entry data; one Zip progress event is raised per chunk read, so a
        /// 5000-byte entry read in full chunks raises three events (2048, 2048, 904).
        /// </summary>
        public const int BUFFER_SIZE = 2048;    
        string unzipDirPath;     
        string zipFilePath;     
 
        public GZip(string zipFilePath, string unzipDirPath)     
        {     
            this.zipFilePath = zipFilePath;     
            this.unzipDirPath = unzipDirPath;     
        }     
 
        /// <summary>
        /// 解压缩
        /// </summary>     
        public void Unzip()     
        {     
            if (string.IsNullOrEmpty(zipFilePath)) throw new ArgumentNullException("ZipFilePath");     
            if (!File.Exists(zipFilePath)) throw new FileNotFoundException(zipFilePath);     
            if (string.IsNullOrEmpty(unzipDirPath)) throw new ArgumentNullException("UnzipDirPath");     
            if (!Directory.Exists(unzipDirPath)) Directory.CreateDirectory(unzipDirPath);     
            // Returns as soon as the work is queued; failures during extraction are never thrown
            // to the caller and only show up as an ErrorZip event.
            ThreadPool.QueueUserWorkItem(DoUnzip);     
        }   
 
        private void DoUnzip(Object stateInfo)     
        {     
            try    
            {     
                long zipSize = 0;     
                RaiseZipStateChanged(ZipState.StartZip, 0);
                
                using (FileStream fs = File.OpenRead(zipFilePath))     
                {     
                    ZipEntry entry = null;     
                    zipSize = fs.Length;     
                    using (ZipInputStream zi = new ZipInputStream(fs))     
                    {     
                        while ((entry= zi.GetNextEntry())!=null)     
                        {     
                            if (entry.IsDirectory)     
                            {     
                                string dirPath = GetEntryPath(entry.Name);
                                if (!Directory.Exists(dirPath)) Directory.CreateDirectory(dirPath);     
                            }     
                            else    
                            {     
                                string fileName = Path.GetFileName(entry.Name);     
                                string directoryName = Path.GetDirectoryName(entry.Name);     
                                // A root-level entry has an empty directory name, which resolves
                                // to the target directory itself.
                                string entryDirPath = GetEntryPath(directoryName);
                                if (!Directory.Exists(entryDirPath)) Directory.CreateDirectory(entryDirPath);     
                                string filePath = GetEntryPath(entry.Name);     
                                using (FileStream fileStream = File.Create(filePath))     
                                {     
                                    int bufferSize = BUFFER_SIZE;     
                                    byte[] bytes = new byte[bufferSize];     
                                    // bufferSize is reused as the count actually read, so a short
                                    // read writes only that many bytes.
                                    while ((bufferSize = zi.Read(bytes, 0, BUFFER_SIZE)) > 0)     
                                    {     
                                        // Progress is the stream position over the archive file
                                        // length times 100, e.g. position 512 in a 2048-byte
                                        // archive gives 25.
                                        RaiseZipStateChanged(ZipState.Zip, (double)zi.Position / zipSize * 100);     
                                        fileStream.Write(bytes, 0, bufferSize);     
                                    }     
                                }     
                            }     
                        }     
                    }     
                }     
                RaiseZipStateChanged(ZipState.FinishZip, 100);     
            }     
            catch     
            {   
                // Any exception, including an entry rejected by GetEntryPath, ends extraction
                // here; files already written stay on disk and only ErrorZip with progress 0 is
                // reported.
                RaiseZipStateChanged(ZipState.ErrorZip, 0);   
            }     
        }     
 
        /// <summary>
        /// Resolves an entry name to an absolute path inside the target directory. A trailing
        /// separator is added to the base so a sibling such as C:\outX fails the prefix test for
        /// C:\out. With base C:\out, entry a/b.txt gives C:\out\a\b.txt, while ../x.txt resolves to
        /// C:\x.txt and throws IOException. The second test accepts the target directory itself
        /// written without its separator, and a null name is treated as empty.
        /// </summary>
        private string GetEntryPath(string entryName)
        {
            string basePath = Path.GetFullPath(unzipDirPath);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString())) basePath += Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(basePath, entryName ?? string.Empty));
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase)
                && !string.Equals(fullPath + Path.DirectorySeparatorChar, basePath, StringComparison.OrdinalIgnoreCase))
            {
                throw new IOException("Zip entry is outside the target directory: " + entryName);
            }
            return fullPath;
        }

        public event EventHandler<ZipStateEventArgs> ZipStateChanged;     
        private void RaiseZipStateChanged(ZipState state, double progress)     
        {     
            ZipStateEventArgs eventArgs = new ZipStateEventArgs(state, progress);
            if (ZipStateChanged != null)     
            {     
                ZipStateChanged(this, eventArgs);     
            }     
        }     
    }     
 
    /// <summary>
    /// Carries a ZipState and a percentage; the raiser passes 0 with StartZip and ErrorZip, 100
    /// with FinishZip, and a 0 to 100 value with Zip.
    /// </summary>
    public class ZipStateEventArgs : EventArgs     
    {     
        public ZipStateEventArgs(ZipState state, double progress)     
        {     
            this.state = state;     
            this.progress = progress;     
        }     
 
        double progress;     
        ZipState state;     

        public ZipState State
        {
            get { return state; }
            set { state = value; }
        }     

        public double Progress
        {
            get { return progress; }
            set { progress = value; }
        }     
    }     
}     
