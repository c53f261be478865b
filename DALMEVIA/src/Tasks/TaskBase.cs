/*
 * Common task fields: a numeric id, a title and a state.
 */
using DALMEVIA.PCSuit.View.Video;

namespace Tasks
{
    internal class TaskBase
    {
        public int TaskId;
        public string title;
        public TaskState state;
    }
}
