/*
 * Records only the number of videos, under the video event-type name.
 */
namespace DALMEVIA.PCSuit.UserLog.Data
{
    public class VideoLog : UserLogBase
    {
        public int count;

        public override string GetClassName()
        {
            return LogConstant.Data.VIDEO;
        }
    }
}
