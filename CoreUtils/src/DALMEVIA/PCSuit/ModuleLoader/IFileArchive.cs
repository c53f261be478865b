namespace DALMEVIA.PCSuit.ModuleLoader
{
    /// <summary>
    /// 压缩包结构
    /// --|root
    ///   |--  meta.properties ( UID=com.example.test )
    ///   |--  manifest.properties  ( CATEGORY=知识百科 , NAME=试用  ... )
    ///   |--  logo.png ( 插件的图片)
    /// 
    /// meta 包含了插件的核心信息：
    /// 比如插件的唯一编号，这个编号由内部人员统一定义
    /// </summary>
    public interface IFileArchive
    {
        /// <summary>
        /// Extracts a plugin archive laid out as described above into destPath and reports success
        /// as a bool.
        /// </summary>
        bool Unarchive(string archiveFilePath, string destPath);
    }
}
