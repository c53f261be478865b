using System;

namespace DALMEVIA.PCSuit.UserLog.Action
{
    /// <summary>
    /// The event-type name marks an app start; args holds the command line it started with.
    /// </summary>
    public class AppStartedLog : UserLogBase
    {
        public String[] args;

        public override string GetClassName()
        {
            return LogConstant.Action.APP_STARTED;
        }
    }
}
