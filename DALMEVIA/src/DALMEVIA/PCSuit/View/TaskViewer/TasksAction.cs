using DALMEVIA.PCSuit.Model;

namespace DALMEVIA.PCSuit.View.TaskViewer
{
    /// <summary>
    /// Action names for the task manager window; the values are plain strings matched elsewhere, so
    /// changing one breaks every sender and receiver that uses the literal.
    /// </summary>
    internal class TasksActions : Actions
    {
        /// <summary>
        /// 任务被用户点击后，触发该Action Handler，如果当前任务处于运行状态，那么将cancel该任务
        /// </summary>
        public const string TASK_CANCEL = "taskcancel";
        /// <summary>
        /// 重试任务
        /// </summary>
        public const string TASK_RETRY = "taskretry";

        /// <summary>
        /// TM窗口大小调整
        /// </summary>
        public const string TASK_MANAGER_WINDOW_RESIZE = "taskmanagerwindowresize";

        /// <summary>
        /// TM窗口显示
        /// </summary>
        public const string TASK_MANAGER_WINDOW_SHOW = "taskmanagerwindowshow";

        /// <summary>
        /// TM窗口隐藏
        /// </summary>
        public const string TASK_MANAGER_WINDOW_HIND = "taskmanagerwindowhind";

        /// <summary>
        /// 取消联系人查询
        /// </summary>
        public const string TASK_CANCEL_QUERYING_CONTACT = "taskcacelqueryingcontact";

        /// <summary>
        /// Its value spells "cacel", like TASK_CANCEL_QUERYING_CONTACT; matching is by this exact
        /// string, not by the constant's name.
        /// </summary>
        public const string TASK_CANCEL_DELET_SMS = "taskcaceldeletingsms";
        
        /// <summary>
        /// 所有任务都结束后触发
        /// </summary>
        public const string TASK_ALL_FINISHED = "taskallfinished";

        /// <summary>
        /// 关闭任务管理界面
        /// </summary>
        public const string TASK_CLOSE = "close";

        /// <summary>
        /// 打开目录
        /// </summary>
        public const string TASK_OPENDIR = "openDir";

        /// <summary>
        /// 关闭Bubble窗口
        /// </summary>
        public const string TASK_CLOSE_BUBBLE = "closeBubble";

        /// <summary>
        /// 显示历史任务列表
        /// </summary>
        public const string TASK_HISTORY_LIST_SHOW = "taskhistorylistshow";

        /// <summary>
        /// 点击删除按钮
        /// </summary>
        public const string TASK_REMOVE = "taskremove";

        /// <summary>
        /// 用户手动开始任务
        /// </summary>
        public const string TASK_START = "taskStart";

        /// <summary>
        /// 切换Tab页面
        /// </summary>
        public const string TASK_SWITCHTAB = "switchTab";
    }

    /// <summary>
    /// 通知界面的Action常量
    /// </summary>
    internal class TasksStatusActions : Actions
    {
        /// <summary>
        /// 任务结束提示界面上的任务被点击
        /// </summary>
        public const string TASK_CLICK = "taskClick";

        /// <summary>
        /// 任务状态被更新
        /// </summary>
        public const string TASK_UPDATE_STATUS = "taskStart";

        /// <summary>
        /// 资料库需要刷新
        /// </summary>
        public const string CACHE_PORTAL = "cachePortals";

        /// <summary>
        /// 移动到Task Item到形成
        /// </summary>
        public const string TASK_STATUS_HOVER = "taskHover";

        /// <summary>
        /// 移除一个通知
        /// </summary>
        public const string TASK_STATUS_REMOVE = "taskRemove";
    }
}
