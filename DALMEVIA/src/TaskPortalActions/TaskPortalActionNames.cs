/*
 * Names the task portal's actions as string constants on a subclass of Actions. TASK_UPDATE_STATUS
 * shares the value "taskStart" with TaskManagerActionNames.TASK_START.
 */
using System.Windows.Forms;
using DALMEVIA.PCSuit;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Model;
using DALMEVIA.PCSuit.View;
using SmsPages;

namespace TaskPortalActions
{
    class TaskPortalActionNames : Actions
    {
        public const string TASK_CLICK = "taskClick";
        public const string TASK_UPDATE_STATUS = "taskStart";
        public const string CACHE_PORTAL = "cachePortals";

        public const string TASK_STATUS_HOVER = "taskHover";
        public const string TASK_STATUS_REMOVE = "taskRemove";

        public const string TASK_SHOW_NEW = "shownewtask";
        public const string TASK_SHOW_TOTAL = "showtotaltask";
       
    }
}
