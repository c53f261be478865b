/*
 * Checks whether a device instance is listed under the local machine's USB enumeration registry
 * key, by matching one part of the id against device subkey names and another part against the
 * instance subkeys beneath them.
 */
using DeviceHelper = CoreUtils.DeviceMgr.Utility.DeviceHelper;
using Microsoft.Win32;
using System;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Utility
{
    public class RegistryHelper
    {
        public static bool Exists(string deviceInstanceId)
        {
            RegistryKey localMachine = Registry.LocalMachine;
            RegistryKey registryKey = localMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Enum\\USB");
            string[] subKeyNames = registryKey.GetSubKeyNames();
            for (int i = 0; i < subKeyNames.Length; i++)
            {
                string deviceIdWithoutEnumerator;
                // Names are compared ignoring case, and the device part is derived from
                // deviceInstanceId again on each pass.
                if (string.Equals(deviceIdWithoutEnumerator = subKeyNames[i], DeviceHelper.GetDeviceIdWithoutEnumerator(deviceInstanceId), StringComparison.InvariantCultureIgnoreCase))
                {
                    string[] instanceKeyNames = registryKey.OpenSubKey(deviceIdWithoutEnumerator).GetSubKeyNames();
                    for (int j = 0; j < instanceKeyNames.Length; j++)
                    {
                        string instanceKeyName;
                        // The first match returns true; if no device key holds a matching instance
                        // key, the method returns false.
                        if (string.Equals(instanceKeyName = instanceKeyNames[j], DeviceHelper.GetInstanceId(deviceInstanceId), StringComparison.InvariantCultureIgnoreCase))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}
