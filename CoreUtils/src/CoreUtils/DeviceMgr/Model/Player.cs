namespace CoreUtils.DeviceMgr.Model
{
    /// <summary>
    /// A Player device of the device table (DTable/DeviceTable.GenerateDevice), the CoreUtils.DeviceMgr
    /// counterpart of DALMEVIA.PCSuit.DeviceConnectionLayer.Player: a 480x320 screen and the default storage.
    /// </summary>
    public class Player : Device, IScreen, IStorage
    {
        public Screen Screen { get; set; }

        public Storage Storage { get; set; }

        public Player(string deviceId)
            : base(deviceId)
        {
            this.Screen = Screen.Default;
            this.Storage = Storage.Default;
        }
    }
}
