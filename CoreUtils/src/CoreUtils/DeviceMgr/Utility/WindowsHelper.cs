/*
 * Answers static queries about the host Windows machine: OS version and bitness, physical memory,
 * a MAC address picked from active adapters using registry data, a reboot request, installed .NET
 * Framework folder names and the Internet Explorer version. Version and bitness are cached in
 * static fields after the first successful lookup. Most methods catch exceptions, log them through
 * LogEx and return 0, an empty string or null instead of throwing.
 */
using System;     
using System.Security.Principal;     
using Microsoft.Win32;     
  
using ICSharpCode.SharpZipLib.Zip;     
using System.IO;     
using System.Security.Cryptography;     
using CoreUtils.DeviceMgr.Model;     
   
using CoreUtils.Common;     
using System.Net.NetworkInformation;   
  
namespace CoreUtils.DeviceMgr.Utility     
{     
    public class WindowsHelper     
    {     
        private const int PROCESSOR_ARCHITECTURE_IA64 = 6;
        private const int PROCESSOR_ARCHITECTURE_AMD64 = 9;

        /// <summary>
        /// None means not yet determined; GetWindowsVersion fills it on the first call that
        /// recognises the version.
        /// </summary>
        protected static OSVersion version = OSVersion.None;
        /// <summary>    
        /// Get windows version. include xp, win7    
        /// </summary>    
        /// <returns></returns>    
        public static OSVersion GetWindowsVersion()     
        {     
            // Any 6.x version maps to Win7 and any 5.x to XP; other major versions leave None, so
            // the lookup is repeated on every call and None is returned.
            if (version != OSVersion.None)     
                return version;     
            var osVersion = Environment.OSVersion;     
            if (osVersion.Version.Major == 6)     
            {     
                version = OSVersion.Win7;     
            }     
            if (osVersion.Version.Major == 5)     
            {     
                version = OSVersion.XP;     
            }     
            return version;     
        }   
  
        /// <summary>
        /// Total physical memory as reported by GlobalMemoryStatus, or 0 after logging a warning if
        /// the call throws.
        /// </summary>
        public static uint GetPhysicMemory()     
        {     
            try     
            {     
                Win32Api.MEMORY_INFO mi = new Win32Api.MEMORY_INFO();     
                Win32Api.GlobalMemoryStatus(ref mi);     
                return mi.dwTotalPhys;     
            }     
            catch (System.Exception e)   
            {     
                LogEx.WARN("[General]", "GetPhysicMemory Exception " + e.Message);     
            }     
            return 0;     
        }     
          
        /// <summary>
        /// Bitness cache; None means GetWindowsBit has not run yet.
        /// </summary>
        private static OSBit bit = OSBit.None;     
          
        /// <summary>     
        /// Get windows bits, include 32 bits and 64 bits.     
        /// </summary>     
        /// <returns></returns>     
        public static OSBit GetWindowsBit()     
        {     
            if (bit != OSBit.None)     
                return bit;     

            // GetNativeSystemInfo reports the machine's native architecture even to a 32-bit
            // process, so AMD64 (9) and IA64 (6) give 64 bits and any other value gives 32 bits.
            var si = new Win32Api.SYSTEM_INFO();     
            Win32Api.GetNativeSystemInfo(out si);     
            switch (si.wProcessorArchitecture)     
            {     
                case PROCESSOR_ARCHITECTURE_AMD64:     
                    bit = OSBit.OS64Bits;     
                    break;    
                case PROCESSOR_ARCHITECTURE_IA64:     
                    bit = OSBit.OS64Bits;     
                    break;    
                default:     
                    bit = OSBit.OS32Bits;     
                    break;    
            }     
            return bit;     
        }     
         
        /// <summary>
        /// Walks interfaces that are up and neither tunnel nor loopback, reading each one's
        /// Connection key by interface Id. The first adapter whose PnpInstanceID starts with PCI,
        /// or failing that whose MediaSubType is 2, wins; subtype 1 and any other value are
        /// skipped. The address is the hex string from PhysicalAddress, and the result is empty if
        /// nothing qualifies.
        /// </summary>
        public static string GetMacAddress()
        {
            string macAddress = "";     
             
            NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();     
            foreach (NetworkInterface netInterface in interfaces)     
            {     
                if (netInterface.OperationalStatus == OperationalStatus.Up &&
                    netInterface.NetworkInterfaceType != NetworkInterfaceType.Tunnel &&     
                    netInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback)     
                {     
                    try    
                    {     
                        string subkey = "SYSTEM\\CurrentControlSet\\Control\\Network\\{4D36E972-E325-11CE-BFC1-08002BE10318}\\" + netInterface.Id + "\\Connection";     
                        RegistryKey key = Registry.LocalMachine.OpenSubKey(subkey, false); 
                        if (key != null)     
                        {     
                            string connectionId = key.GetValue("PnpInstanceID", "").ToString();     
                            // A missing MediaSubType value defaults to 0, which matches neither
                            // accepted subtype.
                            int mediaSubType = Convert.ToInt32(key.GetValue("MediaSubType", 0));     
                     
                            if (connectionId.Length > 3 && connectionId.Substring(0, 3) == "PCI")     
                            {     
                                macAddress = netInterface.GetPhysicalAddress().ToString();     
                                break;     
                            }     
                            else if (mediaSubType == 0x01)     
                            {     
                                continue;     
                            }     
                            else if (mediaSubType == 0x02)     
                            {     
                                macAddress = netInterface.GetPhysicalAddress().ToString();     
                                break;     
                            }     
                        }            
                    }     
                    catch (System.Exception e)    
                    {   
                        // Registry or conversion errors affect only the current interface; the
                        // loop moves on to the next one.
                        LogEx.TRACE("WindowsHelper ", "Get mac Addr failed  " + e.Message); 
                    }     
                }     
            }     
            return macAddress;
        }

        /// <summary>
        /// Requests a forced reboot and returns false only when a PrivilegeException is thrown; any
        /// other exception reaches the caller.
        /// </summary>
        public static bool RebootSystem()     
        {     
            bool isSuccess = true;     
            try    
            {     
                Win32Api.WindowsController.ExitWindows(Win32Api.RestartOptions.Reboot, true);     
            }     
            catch (Win32Api.PrivilegeException)    
            {     
                isSuccess = false;     
            }     
            return isSuccess;     
        }     
         
        /// <summary>
        /// Drops the last segment of the system directory to get the Windows folder, e.g.
        /// C:\Windows\System32 becomes C:\Windows, then lists the subfolders of
        /// Microsoft.NET\Framework that match v?.?.*. Each matching name is followed by a
        /// semicolon, including the last one. Returns null when nothing matches or on any
        /// exception.
        /// </summary>
        public static string GetNetFrameworkVersion()   
        {   
            try    
            {   
                string dir =Environment.SystemDirectory;   
                dir = dir.Substring(0, dir.LastIndexOf('\\'));   
                dir = Path.Combine(dir, @"Microsoft.NET\Framework");   
                DirectoryInfo info = new DirectoryInfo(dir);   
                DirectoryInfo[] infos = info.GetDirectories("v?.?.*");   
                if (infos.Length > 0)   
                {   
                    string nfv = "";   
                    foreach (var i in infos)   
                    {   
                        nfv += i.Name;   
                        nfv += ";";   
                    }   
                    return nfv;   
                }   
                return null;   
            }   
            catch (System.Exception e)    
            {   
                LogEx.WARN("[General]", "GetNetFrameworkVersion Exception " + e.Message);     
                return null;   
            }   
        }   
           
        /// <summary>
        /// Reads the Version value under HKLM Software\Microsoft\Internet Explorer; returns null
        /// when the key or value is missing, or after logging any exception.
        /// </summary>
        public static string GetIEVersion()   
        {   
            try    
            {   
                RegistryKey key= Registry.LocalMachine;   
                RegistryKey subkey = key.OpenSubKey(@"Software\Microsoft\Internet Explorer");   
                if (subkey == null)   
                    return null;     

                object version = subkey.GetValue("Version");   
                // The value is already held in memory, so the key can be closed before it is
                // converted to a string.
                subkey.Close();   
                if(version == null)   
                    return null;     
                return version.ToString();   
            }   
            catch(System.Exception e)   
            {   
                LogEx.WARN("[General]", "GetIEVersion Exception " + e.Message);     
                 return null;   
            }   
        }   
  
    }   
}     
