/*
 * Lists the stages of an install sequence for the device connection layer: map file update, driver
 * and ADB download and unzip, driver install, and a CP search, each with start, progress, finish
 * and error steps.
 */
namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    /// <summary>
    /// Values are numbered from zero in declaration order, so inserting a member shifts the number
    /// of every member after it.
    /// </summary>
    public enum InstallState
    {
        None,
        
        StartUpdateMapFile,
        UpdateMapFile,
        FinishUpdateMapFile,
        ErrorUpdateMapFile,

        StartDownloadDriver,
        DownloadDriver,
        FinishDownloadDriver,
        ErrorDownloadDriver,

        StartUnzipDriver,
        
        StartDownloadADB,
        DownloadADB,
        FinishDownloadADB,
        ErrorDownloadADB,
        
        UnzipDriver,
        FinishUnzipDriver,
        ErrorUnzipDriver,

        StartUnzipADB,
        UnzipADB,
        FinishUnzipADB,
        ErrorUnzipADB,


        StartInstallDriver,
        InstallDriver,     
        FinishInstallDriver,
        ErrorInstallDriver,


        StartSearchCP,
        FinishSearchCP,
        ErrorSearchCP,

    }
}
