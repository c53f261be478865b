namespace DALMEVIA.PCSuit.CloudServer
{
    /// <summary>
    /// Log of install and launch events: each is sent to the server at once, not held back with
    /// the usage log; after Exit nothing more is taken.
    /// </summary>
    public class InstanceLog
    {
        private static InstanceLog instance = null;

        /// <summary>
        /// Lazy singleton without locking, like UserActionLog.
        /// </summary>
        public static InstanceLog GetInstace()
        {
            if (instance == null)
            {
                instance = new InstanceLog();
            }
            return instance;
        }

        private bool mIsExited;

        public bool AddLog(DALMEVIA.PCSuit.UserLog.LogDataItem item)
        {
            if (mIsExited)
            {
                return false;
            }
            return UserActionLog.GetInstance().AddLog(item, true);
        }

        public void Exit()
        {
            mIsExited = true;
        }
    }
}
