using System;
using PCSuitLibary.DataStruct.TaskTypeID;

namespace Tasks
{
    /// <summary>
    /// Task request; type stays TasksType.None until set.
    /// </summary>
    class TaskRequest
    {
        public TasksType type = TasksType.None;
        public String action;
        public String id;
    }
}
