/*
 * Records a connection-guide session for one device instance: its steps and three boolean outcome
 * flags.
 */
using System;
using System.Collections.Generic;

namespace DALMEVIA.PCSuit.UserLog.Action
{
    public class ConnectionGuideLog : UserLogBase
    {
        /// <summary>
        /// Created empty, so steps can be added at once.
        /// </summary>
        public List<String> steps = new List<string>();
        public String deviceInstanceId;
        public Boolean search;
        public Boolean downloadCP;
        public Boolean install;

        public override string GetClassName()
        {
            return LogConstant.Action.CONNECTION_GUIDE_LOG;
        }
    }
}
