using System;
using System.Security.Permissions;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Video.VideoParserTemplate
{
    [Serializable()]
	public class InfoPair
	{
        private string name = "";
        private List<string> regex = new List<string>();
        private List<string> result = new List<string>();

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return name;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                name = value;
            }
        }
        public List<string> Regex
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return regex;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                regex = value;
            }
        }
        public List<string> Result
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return result;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                result = value;
            }
        }

        /// <summary>
        /// The given lists are stored as passed, not copied, so later changes by the caller show
        /// through here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InfoPair(string name,List<string> regex,List<string> result)
        {
            this.name = name;
            this.regex = regex;
            this.result = result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public InfoPair(string name, List<string> regex) : this(name, regex, new List<string>())
        { }

        /// <summary>
        /// A null array leaves the pattern list empty rather than failing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public InfoPair(string name, string[] regex) : this(name, new List<string>())
        {

            this.name = name;

            if (regex != null)
            {
                foreach (string r in regex)
                {
                    this.regex.Add(r);
                }
            }
        }
    }
}
