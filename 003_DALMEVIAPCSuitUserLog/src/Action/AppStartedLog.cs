using System;

namespace DALMEVIA.PCSuit.UserLog.Action
{
    /// <summary>
    /// Has no fields; the event-type name alone marks an app start.
    /// </summary>
    public class AppStartedLog : UserLogBase
    {
        public override string GetClassName()
        {
            return LogConstant.Action.APP_STARTED;
        }
    }
}
