/*
 * Finds, fetches, unpacks and installs a driver for a device, and keeps a driver lookup table up
 * to date. One shared instance loads the table from the driver directory or else from a bare file
 * name, then checks on a background thread whether the server copy is newer than the local write
 * time; if so, it downloads to a temp file, test-loads it and only then copies it over the newest
 * copy. InstallCP searches the table and falls back to a universal driver for devices with ADB
 * debugging enabled, then chains asynchronous steps through callbacks: download or reuse a cached
 * archive, unzip, install. Every step reports through OnInstallStateChanged, which also sets the
 * static isNeedReDownDriver flag and deletes the cached archive on download or unzip errors, so
 * the next attempt fetches a fresh copy.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;

using CoreUtils.Common;
using CoreUtils.DeviceMgr.CPTable;
using CoreUtils.DeviceMgr.Model;
using CoreUtils.DeviceMgr.Install;
using CoreUtils.DeviceMgr.Utility;
using CoreUtils.Network.Protocols;
using DALMEVIA.PCSuit;
using LogEx = CoreUtils.Common.LogEx;
using TypeConvert = CoreUtils.Common.TypeConvert;


namespace CoreUtils.DeviceMgr
{
    /// <summary>
    /// 设备驱动管理类
    /// </summary>
    public class DriverManager
    {
        /// <summary>
        /// Format template; GetDriverTablePath fills {0} with the table version, so the update
        /// check and the download always use the same address.
        /// </summary>
        private const string CONNECTIONPAIR_TABLE_PATH = "http://static.driverdata.example/files/cpt/v{0}/cpt.fenvilia";

        /// <summary>
        /// IsReadyOfAndroidDevice checks once, then retries up to this many times with SLEEP_TIME
        /// between tries: 7 checks and at most 6 × 10 s = 60 s of sleeping.
        /// </summary>
        private const int TRY_TIME = 6;
        private const int SLEEP_TIME = 10000;    //尝试次数最大为6，每次间隔10*1000ms
        /// <summary>
        /// 用户缓冲目录
        /// </summary>
        private static string USER_TEMP_PATH;

        /// <summary>
        /// 临时目录
        /// </summary>
        private static string TEMP_PATH;
        /// <summary>
        /// 驱动存放目录
        /// </summary>
        private static string DRIVER_PATH;



        /// <summary>
        /// A bare file name, so File and DriverTable calls resolve it against the process current
        /// directory; it serves as the fallback table when the downloaded copy is missing or fails
        /// to load.
        /// </summary>
        private static string LOCAL_STATIC_MAP_FILE;
        /// <summary>
        /// The download target for the table; it is test-loaded before it may replace
        /// NEWEST_STATIC_MAP_FILE, so a broken download never overwrites a good table.
        /// </summary>
        private static string TMP_STATIC_MAP_FILE;

        // 驱动表最新文件
        private static string NEWEST_STATIC_MAP_FILE;

        // 本地驱动表的最后修改时间
        private DateTime localLastModifyTime;

        /// <summary>
        /// The working path
        /// </summary>
        private string workingPath;

        /// <summary>
        /// The driver full path
        /// </summary>
        private string driverDownloadPath;

        /// <summary>
        /// 解压驱动路径
        /// </summary>
        private string driverUnzipPath;

        /// <summary>
        /// 驱动安装器
        /// </summary>
        private DriverInstallerManager installer;

        /// <summary>
        /// Current driver.
        /// </summary>
        private Driver currentDriver;

        /// <summary>
        /// The current device.
        /// </summary>
        private Device currentDevice;

        private bool mNeedReboot;

        private string driverInstallErrorMsg;

        /// <summary>
        /// 驱动表
        /// </summary>
        private DriverTable driverTable;

        /// <summary>
        /// 是否需要重新下载驱动
        /// </summary>
        public static bool isNeedReDownDriver;

        /// <summary>
        /// Set by Search or SearchInDeviceTable; Search stores null when nothing matches.
        /// </summary>
        public Driver CurrentDriver
        {
            get { return currentDriver; }
        }

        /// <summary>
        /// Gets the current device.
        /// </summary>
        /// <value>The current device.</value>
        public Device CurrentDevice
        {
            get { return currentDevice; }
        }

        public bool NeedReboot
        {
            get { return mNeedReboot; }
            set { mNeedReboot = value; }
        }


        public string DriverInstallErrorMsg
        {
            get { return driverInstallErrorMsg; }
            set { driverInstallErrorMsg = value; }
        }
        /// <summary>
        /// Occurs when the install state changes.
        /// </summary>
        public event EventHandler<InstallStateChangedEventArgs> InstallStateChanged;

        // 进程唯一性驱动管理类
        private static DriverManager instance = null;

        /// <summary>
        /// Runs once before the class is first used, so all path fields are ready before the
        /// instance constructor reads them; the temp and newest table files share one file name but
        /// sit in different directories.
        /// </summary>
        static DriverManager()
        {
            USER_TEMP_PATH = Config.GetUserTempPath();
            TEMP_PATH = Config.GetExternalTempPath();
            DRIVER_PATH = Config.GetExternalDriverPath();
            LOCAL_STATIC_MAP_FILE = "cpt.fenvilia";
            TMP_STATIC_MAP_FILE = Path.Combine(TEMP_PATH, LOCAL_STATIC_MAP_FILE);
            NEWEST_STATIC_MAP_FILE = Path.Combine(DRIVER_PATH, LOCAL_STATIC_MAP_FILE);
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <returns>The instance.</returns>
        public static DriverManager GetInstance()
        {
            // Creates the instance lazily on the first call; later calls return the same object,
            // so table and install state are shared by all callers.
            if (instance == null)
            {
                instance = new DriverManager();
            }
            return instance;
        }

        #region event

        /// <summary>
        /// Loads the driver table and then starts the server check on a thread-pool thread, so
        /// construction does not wait for the network.
        /// </summary>
        DriverManager()
        {
            this.workingPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            driverInstallErrorMsg = "";

            try
            {
                // Tries the downloaded table first; if loading it throws, the inner catch falls
                // back to the bundled file, and if that throws too the outer catch logs it.
                try
                {
                    driverTable = DriverTable.Load(NEWEST_STATIC_MAP_FILE);
                    localLastModifyTime = File.GetLastWriteTime(NEWEST_STATIC_MAP_FILE);
                }
                catch
                {
                    driverTable = DriverTable.Load(LOCAL_STATIC_MAP_FILE);
                    localLastModifyTime = File.GetLastWriteTime(LOCAL_STATIC_MAP_FILE);
                }
            }
            catch (System.Exception ex)
            {
                // No table yet: the update check below fetches the newest one.
                LogEx.ERROR("[Driver]", ex.Message);
            }
            finally
            {
                // MinValue makes any server Last-Modified time compare as newer, so CheckForUpdate
                // always downloads when no table could be loaded.
                if (driverTable == null)
                {
                    localLastModifyTime = DateTime.MinValue;
                }
            }

            // 多线程启动, 不影响初始化
            new Func<bool>(CheckForUpdate).BeginInvoke(null, null);
        }

        /// <summary>
        /// Returns true only when a table download was started; a request exception or a null
        /// response counts as no update.
        /// </summary>
        private bool CheckForUpdate()
        {
            var url = GetDriverTablePath();
            LogEx.TRACE("[HTTP]", "Check StaticMap server file time");

            var remoteFile = new DALMEVIA.PCSuit.Downloading.Downloader.RemoteFileInfo();

            try
            {
                remoteFile.HttpResponse = HttpService.GetHttpResponse(url);

            }
            catch (System.Exception e)
            {
                DALMEVIA.PCSuit.Downloading.DownloadLog.E(" GetHttpResponse error: " + e.Message);
                //如果出现异常, 不升级

                LogEx.TRACE("[HTTP]", "No need to update StaticMap");
                return false;
            }


            if (remoteFile.HttpResponse == null)
            {
                DALMEVIA.PCSuit.Downloading.DownloadLog.E("remoteFile.HttpResponse == null ");

                LogEx.TRACE("[HTTP]", "No need to update StaticMap");
                return false;
            }

            remoteFile.LastModified = remoteFile.HttpResponse.LastModified;

            LogEx.TRACE("[HTTP]", string.Format("The StaticMap ServerTime is {0}", remoteFile.LastModified));

            // Example: local file written at 10:00 and server reports 11:00, so it downloads;
            // equal times, or a local file that is newer, skip the download.
            if (remoteFile.LastModified > localLastModifyTime)
            {
                Download();
                return true;
            }

            LogEx.TRACE("[HTTP]", "No need to update StaticMap");
            return false;
        }

        /// <summary>
        /// Deletes any stale temp file, then starts an asynchronous download whose states arrive in
        /// TryCopyMapFile.
        /// </summary>
        private void Download()
        {
            if (File.Exists(TMP_STATIC_MAP_FILE))
            {
                File.Delete(TMP_STATIC_MAP_FILE);
            }

            var downloader = new DALMEVIA.PCSuit.Downloading.Downloader(GetDriverTablePath(), TMP_STATIC_MAP_FILE);
            downloader.StateListener += TryCopyMapFile;

            OnInstallStateChanged(InstallState.StartUpdateMapFile, 0);

            downloader.Start();
        }

        private string GetDriverTablePath()
        {
            // Fixes the table version at 4 in the URL template.
            return string.Format(CONNECTIONPAIR_TABLE_PATH, 4);
        }

        /// <summary>
        /// Handles downloader state changes; states other than FINISHED and ERROR are ignored. On
        /// FINISHED the temp file must load as a table before it is copied; on ERROR the bundled
        /// file, if present, becomes the table, and FinishUpdateMapFile is reported with progress
        /// 0.
        /// </summary>
        private void TryCopyMapFile(object sender, EventArgs e)
        {
            if ((sender != null))
            {
                var downloader = sender as DALMEVIA.PCSuit.Downloading.Downloader;
                if ((downloader.State == DALMEVIA.PCSuit.Downloading.DownloadState.FINISHED))
                {
                    OnInstallStateChanged(InstallState.FinishUpdateMapFile, 100);
                    var ok = true;
                    try
                    {
                        // The loaded table is discarded; this call only proves the downloaded file
                        // parses.
                        DriverTable.Load(TMP_STATIC_MAP_FILE);
                    }
                    catch
                    {
                        ok = false;
                    }

                    if (ok)
                    {
                        try
                        {
                            // 保证最后的文件正确
                            File.Copy(TMP_STATIC_MAP_FILE, NEWEST_STATIC_MAP_FILE, true);
                            // Reloads from the copied file so the in-memory table matches what is
                            // on disk; a failing copy or load keeps the previous table.
                            driverTable = DriverTable.Load(NEWEST_STATIC_MAP_FILE);
                        }
                        catch
                        {
                            // ignored
                        }
                    }
                }
                else if ((downloader.State == DALMEVIA.PCSuit.Downloading.DownloadState.ERROR))
                {
                    // 如果是local, 直接替换, 否则提示失败
                    if (File.Exists(LOCAL_STATIC_MAP_FILE))
                    {
                        OnInstallStateChanged(InstallState.FinishUpdateMapFile, 0);
                        driverTable = DriverTable.Load(LOCAL_STATIC_MAP_FILE);

                    }
                    else
                    {
                        OnInstallStateChanged(InstallState.ErrorUpdateMapFile, 0);
                    }
                }
            }
        }
        #endregion event

        /// <summary>
        /// Search driver
        /// </summary>
        /// <param name="targetDeviceId">Target device ID.</param>
        public void StartCollectDriver(string targetDeviceId)
        {
            // On 64-bit Windows, file-system redirection is turned off around the scan so paths
            // are not redirected for a 32-bit process; redirected keeps the previous setting for
            // the revert call. Any exception is only traced.
            try
            {
                var driverCollect = DriverCollect.Load(driverTable);
                var redirected = IntPtr.Zero;
                // 如果是64位系统
                if (WindowsHelper.GetWindowsBit() == OSBit.OS64Bits)
                {
                    // 禁用64位系统文件系统转向32位系统文件系统
                    Win32Api.Wow64DisableWow64FsRedirection(ref redirected);
                }
                // 开始设备驱动扫描
                driverCollect.StartCollect(targetDeviceId);
                // 如果是64位系统
                if (WindowsHelper.GetWindowsBit() == OSBit.OS64Bits)
                {
                    // 复位64位系统文件系统的转向功能
                    Win32Api.Wow64RevertWow64FsRedirection(redirected);
                }
            }
            catch (System.Exception e)
            {
                // trace错误
                LogEx.TRACE("[Driver]", e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// Searches the driver for the specified device.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="os">The os environment.</param>
        /// <returns>The driver.</returns>
        public Driver Search(Device device, OSEnvironment os)
        {
            // Stores the result in currentDriver even when it is null, which is what InstallCP
            // tests next.
            currentDriver = driverTable.Search(device.DeviceInstanceId, os);
            return currentDriver;
        }


        /// <summary>
        /// Search driver in Custom driver table
        /// </summary>
        /// <param name="device"></param>
        /// <param name="os"></param>
        /// <returns></returns>
        private Driver SearchInDeviceTable(Device device, OSEnvironment os)
        {
            // Returns the universal driver only when the device appears in the property map with
            // ADB debugging enabled; TryGetValue leaves devicePhy null for an unknown device,
            // which yields null.
            var deviceMap = DeviceHelper.GetDevicePropertiesList();
            DeviceProperties devicePhy;
            deviceMap.TryGetValue(device.DeviceInstanceId, out devicePhy);
            if (devicePhy != null && devicePhy.isAdbDebugEnabled)
            {
                currentDriver = driverTable.GetUniversalDriver(os);
                return currentDriver;
            }

            return null;
        }

        /// <summary>
        /// Installs the driver.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="os">The os environment.</param>
        public void InstallCP(Device device, OSEnvironment os)
        {
            // Stored before searching so the installer and later callbacks act on this device.
            currentDevice = device;
            OnInstallStateChanged(InstallState.StartSearchCP, 0);
            this.Search(device, os);
            if (currentDriver != null)
            {
                OnInstallStateChanged(InstallState.FinishSearchCP, 100);
            }
            else if (SearchInDeviceTable(device, os) != null)
            {
                OnInstallStateChanged(InstallState.FinishSearchCP, 100);
            }
            else
            {
                OnInstallStateChanged(InstallState.ErrorSearchCP, 0);
                return;
            }

            // Reached only with a non-null currentDriver, since both search misses return above.
            Install_skip_download_driver();
        }

        private void Install_skip_download_driver()
        {
            // Remote drivers are reused from the cache or downloaded; other locations resolve
            // against the assembly directory and go straight to UnzipDriver, which for them
            // installs directly.
            if (currentDriver.Location.Type == LocationType.Remote)
            {
                // 如果存在文件直接安装驱动
                if (IsSkipDownLoadDriver())
                {
                    // This cache path matches the one built in CheckIsDownload, DownloadDriver and
                    // OnInstallStateChanged; all four must stay the same or cache reuse and
                    // cleanup would point at different files.
                    driverDownloadPath = Path.Combine(USER_TEMP_PATH, Path.GetFileName(currentDriver.Location.Path));
                    OnInstallStateChanged(InstallState.FinishDownloadADB, 80);
                    UnzipDriver();
                }
                else
                {
                    DownloadDriver();
                }
            }
            else
            {
                driverDownloadPath = Path.Combine(workingPath, currentDriver.Location.Path);
                OnInstallStateChanged(InstallState.FinishDownloadADB, 80); // 80
                UnzipDriver(); // 90 (->UnzipADB 100)
            }
        }

        /// <summary>
        /// 判断是否可以跳过驱动下载
        /// </summary>
        /// <returns></returns>
        private bool IsSkipDownLoadDriver()
        {
            // Set after a download or unzip error, forcing a fresh download even when a cached
            // file exists.
            if (isNeedReDownDriver)
            {
                return false;
            }

            return CheckIsDownload();
        }

        /// <summary>
        /// The cached archive is valid when it exists and, if the server answers a HEAD request
        /// with an ETag, its MD5 equals that ETag. A null response or missing ETag still counts as
        /// valid; only a missing file or an MD5 mismatch gives false.
        /// </summary>
        private bool CheckIsDownload()
        {
            var driverBufferName = Path.Combine(USER_TEMP_PATH, Path.GetFileName(currentDriver.Location.Path));
            if (File.Exists(driverBufferName))
            {
                var response = HttpService.GetHttpResponse(currentDriver.Location.Path, "HEAD");
                if (response != null)
                {
                    var etag = response.Headers.Get("Etag");
                    if (etag != null)
                    {                        
                        if(!TypeConvert.CheckIsFileMd5Equal(driverBufferName, etag))
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 下载驱动，下载之前删除buffer中的文件
        /// </summary>
        private void DownloadDriver()
        {

            // Progress restarts at 0 for the download phase, which fills 0 to 50.
            OnInstallStateChanged(InstallState.StartDownloadDriver, 0); 

            driverDownloadPath = Path.Combine(USER_TEMP_PATH, Path.GetFileName(currentDriver.Location.Path));
            // 每次下载之前删除临时目录下的文件
            if (File.Exists(driverDownloadPath))
            {
                try
                {
                    File.Delete(driverDownloadPath);

                }
                catch
                {
                    // Reporting this error also sets isNeedReDownDriver; execution then continues
                    // and starts the download anyway.
                    OnInstallStateChanged(InstallState.ErrorDownloadDriver, 0);
                }
            }

            var downloader = new DALMEVIA.PCSuit.Downloading.Downloader(currentDriver.Location.Path, driverDownloadPath);
            downloader.StateListener += DriverDownloadingProgress;
            downloader.Start();
        }

        /// <summary>
        /// Maps download progress onto the first half of the bar: a downloader Progress of 60 is
        /// reported as 30.
        /// </summary>
        private void DriverDownloadingProgress(object sender, EventArgs e)
        {
            if ((sender != null))
            {
                var downloader = sender as DALMEVIA.PCSuit.Downloading.Downloader;
                if ((downloader.State == DALMEVIA.PCSuit.Downloading.DownloadState.DOWNLOADING))
                {
                    OnInstallStateChanged(InstallState.DownloadDriver, downloader.Progress*0.5);
                    return;
                }
                if ((downloader.State == DALMEVIA.PCSuit.Downloading.DownloadState.FINISHED))
                {
                    // Checks the fresh file against the server ETag the same way as a cached one;
                    // a mismatch is reported as a download error, which deletes the file.
                    if (CheckIsDownload())
                    {
                        OnInstallStateChanged(InstallState.FinishDownloadDriver, 50);
                        UnzipDriver();
                    }
                    else
                    {
                        OnInstallStateChanged(InstallState.ErrorDownloadDriver, 0);
                    }
                }
                else if ((downloader.State == DALMEVIA.PCSuit.Downloading.DownloadState.ERROR))
                {
                    OnInstallStateChanged(InstallState.ErrorDownloadDriver, 0);
                }
            }
        }

        private void UnzipDriver()
        {
            if (currentDriver.Location.Type == LocationType.Remote)
            {
                UnzipRemoteDriver();
            }
            else
            {
                // A non-remote location is treated as an already unpacked directory, so
                // installation starts at once.
                driverUnzipPath = Path.Combine(workingPath, currentDriver.Location.Path);
                OnInstallStateChanged(InstallState.FinishUnzipADB, 100);
                // 开始安装
                this.Install();
            }
        }

        private void UnzipRemoteDriver()
        {
            // Unpacks into a folder named after the archive without its extension, e.g.
            // drivers.zip in USER_TEMP_PATH unpacks to USER_TEMP_PATH\drivers.
            driverUnzipPath = Path.Combine(USER_TEMP_PATH, Path.GetFileNameWithoutExtension(currentDriver.Location.Path));
            var zip = new GZip(driverDownloadPath, driverUnzipPath);
            zip.ZipStateChanged += UnzipDriverProgress;
            zip.Unzip();
        }

        /// <summary>
        /// Maps unzip progress onto 80 to 90: Zip with Progress 50 reports 80 + 5 = 85; FinishZip
        /// reports 90 and then 100 before installation starts.
        /// </summary>
        private void UnzipDriverProgress(object sender, ZipStateEventArgs e)
        {
            if (e.State == ZipState.StartZip)
            {
                OnInstallStateChanged(InstallState.StartUnzipDriver, 80);
            }
            else if (e.State == ZipState.FinishZip)
            {
                OnInstallStateChanged(InstallState.FinishUnzipDriver, 90);
                OnInstallStateChanged(InstallState.FinishUnzipADB, 100);
                // Installation runs on the same call chain as the unzip finish event.
                this.Install();
            }
            else if (e.State == ZipState.ErrorZip)
            {
                OnInstallStateChanged(InstallState.ErrorUnzipDriver, 0);
            }
            else if (e.State == ZipState.Zip)
            {
                OnInstallStateChanged(InstallState.UnzipDriver, e.Progress * 0.1 + 80);
            }
        }

        /// <summary>
        /// Starts the asynchronous install from the unpacked directory; InstallCallback reports the
        /// outcome, and progress restarts at 0 with StartInstallDriver.
        /// </summary>
        public void Install()
        {
            installer = new DriverInstallerManager(driverUnzipPath, Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
            OnInstallStateChanged(InstallState.StartInstallDriver, 0);
            installer.BeginInstall(this.currentDevice, this.currentDriver, new AsyncCallback(InstallCallback), null);
        }

        /// <summary>
        /// Determines whether [is ready of android device] [the specified device instance id].
        /// </summary>
        /// <param name="deviceInstanceId">The device instance id.</param>
        /// <returns>
        /// 	<c>true</c> if [is ready of android device] [the specified device instance id]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsReadyOfAndroidDevice(string deviceInstanceId)
        {
            var bReady = DeviceHelper.IsReadyOfAndroidDeviceByDeviceId(deviceInstanceId);
            // The loop condition re-checks readiness after each 10 s sleep and stops at the first
            // true result or after TRY_TIME retries.
            for (var i = 0; !bReady && i < TRY_TIME; i++, bReady = DeviceHelper.IsReadyOfAndroidDeviceByDeviceId(deviceInstanceId))  //尝试次数最大为6，每次间隔10*1000ms
            { 
                Thread.Sleep(SLEEP_TIME);
            }
            return bReady;
        }

        public void InstallCallback(IAsyncResult ar)
        {
            // Must use the installer created in Install, because EndInstall pairs with that
            // BeginInstall; a true result is reported as success.
            var result = installer.EndInstall(ar);

            if (result)
            {
                OnInstallStateChanged(InstallState.FinishInstallDriver, 100);
            }
            else
            {
                OnInstallStateChanged(InstallState.ErrorInstallDriver, 0);
            }
        }

        /// <summary>
        /// Sets the static re-download flag from the state, then raises InstallStateChanged on
        /// whichever thread reported the state.
        /// </summary>
        private void OnInstallStateChanged(InstallState state, double progress)
        {
            // Only these four error states clear the cache; search, install and table-update
            // errors leave the cached archive in place.
            if ((state == InstallState.ErrorDownloadADB || state == InstallState.ErrorDownloadDriver || state == InstallState.ErrorUnzipDriver || state == InstallState.ErrorUnzipADB))
            {
                isNeedReDownDriver = true;
                // Reads currentDriver.Location, so it relies on a driver having been found before
                // these error states are raised.
                var driverBufferName = Path.Combine(USER_TEMP_PATH, Path.GetFileName(currentDriver.Location.Path));
                if (File.Exists(driverBufferName))
                {
                    try
                    {
                        File.Delete(driverBufferName);
                    }
                    catch (System.Exception)
                    {
                        LogEx.TRACE("[Driver]", "Delete failed!");
                    }
                }
            }  
            else if (state == InstallState.FinishUnzipDriver)
            {
                // A good unzip proves the archive is sound, so later installs may reuse the cached
                // file again.
                isNeedReDownDriver = false;
            }
            var args = new InstallStateChangedEventArgs(state, progress);

            // The null check skips raising the event when no handler is attached.
            if (InstallStateChanged != null)
            {
                InstallStateChanged(this, args);
            }
        }


    }
}
