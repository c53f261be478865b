/*
 * Search key that matches devices by name with a regular expression. The pattern is compiled once
 * in the constructor. Match tests this key's regex against the other Name's raw pattern string,
 * while Equal compares the two pattern strings exactly. Other is a shared key built from ".*",
 * which matches any name.
 */
using System;
using CoreUtils.DeviceMgr.Model;
using System.Text.RegularExpressions;

namespace CoreUtils.DeviceMgr.Search
{
    /// <summary>
    /// 设备名称.
    /// </summary>
    public class Name : Key
    {
        #region Constructor

        /// <summary>
        /// 设备名称.
        /// </summary>
        /// <param name="pattern">正则表达式</param>
        public Name(string pattern)
        {
            this.pattern = pattern;
            // The Regex constructor throws for a null or malformed pattern, so a bad pattern fails
            // when the key is built rather than when it is matched.
            regex = new Regex(pattern);
        }
        #endregion

        #region Poperty
        /// <summary>
        /// 默认的操作系统名称.
        /// </summary>
        private static readonly Name OTHER = new Name(".*");

        /// <summary>
        /// 其它.
        /// </summary>
        /// <value>类型是"CoreUtils.DeviceMgr.Search.Key".</value>
        public static new Key Other
        {
            get { return OTHER; }
        }

        /// <summary>
        /// 模式.
        /// </summary>
        private string pattern;

        /// <summary>
        /// 模式.
        /// </summary>
        private Regex regex;

        /// <summary>
        /// 正则表达式.
        /// </summary>
        /// <value>类型是"System.String".</value>
        public string Value
        {
            get { return pattern; }
        }

        #endregion

        #region Method

        /// <summary>
        /// 相等.
        /// </summary>
        /// <param name="value">可以不同类型</param>
        /// <returns>和value值是否相等</returns>
        public override bool Match(object value)
        {
            if (value is Name)
            {
                Name other = value as Name;

                // The other key's pattern text is the input string. IsMatch finds a match anywhere
                // in it, so a key built from "abc" matches a Name built from "xabcx", but not the
                // reverse.
                return regex.IsMatch(other.pattern);
            }

            return false;
        }

        /// <summary>
        /// 相等.
        /// </summary>
        /// <param name="value">可以不同类型</param>
        /// <returns>和value值是否相等</returns>
        public override bool Equal(object value)
        {
            if (value == null)
            {
                return false;
            }

            // Unlike Match, no regex is involved: "a.c" and "abc" are not equal even though one
            // matches the other.
            return value is Name && pattern == (value as Name).pattern;
        }

        #endregion
    }
}
