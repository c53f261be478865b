/*
 * Lists device display filters and device kinds; DeviceType starts at Android 1.
 */
namespace DALMEVIA.PCSuit.View.Welcome
{
    enum DevicesShowType
    {
        All,
        OnlyMassStorage,
        Invalid
    }

    enum DeviceType
    {
        Android = 1,
        Storage,
        Wifi,
        Unknown,
    }
}
