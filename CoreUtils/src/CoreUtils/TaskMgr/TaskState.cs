/*
 * Lifecycle states for a managed task; NEW is 0 and so the default.
 */
namespace CoreUtils.TaskMgr
{
    public enum TaskState
    {
        NEW,
        RUNNING,
        PAUSED,
        STOPPED,
        FINISHED,
        ERROR,
        INVALID
    }
}
