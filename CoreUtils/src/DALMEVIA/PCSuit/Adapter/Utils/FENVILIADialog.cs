/*
 * Opens file and folder dialogs without blocking the caller and reports the choice through a
 * callback. Each public method replaces the shared BackgroundWorker under mLock, packs its
 * arguments into a list, Pair or array, and starts the worker. mBgworker_DoWork hands that package
 * to Result unchanged; the matching completed handler unpacks it by the same shape and positions,
 * shows the dialog and calls the callback. A BackgroundWorker raises RunWorkerCompleted through
 * the synchronization context of the thread that started it, so a call from a Windows Forms UI
 * thread gets its dialog on that thread after the call has returned. Callbacks get false first on
 * an exception, true with null results on cancel, and true with the selection on OK; the
 * writable-folder handler instead passes the result of a write probe.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Web.UI;
using System.Windows.Forms;
using CoreUtils.Common;
using Vista_Api;

namespace DALMEVIA.PCSuit.Adapter.Utils
{
    internal class FENVILIADialog
    {
        /// <summary>
        /// Each public method replaces this worker before starting it, so the instance created here
        /// is never run.
        /// </summary>
        private static BackgroundWorker mBgworker = new BackgroundWorker();
        /// <summary>
        /// Guards the swap and start of mBgworker; it is never replaced, so callers on two threads
        /// take turns.
        /// </summary>
        private static readonly object mLock = new object();
        /// <summary>
        /// Opens a single-file picker filtered by filter, starting in the folder that contains
        /// path, with filename prefilled. Arguments travel as a List in the order filter, path,
        /// filename, callback, and mBgworker_SelSingle2FileCompleted reads them back by index.
        /// </summary>
        public static void SelectSingleFile(string filter, string path, string filename, SelectSingleFileCallback callback)
        {

            lock (mLock)
            {

                mBgworker = null;
                mBgworker = new BackgroundWorker();
                mBgworker.DoWork += mBgworker_DoWork;

                mBgworker.RunWorkerCompleted += mBgworker_SelSingle2FileCompleted;
                mBgworker.RunWorkerAsync(new List<object>() { filter, path, filename, callback });
            }
        }
        /// <summary>
        /// Same picker without a prefilled name; here path itself is the starting folder, not its
        /// parent. Arguments travel as Pair(Pair(filter, path), callback) for
        /// mBgworker_SelSingleFileCompleted.
        /// </summary>
        public static void SelectSingleFile(string filter, string path, SelectSingleFileCallback callback)
        {
 
            lock (mLock)
            {
                mBgworker = null;
                mBgworker = new BackgroundWorker();
                mBgworker.DoWork += mBgworker_DoWork;

                mBgworker.RunWorkerCompleted += mBgworker_SelSingleFileCompleted;
                mBgworker.RunWorkerAsync(new Pair(new Pair(filter, path), callback));
            }

        }
        /// <summary>
        /// Opens a multi-select file picker whose callback gets the full selection plus the single
        /// FileName. Arguments are packed the same way as in the two-argument SelectSingleFile
        /// overload.
        /// </summary>
        public static void SelectMultiFiles(string filter, string path, SelectMultiFileCallback callback)
        {

            lock (mLock)
            {
                mBgworker = null;
                mBgworker = new BackgroundWorker();
                mBgworker.DoWork += mBgworker_DoWork;

                mBgworker.RunWorkerCompleted += mBgworker_SelMultiFileCompleted;
                mBgworker.RunWorkerAsync(new Pair(new Pair(filter, path), callback));
            }
        }
        /// <summary>
        /// Opens a folder picker; argv is passed back untouched as the callback's third argument.
        /// Arguments travel as the array { path, argv, callback }.
        /// </summary>
        public static void SelectFolder(string path, object argv, SelectFolderCallback callback)
        {
            lock (mLock)
            {
                mBgworker = null;
                mBgworker = new BackgroundWorker();
                mBgworker.DoWork += mBgworker_DoWork;

                mBgworker.RunWorkerCompleted += mBgworker_SelFolderCompleted;
                mBgworker.RunWorkerAsync(new object[] { path, argv, callback });
            }
        }

        /// <summary>
        /// Like SelectFolder, but on OK the callback's first argument tells whether a test file
        /// could be created in the chosen folder.
        /// </summary>
        public static void SelectWritableFolder(string path, object argv, SelectFolderCallback callback)
        {
            lock (mLock)
            {
                mBgworker = null;
                mBgworker = new BackgroundWorker();
                mBgworker.DoWork += mBgworker_DoWork;

                mBgworker.RunWorkerCompleted += mBgworker_SelWritableFolderCompleted;
                mBgworker.RunWorkerAsync(new object[] { path, argv, callback });
            }
        }

        /// <summary>
        /// Opens a save dialog in path, suggesting initFileName made unique against the files
        /// already in path; paraForCallback is passed back untouched. Arguments travel as an object
        /// array whose positions mBgworker_SaveFileCompleted relies on.
        /// </summary>
        public static void SaveFile(string filter, string path, string initFileName,object paraForCallback, SaveFileCallback callback)
        {
            lock (mLock)
            {
                mBgworker = null;
                mBgworker = new BackgroundWorker();
                mBgworker.DoWork += mBgworker_DoWork;

                mBgworker.RunWorkerCompleted += mBgworker_SaveFileCompleted;
                mBgworker.RunWorkerAsync(new object[] { filter, path, initFileName, paraForCallback, callback });
            }
        }
        /// <summary>
        /// Runs on a pool thread and does no work: returning the argument as Result leaves the
        /// dialog to the completed handler, not to this thread.
        /// </summary>
        private static void mBgworker_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = e.Argument;
        }
        /// <summary>
        /// Unpacks Pair(Pair(filter, path), callback). If the package has the wrong shape, the cast
        /// throws before cb is set, and the catch writes only a trace line.
        /// </summary>
        private static void mBgworker_SelSingleFileCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SelectSingleFileCallback cb = null;
            try
            {
                Pair result = (Pair) e.Result;
                Pair pair = (Pair)result.First;
                cb = (SelectSingleFileCallback)result.Second;

                string filter = (string)pair.First;
                string path = (string)pair.Second;
                Vista_Api.OpenFileDialog dialog = new Vista_Api.OpenFileDialog();
                dialog.Filter = filter;

                string szInitialDir = path;
                // A missing or null path falls back to the user's Personal folder, because
                // Directory.Exists returns false for null.
                if (Directory.Exists(szInitialDir))
                {
                    dialog.InitialDirectory = szInitialDir ?? dialog.InitialDirectory;
                }
                else
                {

                    dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }

                dialog.Multiselect = false;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    cb(true, dialog.FileName);
                }
                else
                {
                    // Cancel reports true with no file, so a caller tells cancel from failure by
                    // the null name, not by the flag.
                    cb(true, null);
                }
            }

            catch (Exception ex)
            {
                LogEx.TRACE("[General]", ex.Message + ex.StackTrace);
                if (cb != null)
                {
                    cb(false, null);
                }
                else
                {
                    LogEx.TRACE("[General]", "Callback is null");
                }
            }
        }
        private static void mBgworker_SelSingle2FileCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SelectSingleFileCallback cb = null;
            try
            {
                List<object> result = (List<object>) e.Result;
                string filter = (string)result[0];
                string path = (string)result[1];
                string filename = (string)result[2];
                cb = (SelectSingleFileCallback) result[3];

                {
                    Vista_Api.OpenFileDialog dialog = new Vista_Api.OpenFileDialog();
                    dialog.Filter = filter;

                    // The starting folder is the parent of path: "C:\docs\a.txt" opens in
                    // "C:\docs".
                    string szInitialDir = (path == null) ? null : Path.GetDirectoryName(path);
                    if (Directory.Exists(szInitialDir))
                    {
                        dialog.InitialDirectory = szInitialDir ?? dialog.InitialDirectory;
                    }
                    else
                    {
                        dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    }

                    dialog.Multiselect = false;
                    dialog.FileName = filename;
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        cb(true, dialog.FileName);
                    }
                    else
                    {
                        cb(true, null);
                    }
                }
            }

            catch (Exception ex)
            {
                LogEx.TRACE("[General]", ex.Message + ex.StackTrace);
                if (cb != null)
                {
                    cb(false, null);
                }
                else
                {
                    LogEx.TRACE("[General]", "Callback is null");
                }
            }
        }

        private static void mBgworker_SelMultiFileCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SelectMultiFileCallback cb = null;
            try
            {
                Pair result = (Pair) e.Result;
                Pair pair = (Pair)result.First;
                cb = (SelectMultiFileCallback)result.Second;

                string filter = (string)pair.First;
                string path = (string)pair.Second;
                Vista_Api.OpenFileDialog dialog = new Vista_Api.OpenFileDialog();
                dialog.Filter = filter;

                // This uses the parent of path again, so passing a folder such as "C:\docs" opens
                // the picker in "C:\".
                string szInitialDir = (path == null) ? null : Path.GetDirectoryName(path);
                if (Directory.Exists(szInitialDir))
                {
                    dialog.InitialDirectory = szInitialDir ?? dialog.InitialDirectory;
                }
                else
                {

                    dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }

                dialog.Multiselect = true;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    cb(true, dialog.FileNames, dialog.FileName);
                }
                else
                {
                    cb(true, null, null);
                }
            }

            catch (Exception ex)
            {
                LogEx.TRACE("[General]", ex.Message + ex.StackTrace);
                if (cb != null)
                {
                    cb(false, null, null);
                }
                else
                {
                    LogEx.TRACE("[General]", "Callback is null");
                }
            }
        }
        /// <summary>
        /// Unpacks { path, argv, callback }; argv is read before the dialog opens, so even the
        /// failure callback returns it.
        /// </summary>
        private static void mBgworker_SelWritableFolderCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SelectFolderCallback cb = null;
            object argv = null;
            try
            {
                object[] argvs = (object[])e.Result;
                string path = (string) argvs[0];
                argv = argvs[1];
                cb = (SelectFolderCallback)argvs[2];
                Vista_Api.FolderBrowserDialog folderPicker = new Vista_Api.FolderBrowserDialog();
                if (Directory.Exists(path))
                {
                    folderPicker.SelectedPath = path ?? folderPicker.SelectedPath;
                }
                else
                {
                    folderPicker.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                if (folderPicker.ShowDialog() == DialogResult.OK)
                {
                    // On OK the flag reports whether the chosen folder can be written, not just
                    // that a choice was made.
                    bool hasAuthorized = HasAuthorizedtoAccessFolder(folderPicker.SelectedPath);
                    cb(hasAuthorized, folderPicker.SelectedPath, argv);
                }
                else
                {
                    cb(true, null, argv);
                }
            }

            catch (Exception ex)
            {
                LogEx.TRACE("[General]", ex.Message + ex.StackTrace);
                if (cb != null)
                {
                    cb(false, null, argv);
                }
                else
                {
                    LogEx.TRACE("[General]", "Callback is null");
                }
            }
        }
        /// <summary>
        /// Probes write access by creating and then deleting a file inside path, named from
        /// Config.GetGUIDValue() with a .tmp extension. Returns false for a null path or when
        /// creating or deleting throws; a file that is created but cannot be deleted still gives
        /// false.
        /// </summary>
        public static bool HasAuthorizedtoAccessFolder(string path)
        {
            bool isAuthorized = true;
            try
            {
                if (path != null)
                {
                    string file = Path.Combine(path + @"\" + Config.GetGUIDValue() + ".tmp");
                    FileStream probeStream = File.Open(file, FileMode.Create);
                    probeStream.Close();
                    File.Delete(file);
                }
                else
                {
                    isAuthorized = false;
                }
            }
            catch (UnauthorizedAccessException)
            {
                isAuthorized = false;
            }
            catch (Exception)
            {

                isAuthorized = false;
            }

            return isAuthorized;
        }

        /// <summary>
        /// Same flow as the writable-folder handler without the write probe: OK reports true with
        /// the chosen path.
        /// </summary>
        private static void mBgworker_SelFolderCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SelectFolderCallback cb = null;
            object argv = null;
            try
            {
                object[] argvs = (object[])e.Result;
                string path = (string)argvs[0];
                argv = argvs[1];
                cb = (SelectFolderCallback)argvs[2];
                Vista_Api.FolderBrowserDialog folderPicker = new Vista_Api.FolderBrowserDialog();
                if (Directory.Exists(path))
                {
                    folderPicker.SelectedPath = path ?? folderPicker.SelectedPath;
                }
                else
                {
                    folderPicker.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                if (folderPicker.ShowDialog() == DialogResult.OK)
                {
                    cb(true, folderPicker.SelectedPath, argv);
                }
                else
                {
                    cb(true, null, argv);
                }
            }

            catch (Exception ex)
            {
                LogEx.TRACE("[General]", ex.Message + ex.StackTrace);
                if (cb != null)
                {
                    cb(false, null, argv);
                }
                else
                {
                    LogEx.TRACE("[General]", "Callback is null");
                }
            }
        }
        /// <summary>
        /// Unpacks { filter, path, initFileName, paraForCallback, callback }, picks a free default
        /// name in path, then shows a standard Windows Forms save dialog.
        /// </summary>
        private static void mBgworker_SaveFileCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SaveFileCallback cb = null;
            object paraForCallback = null;
            try
            {
                object[] argvs = (object[]) e.Result;
                string filter = (string) argvs[0];
                string path = (string) argvs[1];
                string filename = (string)argvs[2];
                paraForCallback = argvs[3];
                cb = (SaveFileCallback) argvs[4];

                string szFilename = filename;
                // Name deduplication runs only for a non-empty suggested name. It creates path if
                // it is missing, so an unusable path throws into the catch and the callback gets
                // false.
                if (!string.IsNullOrEmpty(filename))
                {
                    int i = 0;
                    string szDownloadFolder = path;
                    if (!Directory.Exists(szDownloadFolder))
                    {
                        Directory.CreateDirectory(szDownloadFolder);
                    }
                    if (Directory.Exists(szDownloadFolder))
                    {
                        string[] szFiles = Directory.GetFiles(szDownloadFolder);
                        List<string> szFilesList = new List<string>();
                        szFilesList.AddRange(szFiles);

                        // The extension comes from the second filter segment with its asterisks
                        // removed: "Text|*.txt" gives ".txt". A filter with one segment adds no
                        // extension, and a null filter throws into the catch.
                        string[] filterlist = filter.Split('|');
                        string szFilter = null;

                        if (filterlist != null && filterlist.Length > 1)
                        {
                            szFilter = filterlist[1];
                            if (szFilter != null)
                            {
                                szFilter = szFilter.Replace("*", "");
                            }
                        }
 

                        // Counting starts at 0: with report.txt and report(0).txt present, the
                        // name goes from report to report(0) to report(1) and stops there. The
                        // check compares full paths as strings against the Directory.GetFiles
                        // output.
                        while (szFilesList.Contains(Path.Combine(szDownloadFolder, szFilename + szFilter)))
                        {

                            szFilename = filename + "(" + (i) + ")";
                            i++;
                        }
                    }
                }

                System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog();
                dialog.SupportMultiDottedExtensions = true;
                dialog.CheckPathExists = true;

                string szInitialDir = (path == null) ? null : path;

                if (Directory.Exists(szInitialDir))
                {
                    dialog.InitialDirectory = szInitialDir ?? dialog.InitialDirectory;
                }
                else
                {
                    dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }

                dialog.Filter = filter;
                dialog.FileName = szFilename;
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    // On OK the callback gets the dialog's FileNames and FileName, plus
                    // paraForCallback unchanged.
                    cb(true, dialog.FileNames, dialog.FileName, paraForCallback);
                }
                else
                {
                    cb(true, null, null, paraForCallback);
                }
            }

            catch (Exception ex)
            {
                LogEx.TRACE("[General]", ex.Message + ex.StackTrace);
                if (cb != null)
                {
                    cb(false, null, null, paraForCallback);
                }
                else
                {
                    LogEx.TRACE("[General]", "Callback is null");
                }
            }
        }
    }
}
