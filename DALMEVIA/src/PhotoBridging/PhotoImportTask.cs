using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.View.Photo.Import;
using DALMEVIA.PCSuit.DataStruct;

namespace PhotoBridging
{
    /// <summary>
    /// One photo import, tracking the download step and then the transfer step by their separate
    /// ids.
    /// </summary>
    class PhotoImportTask
    {
        /// <summary>
        /// Marks a task that has not been given an id yet; new tasks start with it.
        /// </summary>
        public const int UnAssignedTaskID = -1;
        /// <summary>
        /// 任务ID
        /// </summary>
        public int TaskID;
        /// <summary>
        /// 任务状态
        /// </summary>
        public ImportTaskState State;
        /// <summary>
        /// 网络下载任务ID
        /// </summary>
        public int DownloadTaskID;
        /// <summary>
        /// 文件传输任务ID
        /// </summary>
        public int TransferTaskID;
        /// <summary>
        /// 图片来源
        /// </summary>
        public string Provider;
        /// <summary>
        /// The phone image record for this photo.
        /// </summary>
        public PhoneImage Photo;
        /// <summary>
        /// 资源格式
        /// </summary>
        public PhotoFormat Format;
        /// <summary>
        /// 资源URL
        /// </summary>
        public string RemoteUrl;
        /// <summary>
        /// Referral URL
        /// </summary>
        public string ReferralUrl;
        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName;
        /// <summary>
        /// UserAgent
        /// </summary>
        public string UserAgent;
        /// <summary>
        /// 文件本地路径
        /// </summary>
        public string LocalFilePath;

        /// <summary>
        /// TaskID starts as -1 until an id is assigned; the other ids keep the int default of 0.
        /// </summary>
        public PhotoImportTask()
        {
            TaskID = UnAssignedTaskID;
        }
    }
}
