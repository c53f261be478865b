namespace SerialTasks {
    using CoreUtils.TaskMgr;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Task queue that runs one task at a time, so its tasks execute strictly one after another.
    /// </summary>
    internal class SerialTaskManager : TaskManager {
        private static SerialTaskManager mInstance;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SerialTaskManager GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new SerialTaskManager();
            }
            return mInstance;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private SerialTaskManager()
        {
            base.MaxRunningTaskCount = 1;
        }
    }
}
