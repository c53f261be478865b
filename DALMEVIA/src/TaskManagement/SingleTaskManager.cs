/*
 * Keeps one lazily created TaskManager whose private constructor sets MaxRunningTaskCount to 1, so
 * every caller of GetInstance shares that limit.
 */
using CoreUtils.TaskMgr;

namespace TaskManagement
{
    class SingleTaskManager : TaskManager
    {
        private static SingleTaskManager mInstance = null;
        public static SingleTaskManager GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new SingleTaskManager();
            }
            return mInstance;
        }
        private SingleTaskManager()
        {
            MaxRunningTaskCount = 1;
        }

    }
}
