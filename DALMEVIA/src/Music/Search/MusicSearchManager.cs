/*
 * Serves paged song searches described by JSON requests. It merges results from two site parsers
 * into one cached list, mItemsall, and hands the requested slice to the file callback. A request
 * tops up the cache only when it is short for the range asked for: the first parser runs while the
 * cache holds at most start+count items, the second while it holds at most start+count+9. The
 * cache is not keyed by keyword, so Cancel and Reset clear it together with both parsers' state.
 */
using System;
using System.Collections.Generic;
using DALMEVIA.PCSuit.Music;
using Music.Parsers.Soso;
using Search;
using Newtonsoft.Json;
using Music.Parsers.Google;

namespace Music.Search
{
    internal class MusicSearchManager
    {
        /// <summary>
        /// Set by Cancel and Reset. A request that finds it true when it checks skips its remaining
        /// parser calls and its callback.
        /// </summary>
        protected bool mTostopsearch;
        /// <summary>
        /// Results gathered across calls in arrival order. A request's start and reqcount index
        /// straight into this list.
        /// </summary>
        protected List<MusicFileItemInfo> mItemsall;
        protected GoogleMusicParser mParsergg;
        protected SosoMusicParser mParserss;
        protected CommandDelegates.CommandHandler mJscallback;
        protected ImportDelegates.ItemsChangedHandler mFilecallback;

        internal MusicSearchManager(CommandDelegates.CommandHandler jsCallback, ImportDelegates.ItemsChangedHandler fileCallback)
        {
            try
            {
                mJscallback = jsCallback;
                mFilecallback = fileCallback;
                mItemsall = new List<MusicFileItemInfo>();
                mParsergg = new GoogleMusicParser();
                mParserss = new SosoMusicParser();
            }
            catch (Exception ex)
            {
                DALMEVIA.PCSuit.GlobalException.GetInstance().Handle(ex);
            }
        }

        /// <summary>
        /// Reads keyword, start and reqcount from the JSON. Returns the code of the last parser
        /// call made, or nSUCCESS if no parser ran. A thrown error is logged, and whatever was
        /// collected is still reported. Example: start 20, reqcount 20, 25 cached items. Both
        /// parsers run (25 ≤ 40 and 25 ≤ 49), items 20 to 39 that exist are returned, hasPrevious
        /// is true, and more is true only if the cache then exceeds 40.
        /// </summary>
        internal int HandleSearchRequest(string json)
        {
            int code = (int)MusicSources.MusicSiteBase.Error.nSUCCESS;
            List<MusicFileItemInfo> list = new List<MusicFileItemInfo>();
            bool hasPrevious = false;
            bool more = false;

            try
            {
                SearchRequest2 request =
                    Newtonsoft.Json.JsonConvert.DeserializeObject<SearchRequest2>(json);
                string keyword = request.keyword;
                int start = request.start;
                int count = request.reqcount;

                mTostopsearch = false;
                if (!mTostopsearch && mItemsall.Count <= (start + count) &&
                    !mParsergg.IsDump() && mParsergg.HasMore())
                {
                    string sourceTag = ParseSourceTag(keyword);
                    if (sourceTag == null)
                    {
                        code = mParsergg.Search2(keyword, count, ref mItemsall);
                    }
                    else if (sourceTag == mParsergg.GetSiteDesc())
                    {
                        // Removes the six-character "@@xx__" prefix, e.g. "@@gg__abc" becomes
                        // "abc". A keyword tagged for the other site is skipped by this parser.
                        string realkeyword = keyword.Substring(6, keyword.Length - 6);
                        code = mParsergg.Search2(realkeyword, count, ref mItemsall);
                    }
                }
                if (!mTostopsearch && mItemsall.Count <= (start + count + 9) &&
                    !mParserss.IsDump() && mParserss.HasMore())
                {
                    string sourceTag = ParseSourceTag(keyword);
                    if (sourceTag == null)
                    {
                        code = mParserss.Search2(keyword, count, ref mItemsall);
                    }
                    else if (sourceTag == mParserss.GetSiteDesc())
                    {
                        string realkeyword = keyword.Substring(6, keyword.Length - 6);
                        code = mParserss.Search2(realkeyword, count, ref mItemsall);
                    }
                }

                // Copies at most count items starting at start. If start is past the end of the
                // cache, the list stays empty.
                for (int i = start; i < mItemsall.Count; i++)
                {
                    if (i >= (start + count))
                    {
                        break;
                    }
                    list.Add(mItemsall[i]);
                }
                if (start > 0)
                {
                    hasPrevious = true;
                }
                if (mItemsall.Count > (start + count))
                {
                    more = true;
                }
            }
            catch (Exception e)
            {
                CoreUtils.Common.LogEx.TRACE("[Music]", "SearchMp3 Exception:" + e.Message);
            }
            if (!mTostopsearch)
            {
                NotifyResults(list, hasPrevious, more);
            }
            return code;
        }

        protected string ParseSourceTag(string keyword)
        {
            int prefixPos = keyword.IndexOf("@@");
            int separatorPos = keyword.IndexOf("__");
            if (prefixPos != 0 || separatorPos != 4)
            {
                return null;
            }

            return keyword.Substring(2, 2);
        }

        protected void NotifyResults(List<MusicFileItemInfo> items, bool hasPrevious, bool hasMore)
        {
            mFilecallback(items, hasPrevious, hasMore);
        }

        /// <summary>
        /// Stops reporting, empties the cache, and resets both parsers so the next request starts
        /// from its first page.
        /// </summary>
        internal void Cancel()
        {
            mTostopsearch = true;
            mItemsall.Clear();
            mParsergg.Reset();
            mParserss.Reset();
        }

        internal void Reset()
        {
            mTostopsearch = true;
            mItemsall.Clear();
            mParsergg.Reset();
            mParserss.Reset();
        }
    }
}
