/*
 * Fractions of overall install progress given to each download and unzip step; the four non-zero
 * weights add up to 1.
 */
namespace CoreUtils.DeviceMgr
{
    public class InstallProgressWeight
    {
        public const double None = 0;
        public const double DownloadDriver = 0.5;
        public const double DownloadADB = 0.3;
        public const double UnzipDriver = 0.1;
        public const double UnzipADB = 0.1;

        public InstallProgressWeight()
        {
        }
    }
}
