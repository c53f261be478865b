/*
 * Contract for building the byte payloads of device commands: system queries, service control, app
 * install and uninstall, SMS, contact photos, thumbnails, e-books, MMS and FTP. Each Build method
 * takes its arguments plus a message ID passed by ref, so an implementation can read and update
 * the caller's counter while it stamps the command. The CreateSubTable overloads turn plain
 * values, name and value arrays, or a DataTable into bytes. RemoveNullValues takes the key, value
 * and type arrays by ref, so an implementation can hand back replacement arrays.
 */
using System.Collections.Generic;
using System.Data;

namespace CoreUtils.Network.ConnectionService
{
    /// <summary>
    /// 创建各种指令的对象
    /// </summary>
    public interface ICmdDataTableBuildService
    {
        /// <summary>
        /// 通知消息
        /// </summary>
        byte[] BuildSystemNotificationCmd(ref int messageID);

        /// <summary>
        /// 请求系统信息，如内存剩余、SD卡剩余
        /// </summary>
        byte[] BuildRequestSystemInfoCmd(ref int messageID);

        /// <summary>
        /// 退出进程命令
        /// </summary>
        byte[] BuildStopServiceCmd(ref int messageID);

        //清理日志指令
        byte[] BuildLogCleanCommand(ref int messageID);

        /// <summary>
        /// 安装应用程序
        /// </summary>
        byte[] BuildApkInstallCmd(string path, ref int messageID);
        
        /// <summary>
        /// 卸载应用程序
        /// </summary>
        byte[] BuildApkUnInstallCmd(string packageName, ref int messageID);

        /// <summary>
        /// 卸载手机系统应用程序
        /// </summary>
        byte[] BuildUnInstallSystemApkCmd(Dictionary<string,string> packagePath, ref int messageID);


        /// <summary>
        /// 扫描SD卡
        /// </summary>
        byte[] BuildScanSDCardFileCmd(string filePath, ref int messageID);

        /// <summary>
        /// 设置壁纸
        /// </summary>
        byte[] BuildSetWallpaperCmd(string path, ref int messageID);
        /// <summary>
        /// Thumbnails are requested by an ID list; the image variant also takes an array of paths.
        /// </summary>
        byte[] BuildGetVideoThumbnailCmd(string[] ids, ref int messageID);
        byte[] BuildGetImageThumbnailCmd(string[] ids,string[] paths,ref int messageID);
        /// <summary>
        /// Besides the single address, a send carries a batch address list and a flag marking the
        /// first message of a batch.
        /// </summary>
        byte[] BuildSMSSendCmd(string address, bool isFirstofBatch, string body, string thread_id, 
                 string anotherSmsServiceName, string[] batchAddress, ref int messageID);

        /// <summary>
        /// A resend takes an existing message id in place of the batch fields.
        /// </summary>
        byte[] BuildSMSReSendCmd(string id, string address, string body, string thread_id, string anotherSmsServiceName,
                 ref int messageID);


        /// <summary>
        /// 设置联系人头像
        /// </summary>
        byte[] BuildSetPhotoCmd(string peopleId, byte[] photo, ref int messageID);


        /// <summary>
        /// 获取应用程序列表
        /// </summary>
        byte[] BuildGetAppsCmd(bool isRequestSystemApp, ref int messageID);

        
        /// <summary>
        /// 获取电子书列表
        /// </summary>
        byte[] BuildGetEBooksCmd(string[] scanDirectory, string[] extensions, ref int messageID);


        /// <summary>
        /// 修改电子书的路径
        /// </summary>
        byte[] BuildEditEBookItemCmd(string sourPath, string newPath, ref int messageID);


        /// <summary>
        /// 获取彩信列表
        /// </summary>
        byte[] BuildGetMMSCmd(ref int messageID);

        /// <summary>
        /// 开启FTP服务
        /// </summary>
        byte[] BuildStartFtpServerCmd(ref int messageID);

        /// <summary>
        /// 停止FTP服务
        /// </summary>
        byte[] BuildStopFtpServerCmd(ref int messageID);

        /// <summary>
        /// 删除电子书
        /// </summary>
        byte[] BuildDeleteEBookItemCmd(string[] sourPath, ref int messageID);
        
        /// <summary>
        /// 创建子表
        /// </summary>
        byte[] CreateSubTable(string[] values);
        byte[] CreateSubTable(string[] names, string[] values);
        byte[] CreateSubTable(DataTable dt);

        //去除为空的键值
        void RemoveNullValues(ref string[] keys, ref string[] values, ref string[] dataTypes);
    }
}
