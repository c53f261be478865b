/*
 * Field-less record marking a thread exception by its event-type name.
 */
using System;

namespace DALMEVIA.PCSuit.UserLog.Exception
{
    public class ThreadExceptionLog : UserLogBase
    {
        public override string GetClassName()
        {
            return LogConstant.Exception.THREAD_EXCEPTION;
        }
    }
}
