using DeviceHelper = CoreUtils.DeviceMgr.Utility.DeviceHelper;
using Microsoft.Win32;
using System;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Utility
{
    public class RegistryHelper
    {
        /// <summary>
        /// Returns true only when both the device id key under the USB enum branch and the instance
        /// id subkey beneath it exist; matching ignores case.
        /// </summary>
        public static bool Exists(string deviceInstanceId)
        {
            RegistryKey localMachine = Registry.LocalMachine;
            // If this key cannot be opened, OpenSubKey returns null and the next line throws.
            RegistryKey registryKey = localMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Enum\\USB");
            string[] subKeyNames = registryKey.GetSubKeyNames();
            string[] array = subKeyNames;
            for (int i = 0; i < array.Length; i++)
            {
                string deviceIdWithoutEnumerator;
                // The id is recomputed from deviceInstanceId on every pass of the loop.
                if (string.Equals(deviceIdWithoutEnumerator = array[i], DeviceHelper.GetDeviceIdWithoutEnumerator(deviceInstanceId), StringComparison.InvariantCultureIgnoreCase))
                {
                    string[] subKeyNames2 = registryKey.OpenSubKey(deviceIdWithoutEnumerator).GetSubKeyNames();
                    string[] array2 = subKeyNames2;
                    for (int j = 0; j < array2.Length; j++)
                    {
                        string deviceInstanceId2;
                        if (string.Equals(deviceInstanceId2 = array2[j], DeviceHelper.GetInstanceId(deviceInstanceId), StringComparison.InvariantCultureIgnoreCase))
                        {
                            return true;
                        }
                    }
                }
            }
            // Also reached when no subkey matches at either level.
            return false;
        }
    }
}
