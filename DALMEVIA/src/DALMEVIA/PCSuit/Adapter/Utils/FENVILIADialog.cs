/*
 * Shows open-file, multi-file, folder and save dialogs and passes the user's choice to a delegate
 * the caller supplies. Each public method packs its arguments into a container and starts a new
 * BackgroundWorker. That worker's DoWork only copies the argument into Result. The matching
 * RunWorkerCompleted handler then unpacks it, sets up and shows the dialog, and calls the
 * delegate. RunWorkerCompleted is raised through the synchronization context captured by
 * RunWorkerAsync, so a call from a WinForms UI thread opens the dialog on that thread, after the
 * calling method has returned. On OK the delegate gets the chosen path or paths, on cancel it gets
 * nulls, and if an exception is thrown it goes to GlobalException and the delegate is not called.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Web.UI;
using System.ComponentModel;
using System.Collections.Generic;
using Vista_Api;

namespace DALMEVIA.PCSuit.Adapter.Utils
{
    /// <summary>
    /// Receives every selected path plus the dialog's FileName; both are null when the user
    /// cancels.
    /// </summary>
    delegate void SelectMultiFileCallback(string[] filenames, string selectedFile);
    delegate void SelectSingleFileCallback(string filenames);
    /// <summary>
    /// The path is null on cancel, but argv is passed back in both cases.
    /// </summary>
    delegate void SelectFolderCallback(string path, object argv);
    /// <summary>
    /// Receives the dialog's FileNames, its FileName and the caller's object; all three are null on
    /// cancel.
    /// </summary>
    delegate void SaveFileCallback(string[] fullname, string path, object argv);

    class FENVILIADialog
    {
        /// <summary>
        /// Holds only the worker of the latest call; the instance made here is replaced by every
        /// public method before any use.
        /// </summary>
        private static BackgroundWorker mBgworker = new BackgroundWorker();
        /// <summary>
        /// The one lock shared by all five public methods, so replacing mBgworker and wiring its
        /// handlers happen one call at a time.
        /// </summary>
        private static readonly object mLock = new object();

        /// <summary>
        /// Packs a List in the order filter, path, filename, callback;
        /// BgworkerSelectedFileWithFilename reads those indexes, so the two must change together.
        /// </summary>
        public static void SelectSingleFile(string filter, string path, string filename, SelectSingleFileCallback callback)
        {
            lock (mLock)
            {
                // Each call swaps in a fresh worker and reattaches the handlers, so the completed
                // handler never fires for an earlier call's dialog. The lock object is never
                // replaced, so two threads entering together take turns.
                mBgworker = null;
                mBgworker = new BackgroundWorker();
                mBgworker.DoWork += new DoWorkEventHandler(BgworkerDoWork);
                mBgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BgworkerSelectedFileWithFilename);
                mBgworker.RunWorkerAsync(new List<object> { filter, path, filename, callback });
            }
        } 
        
        /// <summary>
        /// Packs Pair(Pair(filter, path), callback), the exact shape BgworkerSelectedFile casts
        /// back.
        /// </summary>
        public static void SelectSingleFile(string filter, string path, SelectSingleFileCallback callback)
        {
            lock (mLock)
            {
                mBgworker = null;
                mBgworker = new BackgroundWorker();
                mBgworker.DoWork += new DoWorkEventHandler(BgworkerDoWork);
                mBgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BgworkerSelectedFile);
                mBgworker.RunWorkerAsync(new Pair(new Pair(filter,path),callback));
            }
        }

        /// <summary>
        /// Same Pair shape as the two-argument SelectSingleFile, but BgworkerSelectedFiles casts
        /// the callback to SelectMultiFileCallback.
        /// </summary>
        public static void SelectMultiFiles(string filter, string path, SelectMultiFileCallback callback)
        {
            lock (mLock)
            {
                mBgworker = null;
                mBgworker = new BackgroundWorker();
                mBgworker.DoWork += new DoWorkEventHandler(BgworkerDoWork);
                mBgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BgworkerSelectedFiles);
                mBgworker.RunWorkerAsync(new Pair(new Pair(filter, path), callback));
            }
        }

        /// <summary>
        /// The array order path, argv, callback must match the indexes read in
        /// BgworkerSelectedFolder.
        /// </summary>
        public static void SelectFolder(string path,object argv, SelectFolderCallback callback)
        {
            lock (mLock)
            {
                mBgworker = null;
                mBgworker = new BackgroundWorker();
                mBgworker.DoWork += new DoWorkEventHandler(BgworkerDoWork);
                mBgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BgworkerSelectedFolder);
                mBgworker.RunWorkerAsync(new object[] { path, argv, callback});
            }
        }

        /// <summary>
        /// The array order filter, path, initFileName, paraForCallback, callback must match the
        /// indexes read in BgworkerSaveFileCallback.
        /// </summary>
        public static void SaveFile(string filter, string path, string initFileName, object paraForCallback, SaveFileCallback callback)
        {
            lock (mLock)
            {
                mBgworker = null;
                mBgworker = new BackgroundWorker();
                mBgworker.DoWork += new DoWorkEventHandler(BgworkerDoWork);
                mBgworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BgworkerSaveFileCallback);
                mBgworker.RunWorkerAsync(new object[] { filter, path, initFileName, paraForCallback, callback });
            }  
        }

        /// <summary>
        /// Runs on a thread-pool thread and does no real work; copying Argument to Result is how
        /// the packed arguments reach the completed handler.
        /// </summary>
        private static void BgworkerDoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = e.Argument;
        }

        private static void BgworkerSelectedFile(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // A container of the wrong shape throws an invalid cast here, which the catch
                // below hands to GlobalException.
                Pair result = (Pair)e.Result;
                Pair param = (Pair)(result.First);
                SelectSingleFileCallback callback = (SelectSingleFileCallback)result.Second;

                string filter = (string)param.First;
                string path = (string)param.Second;

                Vista_Api.OpenFileDialog ofd = new Vista_Api.OpenFileDialog();
                ofd.Filter = filter;
                string tmpPath = path;
                // Here path is taken as the folder itself; Directory.Exists is false for null,
                // empty or missing paths, so those cases open the user's Documents folder.
                if (Directory.Exists(tmpPath))
                {
                    ofd.InitialDirectory = ((tmpPath != null) ? tmpPath : ofd.InitialDirectory);
                }
                else
                {
                    ofd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                ofd.Multiselect = false;

                if (DialogResult.OK == ofd.ShowDialog())
                {
                    callback(ofd.FileName);
                }
                else
                {
                    callback(null);
                }
            }
            catch (Exception ex)
            {
                GlobalException.GetInstance().Handle(ex);
            }
        }
        
        private static void BgworkerSelectedFileWithFilename(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                List<object> paraObj = (List<object>)e.Result;
                string filter = (string)paraObj[0];
                string path = (string)paraObj[1];
                string filename = (string)paraObj[2];
                SelectSingleFileCallback callback = (SelectSingleFileCallback)paraObj[3];

                Vista_Api.OpenFileDialog ofd = new Vista_Api.OpenFileDialog();
                ofd.Filter = filter;
                // Only the folder part of path is used: "C:\data\a.csv" gives "C:\data", while a
                // bare folder "C:\data" gives "C:\".
                string tmpPath = path == null ? null : Path.GetDirectoryName(path);
                if (Directory.Exists(tmpPath))
                {
                    ofd.InitialDirectory = ((tmpPath != null) ? tmpPath : ofd.InitialDirectory);
                }
                else
                {
                    ofd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                ofd.Multiselect = false;
                // Pre-fills the name box with the caller's suggested file name.
                ofd.FileName = filename;

                if (DialogResult.OK == ofd.ShowDialog())
                {
                    callback(ofd.FileName);
                }
                else
                {
                    callback(null);
                }
            }
            catch (Exception ex)
            {
                GlobalException.GetInstance().Handle(ex);
            } 
        }

        private static void BgworkerSelectedFiles(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                Pair result = (Pair)e.Result;
                Pair param = (Pair)(result.First);
                SelectMultiFileCallback callback = (SelectMultiFileCallback)result.Second;

                string filter = (string)param.First;
                string path = (string)param.Second;

                Vista_Api.OpenFileDialog ofd = new Vista_Api.OpenFileDialog();
                ofd.Filter = filter;
                string tmpPath = path == null ? null : Path.GetDirectoryName(path);
                if (Directory.Exists(tmpPath))
                {
                    ofd.InitialDirectory = ((tmpPath != null) ? tmpPath : ofd.InitialDirectory);
                }
                else
                {
                    ofd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                // With several files allowed, the callback gets the full FileNames array as well
                // as FileName.
                ofd.Multiselect = true;

                if (DialogResult.OK == ofd.ShowDialog())
                {
                    callback(ofd.FileNames, ofd.FileName);
                }
                else
                {
                    callback(null, null);
                }
            }
            catch (Exception ex)
            {
                GlobalException.GetInstance().Handle(ex);
            }
           
        }

        private static void BgworkerSelectedFolder(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                object[] rPara = (object[])e.Result;
                string path = (string)rPara[0];
                object argv = rPara[1];
                SelectFolderCallback callback = (SelectFolderCallback)rPara[2];

                Vista_Api.FolderBrowserDialog fd = new Vista_Api.FolderBrowserDialog();
                string tmpPath = path;
                // Same fallback as the file dialogs: null or missing paths start in the Documents
                // folder.
                if (Directory.Exists(tmpPath))
                {
                    fd.SelectedPath = ((tmpPath != null) ? tmpPath : fd.SelectedPath);
                }
                else
                {
                    fd.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                if (DialogResult.OK == fd.ShowDialog())
                {
                    callback(fd.SelectedPath, argv);
                }
                else
                {
                    callback(null, argv);
                }
            }
            catch (Exception ex)
            {
                GlobalException.GetInstance().Handle(ex);
            } 
        }

        private static void BgworkerSaveFileCallback(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                object[] paraObj = (object[])e.Result;
                string filter = (string)paraObj[0];
                string path = (string)paraObj[1];
                string fileName = (string)paraObj[2];
                object argv = paraObj[3];
                SaveFileCallback callback = (SaveFileCallback)paraObj[4];

                string relFileName = fileName;

                // A suggested name is made unique only when one is given; null or empty goes
                // straight to the dialog.
                if (!String.IsNullOrEmpty(fileName))
                {
                    int fileIndex = 0;
                    string fpath = path;
                    // The folder is created so that its existing files can be listed and the
                    // dialog can open in it.
                    if (!(Directory.Exists(fpath)))
                    {
                        Directory.CreateDirectory(fpath);
                    }
                    if (Directory.Exists(fpath))
                    {
                        string[] filenames = Directory.GetFiles(fpath);
                        List<string> lstfile = new List<string>();
                        lstfile.AddRange(filenames);
                        // Takes the extension from the filter's second segment with asterisks
                        // removed, so "CSV files|*.csv" gives ".csv"; with only one segment ext
                        // stays null and adds nothing to the name.
                        string[] lstExt = filter.Split(new char[] { '|' });
                        string ext = null;
                        if (lstExt != null && lstExt.Length > 1)
                        {
                            ext = lstExt[1];
                            if (ext != null)
                            {
                                ext = ext.Replace("*", "");
                            }
                        }
                        // An exact string match against the paths returned by GetFiles. With
                        // report.csv and report(0).csv present, the first pass gives report(0) and
                        // the second gives report(1), which is free, so the loop stops.
                        while (lstfile.Contains(Path.Combine(fpath, (relFileName + ext))))
                        {
                            relFileName = fileName + "(" + fileIndex.ToString() + ")";
                            fileIndex++;
                        }
                    }
                }

                // Uses the WinForms save dialog, not the Vista_Api one used by the open dialogs.
                System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
                dlg.SupportMultiDottedExtensions = true;
                dlg.CheckPathExists = true;
                string tmpPath = path;
                if (Directory.Exists(tmpPath))
                {
                    dlg.InitialDirectory = ((tmpPath != null) ? tmpPath : dlg.InitialDirectory);
                }
                else
                {
                    dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                dlg.Filter = filter;
                // The suggested name has no extension; AddExtension is left at its default, so the
                // dialog appends one from the chosen filter.
                dlg.FileName = relFileName;

                DialogResult result = dlg.ShowDialog();

                if (result == DialogResult.OK)
                {
                    callback(dlg.FileNames, dlg.FileName, argv);
                }
                else
                {
                    // Unlike the folder callback, cancelling here also passes null in place of the
                    // caller's object.
                    callback(null, null, null);
                }
            }
            catch (Exception ex)
            {
                GlobalException.GetInstance().Handle(ex);
            }
        }
    }
}
