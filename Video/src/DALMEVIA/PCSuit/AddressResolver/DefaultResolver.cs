/*
 * Fallback resolver whose pattern \w+ matches any URL holding at least one letter, digit or
 * underscore, so it catches whatever resolvers registered before it reject.
 */
using System;
using System.Text.RegularExpressions;
using DALMEVIA.PCSuit.Downloading;

namespace DALMEVIA.PCSuit.AddressResolver
{
    internal class DefaultResolver : BasicResolver
    {        
        public DefaultResolver() :
            base()
        {
            _urlPatern = @"\w+";
            try
            {
                _regUrl = new Regex(_urlPatern, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace);
            }
            catch (Exception e)
            {                
                DownloadLog.E(e.Message);
            }
        }

        public override bool IsMatch(string url)
        {
            // Unanchored, so one word character anywhere in the URL is enough.
            bool match = _regUrl.IsMatch(url);
            if (match)
            {
                DownloadLog.D("DefaultResolver matched");
            }
            return match;
        }

        /// <summary>
        /// Returns false for every error string.
        /// </summary>
        protected override bool PostResolveError(string err)
        {
            return false;
        }
    }
}
