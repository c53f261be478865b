using System.Windows.Forms;

namespace DALMEVIA.PCSuit.View.Welcome
{
    /// <summary>
    /// index of each component in welcome panel
    /// </summary>
    public enum WelcomeComponent
    {
        /// <summary>
        /// Members count on from None = 0, so UpdateApk's explicit 11 leaves 10 without a name.
        /// </summary>
        None = 0,
        Connecting,
        DeviceSelector,
        AndroidDeviceViewer,
        UDiskDeviceViewer,
        ConnectionGuide,
        ConnectionModeSelector,
        MountGuide,
        OfflineGuide,
        WifiGuide,
        UpdateApk = 11,
    }
}
