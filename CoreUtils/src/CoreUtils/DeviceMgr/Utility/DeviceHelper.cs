/*
 * Wraps Windows SetupAPI and configuration-manager calls, made through Win32Api, to find USB, USB
 * storage and ADB interface devices, and pulls fields out of their instance ids and interface
 * paths with the regular expressions declared at the end of the class. The string helpers parse
 * ids such as USB\VID_1234&PID_5678\ABC without querying the system. The query methods build a
 * device information set, walk it by index until enumeration fails, and destroy it when done.
 * Within this class only ListUsbDevices fills the shared mDevicePropertyList: AddDeviceToList
 * classifies each device through AddToList, and AdvancedListDevices then folds child entries into
 * their parents under a lock. GetDevicePropertiesList and IsFoxconnDevice read that map, so their
 * answers reflect the most recent ListUsbDevices call.
 */
namespace CoreUtils.DeviceMgr.Utility
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;

    using CoreUtils.Common;
    using CoreUtils.DeviceMgr.Model;

    /// <summary>
    /// Holds only static members. The regex fields and mDevicePropertyList declared near the end
    /// are shared by every caller of every method.
    /// </summary>
    public class DeviceHelper
    {
        /// <summary>
        /// Returns the four word characters after the first VID_, e.g. "1234" from
        /// USB\VID_1234&amp;PID_5678\ABC. A null or empty id, or one with no VID_ followed by four
        /// such characters, gives null. Matching is case-sensitive, so a lower-case vid_ is not
        /// found.
        /// </summary>
        public static string GetVid(string deviceInstanceId)
        {
            string vid = null;
            if (string.IsNullOrEmpty(deviceInstanceId))
            {
                return null;
            }

            Match m = VID_REGEX.Match(deviceInstanceId);
            if (m != null && m.Success)
            {
                vid = m.Groups[1].Value;
            }

            return vid;
        }

        public static string GetADBDevicePath(string adbDevicePathSrc)
        {
            string adbDevicePath = null;
            if (string.IsNullOrEmpty(adbDevicePathSrc))
            {
                return null;
            }

            Match m = ADB_Device_REGEX.Match(adbDevicePathSrc);
            if (m != null && m.Success)
            {
                adbDevicePath = m.Groups[1].Value;
            }

            return adbDevicePath;
        }

        /// <summary>
        /// Same idea for storage interface paths. The path must start with the literal \\?\ prefix
        /// followed by lower-case usbstor#, and the result runs from usbstor# to the #{ before the
        /// GUID, e.g. usbstor#disk&amp;ven_abc&amp;prod_xyz#123&amp;0. Null is returned when the
        /// prefix or the segment is absent.
        /// </summary>
        public static string GetUDISKDevicePath(string udiskDevicePathSrc)
        {
            string udiskDevicePath = null;
            if (string.IsNullOrEmpty(udiskDevicePathSrc))
            {
                return null;
            }

            Match m = UDISK_REGEX.Match(udiskDevicePathSrc);
            if (m != null && m.Success)
            {
                udiskDevicePath = m.Groups[1].Value;
            }

            return udiskDevicePath;
        }

        /// <summary>
        /// Works like GetVid on PID_: "5678" from USB\VID_1234&amp;PID_5678\ABC, case-sensitive and
        /// fixed at four word characters.
        /// </summary>
        public static string GetPid(string deviceInstanceId)
        {
            string pid = null;
            if (string.IsNullOrEmpty(deviceInstanceId))
            {
                return null;
            }

            Match m = PID_REGEX.Match(deviceInstanceId);
            if (m != null && m.Success)
            {
                pid = m.Groups[1].Value;
            }

            return pid;
        }

        /// <summary>
        /// Returns the text after the last backslash, e.g. ABC from USB\VID_1234&amp;PID_5678\ABC.
        /// An id with no backslash gives null, and an id ending in a backslash gives an empty
        /// string.
        /// </summary>
        public static string GetInstanceId(string deviceInstanceId)
        {
            string instanceId = null;
            if (string.IsNullOrEmpty(deviceInstanceId))
            {
                return null;
            }

            Match m = INSTANCEID_REGEX.Match(deviceInstanceId);
            if (m != null && m.Success)
            {
                instanceId = m.Groups[1].Value;
            }

            return instanceId;
        }

        /// <summary>
        /// The greedy pattern keeps everything before the last backslash and drops only the
        /// instance part. USB\VID_1234&amp;PID_5678\ABC gives USB\VID_1234&amp;PID_5678, and
        /// A\B\C\D gives A\B\C. An id with no backslash gives null.
        /// </summary>
        public static string GetDeviceId(string deviceInstanceId)
        {
            string deviceId = null;
            if (string.IsNullOrEmpty(deviceInstanceId))
            {
                return null;
            }

            Match m = DEVICEID_REGEX.Match(deviceInstanceId);
            if (m != null && m.Success)
            {
                deviceId = m.Groups[1].Value;
            }

            return deviceId;
        }

        /// <summary>
        /// Returns the text before the first backslash, e.g. USB from
        /// USB\VID_1234&amp;PID_5678\ABC, or null when the id has no backslash.
        /// </summary>
        public static string GetEnumerator(string deviceInstanceId)
        {
            string enumerator = null;
            if (string.IsNullOrEmpty(deviceInstanceId))
            {
                return null;
            }

            Match m = ENUMERATOR_REGEX.Match(deviceInstanceId);
            if (m != null && m.Success)
            {
                enumerator = m.Groups[1].Value;
            }

            return enumerator;
        }

        /// <summary>
        /// Returns the first segment enclosed by two backslashes, e.g. VID_1234&amp;PID_5678 from
        /// USB\VID_1234&amp;PID_5678\ABC. An id with fewer than two backslashes gives null.
        /// </summary>
        public static string GetDeviceIdWithoutEnumerator(string deviceInstanceId)
        {
            string deviceId = null;
            if (string.IsNullOrEmpty(deviceInstanceId))
            {
                return null;
            }

            Match m = DEVICEID_NOENUMERATOR_REGEX.Match(deviceInstanceId);
            if (m != null && m.Success)
            {
                deviceId = m.Groups[1].Value;
            }

            return deviceId;
        }

        /// <summary>
        /// Maps each direct child of the device node to its id minus the instance part. When the
        /// device has no children, or cannot be located, the list holds the device's own id trimmed
        /// the same way. So the list has at least one entry, which can be null when GetDeviceId
        /// finds no backslash, for example for a null input.
        /// </summary>
        public static List<string> GetCorrespondingPnPDeviceIDs(string deviceInstanceId)
        {
            List<string> instanceIDList = new List<string>();
            List<string> instanceIdChildList = GetChildren(deviceInstanceId);

            if(instanceIdChildList.Count > 0)
            {
                foreach(string instanceId in instanceIdChildList)
                {
                    instanceIDList.Add(DeviceHelper.GetDeviceId(instanceId));
                }
            }
            else
            {
                instanceIDList.Add(DeviceHelper.GetDeviceId(deviceInstanceId));
            }
            return instanceIDList;
        }

        /// <summary>
        /// Uses the same pattern as GetInstanceId(string), so for any id both return the same last
        /// segment.
        /// </summary>
        public static string GetName(string deviceInstanceId)
        {
            string name = null;
            if (string.IsNullOrEmpty(deviceInstanceId))
            {
                return null;
            }

            Match m = NAME_REGEX.Match(deviceInstanceId);
            if (m != null && m.Success)
            {
                name = m.Groups[1].Value;
            }

            return name;
        }

        /// <summary>
        /// Classifies an id by its enumerator prefix after upper-casing it.
        /// usbstor\disk&amp;ven_abc\1 gives USBSTOR, WPDBUSENUMROOT\... gives WPD, and any other
        /// prefix, such as HID, gives NONE.
        /// </summary>
        public static DeviceEnumerator GetDeviceEnumerator(string deviceInstanceId)
        {
            string enumerator = GetEnumerator(deviceInstanceId);
            // USB is tested before USBSTOR, but the comparison is exact equality, so a USBSTOR
            // prefix never matches the USB branch.
            if (enumerator.ToUpper() == USB)
            {
                return DeviceEnumerator.USB;
            }
            else if (enumerator.ToUpper() == WPDBUSENUMROOT)
            {
                return DeviceEnumerator.WPD;
            }
            else if (enumerator.ToUpper() == USBSTOR)
            {
                return DeviceEnumerator.USBSTOR;
            }
            else
            {
                return DeviceEnumerator.NONE;
            }
        }

        /// <summary>
        /// Captures everything after VEN_ up to the next &amp;, e.g. ABC from
        /// USBSTOR\DISK&amp;VEN_ABC&amp;PROD_XYZ&amp;REV_1.00\123. Unlike GetVid the length is not
        /// fixed. A VEN_ field with no &amp; after it takes the rest of the string, backslashes
        /// included.
        /// </summary>
        public static string GetVen(string deviceInstanceId)
        {
            string ven = null;
            if (string.IsNullOrEmpty(deviceInstanceId))
            {
                return null;
            }

            Match m = VEN_REGEX.Match(deviceInstanceId);
            if (m != null && m.Success)
            {
                ven = m.Groups[1].Value;
            }

            return ven;
        }

        /// <summary>
        /// Same as GetVen for PROD_: XYZ from the example on GetVen, stopping at the &amp; before
        /// REV.
        /// </summary>
        public static string GetProd(string deviceInstanceId)
        {
            string prod = null;
            if (string.IsNullOrEmpty(deviceInstanceId))
            {
                return null;
            }

            Match m = PROD_REGEX.Match(deviceInstanceId);
            if (m != null && m.Success)
            {
                prod = m.Groups[1].Value;
            }

            return prod;
        }

        /// <summary>
        /// Walks the configuration-manager tree one level down. CM_Locate_DevNode finds the node
        /// for the id, CM_Get_Child gives the first child, and CM_Get_Sibling gives the next ones
        /// until it returns nonzero. The result is never null: a null or empty id, an unknown
        /// device and a device without children all give an empty list. Grandchildren are not
        /// included.
        /// </summary>
        public static List<string> GetChildren(string deviceInstanceId)
        {
            if (string.IsNullOrEmpty(deviceInstanceId))
            {
                return new List<string>();   
            }

            List<string> instanceIdList = new List<string>();

            IntPtr deviceInfo = IntPtr.Zero;
            // Every CM_ call here counts as successful only when it returns zero. A failure to
            // locate the node or to find a first child leaves the list empty.
            if (Win32Api.CM_Locate_DevNode(out deviceInfo, deviceInstanceId, 0) == 0)
            {
                int childDeviceInfo = 0;
                int oldDeviceInfo = 0;
                if (Win32Api.CM_Get_Child(ref childDeviceInfo, deviceInfo.ToInt32(), 0) == 0)
                {
                    do
                    {
                        // Each child gets its own 1024-byte buffer, freed on every pass whether or
                        // not CM_Get_Device_ID succeeded. A child whose id cannot be read is
                        // skipped without ending the walk.
                        IntPtr buffer = Marshal.AllocHGlobal(1024);
                        if (Win32Api.CM_Get_Device_ID(childDeviceInfo, buffer, 1024, 0) == 0)
                        {
                            string childInstanceId = Marshal.PtrToStringAuto(buffer);
                            // Empty ids and ids already collected are skipped, so the list has no
                            // duplicates.
                            if(!string.IsNullOrEmpty(childInstanceId) && !instanceIdList.Contains(childInstanceId))
                            {
                                instanceIdList.Add(childInstanceId);
                            }
                        }
                        Marshal.FreeHGlobal(buffer);
                        // The current child becomes the reference node for CM_Get_Sibling, which
                        // overwrites childDeviceInfo with the next sibling. The loop ends when no
                        // further sibling exists.
                        oldDeviceInfo = childDeviceInfo;
                    }
                    while (Win32Api.CM_Get_Sibling(ref childDeviceInfo, oldDeviceInfo, 0) == 0);
                }
            }

            return instanceIdList;
        }

        /// <summary>
        /// Two-call pattern. The first call passes no buffer only to learn bufferSize, and its
        /// return value is ignored. A zero size makes the method return false. The second call
        /// fills a buffer of that size, which is read as a string up to the first null character.
        /// For a multi-string property such as compatible ids, only the first entry comes back.
        /// </summary>
        public static bool GetRegProp(IntPtr deviceInfoSet, ref Win32Api.SP_DEVINFO_DATA devInfo, uint property, out string propertyVal)
        {
            uint bufferSize = 0;
            uint regDataType = 0;
            propertyVal = null;

            Win32Api.SetupDiGetDeviceRegistryProperty(deviceInfoSet, ref devInfo, property, out regDataType, IntPtr.Zero, 0, out bufferSize);
            if (bufferSize > 0)
            {
                IntPtr buffer = Marshal.AllocHGlobal((int)bufferSize);
                if (Win32Api.SetupDiGetDeviceRegistryProperty(deviceInfoSet, ref devInfo, property, out regDataType, buffer, bufferSize, out bufferSize))
                {
                    propertyVal = Marshal.PtrToStringAuto(buffer);
                }
                Marshal.FreeHGlobal(buffer);
            }

            // True exactly when the second call succeeded and produced a string, including an
            // empty one.
            return propertyVal != null;
        }

        /// <summary>
        /// Same two calls as the string overload, but the first four bytes of the buffer are read
        /// as an Int32. -1 is the not-found marker, so a property whose stored value is -1 is
        /// reported as false, just like a missing one.
        /// </summary>
        public static bool GetRegProp(IntPtr deviceInfoSet, ref Win32Api.SP_DEVINFO_DATA devInfo, uint property, out int propertyVal)
        {
            uint bufferSize = 0;
            uint regDataType = 0;
            propertyVal = -1;

            Win32Api.SetupDiGetDeviceRegistryProperty(deviceInfoSet, ref devInfo, property, out regDataType, IntPtr.Zero, 0, out bufferSize);
            if (bufferSize > 0)
            {
                IntPtr buffer = Marshal.AllocHGlobal((int)bufferSize);
                if (Win32Api.SetupDiGetDeviceRegistryProperty(deviceInfoSet, ref devInfo, property, out regDataType, buffer, bufferSize, out bufferSize))
                {
                    propertyVal = Marshal.ReadInt32(buffer);
                }
                Marshal.FreeHGlobal(buffer);
            }

            return propertyVal != -1;
        }

        /// <summary>
        /// Starts with room for 256 characters, sized in bytes with SystemDefaultCharSize, for
        /// example 512 bytes when that size is 2. When the first call fails, a nonzero bufferSize
        /// it reported is taken as the required character count and the buffer is grown for a
        /// single retry. The buffer is freed on every path, and the method returns true only when
        /// an id string was read.
        /// </summary>
        public static bool GetInstanceId(IntPtr deviceInfoSet, ref Win32Api.SP_DEVINFO_DATA devInfo, out string instanceId)
        {
            uint bufferSize = 256;
            instanceId = null;
            IntPtr buffer = Marshal.AllocHGlobal((int)bufferSize * Marshal.SystemDefaultCharSize);
            if (Win32Api.SetupDiGetDeviceInstanceId(deviceInfoSet, ref devInfo, buffer, bufferSize, out bufferSize))
            {
                instanceId = Marshal.PtrToStringAuto(buffer);
            }
            else if (bufferSize > 0)
            {
                // ReAllocHGlobal may return a new block, so its result replaces the pointer used
                // by the retry and the free.
                buffer = Marshal.ReAllocHGlobal(buffer, new IntPtr(bufferSize * Marshal.SystemDefaultCharSize));
                if (Win32Api.SetupDiGetDeviceInstanceId(deviceInfoSet, ref devInfo, buffer, bufferSize, out bufferSize))
                {
                    instanceId = Marshal.PtrToStringAuto(buffer);
                }
            }
            Marshal.FreeHGlobal(buffer);

            return instanceId != null;
        }

        /// <summary>
        /// Query device's properties
        /// </summary>
        public static bool GetDeviceProps(string instanceId, uint property, out string propertyVal)
        {
            // Builds a set of every device under the USB enumerator in all setup classes, finds
            // the element whose instance id equals instanceId exactly, and reads the requested
            // registry property from it. False covers an empty id, a set that could not be built,
            // an id not in the set and a property that cannot be read.
            propertyVal = null;
            if (string.IsNullOrEmpty(instanceId))
            {
                return false;
            }

            // Only ids whose enumerator is USB can be found, because the set is limited to that
            // enumerator. USBSTOR ids are not in it.
            IntPtr deviceInfoSet = Win32Api.SetupDiGetClassDevs(IntPtr.Zero, USB, IntPtr.Zero, (int) Win32Api.ClassFlags.AllClasses);

            // A handle of -1 means no set was created, so the method returns before the try and
            // there is nothing to destroy.
            if (deviceInfoSet.ToInt32() == -1)
            {
                return false;
            }
            try
            {
                Win32Api.SP_DEVINFO_DATA devInfo = new Win32Api.SP_DEVINFO_DATA();
                if (GetDeviceInfoData(instanceId, deviceInfoSet, out devInfo))
                {
                    return GetRegProp(deviceInfoSet, ref devInfo, property, out propertyVal);
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                // The set is destroyed on every exit from the try, including the return of
                // GetRegProp's result and a rethrown exception.
                if (deviceInfoSet != IntPtr.Zero)
                {
                    Win32Api.SetupDiDestroyDeviceInfoList(deviceInfoSet);
                }
            }

            return false;
        }

        /// <summary>
        /// Integer twin of the string overload, with the same USB-enumerator set and lookup.
        /// propertyVal stays -1 whenever the method returns false before GetRegProp runs, which
        /// IsReadyOfUSBDeviceByDeviceId depends on.
        /// </summary>
        public static bool GetDeviceProps(string instanceId, uint property, out int propertyVal)
        {
            propertyVal = -1;
            if (string.IsNullOrEmpty(instanceId))
            {
                return false;
            }

            IntPtr deviceInfoSet = Win32Api.SetupDiGetClassDevs(IntPtr.Zero, USB, IntPtr.Zero, (int)Win32Api.ClassFlags.AllClasses);

            if (deviceInfoSet.ToInt32() == -1)
            {
                return false;
            }
            try
            {
                Win32Api.SP_DEVINFO_DATA devInfo = new Win32Api.SP_DEVINFO_DATA();
                if (GetDeviceInfoData(instanceId, deviceInfoSet, out devInfo))
                {
                    return GetRegProp(deviceInfoSet, ref devInfo, property, out propertyVal);
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (deviceInfoSet != IntPtr.Zero)
                {
                    Win32Api.SetupDiDestroyDeviceInfoList(deviceInfoSet);
                }
            }

            return false;
        }

        /// <summary>
        /// Same lookup, but the set is built from the volume device interface class and limited to
        /// present devices. instanceId must therefore be the instance id of an element of that set,
        /// not of a USB device.
        /// </summary>
        public static bool GetDevicePropsVolume(string instanceId, uint property, out string propertyVal)
        {
            propertyVal = null;
            if (string.IsNullOrEmpty(instanceId))
            {
                return false;
            }

            IntPtr deviceInfoSet = Win32Api.SetupDiGetClassDevs(ref GUID_DEVINTERFACE_VOLUME, IntPtr.Zero, IntPtr.Zero, (int)Win32Api.ClassFlags.AllClasses | (int)Win32Api.ClassFlags.Present);

            if (deviceInfoSet.ToInt32() == -1)
            {
                return false;
            }
            try
            {
                Win32Api.SP_DEVINFO_DATA devInfo = new Win32Api.SP_DEVINFO_DATA();
                if (GetDeviceInfoData(instanceId, deviceInfoSet, out devInfo))
                {
                    return GetRegProp(deviceInfoSet, ref devInfo, property, out propertyVal);
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (deviceInfoSet != IntPtr.Zero)
                {
                    Win32Api.SetupDiDestroyDeviceInfoList(deviceInfoSet);
                }
            }

            return false;
        }

        /// <summary>
        /// Linear search of the set. Each index is fetched with SetupDiEnumDeviceInfo until it
        /// fails, and each element's instance id is compared with instanceId using ordinal,
        /// case-sensitive equality. On true, devInfo holds the matching element and can be passed
        /// to the registry-property calls on the same set. An element whose id cannot be read is
        /// passed over.
        /// </summary>
        public static bool GetDeviceInfoData(string instanceId, IntPtr deviceInfoSet, out Win32Api.SP_DEVINFO_DATA devInfo)
        {
            uint index = 0;
            bool bResult = false;
            devInfo = new Win32Api.SP_DEVINFO_DATA();
            // SetupAPI requires cbSize to hold the structure size before SP_DEVINFO_DATA is first
            // used in an enumeration.
            devInfo.cbSize = (uint)Marshal.SizeOf(devInfo);
            try
            {
                index = 0;
                do
                {
                    bResult = Win32Api.SetupDiEnumDeviceInfo(deviceInfoSet, index, ref devInfo);
                    if (bResult)
                    {
                        string tempInstanceId = null;

                        if (GetInstanceId(deviceInfoSet, ref devInfo, out tempInstanceId))
                        {
                            if (instanceId == tempInstanceId)
                            {
                                return true;
                            }
                        }
                    }
                    index++;
                }
                while (bResult);

                return false;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Asks the configuration manager to wait up to 2000 ms for pending device installs. A
        /// nonzero result, meaning installs were still pending when the wait ended or the wait
        /// failed, returns true. A zero result returns false after a further one-second pause and
        /// second wait, so the caller can block for about five seconds. An exception is logged and
        /// reported as false.
        /// </summary>
        public static bool GetIsWindowsInstallingDriver()
        {
            bool isWindowsInstallingDriver = false;
            try
            {
                uint ret = Win32Api.CMP_WaitNoPendingInstallEvents(2000);
                if (ret != 0)
                {
                    isWindowsInstallingDriver = true;
                }
                else
                {
                    System.Threading.Thread.Sleep(1000);
                    ret = Win32Api.CMP_WaitNoPendingInstallEvents(2000);
                }
            }
            catch (Exception ex)
            {
                LogEx.TRACE("[Driver]", ex.Message + ex.StackTrace);
                isWindowsInstallingDriver = false;
            }
            return isWindowsInstallingDriver;
        }

        /// <summary>
        /// Copies the shared map's pairs into a new dictionary while holding the same lock that
        /// AdvancedListDevices takes. Callers can then enumerate the copy without the lock and
        /// never see a half-built map. Within this class the map is filled only by ListUsbDevices,
        /// so the copy is empty until that has run.
        /// </summary>
        public static Dictionary<string, DeviceProperties> GetDevicePropertiesList()
        {
            Dictionary<string, DeviceProperties> List = new Dictionary<string, DeviceProperties>();
            lock (mDevicePropertyList)
            {
                foreach (KeyValuePair<string, DeviceProperties> keyValuePair in mDevicePropertyList)
                {
                    List.Add(keyValuePair.Key, keyValuePair.Value);
                }
            }
            return List;
        }

        /// <summary>
        /// Records one SetupAPI element under its instance id. It reads the element's first
        /// compatible id and its install state, classifies it, and appends a CompatibleIdItem to
        /// that id's entry, creating the entry on first use. Null or empty ids are ignored, and so
        /// are elements whose compatible id was read as empty, or could not be read when the id
        /// lacks ADBINTERFACE. Those never enter the list.
        /// </summary>
        private static void AddToList(string tempInstance, IntPtr deviceInfoSet, ref Win32Api.SP_DEVINFO_DATA devInfo, ref Dictionary<string, DeviceProperties> list)
        {
            if (!string.IsNullOrEmpty(tempInstance))
            {
                string tempCompatibleId = null;
                bool tempCIdRet = GetRegProp(deviceInfoSet, ref devInfo, ((uint)Win32Api.SPDRP.COMPATIBLEIDS), out tempCompatibleId);

                DeviceProperties.CompatibleIdItem.DriverState tempState = DeviceProperties.CompatibleIdItem.DriverState.NotSet;
                int stateVal = -1;
                // The install state is copied only when it could be read; otherwise the item keeps
                // DriverState.NotSet.
                if (GetRegProp(deviceInfoSet, ref devInfo, ((uint)Win32Api.SPDRP.INSTALL_STATE), out stateVal) && stateVal != -1)
                {
                    tempState = (DeviceProperties.CompatibleIdItem.DriverState)stateVal;
                }
                DeviceProperties tempdeviceProperties = new DeviceProperties();
                // An existing entry is reused, so repeated calls for one id accumulate items. A
                // new entry is put into the list only at the end, once classification has
                // succeeded.
                if (list.ContainsKey(tempInstance))
                {
                    tempdeviceProperties = list[tempInstance];
                }
                if (tempdeviceProperties.compatibleIdList == null)
                {
                    tempdeviceProperties.compatibleIdList = new List<DeviceProperties.CompatibleIdItem>();
                }

                DeviceProperties.CompatibleIdItem tempcidItem = new DeviceProperties.CompatibleIdItem() 
                { instanceId = tempInstance, installedState = tempState };

                // Tests run in order on the lower-cased first compatible id, and the first match
                // wins. For example, usb\class_ff&subclass_42&prot_01 becomes AdbInterface and
                // marks the device ADB-enabled with this element's driver state. A non-empty
                // compatible id that matches none of the strings still gets an item, with
                // classType left as the new CompatibleIdItem had it.
                if (tempCIdRet && !string.IsNullOrEmpty(tempCompatibleId))
                {
                    if (tempCompatibleId.ToLower().Contains("usb\\class_ff&subclass_42"))
                    {
                        tempdeviceProperties.isAdbDebugEnabled = true;
                        tempdeviceProperties.adbDriverState = tempState;
                        tempcidItem.classType = DeviceProperties.CompatibleIdItem.ClassType.AdbInterface;
                    }
                    else if (tempCompatibleId.ToLower().Contains("usb\\class_08&subclass_06"))
                    {
                        tempcidItem.classType = DeviceProperties.CompatibleIdItem.ClassType.MassStorage;
                    }
                    else if (tempCompatibleId.ToLower().Contains("usb\\composite")
                        || tempCompatibleId.ToLower().Contains("usb\\devclass_00&subclass_00"))
                    {
                        tempcidItem.classType = DeviceProperties.CompatibleIdItem.ClassType.Composite;
                    }
                    else if (tempCompatibleId.ToLower().Contains("usb\\class_06&subclass_01"))
                    {
                        tempcidItem.classType = DeviceProperties.CompatibleIdItem.ClassType.MTP;
                    }
                    else if (tempCompatibleId.ToLower().Contains("usb\\class_02&subclass_02"))
                    {
                        tempcidItem.classType = DeviceProperties.CompatibleIdItem.ClassType.MTPComposite;
                    }
                    else if (tempCompatibleId.ToLower().Contains("usbstor\\cdrom"))
                    {
                        tempcidItem.classType = DeviceProperties.CompatibleIdItem.ClassType.CdRom;
                    }
                }
                else if(!tempCIdRet && tempInstance.ToUpper().Contains("ADBINTERFACE"))
                {//some special ADB drivers don't have CompatibleIds.
                    tempdeviceProperties.isAdbDebugEnabled = true;
                    tempdeviceProperties.adbDriverState = tempState;
                    tempcidItem.classType = DeviceProperties.CompatibleIdItem.ClassType.AdbInterface;
                }
                else
                {
                    // Returning here leaves the list untouched, even when an entry for this id
                    // already exists from an earlier call.
                    return;
                }

                if (!list.ContainsKey(tempInstance))
                {
                    list.Add(tempInstance, tempdeviceProperties);
                }
                // The entry's classType follows the most recently added item, so for an id seen
                // more than once the last classification wins.
                tempdeviceProperties.classType = tempcidItem.classType;
                tempdeviceProperties.compatibleIdList.Add(tempcidItem);
            }
        }

        /// <summary>
        /// Rebuilds mDevicePropertyList from the collected entries under its lock, consuming the
        /// input dictionary. Each pass removes one key, merges the entries of that device's direct
        /// children into it, and publishes the result. A child put back into the input during a
        /// pass is removed again in the same pass, so the input shrinks by at least one key per
        /// pass and the loop ends. Children merged into a parent do not remain as keys of their
        /// own.
        /// </summary>
        private static void AdvancedListDevices(Dictionary<string, DeviceProperties> list)
        {
            lock (mDevicePropertyList)
            {
                // Clearing first drops every device from an earlier scan that this scan did not
                // find.
                mDevicePropertyList.Clear();
                while (list != null && list.Count > 0)
                {
                    string tempMainInstanceId = null;
                    // The key taken is whichever one the dictionary yields first, not necessarily
                    // a parent. If a child comes out before its parent, it is first added as its
                    // own top-level entry. When the parent is reached later, that entry is moved
                    // back into the list and merged.
                    foreach (KeyValuePair<string, DeviceProperties> keyValuePair in list)
                    {
                        tempMainInstanceId = keyValuePair.Key;
                        break;
                    }

                    DeviceProperties tempdeviceProperties = list[tempMainInstanceId];
                    list.Remove(tempMainInstanceId);

                    // GetChildren asks the live device tree, so the parent-child links come from
                    // the system at this moment, not from the collected entries.
                    List<string> deviceInstanceChild = GetChildren(tempMainInstanceId);
                    if (deviceInstanceChild != null && deviceInstanceChild.Count > 0)
                    {
                        // A device with children that was classed as MTP or MTPComposite is
                        // relabelled Composite. Other classes are kept.
                        if (tempdeviceProperties.classType == DeviceProperties.CompatibleIdItem.ClassType.MTP
                            || tempdeviceProperties.classType == DeviceProperties.CompatibleIdItem.ClassType.MTPComposite)
                        {
                            tempdeviceProperties.classType = DeviceProperties.CompatibleIdItem.ClassType.Composite;
                        }

                        foreach (string tempChildId in deviceInstanceChild)
                        {
                            if (!list.ContainsKey(tempChildId) && mDevicePropertyList.ContainsKey(tempChildId))
                            {
                                list.Add(tempChildId, mDevicePropertyList[tempChildId]);
                                mDevicePropertyList.Remove(tempChildId);
                            }
                            if (list.ContainsKey(tempChildId))
                            {
                                DeviceProperties tempChildProperties = list[tempChildId];
                                list.Remove(tempChildId);
                                if (tempChildProperties != null)
                                {
                                    // Only the ADB flag and state and the compatible-id items move
                                    // up, and the child's own classType is dropped. When several
                                    // children are ADB-enabled, the last one merged sets the
                                    // parent's adbDriverState.
                                    if(tempChildProperties.isAdbDebugEnabled)
                                    {
                                        tempdeviceProperties.isAdbDebugEnabled = true;
                                        tempdeviceProperties.adbDriverState = tempChildProperties.adbDriverState;
                                    }
                                    if (tempChildProperties.compatibleIdList != null && tempChildProperties.compatibleIdList.Count > 0)
                                    {
                                        if (tempdeviceProperties.compatibleIdList == null)
                                        {
                                            tempdeviceProperties.compatibleIdList = new List<DeviceProperties.CompatibleIdItem>();
                                        }
                                        tempdeviceProperties.compatibleIdList.AddRange(tempChildProperties.compatibleIdList);
                                    }
                                }
                            }
                        }
                    }
                    // A key taken from the input is never already in the shared map, because
                    // children pulled back out of the map are removed from it before being merged.
                    // So this Add does not meet a duplicate.
                    mDevicePropertyList.Add(tempMainInstanceId, tempdeviceProperties);
                }
            }
        }

        /// <summary>
        /// Walks every element of the set and passes each one to AddToList. For root hubs, whose
        /// instance id contains root_hub, and generic hubs, whose description contains usb hub,
        /// both compared in lower case, it appends the hub's direct children to
        /// parentDevicesPropertiesList without duplicates. That list is what ListUsbDevices
        /// returns: the ids of devices attached directly to a hub, which can include further hubs.
        /// </summary>
        private static void AddDeviceToList(IntPtr deviceInfoSet, ref Dictionary<string, DeviceProperties> devicesPropertiesList, ref List<string> parentDevicesPropertiesList)
        {
            uint index = 0;
            bool bResult = false;
            Win32Api.SP_DEVINFO_DATA devInfo = new Win32Api.SP_DEVINFO_DATA();
            devInfo.cbSize = (uint)Marshal.SizeOf(devInfo);
            do
            {
                bResult = Win32Api.SetupDiEnumDeviceInfo(deviceInfoSet, index, ref devInfo);
                if (bResult)
                {
                    string tempInstanceId = null;
                    string deviceInfoMemberCodeDesc = null;
                    // The return value is ignored. On failure tempInstanceId stays null, AddToList
                    // skips it and the hub test below fails, so only the index moves on.
                    GetInstanceId(deviceInfoSet, ref devInfo, out tempInstanceId);
                    AddToList(tempInstanceId, deviceInfoSet, ref devInfo, ref devicesPropertiesList);

                    // The description is read only when the id does not already name a root hub,
                    // because || stops at the first true operand.
                    if ((!string.IsNullOrEmpty(tempInstanceId) && tempInstanceId.ToLower().Contains(ROOT_HUB))
                        || (GetRegProp(deviceInfoSet, ref devInfo, ((uint)Win32Api.SPDRP.DEVICEDESC), out deviceInfoMemberCodeDesc)
                            && !string.IsNullOrEmpty(deviceInfoMemberCodeDesc) 
                            && deviceInfoMemberCodeDesc.ToLower().Contains(GENERIC_USB_HUB) 
                            && !string.IsNullOrEmpty(tempInstanceId)))
                    {
                        List<string> deviceInstanceChild = GetChildren(tempInstanceId);
                        if (deviceInstanceChild != null && deviceInstanceChild.Count > 0)
                        {
                            foreach (string tempChildId in deviceInstanceChild)
                            {
                                if (!parentDevicesPropertiesList.Contains(tempChildId))
                                {
                                    parentDevicesPropertiesList.Add(tempChildId);
                                }
                            }
                        }
                    }
                }
                index++;
            }
            while (bResult);
        }

        /// <summary>
        /// Scans present devices under the USB enumerator and then under USBSTOR. Both scans feed
        /// one dictionary and one hub-children list, and AdvancedListDevices then publishes the
        /// merged map. The hub-children list is returned. Any exception is logged and gives an
        /// empty list, while the shared map keeps whatever state it had reached.
        /// </summary>
        public static List<string> ListUsbDevices()
        {
            IntPtr deviceInfoSet=new IntPtr();
            List<string> parentDevicesPropertiesList = new List<string>();

            try
            {
                Dictionary<string, DeviceProperties> devicesPropertiesList = new Dictionary<string, DeviceProperties>();

                deviceInfoSet = Win32Api.SetupDiGetClassDevs(IntPtr.Zero, USB,
                                                             IntPtr.Zero, (int) (Win32Api.ClassFlags.AllClasses | Win32Api.ClassFlags.Present));
                AddDeviceToList(deviceInfoSet, ref devicesPropertiesList, ref parentDevicesPropertiesList);
                // The first set is destroyed here because deviceInfoSet is reused next for the
                // USBSTOR set, which the finally block destroys.
                if (deviceInfoSet != IntPtr.Zero)
                {
                    Win32Api.SetupDiDestroyDeviceInfoList(deviceInfoSet);
                }

                deviceInfoSet = Win32Api.SetupDiGetClassDevs(IntPtr.Zero, USBSTOR,
                                                                IntPtr.Zero, (int) (Win32Api.ClassFlags.AllClasses | Win32Api.ClassFlags.Present));
                AddDeviceToList(deviceInfoSet, ref devicesPropertiesList, ref parentDevicesPropertiesList);

                // Publishing happens only after both scans finish, so the shared map is replaced
                // in one locked step.
                AdvancedListDevices(devicesPropertiesList);
            }
            catch (Exception ex)
            {
                LogEx.TRACE("[Driver]", ex.Message + ex.StackTrace);
                parentDevicesPropertiesList = new List<string>();
            }
            finally
            {
                if (deviceInfoSet != IntPtr.Zero)
                {
                    Win32Api.SetupDiDestroyDeviceInfoList(deviceInfoSet);
                }
            }
            return parentDevicesPropertiesList;
        }

        public static List<string> ListADBDevices()
        {
            IntPtr deviceInfoSet=new IntPtr();
            uint index = 0;
            bool bResult = false;
            List<string> adbPaths = new List<string>();
            try
            {
                deviceInfoSet = Win32Api.SetupDiGetClassDevs(ref ADB_INTERFACE_CLASS, IntPtr.Zero,
                                                             IntPtr.Zero, (int) (Win32Api.ClassFlags.Present | Win32Api.ClassFlags.DeviceInterface));
                index = 0;
                Win32Api.SP_DEVINFO_DATA devInfoData = new Win32Api.SP_DEVINFO_DATA();
                devInfoData.cbSize = (uint)Marshal.SizeOf(devInfoData);
                Win32Api.SP_DEVICE_INTERFACE_DATA deviceInterfaceData = new Win32Api.SP_DEVICE_INTERFACE_DATA();
                deviceInterfaceData.cbSize = (uint)Marshal.SizeOf(devInfoData);
                Win32Api.SP_DEVICE_INTERFACE_DETAIL_DATA deviceDetailData = new Win32Api.SP_DEVICE_INTERFACE_DETAIL_DATA();
                // SetupAPI expects cbSize to be the size of the structure's fixed part, not of the
                // managed struct: 8 in a 64-bit process, and 4 plus one character in a 32-bit
                // process, e.g. 6 with 2-byte characters.
                if (IntPtr.Size == 8) // for 64 bit operating systems
                    deviceDetailData.cbSize = 8;
                else // for 32 bit systems
                    deviceDetailData.cbSize = (uint)(4 + Marshal.SystemDefaultCharSize);
                do
                {
                    bResult = Win32Api.SetupDiEnumDeviceInterfaces(deviceInfoSet, IntPtr.Zero, ref ADB_INTERFACE_CLASS, index, ref deviceInterfaceData);
                    if (bResult)
                    {
                        uint size;
                        uint requiredSize = 1024; //0x400
                        // The detail call is made once, with 1024 as the buffer size. When it
                        // fails, that interface is skipped and the loop moves on to the next
                        // index.
                        if (Win32Api.SetupDiGetDeviceInterfaceDetail(deviceInfoSet, ref deviceInterfaceData, ref deviceDetailData, requiredSize, out size, ref devInfoData)) //static device path
                        {
                            string interfacePath = deviceDetailData.DevicePath;
                            string tempadbPath = DeviceHelper.GetADBDevicePath(interfacePath);
                            // Turning # into \ makes the extracted segment line up with the
                            // backslash-separated ids that GetChildren returns.
                            tempadbPath = tempadbPath.Replace('#', '\\');
                            adbPaths.Add(tempadbPath);
                        }
                    }
                    index++;
                }
                while (bResult);
            }
            catch (Exception)
            {
                adbPaths = new List<string>();
            }
            finally
            {
                if (deviceInfoSet != IntPtr.Zero)
                {
                    Win32Api.SetupDiDestroyDeviceInfoList(deviceInfoSet);
                }
            }
            return adbPaths;
        }

        /// <summary>
        /// Opens the interface path for reading, with read and write sharing, and sends one device
        /// I/O control request whose reply fills a 512-capacity StringBuilder. The reply is
        /// converted to the ANSI code page and then decoded as ASCII, so any byte above 127 becomes
        /// '?'. CreateFile and DeviceIoControl failures are logged with their Win32 error text and
        /// give null, as does any exception.
        /// </summary>
        private static string GetUSBDeviceName(string usbPath)
        {
            string deviceName = null;
            try
            {
                IntPtr devHandle = Win32Api.CreateFile(usbPath, Win32Api.GENERIC_READ, Win32Api.FILE_SHARE_WRITE |
                                                                                 Win32Api.FILE_SHARE_READ, IntPtr.Zero,
                                                        Win32Api.OPEN_EXISTING, 0, IntPtr.Zero);
                // -1 read as Int32 is CreateFile's invalid-handle result. The error code is read
                // here, before any other platform call.
                if (devHandle.ToInt32() == -1)
                {
                    int hr = Marshal.GetLastWin32Error();
                    Win32Exception ex = new Win32Exception(hr);
                    LogEx.EXCEPT(LogTag, string.Format("CreateFile Failed! The error code is {0}, means \"{1}\".", hr, ex.Message));
                }
                else
                {
                    StringBuilder usbDeviceByteBuf = new StringBuilder(512);
                    uint nBytes;

                    bool success = Win32Api.DeviceIoControl(devHandle, Win32Api.CTL_CODE(34, 16, 0, 1),         //Communicate with static device
                                                                    IntPtr.Zero, 0,
                                                                    usbDeviceByteBuf, 512,
                                                                    out nBytes, IntPtr.Zero);
                    if (success)
                    {
                        bool isDefault;
                        // The first call passes no output array, only to get the byte count. The
                        // second fills an array of exactly that size.
                        int iSize = Win32Api.WideCharToMultiByte(Win32Api.CP_ACP, 0, usbDeviceByteBuf.ToString(), usbDeviceByteBuf.Length, null, 0, IntPtr.Zero, out isDefault);
                        byte[] ansiBytes = new byte[iSize];
                        Win32Api.WideCharToMultiByte(Win32Api.CP_ACP, 0, usbDeviceByteBuf.ToString(), usbDeviceByteBuf.Length, ansiBytes, iSize, IntPtr.Zero, out isDefault);
                        deviceName = Encoding.ASCII.GetString(ansiBytes);
                    }
                    else
                    {
                        LogEx.EXCEPT(LogTag, string.Format("The usb_device_handle is {0}.", devHandle.ToString()));
                        int hr = Marshal.GetLastWin32Error();
                        Win32Exception ex = new Win32Exception(hr);
                        LogEx.EXCEPT(LogTag, string.Format("DeviceIoControl Failed! The error code is {0}, means \"{1}\".", hr, ex.Message));
                    }
                    // Reached whether or not the control request succeeded, so every opened handle
                    // is closed unless an exception is thrown first.
                    Win32Api.CloseHandle(devHandle);
                }
            }
            catch (Exception)
            {
                deviceName = null;
            }
            return deviceName;
        }

        /// <summary>
        /// Collects the device's direct children, then scans the ADB interfaces and asks
        /// GetUSBDeviceName about each interface whose converted path equals a lower-cased child
        /// id. The loop does not stop at a match, so with several matching interfaces the last
        /// one's result is returned. No match, or any exception, gives null.
        /// </summary>
        public static string GetADBNameByDeviceId(string deviceInstanceId)
        {
            List<string> usbChildList = DeviceHelper.GetChildren(deviceInstanceId);
            IntPtr deviceInfoSet=new IntPtr();
            uint index = 0;
            bool bResult = false;
            string deviceName = null;
            try
            {
                deviceInfoSet = Win32Api.SetupDiGetClassDevs(ref ADB_INTERFACE_CLASS, IntPtr.Zero,
                                                             IntPtr.Zero, (int) (Win32Api.ClassFlags.Present | Win32Api.ClassFlags.DeviceInterface));
                index = 0;
                Win32Api.SP_DEVINFO_DATA devInfoData = new Win32Api.SP_DEVINFO_DATA();
                devInfoData.cbSize = (uint)Marshal.SizeOf(devInfoData);
                Win32Api.SP_DEVICE_INTERFACE_DATA deviceInterfaceData = new Win32Api.SP_DEVICE_INTERFACE_DATA();
                deviceInterfaceData.cbSize = (uint)Marshal.SizeOf(devInfoData);
                Win32Api.SP_DEVICE_INTERFACE_DETAIL_DATA deviceDetailData = new Win32Api.SP_DEVICE_INTERFACE_DETAIL_DATA();

                if (IntPtr.Size == 8) // for 64 bit operating systems
                    deviceDetailData.cbSize = 8;
                else // for 32 bit systems
                    deviceDetailData.cbSize = (uint)(4 + Marshal.SystemDefaultCharSize);
                do
                {
                    bResult = Win32Api.SetupDiEnumDeviceInterfaces(deviceInfoSet, IntPtr.Zero, ref ADB_INTERFACE_CLASS, index, ref deviceInterfaceData);
                    if (bResult)
                    {
                        uint size;
                        uint requiredSize = 1024; //0x400
                        if (Win32Api.SetupDiGetDeviceInterfaceDetail(deviceInfoSet, ref deviceInterfaceData, ref deviceDetailData, requiredSize, out size, ref devInfoData)) //static device path
                        {
                            string interfacePath = deviceDetailData.DevicePath;
                            string tempadbPath = DeviceHelper.GetADBDevicePath(interfacePath);
                            tempadbPath = tempadbPath.Replace('#', '\\');

                            bool bExist = false;
                            foreach (string child in usbChildList)
                            {
                                // Only the child id is lower-cased. tempadbPath keeps the case of
                                // the interface path, so the two match only when that path is
                                // lower-case.
                                if (child.ToLower().Equals(tempadbPath))
                                {
                                    bExist = true;
                                    break;
                                }
                            }

                            if (bExist)
                            {
                                // The full interface path, not the converted id, is what
                                // CreateFile opens.
                                deviceName = GetUSBDeviceName(interfacePath);
                            }
                        }
                    }
                    index++;
                }
                while (bResult);
            }
            catch (Exception)
            {
                deviceName = null;
            }
            finally
            {
                if (deviceInfoSet != IntPtr.Zero)
                {
                    Win32Api.SetupDiDestroyDeviceInfoList(deviceInfoSet);
                }
            }
            return deviceName;
        }

        /// <summary>
        /// Same enumeration and conversion as ListADBDevices, with every entry upper-cased so
        /// callers can compare it with upper-cased instance ids. On an exception this method
        /// returns null rather than an empty list.
        /// </summary>
        public static List<string> GetAllADBDeviceIdUppers()
        {
            List<string> adbList = new List<string>();
            IntPtr deviceInfoSet=new IntPtr();
            uint index = 0;
            
            try
            {
                deviceInfoSet = Win32Api.SetupDiGetClassDevs(ref ADB_INTERFACE_CLASS, IntPtr.Zero,
                                                             IntPtr.Zero, (int)(Win32Api.ClassFlags.Present | Win32Api.ClassFlags.DeviceInterface));
                index = 0;

                bool bResult = false;
                Win32Api.SP_DEVINFO_DATA devInfoData = new Win32Api.SP_DEVINFO_DATA();
                devInfoData.cbSize = (uint)Marshal.SizeOf(devInfoData);
                Win32Api.SP_DEVICE_INTERFACE_DATA deviceInterfaceData = new Win32Api.SP_DEVICE_INTERFACE_DATA();
                deviceInterfaceData.cbSize = (uint)Marshal.SizeOf(devInfoData);
                Win32Api.SP_DEVICE_INTERFACE_DETAIL_DATA deviceDetailData = new Win32Api.SP_DEVICE_INTERFACE_DETAIL_DATA();

                if (IntPtr.Size == 8) // for 64 bit operating systems
                    deviceDetailData.cbSize = 8;
                else // for 32 bit systems
                    deviceDetailData.cbSize = (uint)(4 + Marshal.SystemDefaultCharSize);
                do
                {
                    bResult = Win32Api.SetupDiEnumDeviceInterfaces(deviceInfoSet, IntPtr.Zero, ref ADB_INTERFACE_CLASS, index, ref deviceInterfaceData);
                    if (bResult)
                    {
                        uint size;
                        uint requiredSize = 1024; //0x400
                        if (Win32Api.SetupDiGetDeviceInterfaceDetail(deviceInfoSet, ref deviceInterfaceData, ref deviceDetailData, requiredSize, out size, ref devInfoData)) //static device path
                        {
                            string interfacePath = deviceDetailData.DevicePath;
                            string tempadbPath = DeviceHelper.GetADBDevicePath(interfacePath);
                            tempadbPath = tempadbPath.Replace('#', '\\');
                            adbList.Add(tempadbPath.ToUpper());
                        }
                    }
                    index++;
                }
                while (bResult);
            }
            catch (Exception)
            {
                adbList = null;
            }
            finally
            {
                if (deviceInfoSet != IntPtr.Zero)
                {
                    Win32Api.SetupDiDestroyDeviceInfoList(deviceInfoSet);
                }
            }
            return adbList;
        }

        /// <summary>
        /// Finds the storage device behind a drive letter. The first character of diskName, E for
        /// E:\, becomes \\.\E:, its storage device number is read, and the present CD-ROM or volume
        /// interfaces are scanned for the first one reporting the same number. That interface's
        /// path becomes an upper-cased USBSTOR instance id, e.g.
        /// USBSTOR\DISK&amp;VEN_ABC&amp;PROD_XYZ&amp;REV_1.00\123&amp;0, and its VEN and PROD
        /// fields fill Manifactor and Product. No match, a matched path without the usbstor#
        /// segment, or any exception gives null.
        /// </summary>
        public static Device GetPhysicalDeviceByDiskName(string diskName, bool isGetCdRom)
        {
            // diskName must be non-empty, since it is indexed before the try.
            string diskSymbol = string.Format("\\\\.\\{0}:", diskName[0]);
            int deviceNumber = DeviceHelper.GetDeviceNumberByDiskSymbol(diskSymbol);

            IntPtr deviceInfoSet=new IntPtr();
            uint index = 0;
            bool bResult = false;
            Device device = null;
            try
            {
                if (isGetCdRom) 
                {
                    deviceInfoSet = Win32Api.SetupDiGetClassDevs(ref GUID_DEVINTERFACE_CDROM, IntPtr.Zero,
                                                         IntPtr.Zero, (int)(Win32Api.ClassFlags.Present | Win32Api.ClassFlags.DeviceInterface));
                }
                else 
                {
                    deviceInfoSet = Win32Api.SetupDiGetClassDevs(ref GUID_DEVINTERFACE_VOLUME, IntPtr.Zero,
                                                         IntPtr.Zero, (int)(Win32Api.ClassFlags.Present | Win32Api.ClassFlags.DeviceInterface));
                }
                index = 0;
                Win32Api.SP_DEVINFO_DATA devInfoData = new Win32Api.SP_DEVINFO_DATA();
                devInfoData.cbSize = (uint)Marshal.SizeOf(devInfoData);
                Win32Api.SP_DEVICE_INTERFACE_DATA deviceInterfaceData = new Win32Api.SP_DEVICE_INTERFACE_DATA();
                deviceInterfaceData.cbSize = (uint)Marshal.SizeOf(devInfoData);
                Win32Api.SP_DEVICE_INTERFACE_DETAIL_DATA deviceDetailData = new Win32Api.SP_DEVICE_INTERFACE_DETAIL_DATA();

                if (IntPtr.Size == 8) // for 64 bit operating systems
                    deviceDetailData.cbSize = 8;
                else // for 32 bit systems
                    deviceDetailData.cbSize = (uint)(4 + Marshal.SystemDefaultCharSize);
                do
                {
                    // Enumeration uses the same GUID that built the set, so both branches must
                    // stay in step with the choice made above.
                    if (isGetCdRom)
                    {
                        bResult = Win32Api.SetupDiEnumDeviceInterfaces(deviceInfoSet, IntPtr.Zero, ref GUID_DEVINTERFACE_CDROM, index, ref deviceInterfaceData);
                    }
                    else
                    {
                        bResult = Win32Api.SetupDiEnumDeviceInterfaces(deviceInfoSet, IntPtr.Zero, ref GUID_DEVINTERFACE_VOLUME, index, ref deviceInterfaceData);
                    }
                    if (bResult)
                    {
                        uint size;
                        uint requiredSize = 1024; //0x400
                        if (Win32Api.SetupDiGetDeviceInterfaceDetail(deviceInfoSet, ref deviceInterfaceData, ref deviceDetailData, requiredSize, out size, ref devInfoData)) //static device path
                        {
                            string interfacePath = deviceDetailData.DevicePath;
                            // Each interface path is opened the same way as the drive path, so one
                            // helper gives comparable device numbers for both.
                            int tempDeviceNumber = DeviceHelper.GetDeviceNumberByDiskSymbol(interfacePath);
                            if (tempDeviceNumber == deviceNumber)
                            {
                                string usbPath = DeviceHelper.GetUDISKDevicePath(interfacePath);
                                usbPath = usbPath.Replace('#', '\\').ToUpper();
                                device = new Device();
                                device.DeviceInstanceId = usbPath;
                                device.Manifactor = DeviceHelper.GetVen(usbPath);
                                device.Product = DeviceHelper.GetProd(usbPath);
                                device.DeviceName = diskName;
                                // The scan stops at the first interface with the same number, and
                                // device is returned from that match.
                                break;
                            }
                        }
                    }
                    index++;
                }
                while (bResult);
            }
            catch (Exception)
            {
                device = null;
            }
            finally
            {
                if (deviceInfoSet != IntPtr.Zero)
                {
                    Win32Api.SetupDiDestroyDeviceInfoList(deviceInfoSet);
                }
            }
            return device;
        }

        /// <summary>
        /// Opens the path with no access rights, which is enough for a query request. It sends the
        /// fixed control code with no input and an output buffer the size of STORAGE_DEVICE_NUMBER,
        /// then returns that structure's DeviceNumber. -1 is returned when the request fails. The
        /// unmanaged buffer is freed and the handle closed on both outcomes.
        /// </summary>
        public static int GetDeviceNumberByDiskSymbol(string diskPath)
        {
            int deviceNumber = -1;
            IntPtr device = Win32Api.CreateFile(diskPath, 0, 0, 
                IntPtr.Zero, Win32Api.OPEN_EXISTING, 0, IntPtr.Zero);
            uint bytes;
            Win32Api.STORAGE_DEVICE_NUMBER sdn = new Win32Api.STORAGE_DEVICE_NUMBER();

            int IO_CTCDE = Marshal.SizeOf(sdn);
            IntPtr pIO_CTL = Marshal.AllocHGlobal(IO_CTCDE);
            
            if (Win32Api.DeviceIoControl(device, 0x002D1080,
                               IntPtr.Zero, 0, pIO_CTL, (uint)IO_CTCDE, out bytes, IntPtr.Zero))
            {
                // The structure is copied out of unmanaged memory before the buffer is freed
                // below.
                sdn = (Win32Api.STORAGE_DEVICE_NUMBER)Marshal.PtrToStructure(pIO_CTL, typeof(Win32Api.STORAGE_DEVICE_NUMBER));
                deviceNumber = sdn.DeviceNumber;
            }

            Marshal.FreeHGlobal(pIO_CTL);

            Win32Api.CloseHandle(device);

            return deviceNumber;
        }

        /// <summary>
        /// True when a present ADB interface matches one of the device's direct children, or
        /// matches the device itself when it has no children. ListADBDevices gives an empty list on
        /// error, which reads as not ready.
        /// </summary>
        public static bool IsReadyOfAndroidDeviceByDeviceId(string deviceInstanceId)
        {
            bool rv = false;
            List<string> adbDevices = DeviceHelper.ListADBDevices();
            List<string> childList = GetChildren(deviceInstanceId);

            if (childList.Count > 0)
            {
                foreach (string child in childList)
                {
                    // ListADBDevices entries come from lower-case interface paths, so each child
                    // id is lower-cased before the Contains check. The else branch lower-cases
                    // deviceInstanceId the same way.
                    if (adbDevices.Contains(child.ToLower()))
                    {
                        rv = true;
                        break;
                    }
                }
            }
            else if (adbDevices.Contains((deviceInstanceId ?? string.Empty).ToLower()))
            {
                rv = true;
            }
            return rv;
        }

        /// <summary>
        /// Checks the device's direct children and then the device itself, which is appended last.
        /// The result is true as soon as one of them reports problem code 0 through GetDeviceProps.
        /// An id whose problem code cannot be read leaves -1 and does not count, so a device none
        /// of whose nodes is in the USB-enumerator set is reported not ready.
        /// </summary>
        public static bool IsReadyOfUSBDeviceByDeviceId(string deviceInstanceId)
        {
            //Usb device Problem = 10  Start = 0
            bool rv = false;
            List<string> childList = GetChildren(deviceInstanceId);
            // GetChildren builds a new list on every call, so appending here changes nothing
            // shared.
            childList.Add(deviceInstanceId);
            int problemCode;
            foreach (string child in childList)
            {
                GetDeviceProps(child, (uint)Win32Api.SPDRP.PROBLEM, out problemCode);//SetupDiGetDeviceRegistryProperty
                if (problemCode == 0)
                {
                    rv = true;
                    break;
                }
            }
            return rv;
        }

        /// <summary>
        /// Polls readiness with one immediate check and then up to TRY_TIME more checks, each after
        /// a SLEEP_TIME pause. That is at most seven checks, all on the calling thread, which stays
        /// blocked until one succeeds or the tries run out and false is returned.
        /// </summary>
        public static bool IsReadyOfUSBDevice(string deviceInstanceId)
        {
            bool rv = IsReadyOfUSBDeviceByDeviceId(deviceInstanceId);
            int tryCount = TRY_TIME;
            while (!rv && tryCount > 0)
            {
                Thread.Sleep(SLEEP_TIME);
                rv = IsReadyOfUSBDeviceByDeviceId(deviceInstanceId);
                tryCount--;
            }
            return rv;
        }

        /// <summary>
        /// True only when the upper-cased id contains the fixed VID/PID prefix declared on the
        /// first line and also equals, character for character, one of the upper-cased ADB
        /// interface ids. An empty ADB list gives false.
        /// </summary>
        public static bool IsMotoDriverError(string deviceId)
        {
            string MOTOVIDPID = @"USB\VID_22B8&PID_41DB\";
            string deviceIdUpper = deviceId.ToUpper();
            if (!deviceIdUpper.Contains(MOTOVIDPID))
                return false;

            List<string> adbList = GetAllADBDeviceIdUppers();
            if (adbList.Count > 0)
            {
                foreach (var item in adbList)
                {
                    if (string.Equals(deviceIdUpper, item))
                        return true;
                }
            }
            else
                return false;
            return false;
        }

        /// <summary>
        /// A pure string test with no system query: true when the upper-cased id contains the fixed
        /// USB VID/PID prefix, so a lower-case id matches too.
        /// </summary>
        public static bool IsHuaWeiStorage(string deviceId)
        {
            string HUAWEIVIDPID = @"USB\VID_12D1&PID_1005\";
            string deviceIdUpper = deviceId.ToUpper();
            if (deviceIdUpper.Contains(HUAWEIVIDPID))
                return true;

            return false;
        }

        /// <summary>
        /// Reads the snapshot from the last ListUsbDevices scan, so an id that scan did not see, or
        /// merged into a parent, returns false. Otherwise the result is true only for the fixed VID
        /// combined with the entry's classType of MassStorage.
        /// </summary>
        public static bool IsFoxconnDevice(string deviceId)
        {//some service commands cannot exec on foxconn CDROM device, like 'adb usb' command
            if (string.IsNullOrEmpty(deviceId))
                return false;

            Dictionary<string, DeviceProperties> devicePropertiesList = DeviceHelper.GetDevicePropertiesList();
            if (!devicePropertiesList.ContainsKey(deviceId))
                return false;

            DeviceProperties tempProperty = devicePropertiesList[deviceId];
            string vid = (DeviceHelper.GetVid(deviceId) ?? string.Empty).ToUpper();
            if (string.Equals(vid, "0489") && tempProperty.classType == DeviceProperties.CompatibleIdItem.ClassType.MassStorage)
                return true;

            return false;
        }

        /// <summary>
        /// Compares only the first 21 characters of the upper-cased id, which for
        /// USB\VID_1234&amp;PID_5678\ABC is USB\VID_1234&amp;PID_5678. Any ADB interface with the
        /// same VID and PID therefore counts, whatever its serial or interface number. The id must
        /// have at least 21 characters for Substring to work.
        /// </summary>
        public static bool IsDeviceVisiableInAdbList(string deviceId)
        {//some devices have multuply Faulty states. it can use several fault usb ports to connect, but the drivers are all installed.
            string deviceIdUpper = deviceId.ToUpper().Substring(0,21);
            List<string> adbList = GetAllADBDeviceIdUppers();
            if (adbList.Count > 0)
            {
                foreach (var item in adbList)
                {
                    if (item.Contains(deviceIdUpper))
                        return true;
                }
            }
            else
                return false;
            return false;
        }

        /// <summary>
        /// Every pattern is compiled without options, so all are case-sensitive. VID and PID take
        /// exactly four word characters, so VID_12345 gives 1234.
        /// </summary>
        private const string VID_PATTERN = @"VID_(\w{4})";
        private const string PID_PATTERN = @"PID_(\w{4})";
        /// <summary>
        /// INSTANCEID_PATTERN and NAME_PATTERN are identical: the last backslash-free segment,
        /// anchored at the end.
        /// </summary>
        private const string INSTANCEID_PATTERN = @"\\([^\\]*)$";
        private const string ENUMERATOR_PATTERN = @"^([^\\]*)\\";
        /// <summary>
        /// The greedy .* makes the captured device id stop at the last backslash, not the first.
        /// </summary>
        private const string DEVICEID_PATTERN = @"^(.*)\\";
        private const string DEVICEID_NOENUMERATOR_PATTERN = @"\\([^\\]*)\\";
        private const string NAME_PATTERN = @"\\([^\\]*)$";
        private const string VEN_PATTERN = "VEN_([^&]+)";
        private const string PROD_PATTERN = "PROD_([^&]+)";
        /// <summary>
        /// Both interface-path patterns rely on [^{]+ backtracking to the last # before the opening
        /// brace of the GUID.
        /// </summary>
        private const string ADB_DEVICE_PATTERN = @"(usb#[^{]+)#{";
        private const string UDISK_PATTERN = @"\\\\\?\\(usbstor#[^{]+)#{";

        private const string ADB = "adb";
        /// <summary>
        /// ROOT_HUB and GENERIC_USB_HUB are lower-case because AddDeviceToList lower-cases the id
        /// and the description before calling Contains.
        /// </summary>
        private const string ROOT_HUB = "root_hub";
        private const string GENERIC_USB_HUB = "usb hub";
        private const string UMB = "umb";
        private const string LogTag = "[ADB]";
        private const string WPDBUSENUMROOT = "WPDBUSENUMROOT";
        /// <summary>
        /// USB and USBSTOR serve both as enumerator filters for SetupDiGetClassDevs and as the
        /// upper-cased values that GetDeviceEnumerator compares against.
        /// </summary>
        private const string USB = "USB";
        private const string USBSTOR = "USBSTOR";
        /// <summary>
        /// These GUIDs are static but not readonly because they are passed by ref to
        /// SetupDiGetClassDevs and SetupDiEnumDeviceInterfaces. C# does not allow passing a
        /// readonly field by ref outside a constructor.
        /// </summary>
        private static Guid ADB_INTERFACE_CLASS = new Guid("{f72fe0d4-cbcb-407d-8814-9ed673d0dd6b}");
        private static Guid GOOGLE_ANDROID_CLASS_ID = new Guid("3f966bd9-fa04-4ec5-991c-d326973b5128");
        private static Guid USB_DEVCLASS_GUID = new Guid("36fc9e60-c465-11cf-8056-444553540000");
        private static Guid GUID_DEVINTERFACE_VOLUME = new Guid("53f56307-b6bf-11d0-94f2-00a0c91efb8b");
        private static Guid GUID_DEVINTERFACE_CDROM = new Guid("53f56308-b6bf-11d0-94f2-00a0c91efb8b");
        /// <summary>
        /// Each Regex is built once when the type loads and is shared by all callers of the Get
        /// helpers.
        /// </summary>
        private static readonly Regex VID_REGEX = new Regex(VID_PATTERN);
        private static readonly Regex PID_REGEX = new Regex(PID_PATTERN);
        private static readonly Regex INSTANCEID_REGEX = new Regex(INSTANCEID_PATTERN);
        private static readonly Regex ENUMERATOR_REGEX = new Regex(ENUMERATOR_PATTERN);
        private static readonly Regex DEVICEID_REGEX = new Regex(DEVICEID_PATTERN);
        private static readonly Regex DEVICEID_NOENUMERATOR_REGEX = new Regex(DEVICEID_NOENUMERATOR_PATTERN);
        private static readonly Regex NAME_REGEX = new Regex(NAME_PATTERN);
        private static readonly Regex VEN_REGEX = new Regex(VEN_PATTERN);
        private static readonly Regex PROD_REGEX = new Regex(PROD_PATTERN);
        private static readonly Regex ADB_Device_REGEX = new Regex(ADB_DEVICE_PATTERN);
        private static readonly Regex UDISK_REGEX = new Regex(UDISK_PATTERN);

        /// <summary>
        /// Public shared map from instance id to merged properties. Every access in this class
        /// locks on the dictionary itself.
        /// </summary>
        public static Dictionary<string, DeviceProperties> mDevicePropertyList=new Dictionary<string, DeviceProperties>();
        private const int TRY_TIME = 6; // 1 minute = 10s/time * 6 times
        /// <summary>
        /// Milliseconds, as passed to Thread.Sleep in IsReadyOfUSBDevice.
        /// </summary>
        private const int SLEEP_TIME = 10000;
        /// <summary>
        /// Maps the upper-cased VID to a BrandType through four fixed values, so a lower-case vid
        /// in the id still matches. A null or empty id, an id with no VID_ field, and any other VID
        /// all give Common.
        /// </summary>
        public static BrandType GetBrandType(string deviceId)
        {
            BrandType type = BrandType.Common;
            if (string.IsNullOrEmpty(deviceId))
                return type;

            string vid = (DeviceHelper.GetVid(deviceId) ?? string.Empty).ToUpper();
            if (!string.IsNullOrEmpty(vid))
            {
                switch (vid)
                {
                    case "22B8":
                        type = BrandType.Moto;
                        break;
                    case "04E8":
                        type = BrandType.Samsung;
                        break;
                    case "0FCE":
                        type = BrandType.Semc;
                        break;
                    case "17EF":
                        type = BrandType.Lephone;
                        break;
                    default:
                        type = BrandType.Common;
                        break;
                }
            }

            return type;
        }
    }
}
