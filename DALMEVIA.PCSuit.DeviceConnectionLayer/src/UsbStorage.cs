/*
 * A Device for USB storage that sets a fixed product Id and fixed small and large icon paths at
 * construction.
 */
namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    public class UsbStorage : Device
    {
        public UsbStorage(string deviceId)
            : base(deviceId)
        {
            ProductId = "usbstorage";
            SmallIconPath = "http://static.devicehub.example/files/devices/usbstorage/small.png";
            LargeIconPath = "http://static.devicehub.example/files/devices/usbstorage/large.png";
        }
    }
}
