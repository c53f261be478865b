namespace CoreUtils.DeviceMgr.Model
{
    /// <summary>
    /// A MP4 device of the device table (DTable/DeviceTable.GenerateDevice), the CoreUtils.DeviceMgr
    /// counterpart of DALMEVIA.PCSuit.DeviceConnectionLayer.MP4: a 480x320 screen and the default storage.
    /// </summary>
    public class MP4 : Device, IScreen, IStorage
    {
        public Screen Screen { get; set; }

        public Storage Storage { get; set; }

        public MP4(string deviceId)
            : base(deviceId)
        {
            this.Screen = Screen.Default;
            this.Storage = Storage.Default;
        }
    }
}
