/*
 * Static queries about the running Windows system: the OS major version is mapped to an OSVersion
 * value, and the processor address width is read through WMI and mapped to OSBit. A reboot request
 * also turns a privilege failure into false.
 */
using System;
using System.Management;
using static CoreUtils.DeviceMgr.Utility.Win32Api;
namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Utility
{
    public class WindowsHelper
    {
        public static OSVersion GetWindowsVersion()
        {
            OperatingSystem os = Environment.OSVersion;
            OSVersion version = OSVersion.None;
            // Major 6 covers every 6.x release, so Vista through 8.1 all report Win7; major 10 or
            // any other value stays None.
            if (os.Version.Major == 6)
            {
                version = OSVersion.Win7;
            }
            if (os.Version.Major == 5)
            {
                version = OSVersion.XP;
            }
            return version;
        }
        public static OSBit GetWindowsBit()
        {
            OSBit bit = OSBit.None;

            ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from Win32_Processor");
            ManagementObject mObject = null;
            // Keeps only the last processor returned, so its AddressWidth decides the result.
            foreach (ManagementObject tmpObj in searcher.Get())
            {
                mObject = tmpObj;
            }
            if (mObject.Properties["AddressWidth"].Value.ToString() == "32")
            {
                bit = OSBit.OS32Bits;
            }
            if (mObject.Properties["AddressWidth"].Value.ToString() == "64")
            {
                bit = OSBit.OS64Bits;
            }
            return bit;
        }

        public static bool RebootSystem()
        {
            bool blResult = true;

            try
            {
                // Only PrivilegeException is caught; any other exception from this call propagates
                // to the caller.
                WindowsController.ExitWindows(RestartOptions.Reboot, true);
            }
            catch (PrivilegeException)
            {
                blResult = false;
            }

            return blResult;
        }
    }
}
