using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using CoreUtils;

namespace DALMEVIA.PCSuit.View.Search
{
    /// <summary>
    /// Substring index for the search engines: every substring of an item's text (lower case, a
    /// Chinese character spelled by its pinyin as TextNormalizer spells a keyword, so "zhang" and
    /// 张 find 张伟) maps to the items that contain it, each with the places (in characters of the
    /// text) where it occurs. Its changes hold the index's lock: an engine's rebind clears it while
    /// its builds fill it on pool threads.
    /// </summary>
    internal class FullTextIndex<T> : Dictionary<string, Dictionary<T, List<SearchMatch>>>
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Insert(string text, T item)
        {
            if (string.IsNullOrEmpty(text) || item == null)
            {
                return;
            }
            // from: for each letter of the spelling, the character of the text it comes from.
            string lower = text.ToLower();
            string spelled = "";
            List<int> from = new List<int>();
            for (int i = 0; i < lower.Length; i++)
            {
                string part = Spell.IsChinese(lower, i) ? Spell.Convert2PY(lower.Substring(i, 1)) : lower.Substring(i, 1);
                spelled += part;
                from.AddRange(Enumerable.Repeat(i, part.Length));
            }
            for (int start = 0; start < spelled.Length; start++)
            {
                for (int length = 1; start + length <= spelled.Length; length++)
                {
                    string key = spelled.Substring(start, length);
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
                    matches.Add(new SearchMatch(from[start], from[start + length - 1] - from[start] + 1));
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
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

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void Update(string text, T item)
        {
            Remove(item);
            Insert(text, item);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public new void Clear()
        {
            base.Clear();
        }
    }
}
