/*
 * Collects USB device entries, their descriptions and class GUIDs as three string lists.
 */
using System;
using System.Collections.Generic;

namespace DALMEVIA.PCSuit.UserLog.Action
{
    public class DeviceIdentificationLog : UserLogBase
    {
        public List<String> usbDeviceList;
        public List<String> usbDeviceDescription;
        public List<String> usbDeviceClassGuid;

        /// <summary>
        /// Creates all three lists empty, so callers can append without null checks.
        /// </summary>
        public DeviceIdentificationLog()
        {
            usbDeviceList = new List<string>();
            usbDeviceDescription = new List<string>();
            usbDeviceClassGuid = new List<string>();
        }

        public override string GetClassName()
        {
            return LogConstant.Action.DEVICE_IDENTIFICATION_LOG;
        }
    }
}
