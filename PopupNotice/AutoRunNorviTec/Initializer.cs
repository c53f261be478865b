using CoreUtils.Common;

namespace Bootstrap
{
    /// <summary>
    /// The host's start-up set-up, run by PopupScheduler before it reads its state: the app-data
    /// folder where the state file lives.
    /// </summary>
    static class Initializer
    {
        public static void Initialize()
        {
            FileUtil.SafeDirectoryCreate(Config.GetExternalAppDataPath());
        }
    }
}
