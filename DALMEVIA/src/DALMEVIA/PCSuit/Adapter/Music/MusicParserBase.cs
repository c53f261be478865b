/*
 * Gives web music parsers shared helpers: downloading a page as text, cutting a value out from
 * between two markers, cleaning tags and numeric character references out of text, and turning
 * size strings such as "3.5 MB" into bytes. A subclass overrides SearchMp3 and uses mHavemore,
 * mLaststart and the URL table to page through results across calls. Clear resets that paging
 * state for a fresh search. The base SearchMp3 finds nothing and returns -1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using CoreUtils.Common;
using System.Text;
using System.Globalization;
using System.Web;

using DALMEVIA.PCSuit.Music ;

namespace DALMEVIA.PCSuit.Adapter.Music
{
    class MusicParserBase
    {
        /// <summary>
        /// Keys are URLs already seen; values hold the type passed to AddUrl, but lookups use only
        /// the key.
        /// </summary>
        private readonly Hashtable mApUrls;

        /// <summary>
        /// Starts true so the first search runs; HaveMore reports it to the caller.
        /// </summary>
        protected bool          mHavemore = true;
        protected bool          mIsdump;
        protected int           mLaststart;
        /// <summary>
        /// Short tag returned by Desp; MusicParserMgr compares it with the two letters of a rank
        /// keyword to pick which parser handles the request.
        /// </summary>
        protected string        mSitedesp = "base";
        protected Type          mType;

        internal MusicParserBase()
        {
            mApUrls = new Hashtable();
        }

        internal bool HaveMore()
        {
            return mHavemore;
        }

        internal bool IsDump()
        {
            return mIsdump;
        }

        /// <summary>
        /// Paging restarts from zero and seen URLs are forgotten, so the next search may add the
        /// same URLs again. The dump flag is not reset here.
        /// </summary>
        internal void Clear()
        {
            mHavemore = true;
            mLaststart = 0;
            mApUrls.Clear();
        }

        internal string Desp()
        {
            return mSitedesp;
        }

        internal virtual int SearchMp3(string word, int count, ref List<MusicFileItemInfo> itemsret)
        {
            return -1;
        }

        protected void AddUrl(string url, string type)
        {
            // Hashtable.Add throws ArgumentException for a URL that is already present, so
            // CheckUrlExist needs to be called first.
            mApUrls.Add(url, type);
        }

        protected bool CheckUrlExist(string url, string type)
        {
            // The type argument is ignored; a URL counts as seen whatever type it was added with.
            return mApUrls.ContainsKey(url);
        }

        protected string ReplaceUrl(string src)
        {
            if (src == null)
            {
                return null;
            }
            // Only the escaped ampersand is undone, so "a.php?x=1&amp;y=2" becomes
            // "a.php?x=1&y=2".
            string res = src.Replace("&amp;", "&");
            return res;
        }

        protected string ReplaceText(string src)
        {
            if (src == null)
            {
                return null;
            }
            // URL decoding runs first, so a %26 in the text becomes & before the references below
            // are read.
            string res = HttpUtility.UrlDecode(src);
            res = res.Replace("&nbsp;", " ");           
            res = res.Replace("<b>", "");
            // This must come before the plain "</b>" removal; otherwise "...</b>" would lose only
            // its tag and keep the three dots.
            res = res.Replace("...</b>", "");
            res = res.Replace("</b>", "");
            res = res.Replace("<strong>", "");
            res = res.Replace("</strong>", "");
            // Numeric references are decoded last, after the tags are removed, so text such as
            // "&#60;b&#62;" ends up as a visible "<b>" rather than being stripped.
            res = DecodeUtf16(res);
            return res;
        }

        /// <summary>
        /// Each "&amp;#N;" (decimal) or "&amp;#xN;" (hexadecimal) is written as the character it
        /// names. For example, "&amp;#65;" becomes "A". An N that is not a valid code leaves the
        /// "&amp;#" as plain text.
        /// </summary>
        protected string DecodeUtf16(string src)
        {
            // posbeg marks the first character not yet copied into res.
            string res = "";
            int posbeg = 0;
            string head = "&#";
            string tail = ";";
            while (posbeg < src.Length)
            {
                int pos0 = src.IndexOf(head, posbeg);
                // The tail is searched for only after a head is found. With no ";" after the last
                // "&#", the else branch copies the rest of the string unchanged.
                int pos1 = pos0 >= 0 ? src.IndexOf(tail, pos0) : -1;
                if (pos0 >= 0 && pos1 > pos0)
                {
                    if (pos0 > posbeg)
                    {
                        res += src.Substring(posbeg, pos0 - posbeg);
                    }
                    pos0 += head.Length;
                    string strval = src.Substring(pos0, pos1 - pos0);
                    int uval;
                    // A leading x or X selects hexadecimal, so "x41" and "65" both give 65.
                    bool ok = (strval.StartsWith("x") || strval.StartsWith("X"))
                        ? int.TryParse(strval.Substring(1), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out uval)
                        : int.TryParse(strval, out uval);
                    // Values above 0x10FFFF or inside the surrogate range D800–DFFF are refused,
                    // because char.ConvertFromUtf32 throws on them.
                    if (ok && uval >= 0 && uval <= 0x10FFFF && (uval < 0xD800 || uval > 0xDFFF))
                    {
                        res += char.ConvertFromUtf32(uval);
                        posbeg = pos1 + tail.Length;
                    }
                    else
                    {
                        // Only the "&#" is copied and scanning resumes right after it, so text
                        // such as "&#zz;" is copied as it stands on the next pass.
                        res += head;
                        posbeg = pos0;
                    }
                }
                else
                {
                    res += src.Substring(posbeg, src.Length - posbeg);
                    break;
                }
            }
            return res;
        }

        /// <summary>
        /// Finds the first strhead at or after posstart, then the next strtail after it, and
        /// returns the text between them. It returns null if either marker is missing or starts
        /// after posend. For "&lt;i&gt;a&lt;/i&gt;" with posstart 0, posend 7, head "&lt;i&gt;" and
        /// tail "&lt;/i&gt;", the head is at 0, the tail at 4, and the result is "a".
        /// </summary>
        public static string GetParseWord(string source, int posstart, int posend, string strhead, string strtail)
        {
            // posend limits where each marker may start; the tail itself may run past it.
            if (posstart < 0 || posend <= posstart)
            {
                return null;
            }
            if (strhead.Length <= 0 || strtail.Length <= 0)
            {
                return null;
            }
            int poshead = source.IndexOf(strhead, posstart);
            if (poshead < 0 || posend < poshead)
            {
                return null;
            }
            int headoff = strhead.Length;
            int posfind = source.IndexOf(strtail, poshead + headoff);
            if (posfind < 0 || posend < posfind)
            {
                return null;
            }
            return source.Substring(poshead + headoff, posfind - poshead - headoff);
        }

        public  static string DoResolve(string url, Encoding encode)
        {
            try
            {
                WebRequest request = WebRequest.Create(url);
                // A non-HTTP URL makes this cast throw, and the catch turns that into null.
                HttpWebRequest httpwebreq = (HttpWebRequest)request;
                httpwebreq.MaximumAutomaticRedirections = 4;
                // This limit is in kilobytes, so response headers larger than 4 KB make the
                // request fail.
                httpwebreq.MaximumResponseHeadersLength = 4;
                httpwebreq.Timeout = 30 * 1000; // 30sec
                request.Credentials = CredentialCache.DefaultCredentials;
                // Get the response.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (Stream st = response.GetResponseStream())
                using (StreamReader sr = new StreamReader(st, encode))
                {
                    // The whole body is read into memory with the caller's encoding. Any failure
                    // along the way is logged and gives null.
                    string strresponse = sr.ReadToEnd();
                    return strresponse;
                }
            }
            catch (Exception e) 
            {
                LogEx.ERROR("[Music]", "DoResolve " + e.Message);
            }
            return null;
        }

        /// <summary>
        /// The unit follows either the first space or, when there is no space, the last character.
        /// "3.5 MB" gives 3.5 × 1024 × 1024 = 3670016, "700K" gives 700 × 1024 = 716800, and a
        /// number that fails to parse gives 0.
        /// </summary>
        protected long ParserFileSize(string strsize)
        {
            if (string.IsNullOrEmpty(strsize)) { return 0; }
            long _filesize = 0;
            float _fileunitsize;
            string _filesizestr = strsize.Trim();
            if (string.IsNullOrEmpty(_filesizestr)) { return 0;}
            try
            {
                int posstart = _filesizestr.IndexOf(" ");
                string filename;
                if (posstart > 0)
                {
                    filename = _filesizestr.Substring(posstart+1, _filesizestr.Length - posstart-1);
                    filename = filename.Trim().ToUpper();
                    _filesizestr = _filesizestr.Substring(0, posstart);
                    _filesizestr = _filesizestr.Trim();
                }
                else
                {
                    posstart = _filesizestr.Length-1;
                    filename = _filesizestr.Substring(posstart, _filesizestr.Length - posstart);
                    filename = filename.Trim().ToUpper();
                    _filesizestr = _filesizestr.Substring(0, posstart);
                    _filesizestr = _filesizestr.Trim();
                }
                // NumberStyles.Any uses the current culture and accepts thousands separators and
                // signs, so the decimal separator depends on the machine's settings.
                _fileunitsize = float.Parse(_filesizestr, NumberStyles.Any);
                // M is tested before K and G, so a unit such as "MB" or "MIB" is read as
                // megabytes.
                if (filename.IndexOf("M") > -1)
                {
                    _filesize = (int)(_fileunitsize * 1024 * 1024);
                }
                else if (filename.IndexOf("K") > -1)
                {
                    _filesize = (int)(_fileunitsize * 1024);
                }
                else if (filename.IndexOf("G") > -1)
                {
                    _filesize = (int)(_fileunitsize * 1024 * 1024 * 1024);
                }
                else
                {
                    _filesize = (int)(_fileunitsize);
                }
            }
            catch (Exception e)
            {
                LogEx.WARN("[Music]", "ParserFileSize Exception " + e.Message);
            }
            return _filesize;
        }

        /// <summary>
        /// The kind of query a parser handles; the mType field holds one of these values.
        /// </summary>
        protected enum Type
        {
            Unknown = 0,
            Search = 1,
            Rank = 2,
        }
    }
}
