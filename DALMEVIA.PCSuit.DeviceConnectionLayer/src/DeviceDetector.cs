/*
 * Keeps one lazily created detector. On first use it makes sure the relative Temp\Device directory
 * exists and loads the device table from the map file. Phone and storage lookups by device id then
 * go straight to that table, and the table's result and out device are returned unchanged.
 */
using System.IO;
using System.Windows.Forms;
using DALMEVIA.PCSuit.DeviceConnectionLayer.DTable;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    class DeviceDetector
    {        
        private const string DEVICE_DIR_PATH = @"Temp\Device";
        private const string DEVICE_MAP_FILE = @"DeviceMapFile.xml";
        private const string TMP_STATIC_MAP_FILE = @"Temp\Device\DeviceMapFile.xml";
        private const string DEVICE_TABLE_PATH = @"http://static.devicetable.example/files/dt/v{0}/DeviceMapFile.xml";

        private static DeviceDetector instance;

        private DTable.DeviceTable dTable;

        /// <summary>
        /// The first call builds the instance and every later call returns the same one. Default
        /// also goes through here, so both entry points share one table.
        /// </summary>
        public static DeviceDetector GetInstance()
        {
            if (instance == null)
                instance = new DeviceDetector();
            return instance;
        }

        public static DeviceDetector Default
        {
            get { return GetInstance(); }
        }

        private DeviceDetector()
        {
            // 预先准备好这个目录。
            if (!System.IO.Directory.Exists(DEVICE_DIR_PATH))
            {
                System.IO.Directory.CreateDirectory(DEVICE_DIR_PATH);
            }
            // A relative file name resolves against the process's current directory, not the
            // folder of the executable.
            dTable = DALMEVIA.PCSuit.DeviceConnectionLayer.DTable.DeviceTable.Load(DEVICE_MAP_FILE);
        }

        public bool SearchPhone(string deviceId, out Device device)
        {
            return dTable.SearchPhone(deviceId, out device);
        }

        public bool SearchStorage(string deviceId, out Device device)
        {
            return dTable.SearchStorage(deviceId, out device);
        }
    }
}
