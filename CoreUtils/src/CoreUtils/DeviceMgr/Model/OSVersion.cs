/*
 * Windows versions from None 0 to Server2008 5, implicitly numbered.
 */
namespace CoreUtils.DeviceMgr.Model
{
    public enum OSVersion
    {
        None = 0,
        XP,
        Vista,
        Win7,
        Server2003,
        Server2008
    }
}
