using CoreUtils.DeviceMgr.Model;

namespace CoreUtils.DeviceMgr.Install
{
    /// <summary>
    /// 公共通过一个回调接口来处理安装问题（PC端）
    /// </summary>
    /// <param name="device">当前要安装的设备</param>
    /// <param name="driver">当前要安装的驱动</param>
    /// <returns>安装是否成功</returns>
    public delegate bool InstallDelegate(Device device, Driver driver);
}
