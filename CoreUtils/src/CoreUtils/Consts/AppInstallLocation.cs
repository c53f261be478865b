/*
 * Four install location codes, kept as the strings "0" to "3".
 */
namespace CoreUtils.Consts
{
    public class AppInstallLocation
    {
        public const string BY_APP = "0";
        public const string MEM_PRIORITY = "1";
        public const string SD_PRIORITY = "2";
        public const string SD_FORCE = "3";
    }
}
