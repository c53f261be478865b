/*
 * Runs a paged music search or chart query against one site and turns its HTML into
 * MusicFileItemInfo entries that carry a title and a download link. SearchMp3 builds the listing
 * URL with GetFormatUrl, which also sets mType. That mode then decides the page size in
 * GetCountOnePage, which cells GetSongIds reads, and how GetSongItems treats a missing download
 * block. For each id found on the listing page, a second page is fetched and parsed by
 * GetSongItems. Paging state is kept in the inherited mHavemore and mLaststart, so repeated
 * SearchMp3 calls with the same word move through the result pages.
 */
using System;
using System.Text;
using System.Collections.Generic;
using DALMEVIA.PCSuit.Music;
using CoreUtils.Common;


namespace DALMEVIA.PCSuit.Adapter.Music
{
    // MusicParserGG的实现方法
    class MusicParserGG : MusicParserBase
    {
        /// <summary>
        /// Takes the keyword and the result offset; for searches the offset grows by
        /// MUSIC_SEARCH_COUNT_ONE_PAGE per page.
        /// </summary>
        private const string MUSIC_SEARCH_LINK_GG = "http://www.google.cn/music/search?q={0}&aq=f&cat=song&start={1}";

        private const int MUSIC_SEARCH_COUNT_ONE_PAGE = 20;

        /// <summary>
        /// The first placeholder receives the whole keyword, which already starts with its own
        /// query pair; the second receives the offset, which grows by MUSIC_RANK_COUNT_ONE_PAGE per
        /// page.
        /// </summary>
        private const string MUSIC_RANK_LINK_GG = "http://www.google.cn/music/chartlisting?{0}&start={1}";

        private const int MUSIC_RANK_COUNT_ONE_PAGE = 25;

        /// <summary>
        /// Filled with one song id per request to fetch that song's detail page.
        /// </summary>
        private const string MUSIC_INFO_LINK_GG = "http://www.google.cn/music/top100/musicdownload?id={0}";

        private const string MUSIC_SITE_DESP_GG = "gg";

        internal MusicParserGG()
        {
            mSitedesp = MUSIC_SITE_DESP_GG;
        }

        /// <summary>
        /// Returns 0 on success, with items appended to itemsret, which is not cleared here.
        /// Returns -10 for an empty word, -20 for an empty listing page, -30 when no ids parse, -40
        /// when no detail page yields both a title and a URL, and -1 on an exception. Example: a
        /// search page with the next-page marker and mLaststart 0 leaves mLaststart at 20 for the
        /// following call.
        /// </summary>
        internal override int SearchMp3(string word, int count, ref List<MusicFileItemInfo> itemsret)
        {
            try
            {
                LogEx.TRACE("[Music]", "SearchMp3 " + word);
                if (string.IsNullOrEmpty(word))
                {
                    return -10;
                }
                // Must run before GetCountOnePage below, because it sets the mType that picks the
                // page size.
                string link = GetFormatUrl(word);
                if (string.IsNullOrEmpty(link))
                {
                    return 0;
                }
                string result = DoResolve(link, Encoding.UTF8);
                if (string.IsNullOrEmpty(result))
                {
                    return -20;
                }
                // 检测是否还有后续页面
                if (result.IndexOf("\"next_page\"") > 0)
                {
                    mHavemore = true;
                    // The offset moves before any ids are parsed. A later -40 return resets it,
                    // while a -30 return leaves it advanced and mHavemore true.
                    mLaststart += GetCountOnePage();
                }
                else
                {
                    mHavemore = false;
                    mLaststart = 0;
                }
                // Parser Song ID List
                LogEx.TRACE("[Music]", "GetSongIds");
                List<MusicFileItemInfo> songids = GetSongIds(result);
                if (songids == null || songids.Count == 0)
                {
                    return -30;
                }
                LogEx.TRACE("[Music]", "GetSongIds Count " + songids.Count);
                int found = 0;

                foreach (MusicFileItemInfo it in songids)
                {
                    LogEx.TRACE("[Music]", "songid " + it.songid);
                    link = string.Format(MUSIC_INFO_LINK_GG, it.songid);
                    result = DoResolve(link, Encoding.UTF8);
                    if (!string.IsNullOrEmpty(result))
                    {
                        // Parse Song ItemInfo
                        LogEx.TRACE("[Music]", "GetSongItems");
                        MusicFileItemInfo item = GetSongItems(result, it);
                        // In rank mode, a page without a download block yields an empty url, which
                        // passes this check, so such items are still added.
                        if (item != null && item.url != null && item.title != null)
                        {
                            LogEx.TRACE("[Music]", "title " + item.title);
                            LogEx.TRACE("[Music]", "url " + item.url);
                            itemsret.Add(item);
                            found++;
                        }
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
                LogEx.WARN("[Music]", "MusicParserGG SearchMp3 " + ex.Message);
            }
            return -1;
        }

        private string GetFormatUrl(string keyword)
        {
            // A keyword that starts with the query pair is treated as a chart query; anything else
            // is a free-text search.
            if (keyword.IndexOf("q=") == 0)
            {
                mType = Type.Rank;
                return string.Format(MUSIC_RANK_LINK_GG, keyword, mLaststart);
            }
            mType = Type.Search;
            return string.Format(MUSIC_SEARCH_LINK_GG, keyword, mLaststart);
        }

        private int GetCountOnePage()
        {
            if (mType != Type.Rank)
            {
                return MUSIC_SEARCH_COUNT_ONE_PAGE;
            }
            return MUSIC_RANK_COUNT_ONE_PAGE;
        }

        /// <summary>
        /// Walks the result table from its first row and returns one entry per usable song id, or
        /// null when none is kept. In rank mode, each cell after the first row start is checked for
        /// a value attribute, and cells without one are skipped. In search mode, each row is read
        /// as four cells: the id comes from the first, the album from between the 《 》 brackets in
        /// the fourth, and the scan then jumps to the next row start.
        /// </summary>
        private List<MusicFileItemInfo> GetSongIds(string result)
        {
            if (string.IsNullOrEmpty(result))
            {
                return null;
            }
            int pos = result.IndexOf("<div class=\"results\">", 0);
            if (pos < 0)
            {
                return null;
            }
            pos = result.IndexOf("<tr id=\"row", pos);
            if (pos < 0)
            {
                return null;
            }

            List<MusicFileItemInfo> songids = new List<MusicFileItemInfo>();
            // The loop ends once an IndexOf misses and pos becomes -1, or when a cell has no
            // closing tag after it.
            while (pos > 0)
            {
                MusicFileItemInfo item = new MusicFileItemInfo();
                int tdStart = result.IndexOf("<td", pos);
                if (tdStart < 0)
                {
                    break;
                }
                int end = result.IndexOf("</td>", tdStart);
                if (end < tdStart)
                {
                    break;
                }
                pos = end;
                string songId = GetParseWord(result, tdStart, end, "value=\"", "\" onclick=\"");
                if (!string.IsNullOrEmpty(songId))
                {
                    item.songid = songId;
                }

                if (mType == Type.Rank)
                {
                    bool valid = false;
                    if (item.songid != null)
                    {
                        valid = true;
                    }
                    if (!valid)
                    {
                        continue;
                    }
                }
                else
                {
                    tdStart = result.IndexOf("<td", pos);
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

                    tdStart = result.IndexOf("<td", pos);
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

                    tdStart = result.IndexOf("<td", pos);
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

                    string album = ReplaceText(GetParseWord(result, tdStart, end, "《", "》"));
                    if (!string.IsNullOrEmpty(album))
                    {
                        item.album = album;
                    }

                    bool valid = false;
                    if (item.songid != null)
                    {
                        valid = true;
                    }
                    // When there is no next row, pos becomes -1. The lyrics check is then skipped,
                    // the item is kept if it has an id, and the loop ends after this pass.
                    int prevPos = pos;
                    pos = result.IndexOf("<tr id=\"row", pos);
                    // 是歌词搜索结果 丢弃
                    if (valid && prevPos > 0 && pos > prevPos && result.IndexOf("歌词：", prevPos, pos - prevPos) > 0)
                    {
                        valid = false;
                    }
                    if (!valid)
                    {
                        continue;
                    }
                }
                songids.Add(item);
            }

            if (songids.Count == 0)
            {
                return null;
            }
            return songids;
        }

        /// <summary>
        /// Builds a fresh item from one song's detail page, copying songid and album from the
        /// listing entry. Each search starts from the end of the previous block, so the meta-data
        /// row is only looked for after the thumbnail block when one is present. Returns null when
        /// the meta-data row or its end is missing, or when a download block lacks its hint span.
        /// </summary>
        private MusicFileItemInfo GetSongItems(string result, MusicFileItemInfo it)
        {
            if (it == null || string.IsNullOrEmpty(it.songid))
            {
                return null;
            }

            if (string.IsNullOrEmpty(result))
            {
                return null;
            }
            MusicFileItemInfo item = new MusicFileItemInfo();
            item.songid = it.songid;
            item.album = it.album;
            int pos = 0;
            string startTag = "<div class=\"thumbnail-div\">";
            string endTag = "</div>";
            int tagStart = result.IndexOf(startTag, pos);
            if (tagStart >= 0)
            {
                int end = result.IndexOf(endTag, tagStart);
                if (end >= tagStart)
                {
                    pos = end;
                    // alpic stays unset when the thumbnail block is absent; when the block is
                    // found, .jpg is appended after ReplaceUrl.
                    item.alpic = ReplaceUrl(GetParseWord(result, tagStart, end, "src=\"http://music.googleusercontent.cn/base_media?q=", ".jpg")) + ".jpg";
                }
            }
            startTag = "<tr class=\"meta-data-tr\">";
            endTag = "</tr>";
            tagStart = result.IndexOf(startTag, pos);
            if (tagStart < 0)
            {
                return null;
            }
            int rowEnd = result.IndexOf(endTag, tagStart);
            if (rowEnd < tagStart)
            {
                return null;
            }
            pos = rowEnd;
            item.title = ReplaceText(GetParseWord(result, tagStart, rowEnd, "<td class=\"td-song-name\">", "</td>"));
            item.artist = ReplaceText(GetParseWord(result, tagStart, rowEnd, "<td class=\"td-singer\">", "</td>"));
            item.size = ReplaceText(GetParseWord(result, tagStart, rowEnd, "<td class=\"td-size\">", "</td>"));
            // filesize is derived from the size text just read, so size must be assigned first.
            item.filesize = ParserFileSize(item.size);
            item.format = ReplaceText(GetParseWord(result, tagStart, rowEnd, "<td class=\"td-format\">", "</td>"));
            startTag = "<div class=\"download\">";
            endTag = "<span class=\"download-hint\">";
            tagStart = result.IndexOf(startTag, pos);
            if (tagStart >= 0)
            {
                int hintStart = result.IndexOf(endTag, tagStart);
                if (hintStart < tagStart)
                {
                    return null;
                }
                // The link text after the download path marker is appended to a fixed prefix, and
                // mIsdump is set false.
                item.url = "http://www.google.cn/music/top100/url?" + ReplaceUrl(GetParseWord(result, tagStart, hintStart, "/music/top100/url?", "\">"));
                mIsdump = false;
            }
            else
            {
                // In search mode, a missing download block sets mIsdump and discards the song; in
                // rank mode, the song is kept with an empty url.
                if (mType == Type.Search)
                {
                    mIsdump = true;
                    return null;
                }
                item.url = "";
            }
            return item;
        }

    }
}
