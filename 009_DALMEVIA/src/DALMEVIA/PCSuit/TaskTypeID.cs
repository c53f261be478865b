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
            Invalid = -1

        };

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
            Invalid = -1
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
            Invalid = -1
        }

    }
}
