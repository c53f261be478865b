using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace CoreUtils.Network.Utilitis
{
    /// <summary>
    /// Regex and text helpers the video page parsers share. The list forms give group 1 of every
    /// match (never null); the first-match form gives group 1 of the first match, or null.
    /// </summary>
    public static class VideoUtil
    {
        /// <summary>
        /// Matches line by line: "." stops at a line break.
        /// </summary>
        public static List<string> getRegex(string Pattern, string Content)
        {
            return Matches(Pattern, Content, RegexOptions.IgnoreCase | RegexOptions.Multiline);
        }

        /// <summary>
        /// "." crosses line breaks, for blocks that span several lines.
        /// </summary>
        public static List<string> getRegexAsSingleLine(string Pattern, string Content)
        {
            return Matches(Pattern, Content, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        public static string getRegexFirstMatch(string Pattern, string Content)
        {
            Match match = Regex.Match(Content, Pattern, RegexOptions.IgnoreCase | RegexOptions.Multiline);
            if (!match.Success)
            {
                return null;
            }
            return match.Groups[1].Value;
        }

        private static List<string> Matches(string Pattern, string Content, RegexOptions options)
        {
            List<string> results = new List<string>();
            foreach (Match match in Regex.Matches(Content, Pattern, options))
            {
                results.Add(match.Groups[1].Value);
            }
            return results;
        }

        /// <summary>
        /// Turns the \uXXXX escapes of JSON text into their characters.
        /// </summary>
        public static string DecodeUnicode(string s)
        {
            return Regex.Replace(s, @"\\u([0-9a-fA-F]{4})",
                m => ((char)int.Parse(m.Groups[1].Value, NumberStyles.HexNumber)).ToString());
        }

        /// <summary>
        /// Lower-case hexadecimal, without leading zeros.
        /// </summary>
        public static string long2HexString(long value)
        {
            return Convert.ToString(value, 16);
        }

        public static long hexString2Long(string hex)
        {
            return Convert.ToInt64(hex, 16);
        }

        /// <summary>
        /// The page text, decoded in the charset the server names; null when the fetch fails.
        /// </summary>
        public static string GetHttpResponseContent(string url)
        {
            return CoreUtils.Network.Protocols.HttpService.GetHttpResponseContent(url);
        }
    }
}
