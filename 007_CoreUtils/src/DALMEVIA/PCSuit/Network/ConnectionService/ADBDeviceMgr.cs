using System;
using System.Collections.Generic;
using System.Net.Sockets;
using DALMEVIA.PCSuit.Network.ADB;

namespace DALMEVIA.PCSuit.Network.ConnectionService
{
    /// <summary>
    /// Implements IDeviceMgr over the USB debugging link by forwarding each call to the shared
    /// AdbService instance; it holds no state of its own beyond that reference.
    /// </summary>
    internal class ADBDeviceMgr : IDeviceMgr
    {
        private AdbService mAdb;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<DeviceInfo> GetAvailableDevices()
        {
            return mAdb.GetAvailableDevices();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Install(string pkg, bool overwrite, bool isToSdcard)
        {
            // Collapses the detailed install state to a bool, so every outcome other than SUCCESS
            // reads as false; call GetError for the reason.
            return mAdb.Install(pkg, overwrite, isToSdcard) == INSTALL_STATE.SUCCESS;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool BeginInstall(string pkg, bool overwrite, bool isToSdcard, EventHandler<InstallResult> handler)
        {
            // The result is delivered later through the handler; EndInstall is the matching call
            // for this asynchronous install.
            return mAdb.BeginInstall(pkg, overwrite, isToSdcard, handler);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void EndInstall()
        {
            mAdb.EndInstall();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool UnInstall(string pkg)
        {
            return mAdb.UnInstall(pkg);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool StartUp(string intent)
        {
            return mAdb.StartUp(intent);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Push(string local, string remote)
        {
            return mAdb.Push(local, remote);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Pull(string local, string remote)
        {
            return mAdb.Pull(local, remote);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool CheckRootPermission()
        {
            return mAdb.CheckRootPermission();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string Execute(string cmd)
        {
            // Passes true as the second Execute argument, while PreHeatAdb passes false, so the
            // two calls are handled differently by AdbService.
            return mAdb.Execute(cmd, true);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string PreHeatAdb()
        {
            // Sends start-server so the adb server is already running before the first device
            // query.
            return mAdb.Execute("start-server", false);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Reset()
        {
            // Kills the adb processes instead of resetting any state held here, so the next call
            // depends on adb starting again.
            mAdb.KillADBs();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetError()
        {
            return mAdb.Error;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool SetWorkDevice(string device)
        {
            return mAdb.SetWorkDevice(device);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DeviceInfo.STATE GetWorkDeviceState()
        {
            return mAdb.GetWorkDeviceState();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GetWorkDevice()
        {
            return mAdb.GetWorkDevice();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GetModelBrand(string adbName, ref string model, ref string brand)
        {
            // Fills model and brand in place through the ref parameters rather than returning
            // them.
            mAdb.GetModelBrand(adbName, ref model, ref brand);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ADBDeviceMgr()
        {
            // Every ADBDeviceMgr shares this one AdbService, so a work device set through one
            // instance is visible through all of them.
            mAdb = AdbService.Instance;
        }
    }
}
