/*
 * Checks a server for a newer application version and downloads the upgrade package, both on
 * thread-pool threads through Downloader. CheckUpdate stores the caller's callback and fetches a
 * JSON descriptor into a temp file. When that download finishes, the listener compares the
 * descriptor's version with Application.ProductVersion and reports through the callback. A
 * positive check leaves the package URL and version in instance fields, which StartUpdate later
 * reads to download the package into the temp folder. StopUpdate stops whichever Downloader was
 * started last, because both steps share one field.
 */
using System;
using System.Text;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using DALMEVIA.PCSuit.Downloading;
using DALMEVIA.PCSuit.Properties;

namespace DALMEVIA.PCSuit.CloudServer
{
    public class AutoUpgrade
    {
        /// <summary>
        /// The check file written beside a downloaded upgrade package: value is the package MD5.
        /// </summary>
        public class NewUpgradeCheckInfo
        {
            public string value;
        }

        /// <summary>
        /// Supplies a random number that prefixes the downloaded package file name, so repeated
        /// downloads of the same URL land in different temp files.
        /// </summary>
        private readonly Random mRand;
        private static AutoUpgrade mInstance;
        private AutoUpgrade()
        {
            mRand = new Random();
        }

        string mDownloadFileName;
        string mDownloadUrl;

        public string GetDownloadFileName()
        {
            return mDownloadFileName;
        }

        string mNewUpgradeVersion;

        /// <summary>
        /// The version the server (or the branch upgrade policy) offers; shown on the upgrade form.
        /// </summary>
        public string GetNewUpgradeVersion()
        {
            return mNewUpgradeVersion;
        }

        public void SetNewUpgradeVersion(string version)
        {
            mNewUpgradeVersion = version;
        }

        public static AutoUpgrade GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new AutoUpgrade();
            }
            return mInstance;
        }


        Downloader mDownloader = null;
        /// <summary>
        /// Set by CheckUpdate and invoked from the download listener. It receives
        /// Boolean.TrueString or Boolean.FalseString as the result, or null when the check failed.
        /// </summary>
        BasicCallback mCheckUpdateCallback;

        /// <summary>
        /// Check update from the update server.
        /// </summary>
        /// <param name="callback"></param>
        internal void CheckUpdate(BasicCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            this.mCheckUpdateCallback = callback;
            ThreadPool.QueueUserWorkItem(GetVersionFromServer,callback);
        }

        /// <summary>
        /// Runs on a pool thread. If creating or starting the Downloader throws, the exception goes
        /// to GlobalException and the callback gets null, the same signal as a download ERROR
        /// state.
        /// </summary>
        private void GetVersionFromServer(Object state)
        {
            try
            {
                string temFileName = Path.GetTempFileName();
                mDownloader = new Downloader(ResourcesAutoUpgrade.CheckAutoUpdateEntServerAddress, temFileName);
                mDownloader.StateListener += new EventHandler(downloader_StateListener);
                mDownloader.Start();
            }catch(Exception ex)
            {
                GlobalException.GetInstance().Handle(ex);
                mCheckUpdateCallback(null);
            }
        }

        void downloader_StateListener(object sender, EventArgs e)
        {
            DownloadState lState = ((Downloader)sender).State;
            if (lState == DownloadState.FINISHED)
            {
                using (StreamReader stream = new StreamReader(((Downloader)sender).LocalFile, Encoding.UTF8))
                {
                    string jsonstring = stream.ReadToEnd();
                    ServerJson serverObj = JsonConvert.DeserializeObject<ServerJson>(jsonstring);
                    string downloadurl = null;
                    // CheckIfNeedUpdate fills in downloadurl and may swap it for the patch URL. An
                    // update is reported only when the flag is set and a URL is present.
                    bool needUpdate = CheckIfNeedUpdate(Application.ProductVersion, serverObj, ref downloadurl);

                    if (needUpdate && !string.IsNullOrEmpty(downloadurl))
                    {
                        mDownloadUrl = downloadurl;
                        mNewUpgradeVersion = serverObj.version;
                        this.mCheckUpdateCallback(Boolean.TrueString);
                    }
                    else
                    {
                        mDownloadUrl = null;
                        this.mCheckUpdateCallback(Boolean.FalseString);
                    }
                }
            }
            else if (lState == DownloadState.ERROR)
            {
                this.mCheckUpdateCallback(null);
            }
        }

        internal void StartUpdate(EventHandler downloadEvent)
        {
            ThreadPool.QueueUserWorkItem(StartUpdateThread, downloadEvent);
        }

        private void StartUpdateThread(Object state)
        {
            EventHandler downloadEvent = (EventHandler)state;
            try
            {
                // Does nothing when no positive check has stored a URL, and downloadEvent is then
                // never raised.
                if (!String.IsNullOrEmpty(mDownloadUrl))
                {
                    string filePath = Path.GetTempPath();
                    // Example: a URL ending in "/pkg.exe" and a random value of 12345 give the
                    // temp path followed by "12345pkg.exe". GetDownloadFileName later returns this
                    // same path.
                    string newExeName = filePath + mRand.Next() + mDownloadUrl.Substring(mDownloadUrl.LastIndexOf('/') + 1);
                    this.mDownloadFileName = newExeName;
                    DownloadFile(mDownloadUrl, newExeName, downloadEvent);
                }
            }catch(Exception ex)
            {
                GlobalException.GetInstance().Handle(ex);
                downloadEvent(null,null);
            }
        }

        private static bool CheckIfNeedUpdate(String localVersion, ServerJson jsonstring,ref string downloadurl)
        {
            if(jsonstring == null)
            {
                return false;
            }
            String serverversion = jsonstring.version;
            downloadurl = jsonstring.address;
            if(localVersion == null || serverversion == null)
            {
                return true;
            }
            String[] localarr = localVersion.Split('.');
            String[] serverarr = serverversion.Split('.');
            int i;
            for (i = 0; i < localarr.Length && i < serverarr.Length; i++)
            {
                int local, server;
                if (!int.TryParse(localarr[i], out local) || !int.TryParse(serverarr[i], out server))
                {
                    return false;
                }
                if (local < server)
                {
                    // update patch
                    if (i > 1 && !String.IsNullOrEmpty(jsonstring.patch))
                    {
                        downloadurl = jsonstring.patch;
                    }
                    return true;
                }
                else if (local > server)
                {
                    return false;
                }
            }
            return (i < serverarr.Length);
        }

        private void DownloadFile(string downloadURL, string newExeName, EventHandler downloadEvent)
        {
            try
            {
                mDownloader = new Downloader(downloadURL, newExeName);
                // The caller's handler receives each StateListener event of the package
                // Downloader. If creating or starting the Downloader throws, the exception is only
                // passed to GlobalException and downloadEvent is not raised.
                mDownloader.StateListener += downloadEvent.Invoke;
                mDownloader.Start();
            }
            catch(Exception ex)
            {
                GlobalException.GetInstance().Handle(ex);
            }
        }

        internal void StopUpdate()
        {
            if(mDownloader != null)
                mDownloader.Stop();
        }

        private class ServerJson
        {
            public string address;

            public string version;

            public string patch;
        }
    }
}
