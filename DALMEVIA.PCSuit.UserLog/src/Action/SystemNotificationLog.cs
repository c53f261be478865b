/*
 * Records a system notification as a numeric type code fixed at construction; callers define the
 * codes.
 */
using System;

namespace DALMEVIA.PCSuit.UserLog.Action
{
    public class SystemNotificationLog : UserLogBase
    {
        public Int32 type;

        public override string GetClassName()
        {
            return LogConstant.Action.SYSTEM_NOTIFICATION;
        }

        public SystemNotificationLog(Int32 type)
        {
            this.type = type;
        }
    }
}
