/*
 * Fetches song search or chart pages from a music site, scrapes song ids from the result rows,
 * then fetches one detail page per id to fill in title, artist, size, format, cover image and
 * download link. Search2 drives the flow. BuildUrl picks search or rank mode from the keyword and
 * stores it in mType, which then steers GetPageSize, ParseSongIds and ParseSongItem. The paging
 * offset mLaststart and the flag mHavemore stay on the instance between calls, so repeated Search2
 * calls walk forward one page at a time until a page lacks the next-page marker. Found songs are
 * appended to the caller's list, and items already in it are left in place.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DALMEVIA.PCSuit.Music;
using System.Web;

namespace Music.Parsers.Google
{
    class GoogleMusicParser : MusicSources.MusicSiteBase
    {
        private const string MUSIC_SITE_DESP_GG = "gg";
        /// <summary>
        /// {0} takes the keyword as given and {1} takes mLaststart, the offset of the first result
        /// on the page to fetch.
        /// </summary>
        private const string MUSIC_SEARCH_LINK_GG = "http://www.google.cn/music/search?q={0}&aq=f&cat=song&start={1}";
        /// <summary>
        /// {0} takes the whole keyword, which already starts with "q=" (see BuildUrl), so the
        /// keyword itself becomes the chart query.
        /// </summary>
        private const string MUSIC_RANK_LINK_GG = "http://www.google.cn/music/chartlisting?{0}&start={1}";
        private const string MUSIC_INFO_LINK_GG = "http://www.google.cn/music/top100/musicdownload?id={0}";
        /// <summary>
        /// Offsets advance by these page sizes, chosen by GetPageSize from mType: 20 for a search
        /// page and 25 for a chart page.
        /// </summary>
        private const int MUSIC_SEARCH_COUNT_ONE_PAGE = 20;
        private const int MUSIC_RANK_COUNT_ONE_PAGE = 25;


        internal GoogleMusicParser()
        {
            mSitedesp = MUSIC_SITE_DESP_GG;
        }


        /// <summary>
        /// Fetches one results page, then one detail page per song id, and appends each item that
        /// has both a url and a title to result. Return codes: nPARA for an empty keyword,
        /// nGETWAPPAGE when the page fetch comes back empty, nGETSEARCH when no ids parse,
        /// nUNKOWNPARSERING when no detail page gives a usable item, and nException for any thrown
        /// error.
        /// </summary>
        internal override int Search2(string keyword, int count, ref List<DALMEVIA.PCSuit.Music.MusicFileItemInfo> result)
        {
            try
            {
                CoreUtils.Common.LogEx.TRACE("[Music]", "SearchMp3 " + keyword);
                if (string.IsNullOrEmpty(keyword))
                {
                    return (int)Error.nPARA;
                }

                string url = BuildUrl(keyword);
                if (string.IsNullOrEmpty(url))
                {
                    return (int)Error.nSUCCESS;
                }

                string page = MusicSources.MusicSiteBase.HttpGetString(url, Encoding.UTF8);
                if (string.IsNullOrEmpty(page))
                {
                    return (int)Error.nGETWAPPAGE;
                }
                // When the next-page marker is present, the offset grows by one page for the next
                // call, e.g. from 0 to 20 in search mode or from 0 to 25 in chart mode. This
                // happens before parsing, so the offset has already moved if the nGETSEARCH return
                // below is taken. Without the marker, paging goes back to offset 0.
                if (page.IndexOf("\"next_page\"") > 0)
                {
                    mHavemore = true;
                    mLaststart += GetPageSize();
                }
                else
                {
                    mHavemore = false;
                    mLaststart = 0;
                }

                CoreUtils.Common.LogEx.TRACE("[Music]", "GetSongIds");
                List<DALMEVIA.PCSuit.Music.MusicFileItemInfo> songs = ParseSongIds(page);
                if (songs == null || songs.Count == 0)
                {
                    return (int)Error.nGETSEARCH;
                }
                CoreUtils.Common.LogEx.TRACE("[Music]", "GetSongIds Count " + songs.Count);

                int found = 0;
                foreach (DALMEVIA.PCSuit.Music.MusicFileItemInfo song in songs)
                {
                    CoreUtils.Common.LogEx.TRACE("[Music]", "songid " + song.songid);
                    // Each song costs one extra request. An empty or failed fetch only skips that
                    // song.
                    url = String.Format(MUSIC_INFO_LINK_GG, song.songid);
                    page = MusicSources.MusicSiteBase.HttpGetString(url, Encoding.UTF8);
                    if (!String.IsNullOrEmpty(page))
                    {
                        CoreUtils.Common.LogEx.TRACE("[Music]", "GetSongItems");
                        DALMEVIA.PCSuit.Music.MusicFileItemInfo info = ParseSongItem(page, song);
                        // Items without a url or title are dropped. In chart mode ParseSongItem
                        // can set url to an empty string, and such an item still passes this null
                        // check.
                        if (info != null && info.url != null && info.title != null)
                        {
                            CoreUtils.Common.LogEx.TRACE("[Music]", "title " + info.title);
                            CoreUtils.Common.LogEx.TRACE("[Music]", "url " + info.url);
                            result.Add(info);
                            found++;
                        }
                    }
                }
                // If no song produced a usable item, paging is cleared as well, so the next call
                // starts again at offset 0.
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
                CoreUtils.Common.LogEx.WARN("[Music]", "MusicParserGG SearchMp3 " + ex.Message);
                return (int)Error.nException;
            }
        }

        /// <summary>
        /// A keyword that begins with "q=" is taken as a chart query and switches to rank mode; any
        /// other keyword is a song search. BuildUrl must run before GetPageSize and both parse
        /// methods, because they read mType.
        /// </summary>
        private string BuildUrl(string keyword)
        {
            if (keyword.IndexOf("q=") == 0)
            {
                mType = Type.Rank;
                return string.Format(MUSIC_RANK_LINK_GG, keyword, mLaststart);
            }

            mType = Type.Search;
            return string.Format(MUSIC_SEARCH_LINK_GG, keyword, mLaststart);
        }

        private int GetPageSize()
        {
            if (mType != Type.Rank)
            {
                return MUSIC_SEARCH_COUNT_ONE_PAGE;
            }

            return MUSIC_RANK_COUNT_ONE_PAGE;
        }

        /// <summary>
        /// Scans row by row from the results div and returns null rather than an empty list. In
        /// search mode each row is read as four cells: the id comes from the first cell and the
        /// album from the text between 《 and 》 in the fourth.
        /// </summary>
        private List<MusicFileItemInfo> ParseSongIds(string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return null;
            }

            int pos = html.IndexOf("<div class=\"results\">", 0);
            if (pos < 0)
            {
                return null;
            }

            pos = html.IndexOf("<tr id=\"row", pos);
            if (pos < 0)
            {
                return null;
            }

            List<MusicFileItemInfo> list = new List<MusicFileItemInfo>();
            // The loop stops once pos is no longer positive. In search mode this happens when no
            // further "<tr id=\"row" follows, because IndexOf then gives -1.
            while (pos > 0)
            {
                MusicFileItemInfo info = new MusicFileItemInfo();
                int start = html.IndexOf("<td", pos);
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
                // The id is the text between value=" and " onclick=" within this cell.
                string songid = ExtractBetween(html, start, end, "value=\"", "\" onclick=\"");
                if (!string.IsNullOrEmpty(songid))
                {
                    info.songid = songid;
                }

                // In rank mode pos only moves past the current cell, so each following cell is
                // examined in turn and kept whenever it holds a value= id.
                if (mType == Type.Rank)
                {
                    if (info.songid != null)
                    {
                        list.Add(info);
                    }
                    continue;
                }

                start = html.IndexOf("<td", pos);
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
                start = html.IndexOf("<td", pos);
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
                start = html.IndexOf("<td", pos);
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
                string album = CleanHtmlText(ExtractBetween(html, start, end, "《", "》"));
                if (!string.IsNullOrEmpty(album))
                {
                    info.album = album;
                }

                bool isok = false;
                if (info.songid != null)
                {
                    isok = true;
                }

                // Drops a row when the text between it and the next row contains the 歌词： label. On
                // the last row pos becomes -1, so the check is skipped, the item is kept, and the
                // loop then ends.
                int oldPos = pos;
                pos = html.IndexOf("<tr id=\"row", pos);
                if (isok && oldPos > 0 && pos > oldPos && html.IndexOf("歌词：", oldPos, pos - oldPos) > 0)
                {
                    isok = false;
                }
                if (!isok)
                {
                    continue;
                }
                list.Add(info);
            }
            if (list.Count == 0)
            {
                return null;
            }
            return list;
        }

        /// <summary>
        /// Builds a new item that carries over the id and album from the results row, then reads
        /// the detail page in order: an optional thumbnail, a required meta-data row, then the
        /// download block. Each search starts at pos, the end of the previous block, so the page
        /// must have the blocks in that order. Returns null if the meta-data row is missing.
        /// </summary>
        private MusicFileItemInfo ParseSongItem(string html, MusicFileItemInfo item)
        {
            if (item == null || String.IsNullOrEmpty(item.songid))
            {
                return null;
            }
            if (string.IsNullOrEmpty(html))
            {
                return null;
            }


            MusicFileItemInfo info = new MusicFileItemInfo();
            info.songid = item.songid;
            info.album = item.album;

            int pos = 0;
            string startTag = "<div class=\"thumbnail-div\">";
            string endTag = "</div>";
            int start = html.IndexOf(startTag, pos);
            // A missing thumbnail is not an error. alpic stays unset and pos stays 0.
            if (start >= 0)
            {
                int thumbEnd = html.IndexOf(endTag, start);
                if (thumbEnd >= start)
                {
                    pos = thumbEnd;
                    info.alpic = DecodeAmp(ExtractBetween(html, start, thumbEnd,
                        "src=\"http://music.googleusercontent.cn/base_media?q=", ".jpg")) + ".jpg";
                }
            }

            startTag = "<tr class=\"meta-data-tr\">";
            endTag = "</tr>";
            start = html.IndexOf(startTag, pos);
            if (start < 0)
            {
                return null;
            }
            int end = html.IndexOf(endTag, start);
            if (end < start)
            {
                return null;
            }
            pos = end;

            info.title = CleanHtmlText(ExtractBetween(html, start, end, "<td class=\"td-song-name\">", "</td>"));
            info.artist = CleanHtmlText(ExtractBetween(html, start, end, "<td class=\"td-singer\">", "</td>"));
            info.size = CleanHtmlText(ExtractBetween(html, start, end, "<td class=\"td-size\">", "</td>"));
            // filesize is derived from the size text after cleanup, so a size cell that fails to
            // parse only affects filesize.
            info.filesize = ParseFileSize(info.size);
            info.format = CleanHtmlText(ExtractBetween(html, start, end, "<td class=\"td-format\">", "</td>"));

            // If the download block is present, the url is built on the top100/url path and
            // mIsdump is cleared. If it is absent, search mode sets mIsdump and drops the item,
            // while chart mode keeps the item with an empty url.
            startTag = "<div class=\"download\">";
            endTag = "<span class=\"download-hint\">";
            start = html.IndexOf(startTag, pos);
            if (start >= 0)
            {
                end = html.IndexOf(endTag, start);
                if (end < start)
                {
                    return null;
                }
                info.url = "http://www.google.cn/music/top100/url?" + DecodeAmp(ExtractBetween(html, start, end, "/music/top100/url?", "\">"));
                mIsdump = false;
            }
            else
            {
                if (mType == Type.Search)
                {
                    mIsdump = true;
                    return null;
                }
                info.url = "";
            }

            return info;
        }
    }
}
