/*
 * Zip progress states: start, in progress, finish or error, with None as 0.
 */
using ICSharpCode.SharpZipLib.Checksums;
using ICSharpCode.SharpZipLib.Zip;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Utility
{
    internal enum ZipState
    {
        None = 0,
        StartZip,
        Zip,
        FinishZip,
        ErrorZip,
    }
}
