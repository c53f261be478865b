/*
 * Collects numeric settings, SD card path prefixes and a USB hardware ID prefix with its device
 * model string.
 */
namespace CoreUtils.Consts
{
    public class ConstValues
    {
		/// <summary>
        /// 一组人放在一个队列，历遍这个队列的时间间隔。使用了这个时间后，
        /// 队列就停了下来。
        /// </summary>
        public const int PERSONSHANDLESLEEPGAP = 1;
		
        public const int IMAGEPERQUERY = 2;

        public const int PHONEIMAGEPERQUERY = 2;

        /// <summary>
        /// Plain path prefixes with no trailing slash, so "/mnt" also prefixes "/mnt/sdcard".
        /// </summary>
        public const string API8SDCARDSTARTSTRING = "/mnt";

        public const string SDCARDSTRING = "/sdcard";

        /// <summary>
        /// 最近的时间，用于查询短信时使用
        /// </summary>
        public const int RECENTINT = 14;

        #region VID_PID

        /// <summary>
        /// 魅族M9的系统devicecID前缀，可以根据连接成功的设备硬件ID获取设备型号
        /// </summary>
        public const string M9DEVICEIDPRESTRING = @"USB\VID_18D1&PID_0005";
        public const string M9DEVICEMODALSTRING = @"meizu_m9";
        #endregion
    }
}
