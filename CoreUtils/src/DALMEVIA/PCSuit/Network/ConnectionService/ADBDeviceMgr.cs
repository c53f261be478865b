/*
 * Adapts the shared ADB service to the IDeviceMgr interface, so callers can drive a device over
 * ADB without using AdbService directly. The constructor takes AdbService.Instance, and every
 * method then forwards its arguments to that object and returns its answer. Only a few methods
 * reshape the call: Install turns the service's install state into a bool, Execute and PreHeatAdb
 * pass a fixed flag, and PreHeatAdb also fixes the command.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using DALMEVIA.PCSuit.Network.ADB;

namespace DALMEVIA.PCSuit.Network.ConnectionService
{
    internal class ADBDeviceMgr : IDeviceMgr
    {
        /// <summary>
        /// Assigned only in the constructor and dereferenced by every method.
        /// </summary>
        private AdbService mAdb;

        public List<DeviceInfo> GetAvailableDevices()
        {
            return mAdb.GetAvailableDevices();
        }

        public bool Install(string pkg, bool overwrite, bool isToSdcard)
        {
            // Any INSTALL_STATE other than SUCCESS becomes false, so the return value cannot tell
            // callers which failure occurred.
            return mAdb.Install(pkg, overwrite, isToSdcard) == INSTALL_STATE.SUCCESS;
        }

        public bool BeginInstall(string pkg, bool overwrite, bool isToSdcard, EventHandler<InstallResult> handler)
        {
            return mAdb.BeginInstall(pkg, overwrite, isToSdcard, handler);
        }

        public void EndInstall()
        {
            mAdb.EndInstall();
        }

        public bool UnInstall(string pkg)
        {
            return mAdb.UnInstall(pkg);
        }

        public bool StartUp(string intent)
        {
            return mAdb.StartUp(intent);
        }

        public bool Push(string local, string remote)
        {
            return mAdb.Push(local, remote);
        }

        public bool Pull(string local, string remote)
        {
            return mAdb.Pull(local, remote);
        }

        public bool CheckRootPermission()
        {
            return mAdb.CheckRootPermission();
        }

        public string Execute(string cmd)
        {
            // Passes true as the service's second argument, where PreHeatAdb passes false.
            return mAdb.Execute(cmd, true);
        }

        public string PreHeatAdb()
        {
            // Always sends the fixed command "start-server", with false as the flag.
            return mAdb.Execute("start-server", false);
        }

        public void Reset()
        {
            // Reset does nothing except ask the service to kill its ADB processes.
            mAdb.KillADBs();
        }

        public string GetError()
        {
            return mAdb.Error;
        }

        public bool SetWorkDevice(string device)
        {
            return mAdb.SetWorkDevice(device);
        }

        public DeviceInfo.STATE GetWorkDeviceState()
        {
            return mAdb.GetWorkDeviceState();
        }

        public string GetWorkDevice()
        {
            return mAdb.GetWorkDevice();
        }

        public void GetModelBrand(string adbName, ref string model, ref string brand)
        {
            mAdb.GetModelBrand(adbName, ref model, ref brand);
        }

        public ADBDeviceMgr()
        {
            mAdb = AdbService.Instance;
        }
    }
}
