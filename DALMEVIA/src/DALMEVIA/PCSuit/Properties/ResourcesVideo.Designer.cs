namespace DALMEVIA.PCSuit.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ResourcesVideo {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResourcesVideo() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DALMEVIA.PCSuit.Properties.ResourcesVideo", typeof(ResourcesVideo).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   查找类似 删除失败 的本地化字符串。
        /// </summary>
        internal static string Delete_Failed {
            get {
                return ResourceManager.GetString("Delete_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 失败 的本地化字符串。
        /// </summary>
        internal static string Edit_Failed {
            get {
                return ResourceManager.GetString("Edit_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 查询失败 的本地化字符串。
        /// </summary>
        internal static string Query_Failed {
            get {
                return ResourceManager.GetString("Query_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 文件已在列表中 %s 的本地化字符串。
        /// </summary>
        internal static string Video_Add_File_Exist_Format {
            get {
                return ResourceManager.GetString("Video_Add_File_Exist_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 添加文件失败 的本地化字符串。
        /// </summary>
        internal static string Video_Add_File_Failed {
            get {
                return ResourceManager.GetString("Video_Add_File_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 无法添加文件夹 的本地化字符串。
        /// </summary>
        internal static string Video_Add_Folder_Failed {
            get {
                return ResourceManager.GetString("Video_Add_Folder_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 分析任务失败 的本地化字符串。
        /// </summary>
        internal static string Video_Add_Task_Analyze_Failed {
            get {
                return ResourceManager.GetString("Video_Add_Task_Analyze_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正在分析 的本地化字符串。
        /// </summary>
        internal static string Video_Add_Task_Analyzing {
            get {
                return ResourceManager.GetString("Video_Add_Task_Analyzing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 任务已存在 的本地化字符串。
        /// </summary>
        internal static string Video_Add_Task_Existed {
            get {
                return ResourceManager.GetString("Video_Add_Task_Existed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 添加任务失败 的本地化字符串。
        /// </summary>
        internal static string Video_Add_Task_Failed {
            get {
                return ResourceManager.GetString("Video_Add_Task_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 AVI 的本地化字符串。
        /// </summary>
        internal static string Video_AVI {
            get {
                return ResourceManager.GetString("Video_AVI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 转码失败 的本地化字符串。
        /// </summary>
        internal static string Video_Convert_Error {
            get {
                return ResourceManager.GetString("Video_Convert_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 转码完成 的本地化字符串。
        /// </summary>
        internal static string Video_Converted {
            get {
                return ResourceManager.GetString("Video_Converted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 删除失败 的本地化字符串。
        /// </summary>
        internal static string Video_Delete_Failed {
            get {
                return ResourceManager.GetString("Video_Delete_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 删除任务失败 的本地化字符串。
        /// </summary>
        internal static string Video_Delete_Task_Failed {
            get {
                return ResourceManager.GetString("Video_Delete_Task_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 下载失败 的本地化字符串。
        /// </summary>
        internal static string Video_Download_Error {
            get {
                return ResourceManager.GetString("Video_Download_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 下载完成 的本地化字符串。
        /// </summary>
        internal static string Video_Downloaded {
            get {
                return ResourceManager.GetString("Video_Downloaded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正在下载 的本地化字符串。
        /// </summary>
        internal static string Video_Downloading {
            get {
                return ResourceManager.GetString("Video_Downloading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 更改失败 的本地化字符串。
        /// </summary>
        internal static string Video_Edit_Failed {
            get {
                return ResourceManager.GetString("Video_Edit_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 失败 的本地化字符串。
        /// </summary>
        internal static string Video_Failed {
            get {
                return ResourceManager.GetString("Video_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 获取失败 的本地化字符串。
        /// </summary>
        internal static string Video_Fetch_Failed {
            get {
                return ResourceManager.GetString("Video_Fetch_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 文件未找到 的本地化字符串。
        /// </summary>
        internal static string Video_File_Not_Found {
            get {
                return ResourceManager.GetString("Video_File_Not_Found", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 FLV 的本地化字符串。
        /// </summary>
        internal static string Video_FLV {
            get {
                return ResourceManager.GetString("Video_FLV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 导入失败 的本地化字符串。
        /// </summary>
        internal static string Video_Import_Failed {
            get {
                return ResourceManager.GetString("Video_Import_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 3GP 的本地化字符串。
        /// </summary>
        internal static string Video_M3GP {
            get {
                return ResourceManager.GetString("Video_M3GP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 合并失败 的本地化字符串。
        /// </summary>
        internal static string Video_Merge_Error {
            get {
                return ResourceManager.GetString("Video_Merge_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 合并完成 的本地化字符串。
        /// </summary>
        internal static string Video_Merged {
            get {
                return ResourceManager.GetString("Video_Merged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正在合并 的本地化字符串。
        /// </summary>
        internal static string Video_Merging {
            get {
                return ResourceManager.GetString("Video_Merging", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 MP4 的本地化字符串。
        /// </summary>
        internal static string Video_MP4 {
            get {
                return ResourceManager.GetString("Video_MP4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 MP4 (Libx264) 的本地化字符串。
        /// </summary>
        internal static string Video_MP4_Libx264 {
            get {
                return ResourceManager.GetString("Video_MP4_Libx264", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 MPEG4 的本地化字符串。
        /// </summary>
        internal static string Video_MPEG4 {
            get {
                return ResourceManager.GetString("Video_MPEG4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 新建 的本地化字符串。
        /// </summary>
        internal static string Video_New {
            get {
                return ResourceManager.GetString("Video_New", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 不存在 的本地化字符串。
        /// </summary>
        internal static string Video_Not_Existed {
            get {
                return ResourceManager.GetString("Video_Not_Existed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 无法传输 的本地化字符串。
        /// </summary>
        internal static string Video_NoTran {
            get {
                return ResourceManager.GetString("Video_NoTran", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 暂停失败 的本地化字符串。
        /// </summary>
        internal static string Video_Pause_Error {
            get {
                return ResourceManager.GetString("Video_Pause_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 暂停 的本地化字符串。
        /// </summary>
        internal static string Video_Paused {
            get {
                return ResourceManager.GetString("Video_Paused", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正在暂停 的本地化字符串。
        /// </summary>
        internal static string Video_Pausing {
            get {
                return ResourceManager.GetString("Video_Pausing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 拉起失败 的本地化字符串。
        /// </summary>
        internal static string Video_Pull_Failed {
            get {
                return ResourceManager.GetString("Video_Pull_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 移除任务失败 的本地化字符串。
        /// </summary>
        internal static string Video_Remove_Error {
            get {
                return ResourceManager.GetString("Video_Remove_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 移除任务完成 的本地化字符串。
        /// </summary>
        internal static string Video_Removed {
            get {
                return ResourceManager.GetString("Video_Removed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正在移除任务... 的本地化字符串。
        /// </summary>
        internal static string Video_Removing {
            get {
                return ResourceManager.GetString("Video_Removing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 等同于屏幕大小 的本地化字符串。
        /// </summary>
        internal static string Video_Resolution_AutoScreen {
            get {
                return ResourceManager.GetString("Video_Resolution_AutoScreen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 当前 的本地化字符串。
        /// </summary>
        internal static string Video_Resolution_Current {
            get {
                return ResourceManager.GetString("Video_Resolution_Current", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 自定义 的本地化字符串。
        /// </summary>
        internal static string Video_Resolution_Custom {
            get {
                return ResourceManager.GetString("Video_Resolution_Custom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 默认 的本地化字符串。
        /// </summary>
        internal static string Video_Resolution_Default {
            get {
                return ResourceManager.GetString("Video_Resolution_Default", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 高 的本地化字符串。
        /// </summary>
        internal static string Video_Resolution_High {
            get {
                return ResourceManager.GetString("Video_Resolution_High", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 低 的本地化字符串。
        /// </summary>
        internal static string Video_Resolution_Low {
            get {
                return ResourceManager.GetString("Video_Resolution_Low", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 中 的本地化字符串。
        /// </summary>
        internal static string Video_Resolution_Middle {
            get {
                return ResourceManager.GetString("Video_Resolution_Middle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 分辨率需为数字 的本地化字符串。
        /// </summary>
        internal static string Video_Resolution_Not_integer {
            get {
                return ResourceManager.GetString("Video_Resolution_Not_integer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 开始失败 的本地化字符串。
        /// </summary>
        internal static string Video_Resume_Error {
            get {
                return ResourceManager.GetString("Video_Resume_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 继续 的本地化字符串。
        /// </summary>
        internal static string Video_Resumed {
            get {
                return ResourceManager.GetString("Video_Resumed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正在开始 的本地化字符串。
        /// </summary>
        internal static string Video_Resuming {
            get {
                return ResourceManager.GetString("Video_Resuming", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 RMVB 的本地化字符串。
        /// </summary>
        internal static string Video_RMVB {
            get {
                return ResourceManager.GetString("Video_RMVB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 选择视频 的本地化字符串。
        /// </summary>
        internal static string Video_Select_File {
            get {
                return ResourceManager.GetString("Video_Select_File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 选择视频文件夹 的本地化字符串。
        /// </summary>
        internal static string Video_Select_Folder {
            get {
                return ResourceManager.GetString("Video_Select_Folder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 开始失败 的本地化字符串。
        /// </summary>
        internal static string Video_Start_Task_Failed {
            get {
                return ResourceManager.GetString("Video_Start_Task_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 停止失败 的本地化字符串。
        /// </summary>
        internal static string Video_Stop_Error {
            get {
                return ResourceManager.GetString("Video_Stop_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 停止任务失败 的本地化字符串。
        /// </summary>
        internal static string Video_Stop_Task_Failed {
            get {
                return ResourceManager.GetString("Video_Stop_Task_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 已停止 的本地化字符串。
        /// </summary>
        internal static string Video_Stopped {
            get {
                return ResourceManager.GetString("Video_Stopped", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正在停止 的本地化字符串。
        /// </summary>
        internal static string Video_Stopping {
            get {
                return ResourceManager.GetString("Video_Stopping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 传输失败 的本地化字符串。
        /// </summary>
        internal static string Video_Transfer_Error {
            get {
                return ResourceManager.GetString("Video_Transfer_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 传输失败 SD卡未查找到 的本地化字符串。
        /// </summary>
        internal static string Video_Transfer_NoSDCard {
            get {
                return ResourceManager.GetString("Video_Transfer_NoSDCard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 传输完成 的本地化字符串。
        /// </summary>
        internal static string Video_Transferred {
            get {
                return ResourceManager.GetString("Video_Transferred", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 正在传输 的本地化字符串。
        /// </summary>
        internal static string Video_Transferring {
            get {
                return ResourceManager.GetString("Video_Transferring", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 更新任务失败 的本地化字符串。
        /// </summary>
        internal static string Video_Update_Task_Failed {
            get {
                return ResourceManager.GetString("Video_Update_Task_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 等待 的本地化字符串。
        /// </summary>
        internal static string Video_Waiting {
            get {
                return ResourceManager.GetString("Video_Waiting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 WMP 的本地化字符串。
        /// </summary>
        internal static string Video_WMV {
            get {
                return ResourceManager.GetString("Video_WMV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 x 的本地化字符串。
        /// </summary>
        internal static string Video_x {
            get {
                return ResourceManager.GetString("Video_x", resourceCulture);
            }
        }

        internal static string Video_Converting
        {
            get
            {
                return ResourceManager.GetString("Video_Converting", resourceCulture);
            }
        }
    }
}
