namespace CoreUtils.DeviceMgr.Utility {
using System.Collections.Generic;
using System.Management;

using CoreUtils.DeviceMgr.Model;

/// <summary>
/// Holds the properties of a device, including the items
/// taken from the device's CompatibleID property
/// </summary>
public class DeviceProperties {
    /// <summary>
    /// Indicates if the device DEBUG flag is set
    /// </summary>
    public bool isAdbDebugEnabled;

    /// <summary>
    /// Indicates driver state from have inf file
    /// </summary>
    public CompatibleIdItem.DriverState adbDriverState;

    /// <summary>
    /// Indicates the activated class of the device
    /// </summary>
    public CompatibleIdItem.ClassType classType;

    /// <summary>
    /// List of {name=value} pairs parsed from CompatibleId device property
    /// </summary>
    public List<CompatibleIdItem> compatibleIdList;

    /// <summary>Constructor</summary>
    public DeviceProperties() {
        // Starts as NotSet rather than Installed, the first enum member and the default-value
        // state, so an unchecked driver is not reported as installed.
        this.adbDriverState = CompatibleIdItem.DriverState.NotSet;
    }

    /// <summary>
    /// An instance id with its device class type and driver installed state
    /// </summary>
    public class CompatibleIdItem {
        /// <summary>the SERIAL number associated with this device</summary>
        public string instanceId;

        /// <summary>
        /// the device class type of this device determined from CompatibleId
        /// </summary>
        public ClassType classType;

        /// <summary>driver installed state</summary>
        public DriverState installedState;

        /// <summary>Constructor</summary>
        public CompatibleIdItem() {
            // Same reason: the default of DriverState is Installed, so NotSet must be set
            // explicitly.
            this.installedState = DriverState.NotSet;
        }

        /// <summary>Compatible device class</summary>
        public enum ClassType { NotSet, Composite, AdbInterface, MassStorage, CdRom, MTP, MTPComposite };

        /// <summary>Driver install state </summary>
        public enum DriverState { Installed, NeedsReinstall, FailedInstall, FinishInstall, NotSet };
    }
}

}
