/*
 * Device subtype whose product id is fixed to "cdrom" and whose two icon paths are empty.
 */
namespace CoreUtils.DeviceMgr.Model
{

    public class CdRom : Device
    {
        public CdRom(string deviceId) : base(deviceId)
        {
            ProductId = "cdrom";
            SmallIconPath = "";
            LargeIconPath = "";
        }
    }
}
