/*
 * Detects the processor address width through a WMI query and labels the OS by its major version
 * number; each method returns a default, 0 or an empty string, when nothing matches.
 */
using System;
using System.Management;

namespace DalteZa
{
    /// <summary>
    /// 操作系统帮助类
    /// </summary>
    public class WindowsHelper
    {
        public static int GetWindowsBit()
        {
            int windowsBit = 0;
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from Win32_Processor"); //Win32_Processor  CPU处理器


            // This example assumes that there is at least one object in the collection.  
            // Only the last object will be used.  
            ManagementObject queryObj = null;
            // Each processor overwrites queryObj, so the last one listed decides the result.
            foreach (ManagementObject processor in searcher.Get())
            {
                
                queryObj = processor;
                
            }


            // Any AddressWidth other than 32 or 64 leaves the default 0.
            if (queryObj.Properties["AddressWidth"].Value.ToString() == "32")
            {
                windowsBit = 32;
            }
            if (queryObj.Properties["AddressWidth"].Value.ToString() == "64")
            {
                windowsBit = 64;
            }

            return windowsBit;


        }


        public static string GetWindowsVersion()
        {
            OperatingSystem os = System.Environment.OSVersion;
            string version = "";
            // Only the major number is checked, so 6.1 and 6.2 both give win7.
            if (os.Version.Major == 6)
            {
                version = "win7";
            }
            if (os.Version.Major == 5)
            {
                version = "xp";
            }

            return version;
        }



    }
}
