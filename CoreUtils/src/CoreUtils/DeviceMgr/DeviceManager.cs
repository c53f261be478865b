/*
 * Keeps one shared device-mapping table and uses it to identify phones and storage devices. It
 * also ties storage and CD-ROM devices to the Android phone they belong to. The first GetInstance
 * call loads the newest validated table from the device directory, or else the bundled local file.
 * It then checks the server's copy in the background. When the server copy is newer, it is
 * downloaded to the temp directory, test-loaded, copied over the newest file and swapped in as the
 * live table. The search methods pass their calls to whatever table is loaded at that moment,
 * while the Cluster overloads work only from the Windows device tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using CoreUtils.Common;
using CoreUtils.DeviceMgr.DTable;
using CoreUtils.DeviceMgr.Exception;
using CoreUtils.DeviceMgr.Model;
using CoreUtils.DeviceMgr.Utility;
using CoreUtils.DeviceMgr.Install;
using CoreUtils.Network.Protocols;

using DALMEVIA.PCSuit.Downloading;

namespace CoreUtils.DeviceMgr
{
	public class DeviceManager
	{
        /// <summary>
        /// Used as a path relative to the working directory for the bundled fallback table, and as
        /// the file name inside the temp and device directories.
        /// </summary>
        private const string LOCAL_STATIC_MAP_FILE = "dt.fenvilia";      //本地设备映射库
        private const string DEVICE_TABLE_PATH = "http://static.devicemap.example/files/dt/v{0}/dt.fenvilia"; //设备映射库

		//用于设备上传下载的临时目录
		private static string TEMP_PATH = Config.GetExternalTempPath();
		private static string DEVICE_PATH = Config.GetExternalDevicePath();

		/// <summary>
		/// The download lands here first, so a partial or broken file never overwrites the
		/// validated copy.
		/// </summary>
		private static string TMP_STATIC_MAP_FILE = Path.Combine(TEMP_PATH, LOCAL_STATIC_MAP_FILE);	//临时静态设备映射文件
		/// <summary>
		/// Read first at start-up, and replaced only after a downloaded file has loaded without
		/// error.
		/// </summary>
		private static string NEWEST_STATIC_MAP_FILE = Path.Combine(DEVICE_PATH, LOCAL_STATIC_MAP_FILE);//最新静态设备映射库

        //本地设备映射库的文件修改时间
        private DateTime localLastModifyTime;

		/// <summary>
		/// Null when neither file could be loaded. The download listener replaces it from another
		/// thread once a newer table has been validated.
		/// </summary>
		private DeviceTable mDTable;

        /// <summary>
        /// Exists only so the constructor can run CheckMapFile asynchronously through BeginInvoke.
        /// </summary>
        private delegate bool ChekFileExistDelegate();
                
        #region 单例模式
        /// <summary>
        /// 内部引用
        /// </summary>
        static DeviceManager mInstance = null;

        /// <summary>
        /// 获取单例
        /// </summary>
        /// <returns></returns>
        public static DeviceManager GetInstance()
        {
            // Created on the first call, so that call pays for loading the table and starts the
            // server check.
            if (mInstance == null)
            {
                mInstance = new DeviceManager();
            }
            return mInstance;
        }
        #endregion

        private DeviceManager()
        {
            try
            {
                mDTable = DeviceTable.Load(NEWEST_STATIC_MAP_FILE);
                localLastModifyTime = File.GetLastWriteTime(NEWEST_STATIC_MAP_FILE);
            }
            catch
            {
                try
                {
                    // Relative path, so it is resolved against the process's current directory,
                    // not DEVICE_PATH.
                    mDTable = DeviceTable.Load(LOCAL_STATIC_MAP_FILE);
                    localLastModifyTime = File.GetLastWriteTime(LOCAL_STATIC_MAP_FILE);
                }
                catch (System.Exception ex)
                {
                    // No table yet: CheckMapFile below fetches the newest one.
                    CoreUtils.Common.LogEx.ERROR("[General]", ex.Message);
                }
            }
            finally { 
                // Runs after both attempts. MinValue makes any Last-Modified time from the server
                // count as newer, so a missing table always leads to a download attempt.
                if (mDTable == null){
                    localLastModifyTime = DateTime.MinValue;
                }
            }
            ChekFileExistDelegate checkMapFile = new ChekFileExistDelegate(CheckMapFile);
            // CheckMapFile runs on a thread-pool thread and the constructor does not wait.
            // Searches made before the download completes use the table loaded above, or hit a
            // null table.
            checkMapFile.BeginInvoke(null, null);
        }
                
        /// <summary>
        /// 检查设备映射文件
        /// </summary>
        /// <returns></returns>
        private Boolean CheckMapFile()
        {
            string url = GetMapFileUrl();
            LogEx.TRACE("[HTTP]", "Check DeviceMap server file time");
            Downloader.RemoteFileInfo remoteFile = new Downloader.RemoteFileInfo();
            try
            {
                // A failed request or a null response ends the check with false. The current table
                // stays in use and nothing is retried.
                remoteFile.HttpResponse = HttpService.GetHttpResponse(url);
            }
            catch (System.Exception e)
            {
                DownloadLog.E(" GetHttpResponse error: " + e.Message);
                LogEx.TRACE("[HTTP]", "No need to update DeviceMap");
                return false;
            }
            if (remoteFile.HttpResponse == null) {
                DownloadLog.E("remoteFile.HttpResponse == null ");
                LogEx.TRACE("[HTTP]", "No need to update DeviceMap");
                return false;
            }
            
            remoteFile.LastModified = remoteFile.HttpResponse.LastModified;
            LogEx.TRACE("[HTTP]", string.Format("The DeviceMap ServerTime is {0}", remoteFile.LastModified));
            // Example: the local file was written on day 1 and the server reports day 3. The
            // server copy is newer, so it is downloaded. If the server also reports day 1, nothing
            // happens.
            if (remoteFile.LastModified > this.localLastModifyTime)
            {
                //下载服务器上较新的设备映射库
                DownloadNewMapFile();
                // True means a download was started, not that the table was replaced. The
                // replacement happens later in the state listener.
                return true;
            }
            LogEx.TRACE("[HTTP]", "No need to update DeviceMap");
            return false;
        }
        

        /// <summary>
        /// 下载新映射库
        /// </summary>
        private void DownloadNewMapFile()
        {
            // Clears any leftover file from an earlier run before downloading to the same path.
            if (File.Exists(TMP_STATIC_MAP_FILE))
            {
                File.Delete(TMP_STATIC_MAP_FILE);
            }
            Downloader downloader = new Downloader(GetMapFileUrl(), TMP_STATIC_MAP_FILE);
            downloader.StateListener += (sender, e) =>
            {
                //下载文件成功的时候，进行复制
                if (sender != null)
                {
                    Downloader source = sender as Downloader;
                    // The listener may fire for several states. Only FINISHED leads to validation
                    // and copying.
                    if (source.State == DownloadState.FINISHED)
                    {
                        Boolean hasValue = true;
                        try
                        {
                            //加载下载的设备映射库，检查是否出错
                            DeviceTable.Load(TMP_STATIC_MAP_FILE);
                        }
                        catch
                        {
                            hasValue = false;
                        }
                        if (hasValue)
                        {
                            try
                            {
                                // Overwrites the newest file, then reloads from that copy so the
                                // live table matches what will be read on the next start. Copy or
                                // load errors are swallowed, leaving the previous table in place.
                                File.Copy(TMP_STATIC_MAP_FILE, NEWEST_STATIC_MAP_FILE, true);
                                mDTable = DeviceTable.Load(NEWEST_STATIC_MAP_FILE);
                            }
                            catch { }
                        }
                    }
                }
            };
            //开始进行异步下载
            downloader.Start();
        }
        
        /// <summary>
        /// 获取最新设备映射库URL
        /// </summary>
        private static string GetMapFileUrl()
        {
            // Fills {0} with 3, so this always yields the same fixed URL.
            return string.Format(DEVICE_TABLE_PATH, 3);
        }


        /// <summary>
        /// 查询手机信息
        /// </summary>
        /// <param name="deviceId">设备信息</param>
        /// <param name="device">输出设备</param>
        /// <returns>是否找到</returns>
        public bool SearchPhone(string deviceId, out Device device)
        {
            device = null;
            try
            {
                // Any exception, including one from a null table, is logged with the id and
                // reported as not found.
                return mDTable.SearchPhone(deviceId, out device);
            }
            catch {
                CoreUtils.Common.LogEx.ERROR("[General]", string.Format("Search Phone Error:{0}", deviceId));
                return false;
            }
        }

        /// <summary>
        /// 查询存储设备信息
        /// </summary>
        /// <param name="deviceId">设备信息</param>
        /// <param name="device">输出设备</param>
        /// <returns>是否找到</returns>
        public bool SearchStorage(string deviceId, bool isGetCdRom, out Device device)
        {
            device = null;
            try
            {
                // The CD-ROM branch builds the device straight from the id and never consults the
                // table.
                if (isGetCdRom)
                {
                    device = new CdRom(deviceId);
                    return false;
                }
                else
                {
                    return mDTable.SearchStorage(deviceId, out device);
                }
            }
            catch {
                CoreUtils.Common.LogEx.ERROR("[General]", string.Format("Search Storage Error:{0}", deviceId));
            }
            return false;
        }

        /// <summary>
        /// 后期查询
        /// </summary>
        /// <param name="modal">待匹配型号</param>
        /// <param name="device">设备</param>
        public void PostSearch(string modal, ref Device device)
        {
            // Unlike SearchPhone and SearchStorage, this call has no try/catch, so exceptions from
            // the table reach the caller.
            mDTable.PostSearch(modal, ref device);
        }

        /// <summary>
        /// 根据Model查询信息
        /// </summary>
        /// <param name="modal"></param>
        /// <param name="device"></param>
        /// <returns></returns>
        public bool ModalSearch(string modal, out Device device)
        {
            return mDTable.ModalSearch(modal, out device);
        }

        public Device GenerateDevice(string productId)
        {
            try
            {
                // Failures are logged and turned into a null device, not thrown.
                return mDTable.GenerateDevice(productId);
            }
            catch {
                CoreUtils.Common.LogEx.ERROR("[General]", string.Format("GenerateDevice Error:{0}", productId));
                return null;
            }
        }

        /// <summary>
        /// SD卡与手机归并
        /// </summary>
        /// <param name="phones"></param>
        /// <param name="storage"></param>
        /// <returns></returns>
        public bool Cluster(List<AndroidPhone> phones, UsbStorage storage, out AndroidPhone matchedPhone)
        {
            //首先用DeviceInstancePath匹配，若匹配，直接返回
            DeviceEnumerator catalog = DeviceHelper.GetDeviceEnumerator(storage.DeviceInstanceId);

            // The enumerator prefix of the storage's instance id decides the matching rule.
            // Enumerators other than WPD, USBSTOR and USB never match.
            if (catalog == DeviceEnumerator.WPD)
            {
                foreach (AndroidPhone phone in phones)
                {
                    // Substring test: a WPD storage id that embeds the phone's device name belongs
                    // to that phone. The first phone in list order that matches wins.
                    if (storage.DeviceInstanceId.Contains(phone.DeviceName))
                    {
                        matchedPhone = phone;
                        phone.SDCard = storage;
                        return true;
                    }
                }
            }
            else if (catalog == DeviceEnumerator.USBSTOR)
            {
                // A single snapshot of device properties serves every phone in this loop.
                Dictionary<string, DeviceProperties> properties = DeviceHelper.GetDevicePropertiesList();

                foreach (AndroidPhone phone in phones)
                {
                    DeviceProperties prop;
                    // A phone with no entry leaves prop null and is skipped.
                    properties.TryGetValue(phone.DeviceInstanceId, out prop);
                    if (prop != null)
                    {
                        List<DeviceProperties.CompatibleIdItem> compList = prop.compatibleIdList;
                        if(compList != null)
                        {
                            List<string> massStorageList = new List<string>();
                            foreach (DeviceProperties.CompatibleIdItem item in compList)
                            {
                                if (item.classType == DeviceProperties.CompatibleIdItem.ClassType.MassStorage)
                                {
                                    // Collects the phone's mass-storage compatible-id instances.
                                    // The storage must be a child of one of these, not of the
                                    // phone itself.
                                    massStorageList.Add(item.instanceId);
                                }
                            }
                            
                            foreach(string instanceId in massStorageList)
                            {
                                List<string> children = DeviceHelper.GetChildren(instanceId);
                                // Direct membership in the child list. A phone with no
                                // mass-storage entries cannot match here.
                                if (children.Contains(storage.DeviceInstanceId))
                                {
                                    matchedPhone = phone;
                                    phone.SDCard = storage;
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            else if (catalog == DeviceEnumerator.USB)
            {
                foreach (AndroidPhone phone in phones)
                {
                    // For plain USB storage, the storage must be a direct child of the phone's own
                    // instance.
                    List<string> children = DeviceHelper.GetChildren(phone.DeviceInstanceId);
                    if (children.Contains(storage.DeviceInstanceId))
                    {
                        matchedPhone = phone;
                        phone.SDCard = storage;
                        return true;
                    }
                }
            }

            // Reached when the enumerator is unrecognised, the phone list is empty, or no phone
            // matched. SDCard stays unchanged on every phone.
            matchedPhone = null;
            return false;
        }

        /// <summary>
        /// 光驱与手机归并
        /// </summary>
        /// <param name="phones"></param>
        /// <param name="cdrom"></param>
        /// <returns></returns>
        public bool Cluster(List<AndroidPhone> phones, CdRom cdrom, out AndroidPhone matchedPhone)
        {
            //首先用DeviceInstancePath匹配，若匹配，直接返回
            DeviceEnumerator catalog = DeviceHelper.GetDeviceEnumerator(cdrom.DeviceInstanceId);

            // For CD-ROMs, both WPD and USBSTOR ids use the device-name substring test, where
            // storage devices under USBSTOR use a walk through mass-storage children instead.
            if (catalog == DeviceEnumerator.WPD || catalog == DeviceEnumerator.USBSTOR)
            {
                foreach (AndroidPhone phone in phones)
                {
                    // The first phone in list order whose device name appears in the CD-ROM's
                    // instance id is taken, and its CdRom is set.
                    if (cdrom.DeviceInstanceId.Contains(phone.DeviceName))
                    {
                        matchedPhone = phone;
                        phone.CdRom = cdrom;
                        return true;
                    }
                }
            }
            else if (catalog == DeviceEnumerator.USB)
            {
                foreach (AndroidPhone phone in phones)
                {
                    // The CD-ROM must be a direct child of the phone's instance in the device
                    // tree.
                    List<string> children = DeviceHelper.GetChildren(phone.DeviceInstanceId);
                    if (children.Contains(cdrom.DeviceInstanceId))
                    {
                        matchedPhone = phone;
                        phone.CdRom = cdrom;
                        return true;
                    }
                }
            }

            // No match leaves every phone's CdRom unchanged and returns a null phone.
            matchedPhone = null;
            return false;
        }

	}
}
