/*
 * Holds one named piece of page information: an ordered list of patterns to apply and the list of
 * strings they produced. Both lists start empty rather than null, and the setters replace them
 * without copying.
 */
using System;
using System.Security.Permissions;
using System.Collections.Generic;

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
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
        public List<string> Regex
        {
            get
            {
                return regex;
            }
            set
            {
                regex = value;
            }
        }
        public List<string> Result
        {
            get
            {
                return result;
            }
            set
            {
                result = value;
            }
        }

        /// <summary>
        /// The given lists are stored as passed, not copied, so later changes by the caller show
        /// through here.
        /// </summary>
        public InfoPair(string name,List<string> regex,List<string> result)
        {
            this.name = name;
            this.regex = regex;
            this.result = result;
        }

        /// <summary>
        /// Gives each new pair its own empty result list, so no two pairs share one before results
        /// are assigned.
        /// </summary>
        public InfoPair(string name, List<string> regex) : this(name, regex, new List<string>())
        { }

        /// <summary>
        /// A null array leaves the pattern list empty rather than failing.
        /// </summary>
        public InfoPair(string name, string[] regex) : this(name, new List<string>())
        {

            this.name = name;

            // The patterns are appended in array order to the empty list the chained constructor
            // created, and that order is the order the pipeline applies them.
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
