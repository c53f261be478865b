/*
 * Install outcome codes and a device-manager contract: pick a work device, install, uninstall or
 * start packages, copy files both ways, run commands, and read back state, model, brand and
 * errors.
 */
using System;
using System.Collections.Generic;

namespace DALMEVIA.PCSuit.Network.ConnectionService
{
    /// <summary>
    /// Install outcomes; the interface's own Install and BeginInstall methods report only a bool.
    /// </summary>
    public enum INSTALL_STATE
    {
        ALREADY_EXISTS,
        SUCCESS,
        NOFILE,
        CANCEL,
        TIMEOUT,
        FAIL
    }

    public interface IDeviceMgr
    {
        List<DeviceInfo> GetAvailableDevices();
        bool Install(string pkg, bool overwrite, bool isToSdcard);

        /// <summary>
        /// 增加指定句柄的安装方式
        /// <param name="pkg">升级支付路径</param>
        /// <param name="overwrite">覆盖标识</param>
        /// <param name="isToSdcard">是否安装到SD卡</param>
        /// <param name="handler">指定句柄</param>
        /// </summary>
        bool BeginInstall(string pkg,bool overwrite,bool isToSdcard,EventHandler<InstallResult> handler);
        void EndInstall();
        /// <summary>
        /// 调用卸载程序
        /// </summary>
        bool UnInstall(string pkg);  // uninstall.apk
        bool StartUp(string intent);
        /// <summary>
        /// Push and Pull both take the local path first and the remote path second.
        /// </summary>
        bool Push(string local, string remote);
        bool Pull(string local, string remote);
        bool SetWorkDevice(string device);
        /// <summary>
        /// 检查设备端的root权限
        /// </summary>
        /// <returns>检查结果</returns>
        bool CheckRootPermission();
        /// <summary>
        /// 命令操作
        /// </summary>
        /// <param name="cmd">命令</param>
        /// <returns>操作结果</returns>
        string Execute(string cmd);
        string PreHeatAdb();
        void Reset();
        /// <summary>
        /// 获取当前操作失败的原因
        /// </summary>
        string GetError();
        DeviceInfo.STATE GetWorkDeviceState();
        string GetWorkDevice();
        /// <summary>
        /// Results come back through the ref parameters, so callers must pass string variables that
        /// are already assigned.
        /// </summary>
        void GetModelBrand(string adbName, ref string model, ref string brand);
        

    }
}
