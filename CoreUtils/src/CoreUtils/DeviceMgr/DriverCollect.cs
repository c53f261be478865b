/*
 * Backs up the Windows driver installed for an attached ADB device. It finds the device's driver
 * entry in the registry, copies the INF file and the .sys and .dll files it lists into a
 * per-device folder under the document driver path, writes a backup.log there and zips the folder
 * with a password. StartCollect does this for one matching device, and only when the driver table
 * has no entry for it and a server lookup answers not found; it then uploads the zip and removes
 * both the zip and the folder. StartCollectInLocal first clears old zips, then keeps a local zip
 * for every connected device. Both paths share the singleton's OS environment, driver table and
 * system, Windows and inf directories.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CoreUtils.DeviceMgr.CPTable;
using CoreUtils.DeviceMgr.Model;
using CoreUtils.DeviceMgr.Utility;
using System.Net;
using CoreUtils.Common;
using CoreUtils.Network.Protocols;

namespace CoreUtils.DeviceMgr
{
    /// <summary>
    /// One shared instance, created lazily by GetInstance or replaced by Load; the constructor is
    /// private, so these two are the only ways to get one.
    /// </summary>
    public class DriverCollect
    {
        /// <summary>
        /// CheckDriverId appends the device path directly to this base, so the base's trailing
        /// slash is what separates the two parts.
        /// </summary>
        const string DEVICE_ID_URL = "http://static.driverhub.example/files/drivers_user/";
        /// <summary>
        /// Target address for UploadDriver's file upload.
        /// </summary>
        const string UPLOAD_ADDRESS = "http://l.driverhub.example/p/driver";
        /// <summary>
        /// Password passed to ZipandUnZip.ZipDirectory for every archive this class creates.
        /// </summary>
        const string ZIP_PASSWORD = "<zip-password>";

        private OSEnvironment os;
        private DriverTable dt;

        /// <summary>
        /// Root for the per-device folders and zips; it is evaluated once, when the class is first
        /// used.
        /// </summary>
        static string DRIVER_DIR_PATH = Config.GetDocumentDriverPath();
        /// <summary>
        /// Table file read by GetInstance when no instance exists yet.
        /// </summary>
        private static string LOCAL_STATIC_MAP_FILE = "cpt.fenvilia";

        private static DriverCollect instance;

        private string systemPath;
        private string windowsPath;
        private string infPath;

        /// <summary>
        /// Builds an instance from the local table file only on the first call. An instance set
        /// earlier by Load is returned as is.
        /// </summary>
        public static DriverCollect GetInstance()
        {
            if (instance == null)
            {
                instance = new DriverCollect(DriverTable.Load(LOCAL_STATIC_MAP_FILE));
            }
            return instance;
        }

        /// <summary>
        /// Replaces any existing instance with one over the given table, so later GetInstance calls
        /// return this one.
        /// </summary>
        public static DriverCollect Load(DriverTable driverTable)
        {
            instance = new DriverCollect(driverTable);
            return instance;
        }

        private DriverCollect(DriverTable driverTable)
        {
            this.os = new OSEnvironment(WindowsHelper.GetWindowsBit(), WindowsHelper.GetWindowsVersion());
            this.dt = driverTable;

            systemPath = Environment.SystemDirectory;
            // The Windows directory is the system directory minus its last segment, e.g.
            // C:\Windows\System32 gives C:\Windows, and infPath then becomes C:\Windows\inf.
            windowsPath = systemPath.Substring(0, systemPath.LastIndexOf('\\'));
            infPath = Path.Combine(windowsPath, @"inf");
        }

        /// <summary>
        /// Stops quietly at the first reason not to collect: an empty id, no connected match, a
        /// driver already in the table, or the server already holding this device path.
        /// </summary>
        public void StartCollect(string targetDeviceId)
        {
            if (string.IsNullOrEmpty(targetDeviceId))
            {
                return;
            }
            // Only the first 21 characters of the upper-cased id are kept. They are matched as a
            // substring against the connected ADB device ids, and the first match wins.
            targetDeviceId = targetDeviceId.ToUpper().Substring(0, 21);
            List<string> adbDeviceIds = DeviceHelper.GetAllADBDeviceIdUppers();
            string deviceId = null;
            var hasMatched = false;
            foreach (var adbDeviceId in adbDeviceIds)
            {
                if (adbDeviceId.Contains(targetDeviceId))
                {
                    deviceId = adbDeviceId;
                    hasMatched = true;
                    break;
                }
            }
            if (!hasMatched)
            {
                return;
            }
            // A table hit means the driver is already known, so nothing is collected.
            var driver = dt.Search(deviceId, os);
            if (driver != null)
            {
                return;
            }
            string devicePath = GetTargetPathName(deviceId, os);
            // Also true when the server check throws, so an error skips the upload instead of
            // sending a possible duplicate.
            var hasExisted = CheckDriverId(devicePath);
            if (hasExisted)
            {
                return;
            }
            GetDriverRealTime(deviceId, devicePath);
        }

        /// <summary>
        /// Old zips are deleted only when at least one device is connected. A failed deletion
        /// aborts before any backup is made.
        /// </summary>
        public void StartCollectInLocal()
        {
            List<string> adbDeviceIds = DeviceHelper.GetAllADBDeviceIdUppers();
            if (adbDeviceIds.Count > 0)
            {
                var zipDir = new DirectoryInfo(DRIVER_DIR_PATH);
                var zipFiles = zipDir.GetFiles("*.zip");
                try
                {
                    foreach (var zipFile in zipFiles)
                    {
                        zipFile.Delete();
                    }
                }
                catch
                {
                    LogEx.ERROR("[Driver]", "Remove zipFiles failed!");
                    return;
                }
            }
            // Each device gets its own zip, named with a fresh GUID and left in the driver
            // directory; nothing is uploaded here.
            foreach (var item in adbDeviceIds)
            {
                var devicePath = GetTargetPathName(item, os);
                BackupDriverLocalEx(item, devicePath);
            }
        }

        /// <summary>
        /// Same steps as BackupDriverLocalEx plus the upload. The zip is deleted after the upload
        /// whatever its result, and the unzipped folder is removed even when copying failed. Any
        /// exception from loading the INF onward is logged and swallowed.
        /// </summary>
        private void GetDriverRealTime(string deviceId, string devicePath)
        {
            LogEx.TRACE("[Driver]", "Find new drivers");
            var regPath = RegistryHelper.GetDriverPath(deviceId);
            var driverInfo = RegistryHelper.GetDriverInfo(regPath);
            if (driverInfo != null && driverInfo.infPath != null)
            {
                // The registry gives an INF name relative to the Windows inf directory.
                var finalInfPath = Path.Combine(infPath, driverInfo.infPath);
                try
                {
                    var iniFileHelper = IniFileHelper.Load(finalInfPath);
                    var driverFiles = iniFileHelper.GetDriverFiles();
                    if (driverFiles.Count > 0)
                    {
                        var driverDir = Path.Combine(DRIVER_DIR_PATH, devicePath);
                        if (!Directory.Exists(driverDir))
                        {
                            Directory.CreateDirectory(driverDir);
                        }
                        var copyResult = CopyDriversFromLocal(finalInfPath, driverFiles, driverDir, systemPath);
                        if (copyResult)
                        {
                            WriteBackupLog(driverDir, driverFiles, driverInfo);
                            var zipedDriverFile = ZipDriverDir(driverDir, devicePath);
                            UploadDriver(zipedDriverFile);
                            if (!string.IsNullOrEmpty(zipedDriverFile))
                            {
                                DeleteResource(zipedDriverFile);
                            }
                        }
                        DeleteResource(driverDir);
                    }
                }
                catch (System.Exception)
                {
                    LogEx.TRACE("[Driver]", "Backup drivers failed!");
                }
            }
        }

        /// <summary>
        /// Unlike GetDriverRealTime, this keeps the zip on disk and never uploads it; only the
        /// unzipped folder is removed.
        /// </summary>
        private void BackupDriverLocalEx(string deviceId, string devicePath)
        {
            LogEx.TRACE("[Driver]", "Find new drivers");
            var regPath = RegistryHelper.GetDriverPath(deviceId);
            var driverInfo = RegistryHelper.GetDriverInfo(regPath);
            if (driverInfo != null && driverInfo.infPath != null)
            {
                var finalInfPath = Path.Combine(infPath, driverInfo.infPath);
                try
                {
                    var iniFileHelper = IniFileHelper.Load(finalInfPath);
                    var driverFiles = iniFileHelper.GetDriverFiles();
                    if (driverFiles.Count > 0)
                    {
                        var driverDir = Path.Combine(DRIVER_DIR_PATH, devicePath);
                        if (!Directory.Exists(driverDir))
                        {
                            Directory.CreateDirectory(driverDir);
                        }
                        var copyResult = CopyDriversFromLocal(finalInfPath, driverFiles, driverDir, systemPath);
                        if (copyResult)
                        {
                            WriteBackupLog(driverDir, driverFiles, driverInfo);
                            ZipDriverDir(driverDir, devicePath);
                        }
                        DeleteResource(driverDir);
                    }
                }
                catch (System.Exception)
                {
                    LogEx.TRACE("[Driver]", "Backup drivers failed!");
                }
            }
        }

        /// <summary>
        /// Copies the INF itself first, then each listed file that has an extension. .sys files
        /// come from the drivers subfolder of the system directory and all others from the system
        /// directory itself. Files that do not exist are skipped without failing, and entries with
        /// no dot are ignored. Returns false on an empty list, a missing export folder or any copy
        /// error.
        /// </summary>
        private bool CopyDriversFromLocal(string infPath, List<string> driverFiles, string exportPath, string systemPath)
        {
            if (driverFiles.Count == 0 || !Directory.Exists(exportPath))
            {
                return false;
            }
            try
            {
                var infName = Path.GetFileName(infPath);
                var exportInfPath = Path.Combine(exportPath, infName);
                File.Copy(infPath, exportInfPath, true);

                foreach (var driverFile in driverFiles)
                {
                    if (driverFile.Contains("."))
                    {
                        string dir = systemPath;
                        var fileExt = driverFile.Substring(driverFile.LastIndexOf('.'));
                        switch (fileExt.ToLower())
                        {
                            case ".sys":
                                dir = Path.Combine(systemPath, @"drivers");
                                break;
                            case ".dll":
                                dir = systemPath;
                                break;
                        }
                        var srcFile = Path.Combine(dir, driverFile);
                        var exportFile = Path.Combine(exportPath, driverFile);
                        if (File.Exists(srcFile))
                        {
                            File.Copy(srcFile, exportFile, true);
                        }
                    }
                }
                LogEx.TRACE("[Driver]", "Copy local drivers successfully");
                return true;
            }
            catch (System.Exception)
            {
                LogEx.TRACE("[Driver]", "Copy local drivers failed!");
                return false;
            }
        }

        /// <summary>
        /// Overwrites backup.log in the driver folder with the registry details, the OS bit and
        /// version, and the file list. Returns false if the folder or the info is missing, or if
        /// writing throws.
        /// </summary>
        private bool WriteBackupLog(string driverPath, List<string> driverFiles, DriverInfo driverInfo)
        {
            if (!Directory.Exists(driverPath) || driverInfo == null)
            {
                return false;
            }
            try
            {
                var logFile = Path.Combine(driverPath, "backup.log");
                var sw = new StreamWriter(logFile, false);
                sw.WriteLine(string.Format("Driver Desc:{0}", driverInfo.driverDesc));
                sw.WriteLine(string.Format("Driver Version:{0}", driverInfo.driverVersion));
                sw.WriteLine(string.Format("Driver Date:{0}", driverInfo.driverDate));
                sw.WriteLine(string.Format("InfPath:{0}", driverInfo.infPath));
                sw.WriteLine(string.Format("InfSection:{0}", driverInfo.infSection));
                sw.WriteLine(string.Format("MatchedDeviceId:{0}", driverInfo.matchingDeviceId));
                sw.WriteLine(string.Format("OS Bit:{0}", os.OSBit));
                sw.WriteLine(string.Format("OS Version:{0}", os.OSVersion));
                sw.WriteLine("DriverFiles:");
                foreach (var driverFile in driverFiles)
                {
                    sw.WriteLine(driverFile);
                }
                sw.Close();
                LogEx.TRACE("[Driver]", "Write backup driver log successfully!");
                return true;
            }
            catch (System.Exception)
            {
                LogEx.TRACE("[Driver]", "Write backup driver log failed!");
                return false;
            }
        }

        /// <summary>
        /// The zip is placed beside the folder, in its parent directory, e.g. D\18D1_4EE7_10_64
        /// gives D\18D1_4EE7_10_64_&lt;guid&gt;.zip. Returns null when zipping fails.
        /// </summary>
        private string ZipDriverDir(string driverDir, string deviceId)
        {
            var uidGuid = Guid.NewGuid();
            string zipFileName = string.Format("{0}_{1}.zip", deviceId, uidGuid.ToString());
            string zipFileFullName = Path.Combine(driverDir.Substring(0, driverDir.LastIndexOf('\\')), zipFileName);
            var zipResult = ZipandUnZip.ZipDirectory(driverDir, zipFileFullName, ZIP_PASSWORD);
            if (zipResult)
            {
                return zipFileFullName;
            }
            return null;
        }

        /// <summary>
        /// Builds the folder name and server key as vid_pid_osVersion_osBit, e.g. vid 18D1, pid
        /// 4EE7, version 10 and bit 64 give 18D1_4EE7_10_64.
        /// </summary>
        private string GetTargetPathName(string deviceId, OSEnvironment osEnvironment)
        {
            var vid = DeviceHelper.GetVid(deviceId);
            var pid = DeviceHelper.GetPid(deviceId);
            var devicePath = string.Format("{0}_{1}_{2}_{3}", vid, pid, osEnvironment.OSVersion, osEnvironment.OSBit);
            return devicePath;
        }

        /// <summary>
        /// Deletes a directory recursively or a single file. A path that no longer exists counts as
        /// success; an empty name counts as failure.
        /// </summary>
        private bool DeleteResource(string resName)
        {
            if (string.IsNullOrEmpty(resName))
            {
                return false;
            }
            if (!Directory.Exists(resName) && !File.Exists(resName))
            {
                return true;
            }
            try
            {
                if (Directory.Exists(resName))
                {
                    Directory.Delete(resName, true);
                }
                else
                {
                    File.Delete(resName);
                }
                LogEx.TRACE("[Driver]", string.Format("{0} delete successfully", resName));
                return true;
            }
            catch (System.Exception)
            {
                LogEx.TRACE("[Driver]", string.Format("{0} delete failed", resName));
                return false;
            }
        }

        /// <summary>
        /// Only a 404 response means the server lacks this device path. Any other status, or an
        /// exception, is treated as already present.
        /// </summary>
        private bool CheckDriverId(string devicePath)
        {
            var driverDirUri = string.Format("{0}{1}", DEVICE_ID_URL, devicePath);
            try
            {
                var statusCode = HttpService.GetHttpResponseStatus(driverDirUri);
                if (statusCode == HttpStatusCode.NotFound)
                {
                    LogEx.TRACE("[HTTP]", string.Format("{0} isn't exist in server.", devicePath));
                    return false;
                }
                return true;
            }
            catch (System.Exception ex)
            {
                LogEx.TRACE("[HTTP]", string.Format("Check driverId error:{0}", ex.Message));
                return true;
            }
        }

        /// <summary>
        /// Returns the upload helper's result, or -1 when it throws; the caller does not use the
        /// value.
        /// </summary>
        private int UploadDriver(string driverPath)
        {
            try
            {
                var uploadResult = HttpService.UploadFileEx(driverPath, UPLOAD_ADDRESS);
                LogEx.TRACE("[HTTP]", string.Format("Driver has sent, the result is {0}", uploadResult));
                return uploadResult;
            }
            catch (System.Exception ex)
            {
                LogEx.TRACE("[HTTP]", string.Format("Driver send failed! the error is {0}", ex.Message));
                return -1;
            }
        }

    }
}
