using System;

namespace CoreUtils.Common
{
    public static class DateUtil
    {
        static DateTime baseDateTime = new DateTime(1970, 1, 1);

        /// <summary>
        /// Provides the millisec timestamp for the given date.
        /// </summary>
        public static double GetMilliTimeStamp(DateTime TheDate)
        {
            DateTime uniDate = TheDate.ToUniversalTime();
            TimeSpan ts = new TimeSpan(uniDate.Ticks - baseDateTime.Ticks);
            return ts.TotalMilliseconds;
        }
    }
}
