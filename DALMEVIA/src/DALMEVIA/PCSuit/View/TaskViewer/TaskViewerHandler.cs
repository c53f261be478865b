/*
 * Holds plain data for the task viewer. TasksData carries one task's display state, progress text,
 * icon flags and content, and CancelTask names a task to cancel by action, id and type.
 */
using CoreUtils;
using System;
using DALMEVIA.PCSuit.Model;
using System.Windows.Forms;
namespace DALMEVIA.PCSuit.View.TaskViewer
{
    public class TasksData
    {
        public String state;
        public String title;
        public String action;
        public String id;
        /// <summary>
        /// Type and status start as Invalid until a task fills them in.
        /// </summary>
        public TaskTypeID.TasksType type = TaskTypeID.TasksType.Invalid;
        public TaskTypeID.TasksStatus status = TaskTypeID.TasksStatus.Invalid;
        public String message;
        public String percentage;
        public String speed;
        public bool isShowCancelIcon;
        public bool isShowRetryIcon;
        public bool isShowStartIcon;
        
        
        public TaskContent dataContent;

        /// <summary>
        /// Market security findings for an app install task.
        /// </summary>
        public System.Collections.Generic.List<DALMEVIA.PCSuit.Model.AppMarketUpgrade.SecurityInfo> secInfo;
    }

    class CancelTask
    {
        public string action;
        public string id;
        public TaskTypeID.TasksType type = TaskTypeID.TasksType.Invalid;
    }
}
