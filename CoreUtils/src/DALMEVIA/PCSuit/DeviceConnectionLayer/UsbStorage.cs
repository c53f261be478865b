/*
 * Represents a USB storage device as a Device subclass, fixing its product ID and its small and
 * large icon paths at construction.
 */
namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    using System.Timers;

    using CoreUtils.Common;

    public class UsbStorage : Device
    {
        public UsbStorage(string deviceId) : base(deviceId) 
        {
            ProductId = "usbstorage";
            SmallIconPath = "http://static.example/files/devices/usbstorage/small.png";
            LargeIconPath = "http://static.example/files/devices/usbstorage/large.png";
        }
    }
}
