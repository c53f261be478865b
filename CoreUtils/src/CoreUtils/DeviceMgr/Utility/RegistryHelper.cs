/*
 * Finds USB device instances in the registry and reads their driver details. GetDriverPath looks
 * up the instance key under Enum\USB and returns its Driver value; GetDriverInfo splits that value
 * into a class key and a subkey under Control\Class; GenerateDriverInfo then copies the driver's
 * string values into a DriverInfo. Exists walks the same USB tree only to test whether the
 * instance key is present. All keys are opened read-only, and the device instance id is split into
 * its parts by DeviceHelper.
 */
using System;     
using Microsoft.Win32;     
 
using CoreUtils.DeviceMgr.Model;     
 
namespace CoreUtils.DeviceMgr.Utility     
{     
    /// <summary>    
    /// for win32, it currently doesn't support 64bits.    
    /// </summary>    
    public class RegistryHelper     
    {     
        /// <summary>
        /// True when a USB subkey named like the device part of the id (compared
        /// case-insensitively) has a child named like its instance part, as given by
        /// DeviceHelper.GetInstanceId.
        /// </summary>
        public static bool Exists(string deviceInstanceId)     
        {     
            RegistryKey local = Registry.LocalMachine;     
            RegistryKey usb = local.OpenSubKey("SYSTEM\\CurrentControlSet\\Enum\\USB");     
            string[] usbSubKeys = usb.GetSubKeyNames();     
 
            foreach (var enumerator in usbSubKeys)     
            {     
                if (!string.Equals(enumerator, DeviceHelper.GetDeviceIdWithoutEnumerator(deviceInstanceId), StringComparison.InvariantCultureIgnoreCase))     
                {     
                    continue;     
                }     
                var enumeratorKey = usb.OpenSubKey(enumerator);     
                string[] enumeratorSubKeys = enumeratorKey.GetSubKeyNames();     
                foreach (var instanceId in enumeratorSubKeys)     
                {     
                    if (string.Equals(instanceId, DeviceHelper.GetInstanceId(deviceInstanceId), StringComparison.InvariantCultureIgnoreCase))     
                        return true;     
                }     
            }     
            return false;     
        }     
 
        /// <summary>
        /// Same walk as Exists, but it matches the instance with DeviceHelper.GetName. Returns null
        /// for an empty id, when no key matches, or when the matching key has no Driver value.
        /// </summary>
        public static string GetDriverPath(string deviceInstanceId)     
        {     
            if (string.IsNullOrEmpty(deviceInstanceId))     
            {     
                return null;     
            }     
            //find the driver path.    
            RegistryKey local   = Registry.LocalMachine;     
            RegistryKey usb     = local.OpenSubKey("SYSTEM\\CurrentControlSet\\Enum\\USB");     
            string deviceId     = DeviceHelper.GetDeviceIdWithoutEnumerator(deviceInstanceId);     
            string instanceId   = DeviceHelper.GetName(deviceInstanceId);     
            string[] usbSubKeys = usb.GetSubKeyNames();     
 
            foreach (var enumerator in usbSubKeys)     
            {     
                if (!string.Equals(enumerator, deviceId, StringComparison.InvariantCultureIgnoreCase))     
                {     
                    continue;     
                }   
                var enumeratorKey = usb.OpenSubKey(enumerator);     
                string[] enumeratorSubKeys = enumeratorKey.GetSubKeyNames();     
                
                foreach (var instance in enumeratorSubKeys)     
                {     
                    if (!string.Equals(instance, instanceId, StringComparison.InvariantCultureIgnoreCase))     
                        continue;     
                    var instanceKey = enumeratorKey.OpenSubKey(instance);     
                    var driver = instanceKey.GetValue("Driver");     
                    // The first matching instance decides the result; later subkeys are not
                    // examined.
                    return driver == null ? null : driver.ToString();     
                }     
            }     
            return null;     
        }     
 
        /// <summary>
        /// Expects exactly two backslash-separated parts, e.g. A\0003 gives class key A and subkey
        /// 0003; one part or three or more return null.
        /// </summary>
        public static DriverInfo GetDriverInfo(string driverPath)     
        {     
            if (string.IsNullOrEmpty(driverPath))     
            {     
                return null;     
            }     
           
            string path1 = null;     
            string path2 = null;     
           
            var strDriver = driverPath.Split(new char[] {'\\'});     
            if (strDriver.Length == 2)     
            {     
                path1 = strDriver[0];     
                path2 = strDriver[1];     
            }     
            else    
            {     
                return null;     
            }     
           
            RegistryKey local = Registry.LocalMachine;     
            RegistryKey driverRoot = local.OpenSubKey("SYSTEM\\CurrentControlSet\\Control\\Class");     
            // Tries the upper-cased class key name first and falls back to the name as given; null
            // if neither opens.
            RegistryKey driverFather = driverRoot.OpenSubKey(path1.ToUpper());     
            if (driverFather == null)     
                driverFather = driverRoot.OpenSubKey(path1);     
            if(driverFather == null)     
                return null;     
            // driver is null when the subkey is missing, and GenerateDriverInfo turns that into a
            // null result.
            RegistryKey driver = driverFather.OpenSubKey(path2);     
            return GenerateDriverInfo(driver);     
        }     
 
        /// <summary>
        /// Copies six string values into a DriverInfo, each only when present; absent values leave
        /// that field at its default. Any non-null key yields a DriverInfo, even one with no
        /// values.
        /// </summary>
        public static DriverInfo GenerateDriverInfo(RegistryKey regKey)     
        {     
            if(null == regKey)     
            {     
                return null;     
            }     
            var drvieInfo = new DriverInfo();     
            object value = null;     
            value = regKey.GetValue("DriverDate");     
            if (value != null)     
            {     
                drvieInfo.driverDate = value.ToString();     
            }     
            value = regKey.GetValue("DriverDesc");     
            if (value != null)     
            {     
                drvieInfo.driverDesc = value.ToString();     
            }     
            value = regKey.GetValue("DriverVersion");     
            if (value != null)     
            {     
                drvieInfo.driverVersion = value.ToString();     
            }     
            value = regKey.GetValue("InfPath");     
            if (value != null)     
            {     
                drvieInfo.infPath = value.ToString();     
            }     
            value = regKey.GetValue("InfSection");     
            if (value != null)     
            {     
                drvieInfo.infSection = value.ToString();     
            }     
            value = regKey.GetValue("MatchingDeviceId");     
            if (value != null)     
            {     
                drvieInfo.matchingDeviceId = value.ToString();     
            }     
 
            return drvieInfo;     
        }     
    }     
}     
