/*
 * Records a general exception as its message and trace text, both supplied at construction and
 * stored unchanged.
 */
using System;

namespace DALMEVIA.PCSuit.UserLog.Exception
{
    public class ExceptionLog : UserLogBase
    {
        public String message;
        public String trace;

        public override string GetClassName()
        {
            return LogConstant.Exception.GENERAL_EXCEPTION;
        }

        public ExceptionLog(String message, String trace)
        {
            this.message = message;
            this.trace = trace;
        }
    }
}
