using System;

namespace DALMEVIA.PCSuit.UserLog.Action
{
    /// <summary>
    /// An APK installed from a local file; source tells whether the portal page or a local
    /// start asked for it.
    /// </summary>
    public class AppLocalInstallLog : UserLogBase
    {
        public enum Type
        {
            LOCAL,
            PORTAL,
        }

        public String name;
        public Type source;

        public override string GetClassName()
        {
            return LogConstant.Action.APP_LOCAL_INSTALL;
        }
    }
}
