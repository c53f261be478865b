/*
 * Records an external call by the page and id passed to its constructor, under the external-call
 * event-type name.
 */
using System;

namespace DALMEVIA.PCSuit.UserLog.Action
{
    public class ExternalCallLog : UserLogBase
    {
        public string page;
        public string id;

        public override string GetClassName()
        {
            return LogConstant.Action.EXTERNAL_CALL;
        }

        public ExternalCallLog(string page, string id)
        {
            this.page = page;
            this.id = id;
        }
    }
}
