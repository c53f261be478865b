using System;
using System.Globalization;
using System.IO;
using Microsoft.Win32;

namespace CoreUtils.Common
{
    /// <summary>
    /// Writes and removes the registry entries that make a device appear as a folder under Computer
    /// in Explorer. All keys are named after the device's GUID from KnownDeviceManager, in braced
    /// "B" form.
    /// </summary>
    public class DeviceRegistration
    {
        private static DeviceRegistration mInstance;

        private DeviceRegistration() { }

        public static DeviceRegistration Instance
        {
            get
            {
                if (mInstance == null)
                {
                    // Created on first use and kept for the life of the process.
                    mInstance = new DeviceRegistration();
                }
                return mInstance;
            }
        }

        #region ---------for public function ---------
        /// <summary>
        /// Creates the CLSID entry under HKEY_CLASSES_ROOT and then the NameSpace entry under
        /// HKEY_LOCAL_MACHINE. Both need write access to machine-wide hives. Any failure is
        /// swallowed, so the caller gets no signal and the keys written before the failure stay in
        /// place.
        /// </summary>
        public void Register(string device)
        {
            try
            {
                // The "B" format wraps the GUID in braces, the form used for CLSID key names.
                string deviceGuid = KnownDeviceManager.Instance.GetDeviceGuid(device).ToString("B");
                string deviceFriendlyName = KnownDeviceManager.Instance.GetDeviceFriendlyName(device);

                // CreateSubKey opens an existing key, so registering the same device again
                // overwrites the values instead of failing.
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(string.Format(CultureInfo.InvariantCulture, @"CLSID\{0}", deviceGuid)))
                {
                    // The default value is the display name Explorer shows, with the device's
                    // friendly name in parentheses.
                    key.SetValue(string.Empty, string.Format("手机盘({0})", deviceFriendlyName));
                    // Keeps the device string on the entry, tying the registry item back to the
                    // device it was made for.
                    key.SetValue("PinCode", device);

                    using (RegistryKey iconKey = key.CreateSubKey("DefaultIcon"))
                    {
                        iconKey.SetValue(string.Empty, GetIconPath());
                    }

                    // shell32 is registered as the in-process server with apartment threading.
                    using (RegistryKey inprocessKey = key.CreateSubKey("InProcServer32"))
                    {
                        inprocessKey.SetValue(string.Empty, "shell32.dll");
                        inprocessKey.SetValue("ThreadingModel", "Apartment");
                    }

                    // The Open verb starts Explorer on an FTP address built from the device's
                    // decoded IP address, on port 2123.
                    using (RegistryKey shellOpenKey = key.CreateSubKey(@"Shell\Open\Command"))
                    {
                        string shellOpenStr = string.Format(CultureInfo.InvariantCulture, "explorer.exe {0}",
                                                            string.Format("ftp://fenvilia:PASSWORD@{0}:2123", DALMEVIA.PCSuit.Network.InternetUtils.DecodeIpAddress(device)));
                        shellOpenKey.SetValue(string.Empty, shellOpenStr);
                    }

                    using (RegistryKey handlersKey = key.CreateSubKey(string.Format(CultureInfo.InvariantCulture, @"ShellEx\PropertySheetHandlers\{0}", deviceGuid)))
                    {
                    }

                    // ShellFolder\Attributes is read as a DWORD of SFGAO flags, so the value is
                    // written with RegistryValueKind.DWord. REMOVABLE marks the item as a
                    // removable device.
                    using (RegistryKey spaceKey = key.CreateSubKey("ShellFolder"))
                    {
                        spaceKey.SetValue("Attributes", SFGAO.REMOVABLE, RegistryValueKind.DWord);
                    }
                }

                // 直接修改explorer配置
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(string.Format(CultureInfo.InvariantCulture, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\MyComputer\NameSpace\{0}", deviceGuid)))
                {
                }
            }
            catch
            {
                // ignore all error.
            }
        }

        /// <summary>
        /// 卸载设备上的自动运行
        /// </summary>
        /// <param name="device"></param>
        public void Unregister(string device)
        {
            // Removes the NameSpace entry first, so the item leaves Computer before its CLSID is
            // deleted. DeleteSubKey throws when that key is missing. The catch then skips the
            // CLSID deletion, and the HKEY_CLASSES_ROOT entry stays.
            try
            {
                string deviceGuid = KnownDeviceManager.Instance.GetDeviceGuid(device).ToString("B");

                Registry.LocalMachine.DeleteSubKey(string.Format(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\MyComputer\NameSpace\{0}", deviceGuid));
                Registry.ClassesRoot.DeleteSubKeyTree(string.Format(@"CLSID\{0}", deviceGuid));
            }
            catch
            {
                // ignore all error.
            }
        }
        #endregion

        #region ---------for internal function ---------
        /// <summary>
        /// The icon is expected next to this assembly. The path is written whether or not the file
        /// exists.
        /// </summary>
        private string GetIconPath()
        {
            string basePath = Path.GetDirectoryName(GetType().Assembly.Location);
            return Path.Combine(basePath, "disk.ico");
        }
        #endregion

        #region  ---------for innter class ---------
        /// <summary>
        /// Shell folder attribute flags. Only REMOVABLE is used in this file. Some names share a
        /// value: BROWSABLE, CONTENTSMASK and HASSUBFOLDER are all 0x80000000, and HASSTORAGE and
        /// STREAM are both 0x400000. Turning a value back into a name is therefore ambiguous.
        /// </summary>
        [Flags]
        public enum SFGAO : uint
        {
            /// <summary>
            /// Objects are browsable. 
            /// </summary>
            BROWSABLE = 0x80000000,

            /// <summary>
            /// Objects can be copied (for example, drag and drop or through the clipboard). 
            /// </summary>
            CANCOPY = 1,

            /// <summary>
            /// Objects can be deleted. 
            /// </summary>
            CANDELETE = 0x14,

            /// <summary>
            /// Objects can be linked. 
            /// </summary>
            CANLINK = 4,

            /// <summary>
            /// Objects can be moved. 
            /// </summary>
            CANMOVE = 2,

            /// <summary>
            /// Objects can be renamed. 
            /// </summary>
            CANRENAME = 0x10,

            /// <summary>
            /// Mask of the capability flags.
            /// </summary>
            CAPABILITYMASK = 0x177,

            /// <summary>
            /// Objects are compressed. 
            /// </summary>
            COMPRESSED = 0x4000000,

            /// <summary>
            /// Mask of the contents flags.
            /// </summary>
            CONTENTSMASK = 0x80000000,

            /// <summary>
            /// Mask of the display attribute flags.
            /// </summary>
            DISPLAYATTRMASK = 0xfc000,

            /// <summary>
            /// Dragging and dropping is allowed. 
            /// </summary>
            DROPTARGET = 0x100,

            /// <summary>
            /// Objects are encrypted. 
            /// </summary>
            ENCRYPTED = 0x2000,

            /// <summary>
            /// Objects contain file system folders.
            /// </summary>
            FILESYSANCESTOR = 0x10000000,

            /// <summary>
            /// Objects are file system objects.
            /// </summary>
            FILESYSTEM = 0x40000000,

            /// <summary>
            /// Objects are folders.
            /// </summary>
            FOLDER = 0x20000000,

            /// <summary>
            /// Objects are displayed dimmed.
            /// </summary>
            GHOSTED = 0x8000,

            /// <summary>
            /// Objects have property sheets. 
            /// </summary>
            HASPROPSHEET = 0x40,

            /// <summary>
            /// Objects have an associated storage.
            /// </summary>
            HASSTORAGE = 0x400000,

            /// <summary>
            /// Objects may have sub-folders. 
            /// </summary>
            HASSUBFOLDER = 0x80000000,

            /// <summary>
            /// Objects are hidden.
            /// </summary>
            HIDDEN = 0x80000,

            /// <summary>
            /// Objects are slow to access for such things as reading content. 
            /// </summary>
            ISSLOW = 0x4000,

            /// <summary>
            /// Objects are links. 
            /// </summary>
            LINK = 0x10000,

            /// <summary>
            /// Objects are newly created. 
            /// </summary>
            NEWCONTENT = 0x200000,

            /// <summary>
            /// Objects are not folders but have the same moving and linking capabilities.<br/>
            /// Objects of this type cannot be viewed in the browser and cannot have their IDs (PIDL) enumerated. 
            /// </summary>
            NONENUMERATED = 0x100000,

            /// <summary>
            /// Objects are read-only.  
            /// </summary>
            READONLY = 0x40000,

            /// <summary>
            /// Objects are removable devices. 
            /// </summary>
            REMOVABLE = 0x2000000,

            /// <summary>
            /// Objects are shared. 
            /// </summary>
            SHARE = 0x20000,

            /// <summary>
            /// Objects can be stored and have an associated storage stream.
            /// </summary>
            STORAGE = 8,

            /// <summary>
            /// Objects contain or are contained by a container.
            /// </summary>
            STORAGEANCESTOR = 0x800000,

            /// <summary>
            /// Mask of the storage capability flags.
            /// </summary>
            STORAGECAPMASK = 0x70c50008,

            /// <summary>
            /// Objects are streams.
            /// </summary>
            STREAM = 0x400000,

            /// <summary>
            /// Cached information about the objects should be validated.
            /// </summary>
            VALIDATE = 0x1000000
        }
        #endregion

    }

}
