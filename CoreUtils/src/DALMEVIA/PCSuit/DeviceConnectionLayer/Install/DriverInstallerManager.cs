using System;
using System.IO;
using System.Collections.Generic;
using System.Threading;
using CoreUtils.Common;

using DALMEVIA.PCSuit.DeviceConnectionLayer.Utility;
using ProcessHelper = CoreUtils.DeviceMgr.Utility.ProcessHelper;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Install
{
    public delegate bool InstallDelegate(Device device, ConnectionPair cp);

    /// <summary>
    /// Builds one installer per driver interface of a connection pair and checks the result in the
    /// registry; install can run synchronously or through BeginInstall/EndInstall on a thread-pool
    /// thread.
    /// </summary>
    public class DriverInstallerManager
    {
        private InstallDelegate installWorker = null;

        protected string driverPath = null;
        protected string adbPath = null;
        protected string workingDirectory = null;

        public DriverInstallerManager(string driverPath, string adbPath, string workingDirectory)
        {
            // The delegate is bound to Install so BeginInvoke/EndInvoke run the same code path
            // asynchronously.
            installWorker = new InstallDelegate(this.Install);
            this.driverPath = driverPath;
            this.adbPath = adbPath;
            this.workingDirectory = workingDirectory;
        }

        public bool Install(Device device, ConnectionPair cp)
        {
            DriverInstaller driverInstaller = null;
            bool isSuccess = true;
            List<DriverInterface> dis = cp.Driver.DriverInterfaces;
            foreach (DriverInterface di in dis)
            {
                // An extension other than Exe, Inf or Msi leaves driverInstaller as the previous
                // iteration's installer, or null on the first one, which throws on the next line.
                switch (di.Ext)
                {
                    case FileExt.Exe:
                        driverInstaller = new ExeDriverInstaller(driverPath, adbPath, workingDirectory);
                        break;
                    case FileExt.Inf:
                        driverInstaller = new InfDriverInstaller(driverPath, adbPath, workingDirectory);
                        break;
                    case FileExt.Msi:
                        driverInstaller = new MsiDriverInstaller(driverPath, adbPath, workingDirectory);
                        break;
                }

                // The first failing interface stops the loop, so later interfaces are never
                // attempted and the registry check is skipped.
                if (!driverInstaller.Install(device, di))
                {
                    isSuccess = false;
                    break;
                }
                else
                {
                    // Waits 30 seconds after each successful interface, so a pair with three
                    // interfaces blocks for at least 90 seconds before the registry check.
                    Thread.Sleep(30000);
                }
            }
            // Success is decided by the device instance id being present in the registry, not by
            // the installers' return values alone.
            if (isSuccess)
                return IsSetupCorrect(device);
            else
                return false;
        }

        public IAsyncResult BeginInstall(Device device, ConnectionPair cp, AsyncCallback callback, object state)
        {
            return installWorker.BeginInvoke(device, cp, callback, state);
        }

        public bool EndInstall(IAsyncResult ar)
        {
            return installWorker.EndInvoke(ar);
        }

        /// <summary>
        /// Tries to kill the debug bridge up to four times, one initial attempt plus three retries,
        /// one second apart, so at most about three seconds of waiting.
        /// </summary>
        private bool StopADB()
        {
            int killNumber = 3;
            bool isKilled = ProcessHelper.KillADB();
            while (!isKilled && killNumber > 0)
            {
                Thread.Sleep(1000);
                killNumber--;
                isKilled = ProcessHelper.KillADB();
            }
            return isKilled;
        }

        /// <summary>
        /// Copies the bridge executable and its two DLLs from adbPath into workingDirectory,
        /// overwriting existing copies.
        /// </summary>
        private bool ReplaceADB(ADB adb)
        {
            bool isReplaced = true;
            try
            {
                File.Copy(Path.Combine(adbPath, adb.ExePath), Path.Combine(workingDirectory, adb.ExePath), true);
                File.Copy(Path.Combine(adbPath, adb.AdbWinApiDllPath), Path.Combine(workingDirectory, adb.AdbWinApiDllPath), true);
                File.Copy(Path.Combine(adbPath, adb.AdbWinUsbDllPath), Path.Combine(workingDirectory, adb.AdbWinUsbDllPath), true);
            }
            catch
            {
                // A copy usually fails because the running bridge holds the files open; stopping
                // it and retrying once covers that. An exception in the retry escapes to the
                // caller.
                bool isStopedADB = StopADB();
                if (isStopedADB)
                {
                    File.Copy(Path.Combine(adbPath, adb.ExePath), Path.Combine(workingDirectory, adb.ExePath), true);
                    File.Copy(Path.Combine(adbPath, adb.AdbWinApiDllPath), Path.Combine(workingDirectory, adb.AdbWinApiDllPath), true);
                    File.Copy(Path.Combine(adbPath, adb.AdbWinUsbDllPath), Path.Combine(workingDirectory, adb.AdbWinUsbDllPath), true);
                    isReplaced = true;
                }
                else
                    isReplaced = false;
            }
            return isReplaced;
        }

        /// <summary>
        /// True only when every file in adbPath has a file in workingDirectory with the same name,
        /// length and last write time. Extra files in the target are ignored, and a missing folder
        /// or an IO error gives false.
        /// </summary>
        private bool IsTheSameOfADB()
        {
            /**
              * This function is about avoiding the conflicts while installing ADB.
              * the conditions are as follows:
             * 1) the target folder of ADB is already existing.
             * Invoked by: None for now
              */
            bool isTheSame = true;
            try
            {
                DirectoryInfo srcDir = new DirectoryInfo(adbPath);
                DirectoryInfo tagDir = new DirectoryInfo(workingDirectory);

                FileInfo[] srcAllFiles = srcDir.GetFiles();
                FileInfo[] tagAllFiles = tagDir.GetFiles();
                foreach (FileInfo srcFileInfo in srcAllFiles)
                {
                    // Assume: they are different
                    bool isTheSameOfThisFile = false;
                    foreach (FileInfo tagFileInfo in tagAllFiles)
                    {
                        if (srcFileInfo.Name.Equals(tagFileInfo.Name) &&
                            srcFileInfo.Length == tagFileInfo.Length &&
                            srcFileInfo.LastWriteTime == tagFileInfo.LastWriteTime)
                        {
                            isTheSameOfThisFile = true;
                            break;
                        }
                    }
                    if (!isTheSameOfThisFile)
                    {
                        isTheSame = false;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                isTheSame = false;
            }
            return isTheSame;
        }

        private bool IsSetupCorrect(Device device)
        {
            return RegistryHelper.Exists(device.DeviceInstanceId);
        }
    }
}
