/*
 * Fetches search and chart pages of a second music site as GBK text and turns them into song items
 * whose download addresses come from the listing itself. Search2 drives each call. BuildUrl picks
 * search or chart mode from the keyword and stores it in mType, and each later step (the paging
 * check, ParseSongList, ResolveSongUrl) branches on that stored mode, so BuildUrl must run first.
 * Search rows keep their raw data cell in songid, and ResolveSearchUrl picks from it the first
 * address for which ContainsApUrl returns false. Chart items instead get one address rewritten by
 * ResolveRankUrl. The paging state in mLaststart and mHavemore persists between calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using DALMEVIA.PCSuit.Music;

namespace Music.Parsers.Soso
{
    /// <summary>
    /// Scrapes a second site whose pages are GBK encoded, both for searches and for chart pages.
    /// </summary>
    class SosoMusicParser : MusicSources.MusicSiteBase
    {
        private const string MUSIC_SITE_DESP_SS = "ss";
        /// <summary>
        /// {0} takes the GBK URL-encoded search text and {1} the page number kept in mLaststart.
        /// </summary>
        private const string MUSIC_SEARCH_LINK_SS = "http://cgi.music.soso.com/fcgi-bin/m.q?w={0}&p={1}&source=1&t=0";
        /// <summary>
        /// {0} takes the whole chart path from the keyword; there is no page argument, so a chart
        /// is read as a single page.
        /// </summary>
        private const string MUSIC_RANK_LINK_SS = "http://music.soso.com/portal/hit/{0}";


        internal SosoMusicParser()
        {
            mSitedesp = MUSIC_SITE_DESP_SS;
        }

        /// <summary>
        /// Song lists come from one page fetch. Each URL is then taken from the data already in
        /// that listing, with no detail page fetch.
        /// </summary>
        internal override int Search2(string keyword, int count, ref List<DALMEVIA.PCSuit.Music.MusicFileItemInfo> result)
        {
            try
            {
                if (string.IsNullOrEmpty(keyword))
                {
                    return (int)Error.nPARA;
                }

                // BuildUrl also sets mType, which the paging check, ParseSongList and
                // ResolveSongUrl below all read, so it must run before them; count is not used
                // anywhere in this method.
                string url = BuildUrl(keyword);
                if (string.IsNullOrEmpty(url))
                {
                    return (int)Error.nSUCCESS;
                }

                // The page is decoded as GBK, the same encoding BuildUrl uses for the search text.
                string page = MusicSources.MusicSiteBase.HttpGetString(url, Encoding.GetEncoding("GBK"));
                if (string.IsNullOrEmpty(page))
                {
                    return (int)Error.nGETWAPPAGE;
                }
                // Here mLaststart is a page number that goes up by one, not a row offset. Chart
                // pages never page.
                if (page.IndexOf("bt_songlist_next") > 0 && mType == Type.Search)
                {
                    mHavemore = true;
                    mLaststart++;
                }
                else
                {
                    mHavemore = false;
                    mLaststart = 0;
                }

                // ParseSongList returns null rather than an empty list when no item has a data
                // cell, so both cases end in nGETSEARCH.
                List<DALMEVIA.PCSuit.Music.MusicFileItemInfo> songs = ParseSongList(page);
                if (songs == null || songs.Count == 0)
                {
                    return (int)Error.nGETSEARCH;
                }
                int found = 0;
                // An item is kept only if it ends up with both a url and a title; the resolve
                // methods set url on the object they receive, so the item added to result is the
                // listing entry itself.
                foreach (DALMEVIA.PCSuit.Music.MusicFileItemInfo song in songs)
                {
                    DALMEVIA.PCSuit.Music.MusicFileItemInfo music = ResolveSongUrl(song);
                    if (music != null && music.url != null && music.title != null)
                    {
                        CoreUtils.Common.LogEx.TRACE("[Music]", "title " + music.title);
                        CoreUtils.Common.LogEx.TRACE("[Music]", "url " + music.url);
                        result.Add(music);
                        found++;
                    }
                }
                // When nothing on the page resolves, paging is reset even if a next link was seen,
                // so mHavemore is cleared for the next call.
                if (found == 0)
                {
                    mHavemore = false;
                    mLaststart = 0;
                    return (int)Error.nUNKOWNPARSERING;
                }
                return (int)Error.nSUCCESS;
            }
            catch (Exception ex)
            {
                CoreUtils.Common.LogEx.WARN("[Music]", "MusicParserSS SearchMp3 " + ex.Message);
                return (int)Error.nException;
            }
        }

        private string BuildUrl(string keyword)
        {
            // Keywords starting with "sosoRank/" or "special/" are chart paths appended to the
            // chart link as they are.
            if (keyword.IndexOf("sosoRank/") == 0 || keyword.IndexOf("special/") == 0)
            {
                mType = Type.Rank;
                return String.Format(MUSIC_RANK_LINK_SS, keyword);
            }

            mType = Type.Search;
            // Search text is GBK URL-encoded to match the page encoding.
            return String.Format(MUSIC_SEARCH_LINK_SS, HttpUtility.UrlEncode(keyword, Encoding.GetEncoding("GBK")), mLaststart);
        }

        private List<MusicFileItemInfo> ParseSongList(string html)
        {
            // Dispatch depends on the mType left by the latest BuildUrl call.
            if (mType != Type.Rank)
            {
                return ParseSearchList(html);
            }
            return ParseRankList(html);
        }

        /// <summary>
        /// Reads six cells per row in a fixed order: data, title, artist, album, format, size. Only
        /// rows with a data cell are kept.
        /// </summary>
        private List<MusicFileItemInfo> ParseSearchList(string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return null;
            }

            int pos = html.IndexOf("<table class=\"song_box\">", 0);
            if (pos < 0)
            {
                return null;
            }

            // The scan begins at the first "<tr " after the song_box table start; rows before the
            // table are never read.
            pos = html.IndexOf("<tr ", pos);
            if (pos < 0)
            {
                return null;
            }

            List<MusicFileItemInfo> list = new List<MusicFileItemInfo>();
            // Each pass reads six consecutive "<td " cells from the current position; a missing
            // cell or close tag ends the whole scan but keeps the rows already collected.
            while (pos > 0)
            {
                MusicFileItemInfo info = new MusicFileItemInfo();
                int start = html.IndexOf("<td ", pos);
                if (start < 0)
                {
                    break;
                }
                int end = html.IndexOf("</td>", start);
                if (end < start)
                {
                    break;
                }
                pos = end;
                // songid holds the raw data cell text. ResolveSearchUrl later extracts the
                // download addresses from it.
                string songid = ExtractBetween(html, start, end, "<td class=\"data\">", "</td>");
                if (!string.IsNullOrEmpty(songid))
                {
                    info.songid = songid;
                }

                start = html.IndexOf("<td ", pos);
                if (start < 0)
                {
                    break;
                }
                end = html.IndexOf("</td>", start);
                if (end < start)
                {
                    break;
                }
                pos = end;
                string title = CleanHtmlText(ExtractBetween(html, start, end, "class=\"s_name\">", "</a>"));
                if (!string.IsNullOrEmpty(title))
                {
                    info.title = title;
                }

                start = html.IndexOf("<td ", pos);
                if (start < 0)
                {
                    break;
                }
                end = html.IndexOf("</td>", start);
                if (end < start)
                {
                    break;
                }
                pos = end;
                string artist = CleanHtmlText(ExtractBetween(html, start, end, "title=\"", "\">"));
                if (!string.IsNullOrEmpty(artist))
                {
                    info.artist = artist;
                }

                start = html.IndexOf("<td ", pos);
                if (start < 0)
                {
                    break;
                }
                end = html.IndexOf("</td>", start);
                if (end < start)
                {
                    break;
                }
                pos = end;
                string album = CleanHtmlText(ExtractBetween(html, start, end, "title=\"", "\">"));
                if (!string.IsNullOrEmpty(album))
                {
                    info.album = album;
                }

                start = html.IndexOf("<td ", pos);
                if (start < 0)
                {
                    break;
                }
                end = html.IndexOf("</td>", start);
                if (end < start)
                {
                    break;
                }
                pos = end;
                string format = CleanHtmlText(ExtractBetween(html, start, end, "class=\"format\">", "</td>"));
                if (!string.IsNullOrEmpty(format))
                {
                    info.format = format;
                }

                start = html.IndexOf("<td ", pos);
                if (start < 0)
                {
                    break;
                }
                end = html.IndexOf("</td>", start);
                if (end < start)
                {
                    break;
                }
                pos = end;
                string size = CleanHtmlText(ExtractBetween(html, start, end, "class=\"size\">", "</td>"));
                if (!string.IsNullOrEmpty(size))
                {
                    info.size = size;
                }

                // filesize is computed from the size text on every row, so the two fields are set
                // together.
                info.filesize = ParseFileSize(info.size);

                if (info != null)
                {
                    if (info.songid != null)
                    {
                        list.Add(info);
                    }
                }

                // The next row is searched from the end of the sixth cell; when none is left, pos
                // becomes -1 and the loop ends.
                pos = html.IndexOf("<tr ", pos);
            }

            if (list == null || list.Count == 0)
            {
                return null;
            }
            return list;
        }

        private List<MusicFileItemInfo> ParseRankList(string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return null;
            }

            // A chart page may hold several song_box lists. The outer loop moves to the next list,
            // the inner loop reads the items of one list.
            int pos = html.IndexOf("<ol class=\"song_box\">", 0);
            if (pos < 0)
            {
                return null;
            }

            List<MusicFileItemInfo> list = new List<MusicFileItemInfo>();
            while (pos > 0)
            {
                while (pos > 0)
                {
                    // A fresh item is made for each list entry, so no field carries over from the
                    // previous song.
                    MusicFileItemInfo info = new MusicFileItemInfo();
                    string itemStartTag = "<li ";
                    string itemEndTag = "</li>";
                    int start = html.IndexOf(itemStartTag, pos);
                    if (start < 0)
                    {
                        break;
                    }
                    int end = html.IndexOf(itemEndTag, start);
                    if (end < start)
                    {
                        break;
                    }
                    string songid = ExtractBetween(html, start, end,
                        "<span class=\"data\"", "</span>");
                    if (!string.IsNullOrEmpty(songid))
                    {
                        info.songid = songid;
                    }

                    // The title and singer searches start from pos, the item start, and are not
                    // limited to the item's end.
                    start = html.IndexOf("class=\"song\"", pos);
                    if (start < 0)
                    {
                        break;
                    }
                    end = html.IndexOf("</span>", start);
                    if (end < start)
                    {
                        break;
                    }
                    string title = CleanHtmlText(ExtractBetween(html, start, end,
                        "title=\"", "\""));
                    if (!string.IsNullOrEmpty(title))
                    {
                        info.title = title;
                    }

                    start = html.IndexOf("class=\"singer\"", pos);
                    if (start < 0)
                    {
                        break;
                    }
                    end = html.IndexOf("</span>", start);
                    if (end < start)
                    {
                        break;
                    }
                    pos = end;
                    string artist = CleanHtmlText(ExtractBetween(html, start, end,
                        "title=\"", "\""));
                    if (!string.IsNullOrEmpty(artist))
                    {
                        info.artist = artist;
                    }
                    // Chart items have no format or size cell, so format is fixed to mp3, matching
                    // the .mp3 ending ResolveRankUrl gives the address, and size stays unset.
                    info.format = "mp3";

                    if (info.songid != null)
                    {
                        list.Add(info);
                    }
                    // Both lookups start after the singer span, so nextItem is the item that
                    // follows the current one.
                    int nextItem = html.IndexOf(itemStartTag, pos);
                    int nextList = html.IndexOf("<ol class=\"song_box\">", pos);
                    // The inner loop stops at the last item before the next list. When no further
                    // list exists, the inner loop reads items until none remain; the outer loop
                    // then finds no list and ends.
                    if (nextItem < 0 || (nextList >= 0 && nextItem
                        > nextList))
                    {
                        break;
                    }
                    else
                    {
                        pos = nextItem;
                    }
                }
                // Searching from pos + 1 keeps the current list tag from being found again when
                // the inner loop broke before moving pos, so the outer loop always advances.
                pos = html.IndexOf("<ol class=\"song_box\">", pos + 1);
            }
            if (list.Count == 0)
            {
                return null;
            }
            return list;
        }

        private MusicFileItemInfo ResolveSongUrl(MusicFileItemInfo item)
        {
            // Chooses the address extraction that matches the mode set by BuildUrl.
            if (mType != Type.Rank)
            {
                return ResolveSearchUrl(item);
            }
            return ResolveRankUrl(item);
        }

        private MusicFileItemInfo ResolveSearchUrl(MusicFileItemInfo item)
        {
            if (item == null || string.IsNullOrEmpty(item.songid))
            {
                return null;
            }

            // music is the same object as item, so the url set below changes the listing entry
            // itself.
            MusicFileItemInfo music = item;
            string js = item.songid;
            string sonturl = ExtractBetween(js, 0, js.Length, "|SIhttp://", ";");
            List<string> li = new List<string>();
            int ia = 0;
            int icout = js.IndexOf(";http://", ia);
            // Because maxcount is decremented before the test, a start of 5 allows at most four
            // fallback candidates; icout must be above zero, so an entry at index 0 is not taken.
            int maxcount = 5;
            while (--maxcount > 0 && icout > 0)
            {
                int l1 = ";http://".Length;
                ia = js.IndexOf(";", icout + l1);
                if (ia < 0)
                {
                    break;
                }
                li.Add(js.Substring(icout + l1, ia - icout - l1));
                icout = js.IndexOf(";http://", ia);
            }

            // The ContainsApUrl and AddApUrl calls with "SOSO" are made on each candidate. The
            // first candidate for which ContainsApUrl returns false is chosen and passed to
            // AddApUrl.
            if (!string.IsNullOrEmpty(sonturl)
                && !ContainsApUrl(sonturl, "SOSO"))
            {
                AddApUrl(sonturl, "SOSO");
                sonturl = "http://" + sonturl;
            }
            else if (li.Count > 0)
            {
                // sonturl is cleared so it stays null if ContainsApUrl returns true for every
                // fallback, in which case the item is dropped.
                sonturl = null;
                foreach (string s in li)
                {
                    if (!ContainsApUrl(s, "SOSO"))
                    {
                        AddApUrl(s, "SOSO");
                        sonturl = "http://" + s;
                        break;
                    }
                }
                if (sonturl == null)
                {
                    return null;
                }
            }
            else
            {
                // With no usable preferred address and no fallbacks, the item is dropped.
                return null;
            }

            music.url = sonturl;
            return music;
        }

        private MusicFileItemInfo ResolveRankUrl(MusicFileItemInfo item)
        {
            if (item == null || string.IsNullOrEmpty(item.songid))
            {
                return null;
            }

            MusicFileItemInfo music = item;
            string js = item.songid;
            string sonturl = ExtractBetween(js, 0, js.Length, "@@http://", ".wma");

            // A host at index 0 fails this check; the address must contain the host after some
            // prefix.
            if (sonturl.IndexOf("music.soso.com") > 0)
            {
                sonturl = "http://" + sonturl;
                sonturl += ".mp3";
                sonturl = sonturl.Replace("music.soso.com/12", "music.soso.com/30");
                sonturl = sonturl.Replace("http://stream", "http://stream1");
            }
            else
            {
                return null;
            }

            music.url = sonturl;
            return music;
        }
    }
}
