/*
 * Describes the outcome of a device connection attempt: the mass storage, composite and adb
 * devices found, the working pair picked from them, and the device type. Success and failure are
 * kept as separate record classes.
 */
using System;
using System.Collections.Generic;
using DALMEVIA.PCSuit.Network.ConnectionService;

namespace DALMEVIA.PCSuit.UserLog.Action
{
    /// <summary>
    /// Has the fields of ConnectUnsuccessLog plus hasRootPermission; otherwise only the event-type
    /// name tells the two apart. The lists stay null until assigned.
    /// </summary>
    public class SuccessConnectLog : UserLogBase
    {
        public StorageDevice workingMassStorageDevice;
        public AndroidDevice workingCompositeDevice;
        public List<StorageDevice> massStorageList;
        public List<AndroidDevice> compositeDeviceList;
        public List<DeviceInfo> adbDeviceList;
        public DeviceInfo.TYPE deviceType;
        public bool hasRootPermission;

        public override string GetClassName()
        {
            return LogConstant.Action.CONNECT_SUCCESS;
        }
    }

    /// <summary>
    /// Failure record; its fields are set only by whoever builds it, so unset references stay null
    /// and deviceType keeps the enum's default value.
    /// </summary>
    public class ConnectUnsuccessLog : UserLogBase
    {
        public StorageDevice workingMassStorageDevice;
        public AndroidDevice workingCompositeDevice;
        public List<StorageDevice> massStorageList;
        public List<AndroidDevice> compositeDeviceList;
        public List<DeviceInfo> adbDeviceList;
        public DeviceInfo.TYPE deviceType;

        public override string GetClassName()
        {
            return LogConstant.Action.CONNECT_UNSUCCESS;
        }
    }
}
