/*
 * Lists the string names of task manager actions as constants on a subclass of Actions; the class
 * holds no logic.
 */
using System.Windows.Forms;
using DALMEVIA.PCSuit;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Model;
using DALMEVIA.PCSuit.View;
using SmsPages;

namespace TaskManagerActions
{
    class TaskManagerActionNames : Actions
    {
        public const string TASK_CANCEL = "taskcancel";
        public const string TASK_RETRY = "taskretry";
        public const string TASK_MANAGER_WINDOW_RESIZE = "taskmanagerwindowresize";
        public const string TASK_MANAGER_WINDOW_SHOW = "taskmanagerwindowshow";
        public const string TASK_MANAGER_WINDOW_HIND = "taskmanagerwindowhind";
        public const string TASK_CANCEL_QUERYING_CONTACT = "taskcacelqueryingcontact";
        public const string TASK_CANCEL_DELET_SMS = "taskcaceldeletingsms";
        public const string TASK_CLOSE = "close";
        public const string TASK_OPENDIR = "openDir";
        public const string TASK_CLOSE_BUBBLE = "closeBubble";
        /// <summary>
        /// "taskremove" differs only in letter case from TaskPortalActionNames.TASK_STATUS_REMOVE,
        /// whose value is "taskRemove".
        /// </summary>
        public const string TASK_REMOVE = "taskremove";

        /// <summary>
        /// "taskStart" is also the value of TaskPortalActionNames.TASK_UPDATE_STATUS, so both
        /// constants carry the same string.
        /// </summary>
        public const string TASK_START = "taskStart";
        public const string TASK_CONTINUE = "continuetask";
        public const string TASK_SWITCHTAB = "switchTab";
        public const string TASK_OPEN_ITEM = "openTask";
    }
}
