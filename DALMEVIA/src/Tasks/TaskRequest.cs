/*
 * Request record: task type defaulting to None, plus action and id strings.
 */
using System;
using static DALMEVIA.PCSuit.TaskTypeID;

namespace Tasks
{
    class TaskRequest
    {
        public TasksType type = TasksType.None;
        public String action;
        public String id;
    }
}
