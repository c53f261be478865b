/*
 * Name is a search key holding a regular-expression pattern. Match runs this pattern against
 * another Name's pattern text, and Equal compares the two pattern strings exactly. The Regex is
 * built once in the constructor, so an invalid pattern throws there.
 */
using System;
using System.Text.RegularExpressions;

namespace DALMEVIA.PCSuit.DeviceConnectionLayer.Search
{
    public class Name : Key
    {

        /// <summary>
        /// The pattern ".*" matches any string, so Other's Match accepts every Name.
        /// </summary>
        private static readonly Name OTHER = new Name(".*");

        private string pattern;
        private Regex regex;

        public static Key Other
        {
            get { return Name.OTHER; } // end getter
        }

        public string Value
        {
            get { return this.pattern; } // end getter
        }

        public Name(string pattern)
        {
            this.pattern = pattern;
            this.regex = new Regex(pattern);
        }

        public override bool Match(Object value)
        {
            if (value is Name)
            {
                Name nameValue = value as Name;
                // The regex is tested against the other Name's pattern string. A null or non-Name
                // argument falls to the else branch and returns false.
                return this.regex.IsMatch(nameValue.pattern);
            }
            else
            {
                return false;
            }
        }

        public override bool Equal(Object value)
        {
            if (value == null)
            {
                return false;
            }
            else if (value is Name)
            {
                // Strings are compared exactly, so "a.*" and "a.+" are not Equal even where their
                // matches overlap.
                return this.pattern == (value as Name).pattern;
            }
            else
            {
                return false;
            }
        }

    }
}
