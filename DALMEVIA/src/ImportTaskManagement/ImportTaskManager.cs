/*
 * Supplies one lazily created shared task manager for imports, limited to running a single task at
 * a time.
 */
namespace ImportTaskManagement
{
    using CoreUtils.TaskMgr;

    internal class ImportTaskManager : TaskManager
    {
        private static ImportTaskManager mInstance;

        public static ImportTaskManager GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new ImportTaskManager();
            }
            return mInstance;
        }

        private ImportTaskManager()
        {
            base.MaxRunningTaskCount = 1;
        }
    }
}
