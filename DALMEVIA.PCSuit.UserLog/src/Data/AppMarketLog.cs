/*
 * Field-less data record identified only by the app-market event-type name.
 */
namespace DALMEVIA.PCSuit.UserLog.Data
{
    public class AppMarketLog : UserLogBase
    {
        public override string GetClassName()
        {
            return LogConstant.Data.APPMARKET;
        }
    }
}
