/*
 * Resolver that accepts any URL containing tudou.com/ followed by a word character, in any letter
 * case and anywhere in the string.
 */
using System;
using System.Text.RegularExpressions;
using CoreUtils.Common;
namespace DALMEVIA.PCSuit.AddressResolver
{
    internal class TudouResolver : BasicResolver
    {        
        public TudouResolver() :
            base()
        {
            // Group 1 captures the first path segment; for example, a URL containing
            // 'tudou.com/programs/…' captures 'programs'.
            _urlPatern = @"(?:[Tt][Uu][Dd][Oo][Uu]\.[Cc][Oo][Mm]/(\w+))";
            try
            {
                _regUrl = new Regex(_urlPatern, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace);
            }
            catch (Exception e)
            {                
                LogEx.ERROR(ModuleName, e.Message);
            }
        }

        public override bool IsMatch(string url)
        {
            // Logs a trace line only when the URL matches.
            bool match = _regUrl.IsMatch(url);
            if (match)
            {
                LogEx.TRACE(ModuleName, "TudouResolver matched");
            }
            return match;
        }

        protected override bool PostResolveError(string err)
        {
            // Returns false for every error string.
            return false;
        }
    }
}
