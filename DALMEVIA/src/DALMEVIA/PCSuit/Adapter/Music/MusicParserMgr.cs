/*
 * Serves paged MP3 search requests by running two site parsers into one shared result list and
 * handing a page of that list to a callback. Each SearchMp3 call tops the list up only while it is
 * too short to fill the requested window, so later pages reuse earlier downloads. SearchCancel or
 * SearchQuit empties the list and resets both parsers, which is needed before a different keyword
 * is searched.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using CoreUtils.Common;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Music;
using Search.Query;

namespace DALMEVIA.PCSuit.Adapter.Music
{
    class MusicParserMgr
    {
        protected CallJsCallback    mJscallback;
        protected SendFileObjectsCallBack mFilecallback;
        /// <summary>
        /// Results from both parsers in the order they arrived; each requested page is sliced out
        /// of this list by index.
        /// </summary>
        protected List<MusicFileItemInfo> mItemsall;
        protected MusicParserGG     mParsergg;
        protected MusicParserSS     mParserss;

        protected bool              mTostopsearch;

        internal MusicParserMgr(CallJsCallback jscall, SendFileObjectsCallBack filecall)
        {
            try
            {
                mJscallback = jscall;
                mFilecallback = filecall;
                mItemsall = new List<MusicFileItemInfo>();
                mParsergg = new MusicParserGG();
                mParserss = new MusicParserSS();
            }
            catch (Exception e)
            {
                GlobalException.GetInstance().Handle(e);
            }
        }

        internal int SearchMp3(string args)
        {
            int ret = 0;
            List<MusicFileItemInfo> items = new List<MusicFileItemInfo>();
            bool canpre = false;
            bool cannext = false;
            try
            {
                SearchQuery @object = JsonConvert.DeserializeObject<SearchQuery>(args);
                string keyword = @object.keyword;
                int start = @object.start;
                int reqcount = @object.reqcount;


                mTostopsearch = false;
                // The first parser is asked only while the cache cannot fill past the end of the
                // window; the second gets 9 extra items of slack, so it keeps being asked a little
                // longer. With start 0 and reqcount 10, the first runs while the cache holds at
                // most 10 items and the second while it holds at most 19.
                if (!mTostopsearch && mItemsall.Count <= start + reqcount && !mParsergg.IsDump() && mParsergg.HaveMore())
                {
                    string type = GetRankType(keyword);
                    if (type == null)
                    {
                        ret = mParsergg.SearchMp3(keyword, reqcount, ref mItemsall);
                    }
                    else if (type == mParsergg.Desp())
                    {
                        // Drops the six-character "@@xx__" prefix, so "@@gg__pop" searches for
                        // "pop".
                        string newword = keyword.Substring(6, keyword.Length - 6);
                        ret = mParsergg.SearchMp3(newword, reqcount, ref mItemsall);
                    }
                }
                // ret is overwritten here, so the caller gets the result of the last parser that
                // ran.
                if (!mTostopsearch && mItemsall.Count <= start + reqcount + 9 && !mParserss.IsDump() && mParserss.HaveMore())
                {
                    string type = GetRankType(keyword);
                    if (type == null)
                    {
                        ret = mParserss.SearchMp3(keyword, reqcount, ref mItemsall);
                    }
                    else if (type == mParserss.Desp())
                    {
                        string newword = keyword.Substring(6, keyword.Length - 6);
                        ret = mParserss.SearchMp3(newword, reqcount, ref mItemsall);
                    }
                }

                // With start 20, reqcount 10 and 25 cached items, the page holds items 20 to 24,
                // canpre is true and cannext is false.
                for (int i = start; i < mItemsall.Count && i < start + reqcount; ++i)
                { // Arrange result begin from "start" and end "start+reqcount" into array
                    items.Add(mItemsall[i]);
                }
                if (start > 0)
                {
                    canpre = true;
                }
                if (mItemsall.Count > start + reqcount)
                {
                    cannext = true;
                }

            }
            catch (Exception e)
            {
                LogEx.TRACE("[Music]", "SearchMp3 Exception:" + e.Message);
            }


            // A cancel that arrives while the parsers are running stops the callback. After an
            // exception, whatever page was built is still sent.
            if (!mTostopsearch)
            {
                SetUrlText(items, canpre, cannext);
            }
            return ret;
        }

        protected string GetRankType(string keyword)
        {
            int pos0 = keyword.IndexOf("@@");
            int pos1 = keyword.IndexOf("__");
            if (pos0 != 0 || pos1 != 4)
            {
                return null;
            }
            string strrank = keyword.Substring(2, 2);
            return strrank;
        }

        protected void SetUrlText(List<MusicFileItemInfo> items, bool canpre, bool cannext)
        {
            mFilecallback(items, canpre, cannext);
        }

        /// <summary>
        /// Setting the flag first makes a search that is still running skip its callback.
        /// </summary>
        internal void SearchCancel()
        {
            mTostopsearch = true;
            mItemsall.Clear();

            mParsergg.Clear();
            mParserss.Clear();
        }

        internal void SearchQuit()
        {
            mTostopsearch = true;
            mItemsall.Clear();

            mParsergg.Clear();
            mParserss.Clear();
        }
    }
}
