/*
 * Pairs a driver's install path with a FileExt value; both come from the constructor and can be
 * reassigned through plain properties.
 */
namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    public class DriverInterface
    {
        private string installPath;
        public string InstallPath
        {
            get
            {
                return installPath;
            }
            set
            {
                installPath = value;
            }
        }
        private FileExt ext;
        public FileExt Ext
        {
            get
            {
                return ext;
            }
            set
            {
                ext = value;
            }
        }

        /// <summary>
        /// The path is stored as given; MsiDriverInstaller later combines it with its own
        /// driverPath.
        /// </summary>
        public DriverInterface(string path, FileExt ext)
        {
            this.installPath = path;
            this.ext = ext;
        }
    }
}
