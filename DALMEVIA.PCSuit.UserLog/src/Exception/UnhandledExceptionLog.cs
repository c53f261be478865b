/*
 * Field-less record marking an unhandled exception, identified only by its event-type name.
 */
using System;

namespace DALMEVIA.PCSuit.UserLog.Exception
{
    public class UnhandledExceptionLog : UserLogBase
    {
        public override string GetClassName()
        {
            return LogConstant.Exception.UNHANDLED_EXCEPTION;
        }
    }
}
