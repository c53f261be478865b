/*
 * Maps each device name to a GUID kept as a string value under a KnownDevices subkey of the
 * program's current-user registry key, through one shared instance. Each method opens the subkey,
 * creating it if missing, and disposes it before returning.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace CoreUtils.Common
{
    /// <summary>
    /// The devices that were shown as folders under Computer (DeviceRegistration): each device
    /// name keeps one GUID, created on first use and kept under the program's registry key.
    /// </summary>
    public class KnownDeviceManager
    {
        private const string KNOWN_DEVICES_KEY = @"Software\PririlorLab\ObveVanNorviTec\KnownDevices";
        /// <summary>
        /// Created when the type initializes; the private constructor keeps this the only instance.
        /// </summary>
        private static readonly KnownDeviceManager mInstance = new KnownDeviceManager();

        private KnownDeviceManager() { }

        public static KnownDeviceManager Instance
        {
            get { return mInstance; }
        }

        public Guid GetDeviceGuid(string device)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KNOWN_DEVICES_KEY))
            {
                string value = key.GetValue(device) as string;
                if (value == null)
                {
                    // The "B" format writes the GUID in braces, e.g. "{xxxxxxxx-xxxx-...}", which
                    // the Guid constructor below parses back.
                    value = Guid.NewGuid().ToString("B");
                    key.SetValue(device, value);
                }
                return new Guid(value);
            }
        }

        public string GetDeviceFriendlyName(string device)
        {
            // Returns the device name unchanged.
            return device;
        }

        public List<string> GetKnownDevices()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KNOWN_DEVICES_KEY))
            {
                // The value names are the device names stored by GetDeviceGuid.
                return new List<string>(key.GetValueNames());
            }
        }

        public void DeleteKnownDevice(string device)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KNOWN_DEVICES_KEY))
            {
                // Passing false means a device with no stored value is ignored instead of
                // throwing.
                key.DeleteValue(device, false);
            }
        }
    }
}
