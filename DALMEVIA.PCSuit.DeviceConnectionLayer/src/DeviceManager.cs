/*
 * Keeps one lazily created manager around a device table, which is loaded from the relative map
 * file when the manager is first built. Phone and storage lookups and PostSearch go straight to
 * the current table. UpdateMapFile downloads a fresh table into a temporary file, and its state
 * listener swaps that file in only after it loads without error. Cluster pairs a storage device
 * with the phone it belongs to and records the storage on that phone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Reflection;
using DALMEVIA.PCSuit.DeviceConnectionLayer.DTable;
using DALMEVIA.PCSuit.Downloading;
using DALMEVIA.PCSuit.DeviceConnectionLayer.Utility;
using DeviceHelper = CoreUtils.DeviceMgr.Utility.DeviceHelper;
using DeviceEnumerator = CoreUtils.DeviceMgr.Utility.DeviceEnumerator;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    class DeviceManager
    {
        private const string DEVICE_DIR_PATH = @"Temp\Device";
        private const string STATIC_MAP_FILE = @"DeviceMapFile.xml";
        private const string TMP_STATIC_MAP_FILE = @"Temp\Device\DeviceMapFile.xml";
        private const string DEVICE_TABLE_PATH = @"http://static.devicetable.example/files/dt/obvevan/v{0}/DeviceMapFile.xml";

        private static DeviceManager mInstance;

        private DTable.DeviceTable mDTable;

        public static DeviceManager GetInstance()
        {
            if (mInstance == null)
                mInstance = new DeviceManager();
            return mInstance;
        }

        public static DeviceManager Default
        {
            get { return GetInstance(); }
        }

        private DeviceManager()
        {
            // 预先准备好这个目录。
            if (!Directory.Exists(DEVICE_DIR_PATH))
            {
                Directory.CreateDirectory(DEVICE_DIR_PATH);
            }

            mDTable = DALMEVIA.PCSuit.DeviceConnectionLayer.DTable.DeviceTable.Load(STATIC_MAP_FILE);
        }

        private void UpdateMapFile()
        {
            // The download target sits in the Temp\Device folder beside the executing assembly.
            // Any earlier copy there is deleted first so the new download starts from an empty
            // file.
            string fullCPTPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), TMP_STATIC_MAP_FILE);
            if (File.Exists(fullCPTPath))
                File.Delete(fullCPTPath);
            Downloader downloader = new Downloader(GetNewestCPTVersion(), fullCPTPath);
            downloader.StateListener += UpdateMapFileStateListener;
            downloader.Start();
        }

        /// <summary>
        /// This runs on each download state change but acts only when the state is FINISHED. The
        /// downloaded file is loaded once as a test and the result is thrown away. Only when that
        /// load does not throw is the live map file overwritten and the table reloaded, so a
        /// corrupt download leaves the current table in use.
        /// </summary>
        private void UpdateMapFileStateListener(object sender, EventArgs e)
        {
            if (sender != null)
            {
                Downloader downloader = sender as Downloader;
                if (downloader.State == DownloadState.FINISHED)
                {
                    bool firstTryLoaded = true;
                    try
                    {
                        DALMEVIA.PCSuit.DeviceConnectionLayer.DTable.DeviceTable.Load(TMP_STATIC_MAP_FILE);
                    }
                    catch
                    {
                        firstTryLoaded = false;
                    }
                    if (firstTryLoaded)
                    {
                        File.Copy(TMP_STATIC_MAP_FILE, STATIC_MAP_FILE, true);
                        mDTable = DALMEVIA.PCSuit.DeviceConnectionLayer.DTable.DeviceTable.Load(STATIC_MAP_FILE);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the {0} slot of the template with the fixed number 11, so the path segment v{0}
        /// becomes v11.
        /// </summary>
        private static string GetNewestCPTVersion()
        {
            return string.Format(DEVICE_TABLE_PATH, 11);
        }

        public bool SearchPhone(string deviceId, out Device device)
        {
            device = null;
            return mDTable.SearchPhone(deviceId, out device);
        }

        public bool SearchStorage(string deviceId, out Device device)
        {
            device = null;
            return mDTable.SearchStorage(deviceId, out device);
        }

        /// <summary>
        /// The table receives the device by reference and may change it or replace it.
        /// </summary>
        public void PostSearch(string modal, ref Device device)
        {
            mDTable.PostSearch(modal, ref device);
        }

        /// <summary>
        /// Checks the phones in list order and the first one that matches wins. On a match the
        /// storage is set as that phone's SDCard. If the enumerator is neither WPD, USBSTOR nor
        /// USB, or no phone matches, matchedPhone is null and the result is false.
        /// </summary>
        public bool Cluster(List<AndroidPhone> phones, UsbStorage storage, out AndroidPhone matchedPhone)
        {
            DeviceEnumerator enumerator = DeviceHelper.GetDeviceEnumerator(storage.DeviceInstanceId);

            //do matching at first
            if (enumerator == DeviceEnumerator.WPD || enumerator == DeviceEnumerator.USBSTOR)
            {
                //USBSTOR\DISK&VEN_KINGSTON&PROD_DATATRAVELER_2.0&REV_PMAP\0019E08EF579EBB17BB71730&0
                //WpdBusEnumRoot\UMB\2&27FD3E41&0&STORAGE#VOLUME#_??_USBSTOR#DISK&VEN_KINGSTON&PROD_DATATRAVELER_2.0&REV_PMAP#0019E08EF579EBB17BB71730&0#{53f5630d-b6bf-11d0-94f2-00a0c91efb8b}#0000

                foreach (AndroidPhone p in phones)
                {
                    // A phone matches when its DeviceName occurs anywhere in the storage's
                    // instance id. The comparison is ordinal and case-sensitive, and an empty
                    // DeviceName matches every storage.
                    if (storage.DeviceInstanceId.Contains(p.DeviceName))
                    {
                        matchedPhone = p;
                        p.SDCard = storage;
                        return true;
                    }
                }
            }
            else if (enumerator == DeviceEnumerator.USB)
            {
                foreach (AndroidPhone p in phones)
                {
                    // Here the storage's instance id must exactly equal one of the child device
                    // ids listed under the phone's own instance id.
                    List<string> children = DeviceHelper.GetChildren(p.DeviceInstanceId);
                    //USB\VID_0BB4&PID_0C87&MI_03\6&A7B2BD0&0&0003
                    //WpdBusEnumRoot\UMB\2&27FD3E41&0&STORAGE#VOLUME#_??_USB#VID_0BB4&PID_0C87&MI_03#6&A7B2BD0&0&0003#{53f5630d-b6bf-11d0-94f2-00a0c91efb8b}#0000

                    if (children.Contains(storage.DeviceInstanceId))
                    {
                        matchedPhone = p;
                        p.SDCard = storage;
                        return true;
                    }
                }
            }
            matchedPhone = null;
            return false;
        }
    }
}
