/*
 * Searches a second music site, or reads one of its chart pages, and turns each row into a
 * MusicFileItemInfo with a playable URL. SearchMp3 lets GetFormatUrl choose the mode and URL,
 * decodes the page as GBK and hands it to GetSongs. Each parsed entry then goes through
 * GetSongUrls; both GetSongs and GetSongUrls dispatch on mType. The listing row's raw data text is
 * stored in songid, and the URLs are later cut out of that string, so no second request per song
 * is made. Paging uses the inherited mLaststart as a page number and applies only to searches.
 */
using CoreUtils.Common;
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using DALMEVIA.PCSuit.Music;


namespace DALMEVIA.PCSuit.Adapter.Music
{
    // MusicParserSS的实现方法
    class MusicParserSS : MusicParserBase
    {

        /// <summary>
        /// The first placeholder is the keyword URL-encoded as GBK; the second is the page number
        /// held in mLaststart.
        /// </summary>
        private const string MUSIC_SEARCH_LINK_SS = "http://cgi.music.soso.com/fcgi-bin/m.q?w={0}&p={1}&source=1&t=0";

        private const string MUSIC_SITE_DESP_SS = "ss";

        /// <summary>
        /// Receives the whole keyword, which carries its own rank path prefix; no page number is
        /// used.
        /// </summary>
        private const string MUSIC_RANK_LINK_SS = "http://music.soso.com/portal/hit/{0}";

        internal MusicParserSS()
        {
            mSitedesp = MUSIC_SITE_DESP_SS;
        }

        /// <summary>
        /// Returns 0 on success, with items appended to itemsret, which is not cleared here.
        /// Returns -10 for an empty word, -20 for an empty page, -30 when no rows parse, -40 when
        /// no row yields a title and a URL, and -1 on an exception.
        /// </summary>
        internal override int SearchMp3(string word, int count, ref List<MusicFileItemInfo> itemsret)
        {
            try
            {
                if (string.IsNullOrEmpty(word))
                {
                    return -10;
                }
                string link = GetFormatUrl(word);
                if (string.IsNullOrEmpty(link))
                {
                    return 0;
                }
                // Pages are decoded as GBK, the same encoding GetFormatUrl uses for the keyword.
                string result = DoResolve(link, Encoding.GetEncoding("GBK"));
                if (string.IsNullOrEmpty(result))
                {
                    return -20;
                }
                // 检测是否还有后续页面
                if (result.IndexOf("bt_songlist_next") > 0 && mType == Type.Search)
                {
                    mHavemore = true;
                    // mLaststart counts pages here, so it moves by one, for example from 0 to 1. A
                    // rank page always resets paging, even when the next-page marker is present.
                    mLaststart++;
                }
                else
                {
                    mHavemore = false;
                    mLaststart = 0;
                }
                // Parser Song List
                List<MusicFileItemInfo> list = GetSongs(result);
                if (list == null || list.Count == 0)
                {
                    return -30;
                }
                int found = 0;

                foreach (MusicFileItemInfo it in list)
                {
                    // Parser Song ItemInfo
                    MusicFileItemInfo item = GetSongUrls(it);
                    // GetSongUrls returns null when no usable URL is found, so those rows are
                    // dropped here; search rows also need a title from the listing.
                    if (item != null && item.url != null && item.title != null)
                    {
                        LogEx.TRACE("[Music]", "title " + item.title);
                        LogEx.TRACE("[Music]", "url " + item.url);
                        itemsret.Add(item);
                        found++;
                    }
                }
                if (found == 0)
                {
                    mHavemore = false;
                    mLaststart = 0;
                    return -40;
                }
                return 0;
            }
            catch (Exception ex)
            {
                LogEx.WARN("[Music]", "MusicParserSS SearchMp3 " + ex.Message);
            }
            return -1;
        }

        private string GetFormatUrl(string keyword)
        {
            // A keyword starting with either rank path prefix goes into the rank URL unchanged;
            // anything else is URL-encoded as GBK and searched.
            if (keyword.IndexOf("sosoRank/") == 0
                || keyword.IndexOf("special/") == 0)
            {
                mType = Type.Rank;
                return string.Format(MUSIC_RANK_LINK_SS, keyword);
            }
            mType = Type.Search;
            return string.Format(MUSIC_SEARCH_LINK_SS, HttpUtility.UrlEncode(keyword, Encoding.GetEncoding("GBK")), mLaststart);
        }

        private List<MusicFileItemInfo> GetSongs(string result)
        {
            if (mType != Type.Rank)
            {
                return GetSearchSongs(result);
            }
            return GetRankSongs(result);
        }

        /// <summary>
        /// Reads the song table row by row, taking six cells in a fixed order: the raw data cell
        /// (kept as songid), the title link text, the artist and album from title attributes, then
        /// the format and size text. A row is kept only when the data cell was found. Returns null
        /// rather than an empty list when nothing is kept.
        /// </summary>
        private List<MusicFileItemInfo> GetSearchSongs(string result)
        {
            if (string.IsNullOrEmpty(result))
            {
                return null;
            }
            List<MusicFileItemInfo> list = new List<MusicFileItemInfo>();
            int pos = result.IndexOf("<table class=\"song_box\">", 0);
            if (pos < 0)
            {
                return null;
            }
            pos = result.IndexOf("<tr ", pos);
            // 没有数据时，只有thead 无tbody 直接退出
            if (pos < 0)
            {
                return null;
            }

            int end;
            while (pos > 0)
            {
                // Cells are located by the opening tag followed by a space, so a bare cell tag
                // does not match. A miss in any cell drops the partial row and ends the scan.
                MusicFileItemInfo item = new MusicFileItemInfo();
                // id
                int tdStart = result.IndexOf("<td ", pos);
                if (tdStart < 0)
                {
                    break;
                }
                end = result.IndexOf("</td>", tdStart);
                if (end < tdStart)
                {
                    break;
                }
                pos = end;
                // The whole data cell text becomes songid; GetSearchSongUrls later cuts the
                // download URLs out of it.
                string songId = GetParseWord(result, tdStart, end, "<td class=\"data\">", "</td>");
                if (!string.IsNullOrEmpty(songId))
                {
                    item.songid = songId;
                }
                // title
                tdStart = result.IndexOf("<td ", pos);
                if (tdStart < 0)
                {
                    break;
                }
                end = result.IndexOf("</td>", tdStart);
                if (end < tdStart)
                {
                    break;
                }
                pos = end;
                string title = ReplaceText(GetParseWord(result, tdStart, end, "class=\"s_name\">", "</a>"));
                if (!string.IsNullOrEmpty(title))
                {
                    item.title = title;
                }
                // artist
                tdStart = result.IndexOf("<td ", pos);
                if (tdStart < 0)
                {
                    break;
                }
                end = result.IndexOf("</td>", tdStart);
                if (end < tdStart)
                {
                    break;
                }
                pos = end;
                string artist = ReplaceText(GetParseWord(result, tdStart, end, "title=\"", "\">"));
                if (!string.IsNullOrEmpty(artist))
                {
                    item.artist = artist;
                }
                // album
                tdStart = result.IndexOf("<td ", pos);
                if (tdStart < 0)
                {
                    break;
                }
                end = result.IndexOf("</td>", tdStart);
                if (end < tdStart)
                {
                    break;
                }
                pos = end;
                string album = ReplaceText(GetParseWord(result, tdStart, end, "title=\"", "\">"));
                if (!string.IsNullOrEmpty(album))
                {
                    item.album = album;
                }
                // format
                tdStart = result.IndexOf("<td ", pos);
                if (tdStart < 0)
                {
                    break;
                }
                end = result.IndexOf("</td>", tdStart);
                if (end < tdStart)
                {
                    break;
                }
                pos = end;
                string format = ReplaceText(GetParseWord(result, tdStart, end, "class=\"format\">", "</td>"));
                if (!string.IsNullOrEmpty(format))
                {
                    item.format = format;
                }
                // size
                tdStart = result.IndexOf("<td ", pos);
                if (tdStart < 0)
                {
                    break;
                }
                end = result.IndexOf("</td>", tdStart);
                if (end < tdStart)
                {
                    break;
                }
                pos = end;
                string size = ReplaceText(GetParseWord(result, tdStart, end, "class=\"size\">", "</td>"));
                if (!string.IsNullOrEmpty(size))
                {
                    item.size = size;
                }
                // filesize
                item.filesize = ParserFileSize(item.size);
                if (item != null && item.songid != null)
                {
                    list.Add(item);
                }
                // pos ends at the size cell's closing tag, so the next row is searched from there;
                // -1 ends the loop.
                pos = result.IndexOf("<tr ", pos);
            }

            if (list == null || list.Count == 0)
            {
                return null;
            }
            return list;
        }

        /// <summary>
        /// Parses every ordered song list on the chart page into one entry per list item, with
        /// format fixed to mp3. The data span is matched without its closing bracket, so songid
        /// begins with the rest of that tag; GetRankSongUrls searches inside that text. Title and
        /// singer are searched from the item's start and are not bounded by the item's end.
        /// </summary>
        private List<MusicFileItemInfo> GetRankSongs(string result)
        {
            if (string.IsNullOrEmpty(result))
            {
                return null;
            }
            List<MusicFileItemInfo> list = new List<MusicFileItemInfo>();
            int pos = result.IndexOf("<ol class=\"song_box\">", 0);
            if (pos < 0)
            {
                return null;
            }
            int end;
            while (pos > 0)
            {
                // The inner loop walks the items of one list; the outer loop then finds the next
                // list after pos.
                while (pos > 0)
                {
                    MusicFileItemInfo item = new MusicFileItemInfo();
                    string liOpen = "<li ";
                    string liClose = "</li>";
                    // id
                    int spanStart = result.IndexOf(liOpen, pos);
                    if (spanStart < 0)
                    {
                        break;
                    }
                    end = result.IndexOf(liClose, spanStart);
                    if (end < spanStart)
                    {
                        break;
                    }
                    string songId = GetParseWord(result, spanStart, end, "<span class=\"data\"", "</span>");
                    if (!string.IsNullOrEmpty(songId))
                    {
                        item.songid = songId;
                    }
                    // title
                    spanStart = result.IndexOf("class=\"song\"", pos);
                    if (spanStart < 0)
                    {
                        break;
                    }
                    end = result.IndexOf("</span>", spanStart);
                    if (end < spanStart)
                    {
                        break;
                    }
                    string title = ReplaceText(GetParseWord(result, spanStart, end, "title=\"", "\""));
                    if (!string.IsNullOrEmpty(title))
                    {
                        item.title = title;
                    }
                    // artist
                    spanStart = result.IndexOf("class=\"singer\"", pos);
                    if (spanStart < 0)
                    {
                        break;
                    }
                    end = result.IndexOf("</span>", spanStart);
                    if (end < spanStart)
                    {
                        break;
                    }
                    // pos moves only after the singer span, so the title and singer searches above
                    // both start from the item's opening tag.
                    pos = end;
                    string artist = ReplaceText(GetParseWord(result, spanStart, end, "title=\"", "\""));
                    if (!string.IsNullOrEmpty(artist))
                    {
                        item.artist = artist;
                    }
                    item.format = "mp3";
                    if (item.songid != null)
                    {
                        list.Add(item);
                    }
                    int next = result.IndexOf(liOpen, pos);
                    int nextList = result.IndexOf("<ol class=\"song_box\">", pos);
                    // Stops this list when there is no further item, or when the next item lies
                    // beyond the start of the next list.
                    if (next < 0 || (nextList >= 0 && next > nextList))
                    {
                        break;
                    }
                    pos = next;
                }
                // Searching from pos + 1 avoids finding the same list again when pos still sits on
                // a list start, as it does when an item search breaks at once.
                pos = result.IndexOf("<ol class=\"song_box\">", pos + 1);
            }
            if (list.Count == 0)
            {
                return null;
            }
            return list;
        }

        private MusicFileItemInfo GetSongUrls(MusicFileItemInfo it)
        {
            if (mType != Type.Rank)
            {
                return GetSearchSongUrls(it);
            }
            return GetRankSongUrls(it);
        }

        private MusicFileItemInfo GetSearchSongUrls(MusicFileItemInfo it)
        {
            if (it == null || string.IsNullOrEmpty(it.songid))
            {
                return null;
            }
            MusicFileItemInfo item = it;
            string songInfo = it.songid;
            string url = GetParseWord(songInfo, 0, songInfo.Length, "|SIhttp://", ";");
            List<string> urllist = new List<string>();
            int start = 0;
            int pos = songInfo.IndexOf(";http://", start);
            // tries starts at 5 and is decremented before each test, so the loop runs at most four
            // times and collects at most four alternates.
            int tries = 5;
            while (--tries > 0 && pos > 0)
            {
                int length = ";http://".Length;
                start = songInfo.IndexOf(";", pos + length);
                if (start < 0)
                {
                    break;
                }
                urllist.Add(songInfo.Substring(pos + length, start - pos - length));
                pos = songInfo.IndexOf(";http://", start);
            }
            // The primary URL is used when it is present and CheckUrlExist reports false for it;
            // otherwise the alternates are tried in order.
            if (!string.IsNullOrEmpty(url) && !CheckUrlExist(url, "SOSO"))
            {
                AddUrl(url, "SOSO");
                url = "http://" + url;
            }
            else if (urllist.Count > 0)
            {
                url = null;
                foreach (string candidate in urllist)
                {
                    if (!CheckUrlExist(candidate, "SOSO"))
                    {
                        AddUrl(candidate, "SOSO");
                        url = "http://" + candidate;
                        break;
                    }
                }
                if (url == null)
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
            item.url = url;
            return item;
        }

        private MusicFileItemInfo GetRankSongUrls(MusicFileItemInfo it)
        {
            if (it == null || string.IsNullOrEmpty(it.songid))
            {
                return null;
            }
            MusicFileItemInfo item = it;
            string songInfo = it.songid;
            string url = GetParseWord(songInfo, 0, songInfo.Length, "@@http://", ".wma");
            // IndexOf must be greater than 0, so a value that begins with the host itself is
            // rejected.
            if (url.IndexOf("music.soso.com") > 0)
            {
                url = "http://" + url;
                url = url + ".mp3";
                url = url.Replace("music.soso.com/12", "music.soso.com/30");
                url = url.Replace("http://stream", "http://stream1");
            }
            else
            {
                return null;
            }

            item.url = url;
            return item;
        }
    }
}
