/*
 * Holds the phone's photo count under LogConstant.Data.PHOTO.
 */
namespace DALMEVIA.PCSuit.UserLog.Data
{
    public class PhotoLog : UserLogBase
    {
        public int count;

        public override string GetClassName()
        {
            return LogConstant.Data.PHOTO;
        }
    }
}
