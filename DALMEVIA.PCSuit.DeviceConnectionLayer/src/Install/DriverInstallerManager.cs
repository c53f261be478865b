/*
 * Installs each driver interface of a connection pair's driver for one device, choosing an Exe,
 * Inf or Msi installer per interface, then confirms the result through the registry. Install runs
 * synchronously or through BeginInstall and EndInstall, which call it via a delegate made in the
 * constructor. The three constructor paths go unchanged to each installer; adbPath and
 * workingDirectory also serve the helpers that stop adb, copy its files and compare the two
 * folders.
 */
using System;
using System.IO;
using System.Threading;
using DALMEVIA.PCSuit.DeviceConnectionLayer.Utility;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Install
{
    internal class DriverInstallerManager
    {
        /// <summary>
        /// Bound to Install once so BeginInvoke can run it asynchronously; EndInstall must receive
        /// the IAsyncResult that BeginInstall on this same object returned.
        /// </summary>
        private InstallDelegate installWorker = null;

        protected string driverPath = null;
        protected string adbPath = null;
        protected string workingDirectory = null;

        public DriverInstallerManager(string driverPath, string adbPath, string workingDirectory)
        {
            this.installWorker = new InstallDelegate(Install);
            this.driverPath = driverPath;
            this.adbPath = adbPath;
            this.workingDirectory = workingDirectory;
        }

        /// <summary>
        /// Interfaces are installed in list order with a new installer each. The first failure
        /// stops the loop and skips the registry check, and a driver with no interfaces skips the
        /// loop, leaving the registry check to decide.
        /// </summary>
        public bool Install(Device device, ConnectionPair cp)
        {
            DriverInstaller driverInstaller = null;
            bool isAllInstallSuccess = true;
            var driverInterfaces = cp.Driver.DriverInterfaces;
            foreach (var driverInterface in driverInterfaces)
            {
                switch (driverInterface.Ext)
                {
                    case FileExt.Exe:
                        driverInstaller = new ExeDriverInstaller(this.driverPath, this.adbPath, this.workingDirectory);
                        break;
                    case FileExt.Inf:
                        driverInstaller = new InfDriverInstaller(this.driverPath, this.adbPath, this.workingDirectory);
                        break;
                    case FileExt.Msi:
                        driverInstaller = new MsiDriverInstaller(this.driverPath, this.adbPath, this.workingDirectory);
                        break;
                    // An unknown extension has no installer and counts as a failed install.
                    default:
                        driverInstaller = null;
                        break;
                }

                bool isInstallSuccess = driverInstaller != null && driverInstaller.Install(device, driverInterface);
                if (!isInstallSuccess)
                {
                    isAllInstallSuccess = false;
                    break;
                }

                // A 10-second pause follows every successful interface, the last included, so
                // three interfaces add 30 seconds before the registry check.
                Thread.Sleep(10000);
            }

            return isAllInstallSuccess && IsSetupCorrect(device);
        }

        public IAsyncResult BeginInstall(Device device, ConnectionPair cp, AsyncCallback callback, object state)
        {
            return this.installWorker.BeginInvoke(device, cp, callback, state);
        }

        public bool EndInstall(IAsyncResult ar)
        {
            return this.installWorker.EndInvoke(ar);
        }

        /// <summary>
        /// Tries to kill adb up to four times, one attempt plus three retries one second apart, and
        /// returns whether the last attempt succeeded.
        /// </summary>
        private bool StopADB()
        {
            int retry = 3;

            bool isADBStoped = ProcessHelper.KillADB();
            while (!isADBStoped && retry > 0)
            {
                Thread.Sleep(1000);

                isADBStoped = ProcessHelper.KillADB();
                retry--;
            }

            return isADBStoped;
        }

        /// <summary>
        /// Copies the adb executable and its two DLLs from adbPath into the working directory,
        /// overwriting existing files. If any copy throws, adb is stopped and all three are copied
        /// again; an exception during that second round propagates.
        /// </summary>
        private bool ReplaceADB(ADB adb)
        {
            bool isReplaced = true;
            try
            {
                File.Copy(Path.Combine(this.adbPath, adb.ExePath), Path.Combine(this.workingDirectory, adb.ExePath), true);
                File.Copy(Path.Combine(this.adbPath, adb.AdbWinApiDllPath), Path.Combine(this.workingDirectory, adb.AdbWinApiDllPath), true);
                File.Copy(Path.Combine(this.adbPath, adb.AdbWinUsbDllPath), Path.Combine(this.workingDirectory, adb.AdbWinUsbDllPath), true);
            }
            catch (Exception)
            {
                if (this.StopADB())
                {
                    File.Copy(Path.Combine(this.adbPath, adb.ExePath), Path.Combine(this.workingDirectory, adb.ExePath), true);
                    File.Copy(Path.Combine(this.adbPath, adb.AdbWinApiDllPath), Path.Combine(this.workingDirectory, adb.AdbWinApiDllPath), true);
                    File.Copy(Path.Combine(this.adbPath, adb.AdbWinUsbDllPath), Path.Combine(this.workingDirectory, adb.AdbWinUsbDllPath), true);

                    isReplaced = true;
                }
                else
                {
                    isReplaced = false;
                }
            }
            return isReplaced;
        }

        /// <summary>
        /// True only when every top-level file in adbPath has a file in the working directory with
        /// the same case-sensitive name, length and last write time. Extra files in the working
        /// directory are ignored, an empty adbPath gives true, and any exception gives false.
        /// </summary>
        private bool IsTheSameOfADB()
        {
            bool isTheSame = true;
            try
            {
                DirectoryInfo source = new DirectoryInfo(this.adbPath);
                DirectoryInfo dest = new DirectoryInfo(this.workingDirectory);

                FileInfo[] sourceFileCollection = source.GetFiles();
                FileInfo[] destFileCollection = dest.GetFiles();

                foreach (FileInfo tempFile_1 in sourceFileCollection)
                {
                    bool isSame = false;
                    foreach (FileInfo tempFile_2 in destFileCollection)
                    {
                        if (tempFile_1.Name.Equals(tempFile_2.Name) &&
                            tempFile_1.Length == tempFile_2.Length &&
                            tempFile_1.LastWriteTime == tempFile_2.LastWriteTime)
                        {
                            isSame = true;
                            break;
                        }
                    }

                    if (!isSame)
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
