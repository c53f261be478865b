/*
 * Reads and writes the close choice kept under the wd_close_opt config key as "1" or "0".
 */
using System;
using CoreUtils.Common;

namespace DALMEVIA.PCSuit
{
    public static class MainformConfig
    {
        private const string CLOSE_OPT = "wd_close_opt";

        /// <summary>
        /// Returns false and leaves exitWhenClose untouched when nothing is stored; otherwise sets
        /// it to true only for "1".
        /// </summary>
        public static bool GetCloseOpt(ref bool exitWhenClose)
        {
            String value = Config.GetConfigValue(CLOSE_OPT);
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }

            exitWhenClose = false;
            if (value.Equals("1"))
            {
                exitWhenClose = true;
            }
            return true;
        }

        /// <summary>
        /// Reports false when Config.SetConfigValue returns null.
        /// </summary>
        public static bool SetCloseOpt(bool exitWhenClose)
        {
            String value = "0";
            if (exitWhenClose) value = "1";

            if (Config.SetConfigValue(CLOSE_OPT, value) == null)
            {
                return false;
            }
            return true;
        }
    }
}
