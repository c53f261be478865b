/*
 * Lists zip states; None is first, so it takes the default value zero.
 */
namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Utility
{
    public enum ZipState
    {
        None,
        StartZip,
        Zip,
        FinishZip,
        ErrorZip
    }
}
