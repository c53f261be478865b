/*
 * Records an app stop; the event-type name is its only content.
 */
using System;

namespace DALMEVIA.PCSuit.UserLog.Action
{
    public class AppStoppedLog : UserLogBase
    {
        public override string GetClassName()
        {
            return LogConstant.Action.APP_STOPPED;
        }
    }
}
