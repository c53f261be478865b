/*
 * Supplies one lazily created shared task manager for contact moves, which runs at most one task
 * at once.
 */
namespace MoveTaskManagement
{
    using CoreUtils.TaskMgr;

    internal class MoveTaskManager : TaskManager
    {
        private static MoveTaskManager mInstance;

        public static MoveTaskManager GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new MoveTaskManager();
            }
            return mInstance;
        }

        private MoveTaskManager()
        {
            base.MaxRunningTaskCount = 1;
        }
    }
}
