/*
 * Base for driver installers. Install asks the overridable IsDriverInstalled check and, only when
 * it reports false, runs the 32-bit or 64-bit install step that matches the Windows bitness.
 * Subclasses supply their behavior through these three protected virtuals and share the driver
 * folder and working directory given to the constructor.
 */
using CoreUtils.DeviceMgr.Exception;
using CoreUtils.DeviceMgr.Model;
namespace CoreUtils.DeviceMgr.Install
{
    public class DriverInstaller
    {
        protected string driverPath;

        protected string workingDirectory;

        public DriverInstaller(string driverPath, string workingDirectory)
        {
            this.driverPath = driverPath;
            this.workingDirectory = workingDirectory;
        }

        public bool Install(Device device, DriverInterface driverInterface)
        {
            OSBit bit = Utility.WindowsHelper.GetWindowsBit();

            // Stays true when the driver is already installed or the bitness is neither value, so
            // both cases count as success.
            bool ret = true;

            bool bInstalled = IsDriverInstalled(device, driverInterface);
            if (!bInstalled)
            {
                switch (bit)
                {
                    case OSBit.OS32Bits:
                        ret = Install32(device, driverInterface);
                        break;
                    case OSBit.OS64Bits:
                        ret = Install64(device, driverInterface);
                        break;
                }
            }

            return ret;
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
