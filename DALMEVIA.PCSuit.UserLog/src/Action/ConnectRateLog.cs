/*
 * Records connection outcomes. ConnectRateLog holds one attempt's result: whether the device is
 * new, whether it finally connected and whether the guide was shown. NewConnectUnsuccessLog keeps
 * the device, driver and OS objects of a failed new connection, and DisconnectLog carries a
 * condition. Each reports its event-type name through a LogConstant.Action constant.
 */
using System;
using DALMEVIA.PCSuit.Network.ConnectionService;
using CoreUtils.DeviceMgr.Model;

namespace DALMEVIA.PCSuit.UserLog.Action
{
    /// <summary>
    /// Why a connection failed; failReason2 carries the result of the network check.
    /// </summary>
    public enum FailReason
    {
        /// <summary>
        /// OTHER is the first value, so it is the default that both reason fields of a new
        /// ConnectRateLog or NewConnectUnsuccessLog hold until assigned.
        /// </summary>
        OTHER,
        USB_NODEBUG,
        USB_CONNECTION_CHECK,
        DEVICE_NOT_RECOGNIZED,
        DEVICE_OFFLINE,
        ADB_NO_PERMISSION,
        INSTALL_DAEMON_FAILED,
        SYSTEM_CONNECTION_FAILED,
        UNKNOWN_DEVICE_TYPE,
        IN_SUBNET,
        NOT_IN_SUBNET,
        SSID_ERR_TIMEOUT,
        SSID_OTHER,
    }

    /// <summary>
    /// With a single value, every DisconnectLog reports UsbDriverUnInstalled, since that is also
    /// the field's default.
    /// </summary>
    public enum ConnectCondition
    {
        UsbDriverUnInstalled,
    }

    public class ConnectRateLog : UserLogBase
    {
        public bool isNewDevice;
        public bool isFinalSuccess;
        public bool isConnectionGuide;
        public FailReason failReason;
        public FailReason failReason2;
        public DeviceInfo.TYPE connectionType;

        public override string GetClassName()
        {
            return LogConstant.Action.CONNECT_RATE;
        }
    }

    public class NewConnectUnsuccessLog : UserLogBase
    {
        public FailReason failReason;
        public FailReason failReason2;
        public DeviceInfo.TYPE deviceType;
        public AndroidDevice workingCompositeDevice;
        public Driver currentDriver;
        public OSEnvironment os;

        public override string GetClassName()
        {
            return LogConstant.Action.NEW_CONNECT_UNSUCCESS;
        }
    }

    public class DisconnectLog : UserLogBase
    {
        public ConnectCondition connectCondition;

        public override string GetClassName()
        {
            return LogConstant.Action.DISCONNECT;
        }
    }
}
