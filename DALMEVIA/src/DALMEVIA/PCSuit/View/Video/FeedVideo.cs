using System;
using System.Collections.Generic;
using System.Xml;
using CoreUtils.Network.Protocols;

namespace DALMEVIA.PCSuit.View.Video
{
    /// <summary>
    /// Reads a video site's RSS feed for the video page: NormalizeRss fetches the feed (through
    /// the program's proxy setting) and keeps its items, GetFeedList hands them out. A feed that
    /// cannot be read gives an empty list.
    /// </summary>
    class FeedVideo
    {
        private FeedList mItems = new FeedList();

        public void NormalizeRss(string url)
        {
            FeedList items = new FeedList();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(HttpService.GetHttpResponseContent(url, "utf-8"));
                foreach (XmlNode node in doc.SelectNodes("//item"))
                {
                    items.Add(new FeedItem()
                    {
                        title = Text(node, "title"),
                        link = Text(node, "link"),
                        description = Text(node, "description"),
                        pubDate = Text(node, "pubDate")
                    });
                }
            }
            catch (Exception ex)
            {
                CoreUtils.Common.LogEx.ERROR("[Video]", "rss " + url + ": " + ex.Message);
            }
            mItems = items;
        }

        public FeedList GetFeedList()
        {
            return mItems;
        }

        private static string Text(XmlNode node, string name)
        {
            XmlNode child = node.SelectSingleNode(name);
            return child == null ? null : child.InnerText;
        }
    }

    /// <summary>
    /// The items of a video RSS feed, as sent to the video page.
    /// </summary>
    class FeedList : List<FeedItem>
    {
    }

    class FeedItem
    {
        public string title;
        public string link;
        public string description;
        public string pubDate;
    }
}
