/*
 * Base class for driver installers. Install skips the work when IsDriverInstalled reports the
 * driver present; otherwise it calls Install32 or Install64 according to the bitness reported by
 * WindowsHelper. Subclasses override these three hooks, and the base hooks report not installed
 * and success, so the base class alone always returns true.
 */
using DALMEVIA.PCSuit.DeviceConnectionLayer.Utility;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Install
{
    internal class DriverInstaller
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
        /// Returns true without calling either install hook when the driver is already installed,
        /// or when the bitness is neither known value, because isSuccess starts true.
        /// </summary>
        public bool Install(Device device, DriverInterface driverInterface)
        {
            OSBit os = WindowsHelper.GetWindowsBit();
            bool isSuccess = true;

            bool isDriverInstalled = IsDriverInstalled(device, driverInterface);
            if (!isDriverInstalled)
            {
                switch (os)
                {
                    case OSBit.OS32Bits:
                        isSuccess = this.Install32(device, driverInterface);
                        break;
                    case OSBit.OS64Bits:
                        isSuccess = this.Install64(device, driverInterface);
                        break;
                }
            }

            return isSuccess;
        }

        protected virtual bool IsDriverInstalled(Device device, DriverInterface driverInterface)
        {
            return false;
        }

        protected virtual bool Install32(Device device, DriverInterface driverInterface)
        {
            return true;
        }

        protected virtual bool Install64(Device device, DriverInterface driverInterface)
        {
            return true;
        }
    }
}
