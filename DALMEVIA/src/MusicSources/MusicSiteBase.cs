/*
 * Provides shared paging state and text helpers for classes that scrape music search results from
 * web pages. Search2 is virtual and here only returns -1, so a concrete source supplies the real
 * search. A source fetches pages with HttpGetString, cuts fields out with ExtractBetween, cleans
 * them with CleanHtmlText and turns size labels into bytes with ParseFileSize. HasMore, the
 * protected start offset and the key set in mApUrls carry paging state from one call to the next.
 * Reset puts that state back to its start so a new keyword can be searched from the first page.
 */
using System;
using System.Web;
using System.Text;
using System.Net;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Music;

namespace MusicSources
{
    class MusicSiteBase
    {
        /// <summary>
        /// Result codes of a search.
        /// </summary>
        internal enum Error
        {
            /// <summary>
            /// Success is zero and every failure code is negative, so a caller can test the sign
            /// alone.
            /// </summary>
            nSUCCESS = 0,
            nException = -1,
            nPARA = -10,
            nGETWAPPAGE = -20,
            nGETSEARCH = -30,
            nUNKOWNPARSERING = -40,
        }

        protected enum Type
        {
            Unknown,
            Search,
            Rank,
        }

        /// <summary>
        /// Holds keys already recorded so repeats can be skipped; Reset empties it. Hashtable.Add
        /// throws ArgumentException on a repeated key, so ContainsApUrl has to be checked before
        /// AddApUrl.
        /// </summary>
        private readonly Hashtable mApUrls;
        protected int mLaststart;
        /// <summary>
        /// Starts true in the constructor and again in Reset, so a fresh search always reports that
        /// more results may follow.
        /// </summary>
        protected bool mHavemore;
        protected string mSitedesp;
        protected bool mIsdump;
        protected Type mType = Type.Unknown;

        internal MusicSiteBase()
        {
            mHavemore = true;
            mSitedesp = "base";
            mApUrls = new Hashtable();
        }

        internal bool HasMore()
        {
            return mHavemore;
        }

        internal bool IsDump()
        {
            return mIsdump;
        }

        internal void Reset()
        {
            mHavemore = true;
            mLaststart = 0;
            mApUrls.Clear();
        }

        internal string GetSiteDesc()
        {
            return mSitedesp;
        }

        /// <summary>
        /// The list is passed by ref so an override can fill it or replace it; the int result
        /// follows the Error codes, and -1 matches nException.
        /// </summary>
        internal virtual int Search2(string keyword, int start,
            ref List<MusicFileItemInfo> list)
        {
            return -1;
        }

        protected void AddApUrl(string key, string url)
        {
            mApUrls.Add(key, url);
        }

        /// <summary>
        /// Only the key is looked up; the url argument plays no part in the result.
        /// </summary>
        protected bool ContainsApUrl(string key, string url)
        {
            return mApUrls.ContainsKey(key);
        }

        protected string DecodeAmp(string text)
        {
            if (text == null)
                return null;

            return text.Replace("&amp;", "&");
        }

        protected string CleanHtmlText(string html)
        {
            if (html == null)
                return null;
            // URL-decoding runs first, so '+' becomes a space and %xx escapes become characters
            // before the tags are stripped. Numeric entities are decoded last, so a tag spelled
            // with entities survives as text.
            string text = HttpUtility.UrlDecode(html);
            text = text.Replace("&nbsp;", " ");
            text = text.Replace("<b>", "");
            // This runs before the plain "</b>" removal so an ellipsis that closes a bold run goes
            // with it; in the other order the dots would remain.
            text = text.Replace("...</b>", "");
            text = text.Replace("</b>", "");
            text = text.Replace("<strong>", "");
            text = text.Replace("</strong>", "");
            text = DecodeNumericEntities(text);
            return text;
        }

        /// <summary>
        /// Copies text up to each "&amp;#", decodes the number before the next ';' as decimal or,
        /// after x/X, as hex, and appends that character. Example: "A&amp;#65;B&amp;#x43;" gives
        /// "ABC". Text without a complete "&amp;#...;" is copied unchanged.
        /// </summary>
        protected string DecodeNumericEntities(string text)
        {
            String data = "";
            int i = 0;
            String tokenS = "&#";
            String tokenE = ";";
            while (i < text.Length)
            {
                int j = text.IndexOf(tokenS, i);
                // The ';' is searched from the "&#" onward, so a semicolon earlier in the text
                // cannot close the entity.
                int k = (j >= 0) ? text.IndexOf(tokenE, j) : -1;
                if ((j >= 0) && (k > j))
                {
                    if (j > i)
                    {
                        data += text.Substring(i, j - i);
                    }
                    j += tokenS.Length;
                    String tmp = text.Substring(j, k - j);
                    int c;
                    bool ok = (tmp.StartsWith("x") || tmp.StartsWith("X"))
                        ? Int32.TryParse(tmp.Substring(1), System.Globalization.NumberStyles.AllowHexSpecifier,
                            System.Globalization.CultureInfo.InvariantCulture, out c)
                        : Int32.TryParse(tmp, out c);
                    // Negative values, values past U+10FFFF and surrogate code points are rejected
                    // because Char.ConvertFromUtf32 throws on them.
                    if (ok && c >= 0 && c <= 0x10FFFF && (c < 0xD800 || c > 0xDFFF))
                    {
                        data += Char.ConvertFromUtf32(c);
                        i = k + tokenE.Length;
                    }
                    else
                    {
                        // Not a valid numeric entity, so the "&#" is kept as plain text.
                        data += tokenS;
                        // Scanning resumes just after "&#", so the remaining characters are copied
                        // on the next pass and "&#zz;" comes out unchanged.
                        i = j;
                    }
                }
                else
                {
                    data += text.Substring(i, text.Length - i);
                    break;
                }
            }
            return data;
        }

        /// <summary>
        /// Returns the text between the first startToken found at or after start and the next
        /// endToken after it, or null if either is missing or begins beyond end. Example:
        /// "a&lt;b&gt;x&lt;/b&gt;" with start 0, end 10 and tokens "&lt;b&gt;", "&lt;/b&gt;" finds
        /// them at 1 and 5 and returns "x".
        /// </summary>
        public static String ExtractBetween(String text, int start, int end, String startToken, String endToken)
        {
            if ((start < 0) || (end <= start))
                return null;

            int startTokenLength = startToken.Length;
            int endTokenLength = endToken.Length;
            if ((startTokenLength <= 0) || (endTokenLength <= 0))
                return null;

            int startIndex = text.IndexOf(startToken, start);
            // The end bound is checked against where each token begins, so the end token itself
            // may run past end.
            if ((startIndex < 0) || (end < startIndex))
                return null;

            int endIndex = text.IndexOf(endToken, startIndex + startTokenLength);
            if ((endIndex < 0) || (end < endIndex))
                return null;

            return text.Substring(startIndex + startTokenLength, endIndex - startIndex - startTokenLength);
        }

        public static String HttpGetString(String url, Encoding encoding)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                // MaximumResponseHeadersLength is measured in kilobytes, so headers are capped at
                // 4 KB; the timeout is 30 seconds.
                request.MaximumAutomaticRedirections = 4;
                request.MaximumResponseHeadersLength = 4;
                request.Timeout = 30000;
                request.Credentials = CredentialCache.DefaultCredentials;
                // get the response from the completed web request
                string content;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    using (Stream stream = response.GetResponseStream())
                    {
                        using (StreamReader reader = new StreamReader(stream, encoding))
                        {
                            content = reader.ReadToEnd();
                        }
                    }
                }

                return content;
            }
            catch (Exception ex)
            {
                // Any failure, including an HTTP error status that GetResponse raises as
                // WebException, is logged here and the method returns null.
                LogEx.ERROR("[Music]", "DoResolve " + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Converts a label such as "3.5 MB" into bytes: the text after the first space is the
        /// unit, so that gives 3.5*1024*1024 = 3670016. Empty text or text that fails to parse
        /// gives 0.
        /// </summary>
        protected long ParseFileSize(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return 0;
            }
            long size = 0;

            float length;
            string value = text.Trim();
            if (string.IsNullOrEmpty(value))
                return 0;

            try
            {
                string type;
                int plastic = value.IndexOf(" ");
                if (plastic > 0)
                {
                    type = value.Substring(plastic + 1, value.Length - plastic - 1);
                    type = (type.Trim()).ToUpper();
                    value = value.Substring(0, plastic);
                    value = value.Trim();
                }
                else
                {
                    // With no space the last character is taken as the unit, so "700K" splits into
                    // "700" and "K" and gives 716800.
                    plastic = value.Length - 1;
                    type = value.Substring(plastic, value.Length - plastic);
                    type = (type.Trim()).ToUpper();
                    value = value.Substring(0, plastic);
                    value = value.Trim();
                }
                length = float.Parse(value, System.Globalization.NumberStyles.Any);

                // Units are matched as substrings in the order M, K, G; a unit containing none of
                // them leaves the number as plain bytes.
                if (type.IndexOf("M") > -1)
                {
                    size = (int)(length * 1024 * 1024);
                }
                else if (type.IndexOf("K") > -1)
                {
                    size = (int)(length * 1024);
                }
                else if (type.IndexOf("G") > -1)
                {
                    size = (int)(length * 1024 * 1024 * 1024);
                }
                else
                {
                    size = (int)length;
                }
            }
            catch (Exception ex)
            {
                // A failed number parse is only logged, and size stays 0.
                LogEx.WARN("[Music]", "ParserFileSize Exception " + ex.Message);
            }

            return size;
        }
    }
}
