/*
 * Groups three string constants under one class for callers to compare against.
 */
namespace CoreUtils.Common
{
    public class StartCommand
    {
        public const string WIFI = "wifi";
        public const string USB = "usb";
        public const string APKINSTALLER = "installer";
    }
}
