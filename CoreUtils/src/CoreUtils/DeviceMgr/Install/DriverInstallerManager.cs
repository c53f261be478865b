/*
 * Installs drivers for a device by choosing an installer for each driver interface's file type,
 * then checks the result against the device property list returned by DeviceHelper. Before it
 * reads the device's adb driver state, the public Install polls once a second until DeviceHelper
 * reports that Windows has stopped installing drivers. BeginInstall and EndInstall run that same
 * Install through a delegate's asynchronous invoke, and EndInstall returns its result.
 */
namespace CoreUtils.DeviceMgr.Install
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    using Microsoft.Win32;

    using CoreUtils.Common;
    using CoreUtils.DeviceMgr.Model;
    using CoreUtils.DeviceMgr.Utility;
    
    public class DriverInstallerManager
    {
        /// <summary>
        /// Bound to the public Install(Device, Driver) overload; BeginInstall and EndInstall both
        /// go through it.
        /// </summary>
        private InstallDelegate installWorker;

        /// <summary>
        /// Handed unchanged to every installer created in the private Install.
        /// </summary>
        protected string driverPath;
        protected string workingDirectory;

        public DriverInstallerManager(string driverPath, string workingDirectory)
        {
            installWorker = new InstallDelegate(this.Install);
            this.driverPath = driverPath;
            this.workingDirectory = workingDirectory;
        }

        // ensure driver install finished avoiding call driver install again before this earlier one done.
        private bool EnsureWindowsDriverInstallFinished()
        {
            bool succ = false;

            try
            {
                // Polls with no timeout, so this blocks for as long as the check keeps returning
                // true; an exception from the check is logged and reported as false.
                while (DeviceHelper.GetIsWindowsInstallingDriver())
                {
                    succ = false;
                    Thread.Sleep(1000);
                }

                succ = true;
            }
            catch (Exception e)
            {
                LogEx.TRACE("[Driver]", e.Message + e.StackTrace);
                succ = false;
            }

            return succ;
        }

        /// <summary>
        /// With one interface, an Exe or Msi installer's success is accepted, and a failure can
        /// still be overturned when the device's adb driver state reads Installed. For any other
        /// type, such as Inf, the installer's result is ignored and only that state decides. With
        /// several interfaces, each is installed in turn with a wait after each, and only the final
        /// state check decides.
        /// </summary>
        public bool Install(Device device, Driver driver)
        {
            if (driver.DriverInterfaces.Count == 1)
            {
                DriverInterface driverInterface = driver.DriverInterfaces[0];
                bool driverInfoInstallResult = Install(device, driverInterface);

                FileExt ext = driverInterface.Ext;
                if (ext == FileExt.Exe || 
                    ext == FileExt.Msi)
                {
                    // A failed wait overrides even a successful installer result, which then still
                    // goes through the state check below.
                    if (!EnsureWindowsDriverInstallFinished())
                    {
                        driverInfoInstallResult = false;
                    }

                    if (!driverInfoInstallResult)
                    {
                        Dictionary<string, DeviceProperties> deviceProperties = DeviceHelper.GetDevicePropertiesList();
                        if (deviceProperties != null)
                        {
                            if (deviceProperties.ContainsKey(device.DeviceInstanceId))
                            {
                                DeviceProperties prop = deviceProperties[device.DeviceInstanceId];
                                if (prop.adbDriverState == DeviceProperties.CompatibleIdItem.DriverState.Installed)
                                {
                                    driverInfoInstallResult = true;
                                }
                            }
                        }
                    }

                    return driverInfoInstallResult;
                }
                else
                {
                    // A device with no instance id cannot be looked up in the property list, so it
                    // counts as failed.
                    if (device == null || device.DeviceInstanceId == null)
                    {
                        return false;
                    }

                    if (!EnsureWindowsDriverInstallFinished())
                    {
                        return false;
                    }

                    Dictionary<string, DeviceProperties> deviceProperties = DeviceHelper.GetDevicePropertiesList();
                    if (deviceProperties != null)
                    {
                        if (deviceProperties.ContainsKey(device.DeviceInstanceId)) 
                        {
                            DeviceProperties prop = deviceProperties[device.DeviceInstanceId];
                            if (prop.adbDriverState == DeviceProperties.CompatibleIdItem.DriverState.Installed)
                            {
                                return true;
                            }
                        }
                    }

                    return false;
                }
            }
            else
            {
                // Installer results and wait outcomes are discarded here; an empty
                // DriverInterfaces list goes straight to the state check.
                foreach (DriverInterface driverInterface in driver.DriverInterfaces)
                {
                    Install(device, driverInterface);
                    EnsureWindowsDriverInstallFinished();
                }

                Dictionary<string, DeviceProperties> deviceProperties = DeviceHelper.GetDevicePropertiesList();
                if (deviceProperties != null)
                {
                    if (deviceProperties.ContainsKey(device.DeviceInstanceId))
                    {
                        DeviceProperties prop = deviceProperties[device.DeviceInstanceId];
                        if (prop.adbDriverState == DeviceProperties.CompatibleIdItem.DriverState.Installed)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Creates a new installer for each interface, chosen by its Ext and given the manager's
        /// driver path and working directory.
        /// </summary>
        private bool Install(Device device, DriverInterface driverInterface)
        {
            DriverInstaller installer = null;
            switch (driverInterface.Ext)
            {
                case FileExt.Exe:
                    installer = new ExeDriverInstaller(driverPath, workingDirectory);
                    break;

                case FileExt.Inf:
                    installer = new InfDriverInstaller(driverPath, workingDirectory);
                    break;

                case FileExt.Msi:
                    installer = new MsiDriverInstaller(driverPath, workingDirectory);
                    break;
            }

            // An Ext other than Exe, Inf or Msi has no installer and counts as a failed install.
            bool result = installer != null && installer.Install(device, driverInterface);
            return result;
        }

        public IAsyncResult BeginInstall(Device device, Driver driver, 
            AsyncCallback callback, object state)
        {
            // Runs Install(device, driver) on a thread-pool thread through the delegate; callback
            // and state follow the usual IAsyncResult pattern.
            return installWorker.BeginInvoke(device, driver, callback, state);
        }

        public bool EndInstall(IAsyncResult ar)
        {
            // Blocks until the matching BeginInstall finishes and returns its result; an exception
            // thrown inside Install is rethrown here.
            return installWorker.EndInvoke(ar);
        }

        /// <summary>
        /// Checks the device's instance id through RegistryHelper.Exists.
        /// </summary>
        private bool DriverInfoFileExist(Device device)
        {
            return CoreUtils.DeviceMgr.Utility.RegistryHelper.Exists(device.DeviceInstanceId);
        }
    }
}
