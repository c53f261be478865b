/*
 * Holds one task progress update: a percent string, a count, and a current task name that starts
 * empty.
 */
namespace DALMEVIA.PCSuit.View.TaskViewer
{
    public class TasksStatusUpdateStruct
    {
        public TasksStatusUpdateStruct()
        {
            currentTaskName = "";
        }

        public string percent;
        public int count;
        public string currentTaskName;
    }
}
