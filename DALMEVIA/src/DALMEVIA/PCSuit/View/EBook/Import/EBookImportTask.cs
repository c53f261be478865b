using DALMEVIA.PCSuit.View.EBook.Import;

namespace DALMEVIA.PCSuit.View.EBook.Import
{
    /// <summary>
    /// EBook import task states
    /// </summary>
    enum EBookImportTaskStatus
    {
        /// <summary>
        /// Failed
        /// </summary>
        [ToolTip(@"Failed", Description= "There was an error downloading book.")]
        Failed = -3,
        /// <summary>
        /// Cancelled
        /// </summary>
        [ToolTip(@"Cancelled", Description = "Download book was canceled.")]
        Cancelled = -2,
        /// <summary>
        /// Host was busy
        /// </summary>
        [ToolTip(@"Busy", Description = @"Norvitec was busy.")]
        Busy=-1,
        /// <summary>
        /// Pending
        /// </summary>
        [ToolTip(@"Pending",Description= @"EBook pending.")]
        Pending=0,
        /// <summary>
        /// Retrieving URL
        /// </summary>
        [ToolTip(@"Retrieving URL", Description = @"EBook downloading...")]
        RetrievingUrl = 1,
        /// <summary>
        /// Downloading
        /// </summary>
        [ToolTip(@"Downloading", Description = @"EBook downloading...")]
        Downloading=2,
        /// <summary>
        /// Transfering
        /// </summary>
        [ToolTip(@"Transfering", Description = @"EBook transfering...")]      
        Transfering=3,
        /// <summary>
        /// Successed
        /// </summary>
        [ToolTip(@"Succeed", Description = @"Done")]
        Succeed=4
    }
}

namespace EBookImportTasks
{
    /// <summary>
    /// EBook import task
    /// </summary>
    class EBookImportTask
    {
        /// <summary>
        /// Task ID which is not assigned to avatar.
        /// </summary>
        public const int UnAssignedTaskID = -1;

        /// <summary>
        /// Task ID
        /// </summary>
        public int TaskID = UnAssignedTaskID;

        /// <summary>
        /// Task state
        /// </summary>
        public EBookImportTaskState State = EBookImportTaskState.NEW;

        /// <summary>
        /// Downloader task ID
        /// </summary>
        public int DownloadTaskID;

        /// <summary>
        /// Transfer task ID
        /// </summary>
        public int TransferTaskID;

        /// <summary>
        /// File name
        /// </summary>
        public string FileName;

        /// <summary>
        /// Remote url
        /// </summary>
        public string RemoteUrl;

        /// <summary>
        /// Referral url
        /// </summary>
        public string ReferralUrl;

        /// <summary>
        /// User-Agent
        /// </summary>
        public string UserAgent;

        /// <summary>
        /// Local file path
        /// </summary>
        public string LocalFilePath;

    }
}
