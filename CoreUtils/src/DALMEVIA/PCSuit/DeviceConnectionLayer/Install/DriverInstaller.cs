namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Install
{
    using DALMEVIA.PCSuit.DeviceConnectionLayer.Utility;

    /// <summary>
    /// Base class for installing USB drivers. Subclasses decide whether a driver is present and how
    /// to install it for each Windows bitness.
    /// </summary>
    public class DriverInstaller
    {
        protected string driverPath = null;
        protected string adbPath = null;
        protected string workingDirectory = null;

        public DriverInstaller(string driverPath, string adbPath, string workingDirectory)
        {
            this.driverPath = driverPath;
            this.adbPath = adbPath;
            this.workingDirectory = workingDirectory;
        }

        /// <summary>
        /// install the driver according to the windows bit: 32 or 64
        /// </summary>
        /// <param name="device">device that should have driver installed</param>
        /// <returns>return true if the install is successfully</returns>
        public bool Install(Device device, DriverInterface driverInterface)
        {
            OSBit osBit = WindowsHelper.GetWindowsBit();
            bool driverInstallResult = true;

            // The installed check comes first, so the bitness-specific install runs only when the
            // driver is missing.
            bool isCurDriverInstalled = this.IsDriverInstalled(device, driverInterface);
            if (!isCurDriverInstalled)
            {
                switch (osBit)
                {
                    case OSBit.OS32Bits: driverInstallResult = this.Install32(device, driverInterface); break;
                    case OSBit.OS64Bits: driverInstallResult = this.Install64(device, driverInterface); break;
                }
            }
            return driverInstallResult;
        }

        /// <summary>
        /// check the driver whether is installed on the system base on the driver interface and device serial no
        /// </summary>
        /// <param name="device">device (from the device serial no can determine which product and driver interface)</param>
        /// <param name="driverInterface">driver interface (normal, data, GC......)</param>
        /// <returns>return true if the driver has already been installed</returns>
        protected virtual bool IsDriverInstalled(Device device, DriverInterface driverInterface) { return false; }

        #region Window Bit
        protected virtual bool Install32(Device device, DriverInterface driverInterface) { return true; }
        protected virtual bool Install64(Device device, DriverInterface driverInterface) { return true; }
        #endregion
    }
}
