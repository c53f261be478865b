/*
 * Local or remote location, valued 1 and 2; zero names neither.
 */
namespace CoreUtils.DeviceMgr.Model
{
    public enum LocationType
    {
        Local = 1,
        Remote
    }
}
