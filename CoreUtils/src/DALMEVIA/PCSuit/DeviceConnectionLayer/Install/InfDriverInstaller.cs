/*
 * Installs a driver from an INF file for each Plug and Play device ID tied to a given device
 * instance, and can compare an INF's version details with the INF that Windows recorded for a
 * device. The 32-bit path passes the INF straight to the Windows setup API for each device ID. The
 * 64-bit path launches a helper executable once per device ID and judges it by its exit code. Both
 * paths succeed when at least one device ID installs; otherwise they write the per-device failures
 * into the shared driver manager's error message, which each run clears first. Only the 32-bit
 * path updates the manager's reboot flag.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Diagnostics;
using System.Management;
using System.Runtime.InteropServices;
using System.Collections.Generic;

using DALMEVIA.PCSuit.DeviceConnectionLayer.Utility;
using CoreUtils.DeviceMgr;
using Win32Api = CoreUtils.DeviceMgr.Utility.Win32Api;
using DeviceHelper = CoreUtils.DeviceMgr.Utility.DeviceHelper;
using CoreUtils.Common;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Install
{

    public class InfDriverInstaller : DriverInstaller
    {
        public InfDriverInstaller(string driverPath, string adbPath, string workingDirectory)
            : base(driverPath, adbPath, workingDirectory)
        { 
        }

        /// <summary>
        /// Returns false for every device and interface without inspecting either.
        /// </summary>
        protected override bool IsDriverInstalled(Device device, DriverInterface driverInterface)
        {
            return false;
        }
         
        /// <summary>
        /// Reads one key from an INI-style section into a 250-character buffer; a missing key or
        /// file yields the empty default, and longer values come back cut to fit the buffer.
        /// </summary>
        private string GetStringFromINFByKey(string section, string key, string filePath)
        {
            StringBuilder retVal = new StringBuilder(250);
            int retInt = Win32Api.GetPrivateProfileString(section, key, "", retVal, 250, filePath);
            return retVal.ToString();
        }

        /// <summary>
        /// Walks the signed-driver records from WMI for one whose DeviceID starts with the device's
        /// ID and which names an INF. The driver counts as installed when that recorded INF matches
        /// the given INF on all six compared fields.
        /// </summary>
        private bool IsINFDriverInstalled(string deviceInstanceId, string infDriverFullPath)
        {
            string xDeviceID = DeviceHelper.GetDeviceId(deviceInstanceId);

            ManagementObjectSearcher Mos = new ManagementObjectSearcher("select * from Win32_PnPSignedDriver");
            try
            {
                foreach (ManagementObject mo in Mos.Get())
                {
                    if (mo.Properties["DeviceID"].Value.ToString().StartsWith(xDeviceID) && mo.Properties["InfName"].Value != null)
                    {
                        string strSignature = GetStringFromINFByKey("Version", "Signature", infDriverFullPath);
                        string strClass = GetStringFromINFByKey("Version", "Class", infDriverFullPath);
                        string strClassGuid = GetStringFromINFByKey("Version", "ClassGuid", infDriverFullPath);
                        string strProvider = GetStringFromINFByKey("Version", "Provider", infDriverFullPath);
                        string strDriverVer = GetStringFromINFByKey("Version", "DriverVer", infDriverFullPath);
                        // The manufacturer entry is looked up with the Provider value as its key,
                        // and the recorded INF is read the same way, so the two results are
                        // comparable.
                        string strManufacturer = GetStringFromINFByKey("Manufacturer", strProvider, infDriverFullPath);

                        // WMI reports only the INF file name, so it is joined onto the fixed
                        // system INF folder to get a readable path.
                        string infPath = @"C:\Windows\inf\" + mo.Properties["InfName"].Value.ToString();
                        string strSignature_2 = GetStringFromINFByKey("Version", "Signature", infPath);
                        string strClass_2 = GetStringFromINFByKey("Version", "Class", infPath);
                        string strClassGuid_2 = GetStringFromINFByKey("Version", "ClassGuid", infPath);
                        string strProvider_2 = GetStringFromINFByKey("Version", "Provider", infPath);
                        string strDriverVer_2 = GetStringFromINFByKey("Version", "DriverVer", infPath);
                        string strManufacturer_2 = GetStringFromINFByKey("Manufacturer", strProvider_2, infPath);

                        if (strSignature.Equals(strSignature_2) && strClass.Equals(strClass_2) && strClassGuid.Equals(strClassGuid_2) &&
                            strProvider.Equals(strProvider_2) && strDriverVer.Equals(strDriverVer_2) && strManufacturer.Equals(strManufacturer_2))
                        {
                            // The first fully matching record ends the search; a record that
                            // differs in any field moves the loop on to the next one.
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any failure during the query or the property reads, such as a record with no
                // DeviceID value, is reported as not installed.
                return false;
            }
            return false;
        }

        protected override bool Install32(Device device, DriverInterface driverInterface)
        {
            // The INF path is resolved under the running assembly's folder: first the driver
            // folder given to the base constructor, then the interface's relative install path.
            string infDriverFullPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Path.Combine(driverPath, driverInterface.InstallPath));
            bool needReboot = false;

            List<string> pnpDeviceList = DeviceHelper.GetCorrespondingPnPDeviceIDs(device.DeviceInstanceId);

            int installFailedCount = 0;
            bool updateRet = false;
            bool isReboot = false;
            StringBuilder infoSB = new StringBuilder();
            // Clears the shared error text so that only this run's failures can appear in it.
            DriverManager.GetInstance().DriverInstallErrorMsg = "";

            foreach (string pnpDeviceId in pnpDeviceList)
            {
                updateRet = Win32Api.UpdateDriverForPlugAndPlayDevicesA(IntPtr.Zero, pnpDeviceId, infDriverFullPath, 1, out needReboot);

                if (!updateRet)
                {
                    installFailedCount++;

                    // The error code is read right after the failed call, so it reflects that
                    // call.
                    long errCode = Marshal.GetLastWin32Error();
                    switch (errCode)
                    {
                        // A failed call can still leave code 0; it gets its own message instead of
                        // the raw number.
                        case 0:
                            infoSB.Append(pnpDeviceId + ":" + DCLResources.INF_INSTALL_NO_ERROR + ";");
                            break;
                        case 0xe000020bL:
                            infoSB.Append(pnpDeviceId + ":" + DCLResources.INF_INSTALL_ERROR_NO_SUCH_DEVINST + ";");
                            break;
                        case 0x1004L:
                            infoSB.Append(pnpDeviceId + ":" + DCLResources.INF_INSTALL_ERROR_INVALID_FLAGS + ";");
                            break;
                        case 0xe0000235L:
                            infoSB.Append(pnpDeviceId + ":" + DCLResources.INF_INSTALL_ERROR_IN_WOW64 + ";");
                            break;
                        case 2L:
                            infoSB.Append(pnpDeviceId + ":" + DCLResources.INF_INSTALL_ERROR_FILE_NOT_FOUND + ";");
                            break;
                        default:
                            // Codes without a dedicated message are written as the plain number,
                            // keeping each entry in the form id:text;.
                            infoSB.Append(pnpDeviceId + ":" + errCode + ";");
                            break;
                    
                    }
                }
                else
                {
                    if (needReboot)
                    {
                        // Once any successful device asks for a reboot, this stays true; later
                        // devices cannot clear it.
                        isReboot = true;
                    }
                }
            }
            // One successful device is enough. With 3 IDs and 2 failures the method returns true
            // and the error text stays empty. With no IDs at all, 0 equals 0, so it returns false
            // with no failure details.
            if (installFailedCount == pnpDeviceList.Count)
            {
                DriverManager.GetInstance().DriverInstallErrorMsg += infoSB.ToString();
                return false;
            }
            else
            {
                // The reboot flag is published only when the method reports success.
                DriverManager.GetInstance().NeedReboot = isReboot;
                return true;
            }
        }

        protected override bool Install64(Device device, DriverInterface driverInterface)
        {
            string infDriverFullPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Path.Combine(driverPath, driverInterface.InstallPath));

            List<string> pnpDeviceList = DeviceHelper.GetCorrespondingPnPDeviceIDs(device.DeviceInstanceId);

            int installFailedCount = 0;
            bool updateRet = false;
            StringBuilder infoSB = new StringBuilder();
            DriverManager.GetInstance().DriverInstallErrorMsg = "";


            foreach (string pnpDeviceId in pnpDeviceList)
            {
                ProcessStartInfo info = new ProcessStartInfo();

                // The helper is expected in the CP folder beside the running assembly.
                info.FileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "CP\\x64DriverInstaller.exe");
                // The device ID and the INF path are each quoted, so spaces inside them stay
                // within a single argument.
                info.Arguments = string.Format("\"{0}\" \"{1}\"", pnpDeviceId, infDriverFullPath);
                info.CreateNoWindow = true;
                info.UseShellExecute = false;
                Process exe = new Process();
                exe.StartInfo = info;
                exe.Start();
                // Waiting on each run handles devices one at a time and makes the exit code
                // available before it is read.
                exe.WaitForExit();
    
                // Exit code 0 counts as success; any other code is logged as id:ExitCodeN;.
                updateRet = (exe.ExitCode == 0);

                if (!updateRet)
                {
                    installFailedCount++;
                    infoSB.Append(pnpDeviceId + ":ExitCode"+exe.ExitCode+";");                    
                }
            }
            // Same failure rule as the 32-bit path, but this path never sets the reboot flag.
            if (installFailedCount == pnpDeviceList.Count)
            {
                DriverManager.GetInstance().DriverInstallErrorMsg += infoSB.ToString();
                return false;
            }
            else
            {
                return true;
            }
        }
    }
      
}
