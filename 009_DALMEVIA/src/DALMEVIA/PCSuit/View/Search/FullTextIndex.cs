using System.Collections.Generic;

namespace DALMEVIA.PCSuit.View.Search
{
    /// <summary>
    /// Substring index for the search engines: every substring of an item's text (lower case)
    /// maps to the items that contain it, each with the places where it occurs.
    /// </summary>
    internal class FullTextIndex<T> : Dictionary<string, Dictionary<T, List<SearchMatch>>>
    {
        public void Insert(string text, T item)
        {
            if (string.IsNullOrEmpty(text) || item == null)
            {
                return;
            }
            string lower = text.ToLower();
            for (int start = 0; start < lower.Length; start++)
            {
                for (int length = 1; start + length <= lower.Length; length++)
                {
                    string key = lower.Substring(start, length);
                    Dictionary<T, List<SearchMatch>> items;
                    if (!TryGetValue(key, out items))
                    {
                        items = new Dictionary<T, List<SearchMatch>>();
                        Add(key, items);
                    }
                    List<SearchMatch> matches;
                    if (!items.TryGetValue(item, out matches))
                    {
                        matches = new List<SearchMatch>();
                        items.Add(item, matches);
                    }
                    matches.Add(new SearchMatch(start, length));
                }
            }
        }

        public void Remove(T item)
        {
            List<string> emptyKeys = new List<string>();
            foreach (KeyValuePair<string, Dictionary<T, List<SearchMatch>>> entry in this)
            {
                if (entry.Value.Remove(item) && entry.Value.Count == 0)
                {
                    emptyKeys.Add(entry.Key);
                }
            }
            foreach (string key in emptyKeys)
            {
                base.Remove(key);
            }
        }

        public void Update(string text, T item)
        {
            Remove(item);
            Insert(text, item);
        }
    }
}
