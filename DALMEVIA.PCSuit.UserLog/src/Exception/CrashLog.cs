/*
 * Field-less record marking a crash; its event-type name is its content.
 */
using System;

namespace DALMEVIA.PCSuit.UserLog.Exception
{
    public class CrashLog : UserLogBase
    {
        public override string GetClassName()
        {
            return LogConstant.Exception.CRASH;
        }
    }
}
