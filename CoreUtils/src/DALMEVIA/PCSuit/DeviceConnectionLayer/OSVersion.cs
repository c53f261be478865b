/*
 * Lists OS versions; None is first, so it takes the default value zero.
 */
namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    public enum OSVersion
    {
        None,
        XP,
        Vista,
        Win7,
        Server2003,
        Server2008
    }
}
