/*
 * Zip progress states from None 0 through ErrorZip 4, implicitly numbered.
 */
namespace CoreUtils.DeviceMgr.Utility
{
    public enum ZipState
    {
        None=0,
        StartZip,
        Zip,
        FinishZip,
        ErrorZip
     }
}
