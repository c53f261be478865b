/*
 * Installs an INF driver on each PnP device id related to a device, through the setup API on
 * 32-bit Windows and through a helper executable on 64-bit Windows. It reports failure only when
 * no id could be updated. Error text goes into DriverManager's shared DriverInstallErrorMsg, and
 * the 32-bit path also sets its NeedReboot flag. A separate check compares an INF file's Version
 * and Manufacturer values with the system's installed INF for the device.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using DALMEVIA.PCSuit.DeviceConnectionLayer.Utility;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Install
{
    internal class InfDriverInstaller : DriverInstaller
    {
        public InfDriverInstaller(string driverPath, string adbPath, string workingDirectory)
            : base(driverPath, adbPath, workingDirectory)
        {
        }

        /// <summary>
        /// Always reports not installed, so the base Install always reaches Install32 or Install64.
        /// </summary>
        protected override bool IsDriverInstalled(Device device, DriverInterface driverInterface)
        {
            return false;
        }

        /// <summary>
        /// Get a string from an INF file
        /// </summary>
        /// <param name="section">Section title from the INF</param>
        /// <param name="key">Key value from the INF</param>
        /// <param name="filePath">File path</param>
        /// <returns>Value</returns>
        private string GetStringFromINFByKey(string section, string key, string filePath)
        {
            // The buffer holds at most 250 characters including the terminator, so longer values
            // are cut, and a missing section or key yields the empty default.
            StringBuilder lsRetVal = new StringBuilder(250);
            Win32Api.GetPrivateProfileString(section, key, "", lsRetVal, 250, filePath);
            return lsRetVal.ToString();
        }

        /// <summary>
        /// True only if some signed driver whose WMI DeviceID starts with the derived id has an
        /// InfName, and that INF in the Windows inf folder matches the given file on Signature,
        /// Class, ClassGuid, Provider, DriverVer and the Manufacturer entry keyed by the Provider
        /// value. Any exception during the query or the reads, such as a null DeviceID, gives
        /// false.
        /// </summary>
        private bool IsINFDriverInstalled(string deviceInstanceId, string infDriverFullPath)
        {
            string deviceId = DeviceHelper.GetDeviceId(deviceInstanceId);
            //Search all the drivers installed in the system
            ManagementObjectSearcher sysDrivers = new ManagementObjectSearcher("select * from Win32_PnPSignedDriver");
            try
            {
                foreach (ManagementObject dr in sysDrivers.Get())
                {
                    if (dr.Properties["DeviceID"].Value.ToString().StartsWith(deviceId) && dr.Properties["InfName"].Value != null)
                    {
                        string inffileSig = GetStringFromINFByKey("Version", "Signature", infDriverFullPath);
                        string inffileClass = GetStringFromINFByKey("Version", "Class", infDriverFullPath);
                        string inffileClassGuid = GetStringFromINFByKey("Version", "ClassGuid", infDriverFullPath);
                        string inffileProvider = GetStringFromINFByKey("Version", "Provider", infDriverFullPath);
                        string inffileDriverVer = GetStringFromINFByKey("Version", "DriverVer", infDriverFullPath);
                        string inffileMF = GetStringFromINFByKey("Manufacturer", inffileProvider, infDriverFullPath);

                        string fileFullPath = "C:\\Windows\\inf\\" + dr.Properties["InfName"].Value.ToString();

                        string sysSignature = GetStringFromINFByKey("Version", "Signature", fileFullPath);
                        string sysClass = GetStringFromINFByKey("Version", "Class", fileFullPath);
                        string sysGuid = GetStringFromINFByKey("Version", "ClassGuid", fileFullPath);
                        string sysProvider = GetStringFromINFByKey("Version", "Provider", fileFullPath);
                        string sysVersion = GetStringFromINFByKey("Version", "DriverVer", fileFullPath);
                        string sysInstaller = GetStringFromINFByKey("Manufacturer", sysProvider, fileFullPath);

                        if (inffileSig.Equals(sysSignature) && inffileClass.Equals(sysClass) &&
                            inffileClassGuid.Equals(sysGuid) && inffileProvider.Equals(sysProvider) &&
                            inffileDriverVer.Equals(sysVersion) && inffileMF.Equals(sysInstaller))
                            return true;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return false;
        }

        protected override bool Install32(Device device, DriverInterface driverInterface)
        {
            // Relative parts resolve against the running assembly's folder; if driverPath or
            // InstallPath is absolute, Path.Combine drops everything before it.
            string driverFullPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Path.Combine(this.driverPath, driverInterface.InstallPath));
            bool reboot = false;

            List<string> pnpIds = DeviceHelper.GetCorrespondingPnPDeviceIDs(device.DeviceInstanceId);
            int numFail = 0;
            bool sucess = false;
            bool needReboot = false;
            StringBuilder builder = new StringBuilder();
            DriverManager.GetInstance().DriverInstallErrorMsg = "";
            foreach (string o in pnpIds)
            {
                sucess = Win32Api.UpdateDriverForPlugAndPlayDevicesA(IntPtr.Zero, o, driverFullPath,
                    1, out reboot);
                if (sucess)
                {
                    if (reboot)
                        needReboot = true;
                }
                else
                {
                    numFail++;
                    // GetLastWin32Error returns an int, so codes with the high bit set come back
                    // negative; the uint cast makes them positive, and the long holds them so they
                    // compare equal to case labels such as 0xE000020B.
                    long errcode = (uint)Marshal.GetLastWin32Error();
                    // Known codes add their resource message and others their decimal value.
                    // Example: id X failing with code 5 appends X:5;, while code 2 appends X:, the
                    // INF_INSTALL_ERROR_FILE_NOT_FOUND text and a semicolon.
                    switch (errcode)
                    {
                        case 0:
                            builder.Append(o + ":" + DCLResources.INF_INSTALL_NO_ERROR + ";");
                            break;
                        case 0xE000020B:
                            builder.Append(o + ":" + DCLResources.INF_INSTALL_ERROR_NO_SUCH_DEVINST + ";");
                            break;
                        case 0x1004:
                            builder.Append(o + ":" + DCLResources.INF_INSTALL_ERROR_INVALID_FLAGS + ";");
                            break;
                        case 0xE0000235:
                            builder.Append(o + ":" + DCLResources.INF_INSTALL_ERROR_IN_WOW64 + ";");
                            break;
                        case 0x2:
                            builder.Append(o + ":" + DCLResources.INF_INSTALL_ERROR_FILE_NOT_FOUND + ";");
                            break;
                        default:
                            builder.Append(o + ":" + errcode + ";");
                            break;
                    }
                }
            }

            // Fails only when every id failed, and an empty id list also fails because 0 equals 0;
            // messages from ids that failed while others succeeded are discarded.
            if (numFail == pnpIds.Count)
            {
                DriverManager.GetInstance().DriverInstallErrorMsg += builder.ToString();
                return false;
            }
            // Set only on success, to true when any successful id asked for a reboot; a total
            // failure leaves the previous value.
            DriverManager.GetInstance().NeedReboot = needReboot;
            return true;
        }

        protected override bool Install64(Device device, DriverInterface driverInterface)
        {
            string driverFullPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Path.Combine(this.driverPath, driverInterface.InstallPath));
            List<string> pnpIds = DeviceHelper.GetCorrespondingPnPDeviceIDs(device.DeviceInstanceId);
            int numFail = 0;
            bool success = false;
            StringBuilder builder = new StringBuilder();

            DriverManager.GetInstance().DriverInstallErrorMsg = "";
            foreach (string o in pnpIds)
            {
                ProcessStartInfo info = new ProcessStartInfo();
                // The helper sits in the CP folder beside the assembly and receives two quoted
                // arguments, the PnP id then the INF path; it runs without a window and is awaited
                // with no timeout.
                info.FileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "CP\\x64DriverInstaller.exe");
                info.Arguments = string.Format("\"{0}\" \"{1}\"", o, driverFullPath);
                info.CreateNoWindow = true;
                info.UseShellExecute = false;

                Process driverInstaller = new Process();
                driverInstaller.StartInfo = info;
                driverInstaller.Start();
                driverInstaller.WaitForExit();

                // Any nonzero exit code is a failure for that id and is recorded as id:ExitCodeN;.
                success = driverInstaller.ExitCode == 0;

                if (!success)
                {
                    numFail++;
                    builder.Append(o + ":ExitCode" + driverInstaller.ExitCode + ";");
                }
            }

            // Uses the same all-failed rule as Install32, but this path never sets NeedReboot.
            if (numFail == pnpIds.Count)
            {
                DriverManager.GetInstance().DriverInstallErrorMsg += builder.ToString();
                return false;
            }

            return true;
        }
    }
}
