/*
 * Declares three small enums for file extension, location and driver kind, each numbered from 1.
 */
namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    public enum FileExt
    {
        Exe = 1,
        Inf = 2,
        Msi = 3,
    }

    public enum LocationType
    {
        Local = 1,
        Remote = 2,

    }

    public enum DriverType
    {
        None = 1,
        Android = 2,
        AndroidComposite = 3,
    }
}
