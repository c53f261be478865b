/*
 * Provides one shared task manager whose base is limited to a single running task, so queued tasks
 * run one after another.
 */
namespace SerialTasks {
    using CoreUtils.TaskMgr;

    internal class SerialTaskManager : TaskManager {
        private static SerialTaskManager mInstance;

        public static SerialTaskManager GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new SerialTaskManager();
            }
            return mInstance;
        }

        private SerialTaskManager()
        {
            base.MaxRunningTaskCount = 1;
        }
    }
}
