namespace CoreUtils.DeviceMgr
{
	/// <summary>
	/// Members take implicit values in declaration order, with None as 0, the default. Inserting or
	/// moving a member renumbers every later one. The states do not run one phase after another:
	/// StartUnzipDriver is 9 and UnzipDriver is 14, with the ADB download states between them.
	/// Numeric ranges therefore cannot group states by phase.
	/// </summary>
	public enum InstallState
	{
		/// <summary>
		/// 空
		/// </summary>
		None,
		/// <summary>
		/// 开始更新映射表
		/// </summary>
		StartUpdateMapFile,
		/// <summary>
		/// 已映射设备表
		/// </summary>
		UpdateMapFile,
		/// <summary>
		/// 完成更新映射表
		/// </summary>
		FinishUpdateMapFile,
		/// <summary>
		/// 更新映射表出错
		/// </summary>
		ErrorUpdateMapFile,
		/// <summary>
		/// 开始下载驱动
		/// </summary>
		StartDownloadDriver,
		/// <summary>
		/// 下载驱动中
		/// </summary>
		DownloadDriver,
		/// <summary>
		/// 完成下载驱动
		/// </summary>
		FinishDownloadDriver,
		/// <summary>
		/// 下载驱动出错
		/// </summary>
		ErrorDownloadDriver,
		/// <summary>
		/// 开始解压驱动
		/// </summary>
		StartUnzipDriver,
		/// <summary>
		/// 开始下载ADB
		/// </summary>
		StartDownloadADB,
		/// <summary>
		/// 下载ADB
		/// </summary>
		DownloadADB,
		/// <summary>
		/// 完成下载ADB
		/// </summary>
		FinishDownloadADB,
		/// <summary>
		/// 下载ADB出错
		/// </summary>
		ErrorDownloadADB,
		/// <summary>
		/// 正在解压驱动
		/// </summary>
		UnzipDriver,
		/// <summary>
		/// 解压驱动完成
		/// </summary>
		FinishUnzipDriver,
		/// <summary>
		/// 解压驱动出错
		/// </summary>
		ErrorUnzipDriver,
		/// <summary>
		/// 开始解压ADB
		/// </summary>
		StartUnzipADB,
		/// <summary>
		/// 正在解压ADB
		/// </summary>
		UnzipADB,
		/// <summary>
		/// 解压ADB完成
		/// </summary>
		FinishUnzipADB,
		/// <summary>
		/// 解压ADB出错
		/// </summary>
		ErrorUnzipADB,
		/// <summary>
		/// 开始安装驱动
		/// </summary>
		StartInstallDriver,
		/// <summary>
		/// 安装驱动
		/// </summary>
		InstallDriver,
		/// <summary>
		/// 安装驱动完成
		/// </summary>
		FinishInstallDriver,
		/// <summary>
		/// 安装驱动出错
		/// </summary>
		ErrorInstallDriver,
		/// <summary>
		/// 开始搜索CP服务
		/// </summary>
		StartSearchCP,
		/// <summary>
		/// 搜索CP服务完成
		/// </summary>
		FinishSearchCP,
		/// <summary>
		/// 搜索CP服务出错
		/// </summary>
		ErrorSearchCP,
		/// <summary>
		/// 驱动已装好，手机未打开USB调试
		/// </summary>
		USB_NODEBUG,
	}
}
