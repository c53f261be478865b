namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// Facts of the connected phone that data written by the suite records (the backup head).
    /// </summary>
    internal static class PCSuiteSpecific
    {
        /// <summary>The system version of the connected phone; null when none is connected.</summary>
        public static string phoneSysBuild
        {
            get
            {
                DeviceSystemInfo info = Cache.CacheDeviceSystemSync.GetInstance().GetDeviceSystemInfo();
                return info != null ? info.osVersion : null;
            }
        }
    }
}
