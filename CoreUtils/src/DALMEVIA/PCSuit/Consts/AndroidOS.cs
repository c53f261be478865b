/*
 * Turns an Android version string into an APILevel value by exact string match. Only the single
 * digits 3 to 8 map to a level, and every other input falls to Invalid.
 */
using System;

namespace DALMEVIA.PCSuit.Consts
{
    /// <summary>
    /// Android系统版本
    /// </summary>
    public class AndroidOS
    {
        /// <summary>
        /// 通过APP的版本来判断
        /// </summary>
        public enum APILevel
        {
            Three,
            Four,
            Five,
            Six,
            Seven,
            Eight,
            /// <summary>
            /// OSVersiontoAPILevel never returns Loading; Invalid is what unmatched input gets.
            /// </summary>
            Loading,
            Invalid
        }

        /// <summary>
        /// 设备的版本转换为API Level的字符串，用于判断
        /// </summary>
        /// <param name="version">build.prop中的Version</param>
        /// <returns></returns>
        public static APILevel OSVersiontoAPILevel(String version)
        {
            // Matching is exact and ordinal, so "7.1", " 7" or a null string all reach default and
            // give Invalid.
            switch (version)
            {
                case "3":
                    return APILevel.Three;
                case "4":
                    return APILevel.Four;
                case "5":
                    return APILevel.Five;
                case "6":
                    return APILevel.Six;
                case "7":
                    return APILevel.Seven;
                case "8":
                    return APILevel.Eight;
                default:
                    return APILevel.Invalid;
            }
        }
    }
}
