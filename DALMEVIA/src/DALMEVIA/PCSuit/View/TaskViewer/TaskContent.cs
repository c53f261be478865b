using System;

namespace DALMEVIA.PCSuit.View.TaskViewer
{
    public class TaskContent : ICloneable
    {
        public enum Type
        {
            Local,
            Network,
            NotSet,
            // The same two sources under the names each task owner uses; a resumable
            // (downloaded) task is a network one.
            File = Local, FILE = Local, Android = Local, LocalFile = Local, TYPE_MUSIC_LOCAL = Local,
            music_local_to_device = Local, Success = Local,
            URL = Network, Web = Network, MarketApp = Network, TYPE_MUSIC_INTERNET = Network, WBX = Network,
            Error = Network, Fail = Network, TaskContent_software = Network,
            None = NotSet,
        }

        /// <summary>
        /// Stays NotSet until the source is known.
        /// </summary>
        public Type type = Type.NotSet;  // 文件来源类型

        public String title;
        public String path;              // 绝对路径，包含文件名
        public Int64 size;               // 文件大小
        public Boolean isSuccessFinished;// 判断是否成功完成，用于下载速度为 0 时，判断是下载完成 还是 下载出错

        #region ICloneable 接口类
        /// <summary>
        /// Makes a shallow copy. The strings are shared, and since they are immutable the copy
        /// stays independent.
        /// </summary>
        public object Clone()
        {
            return (TaskContent)this.MemberwiseClone();
        }
        #endregion
    }
}
