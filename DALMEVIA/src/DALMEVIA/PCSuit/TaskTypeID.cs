using System.ComponentModel;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// Numeric task codes shared by contact, SMS and other tasks.
    /// </summary>
    public class TaskTypeID
    {
        ///<summary>
        ///一般联系人任务类型
        ///</summary>
        public enum ContackTypeTaskID
        {
            /// <summary>
            /// 查询
            /// </summary>
            Query = 1,
            /// <summary>
            /// 更新
            /// </summary>
            Update = 2,
            /// <summary>
            /// 删除
            /// </summary>
            Delete = 3,
            /// <summary>
            /// 从分组中移除联系人
            /// </summary>
            RemoveGroupMember = 6,
            /// <summary>
            /// 将联系人添加到分组中
            /// </summary>
            AddGroupMember = 7,
            /// <summary>
            /// 任务类型错误
            /// </summary>
            Invalid = -1,
            // Batch deletes of contacts and of groups, and the other names the contact code uses.
            BatchDeleteContact = 4,
            Det_Person = BatchDeleteContact,
            Det_Group_Memebr = Delete,
            Add = 5,
            Export = 8,
            AddToGroup = AddGroupMember

        };

        /// <summary>
        /// Task id of the SMS batch delete in the task view.
        /// </summary>
        public const int TaskSMSDelBatch = 1;

        ///<summary>
        ///一般联系人任务状态类型
        ///</summary>
        public enum TasksStatus
        {
            /// <summary>
            /// 成功
            /// </summary>
            Success = 0,
            /// <summary>
            /// 失败
            /// </summary>
            Failed = 1,
            /// <summary>
            /// 进行中
            /// </summary>
            Processing = 2,
            /// <summary>
            /// 任务状态错误
            /// </summary>
            Invalid = -1,
            // The task view's names for these states, and the other names the task owners use.
            TASKS_STATUS_SUCCESS = Success, Finished = Success, FINISHED = Success, STATUS_FINISHED = Success,
            STATUS_SUCCESS = Success, COMPLETED = Success, TASKS_STATUS_FINISHED = Success,
            TASKS_STATUS_FAILED = Failed, FAILED = Failed, FAILD = Failed, Failure = Failed, Error = Failed,
            STATUS_ERROR = Failed, TASKS_ERROR = Failed, Abort = Failed,
            TASKS_STATUS_DOWNLOADING = Processing, TRANSFERING = Processing, Loading = Processing,
            Downloading = Processing, Doing = Processing, Execute = Processing, STATUS_EXECUTE = Processing,
            Progress = Processing, ANALYZING = Processing, TASKS_STATUS_START = Processing,
            TASKS_STATUS_QUEUED = 3, Pending = 3, WAITING = 3, STATUS_WAITTING = 3, Queuing = 3, ready = 3,
            TASKS_STATUS_PAUSE = 4, Paused = 4, Pause = 4, PAUSED = 4,
            Confirm = 5,
            Unknown = 6,
            TASKS_NONE = Invalid
        }

        /// <summary>
        /// Each Description names a resource string key for the task type's display name.
        /// </summary>
        public enum TasksType
        {
            [Description("Common_Task_Type_Contact")]
            Contact = 1,
            [Description("Common_Task_Type_SMS")]
            Sms = 2,
            [Description("Common_Task_Type_LocalApp")]
            Local_App = 3,
            [Description("Common_Task_Type_MarketApp")]
            Market_App = 4,
            [Description("Common_Task_Type_LocalMusic")]
            Music_Local = 5,
            [Description("Common_Task_Type_OnlineMusic")]
            Music_Internet = 6,
            [Description("Common_Task_Type_Video")]
            Video = 7,
            [Description("Common_Task_Type_ContactImport")]
            ContactImport = 8,
            [Description("Common_Task_Type_LocalEBook")]
            EBook_Local = 9,
            [Description("Common_Task_Type_OnlineEBook")]
            EBook_Internet = 10,
            [Description("Common_Task_Type_LocalPhoto")]
            Photo_Local = 11,
            [Description("Common_Task_Type_OnlinePhoto")]
            Photo_Internet = 12,
            /// <summary>
            /// 错误类型
            /// </summary>
            Invalid = -1,
            // The task view routes by the TASKS_TYPE_* names; each task owner names the same
            // types its own way.
            TASKS_TYPE_WRAPPER_OK = 20, INSTALL_FILE_SIGN = TASKS_TYPE_WRAPPER_OK,
            TASKS_TYPE_WRAPPER_FAILED = 21, INSTALL_FILE = TASKS_TYPE_WRAPPER_FAILED,
            TASKS_TYPE_BACKUP_PRE2_4 = 22, INSTALL_UNKNOWNDEVICES = TASKS_TYPE_BACKUP_PRE2_4,
            TASKS_TYPE_APP_INTERNET_OK = 23, MusicImportLocal = TASKS_TYPE_APP_INTERNET_OK,
            TASK_TYPE_MUSIC_OFFLINE_AUDIO = TASKS_TYPE_APP_INTERNET_OK, music_local_to_device = TASKS_TYPE_APP_INTERNET_OK,
            TASKS_TYPE_APP_INTERNET_FAIL = 24, MusicImportInternet = TASKS_TYPE_APP_INTERNET_FAIL,
            TASK_TYPE_MUSIC_OFFLINE_RESOURCE = TASKS_TYPE_APP_INTERNET_FAIL, MUSICBACKUP = TASKS_TYPE_APP_INTERNET_FAIL,
            TASKS_TYPE_VIDEO = Video, VIDEO = Video,
            TASKS_TYPE_EBOOK_INTERNET_OK = 25, EBOOK_SELECTIVE = TASKS_TYPE_EBOOK_INTERNET_OK, EBook = TASKS_TYPE_EBOOK_INTERNET_OK,
            TASKS_TYPE_EBOOK_INTERNET_FAIL = 26, EBOOK = TASKS_TYPE_EBOOK_INTERNET_FAIL,
            TASKS_TYPE_PICTURE = 27, Import = TASKS_TYPE_PICTURE,
            TASKS_TYPE_PICTURE_SINA = 28, Download = TASKS_TYPE_PICTURE_SINA,
            SMS = Sms, BatchTransfer = Sms, SMS_TYPE_SERIES_ID = Sms,
            Single = Contact, CONTACT_TYPE_SERIES_ID = Contact,
            RECOVERY = 30, AppUpdate = 31, CANTNOTGOBACK_TASK = 32,
            None = Invalid, Undefine = Invalid
        }

    }
}
