/*
 * Records how many system apps and user apps a device has, both passed in through the constructor.
 */
namespace DALMEVIA.PCSuit.UserLog.Data
{
    public class AppLog : UserLogBase
    {
        public int SysAppCount;
        public int UserAppCount;

        public AppLog(int sysAppCount, int userAppCount)
        {
            this.SysAppCount = sysAppCount;
            this.UserAppCount = userAppCount;
        }

        public override string GetClassName()
        {
            return LogConstant.Data.APP;
        }
    }
}
