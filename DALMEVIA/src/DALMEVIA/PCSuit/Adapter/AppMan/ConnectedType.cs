/*
 * Lists connection kinds; Unknown is 0, so an unset value reads as Unknown.
 */
namespace DALMEVIA.PCSuit.Adapter.AppMan
{
    public enum ConnectedType
    {
        Unknown, Android, Wifi
    }
}
