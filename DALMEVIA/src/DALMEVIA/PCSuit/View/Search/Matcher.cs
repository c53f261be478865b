/*
 * Finds keyword hits in text and consolidates them per entity for a search view. Match reports
 * each non-overlapping hit as a start and length within the lowercased entity with spaces removed,
 * and AddMatch accumulates such lists per entity in a dictionary. MergeMatchs walks a filtered
 * entity list and runs Merge on each entity's spans to sort them and fuse overlapping or touching
 * ones. It returns the kept entities and their merged spans as parallel lists. Merge sorts the
 * stored lists in place.
 */
using System;
using System.Collections.Generic;

namespace DALMEVIA.PCSuit.View.Search
{
    public class Matcher<T> where T : class
    {
        public static void AddMatch(ref Dictionary<T, List<SearchMatch>> dic, T entity, List<SearchMatch> matchs)
        {
            // An entity stored with a null list still gets a fresh list before appending; matchs
            // itself must not be null, because List.AddRange rejects null.
            if (!dic.ContainsKey(entity))
                dic.Add(entity, new List<SearchMatch>());
            if (dic[entity] == null)
                dic[entity] = new List<SearchMatch>();
            dic[entity].AddRange(matchs);
        }

        public static List<SearchMatch> Match(string entity, string keyword)
        {
            List<SearchMatch> matchs = new List<SearchMatch>();
            if (string.IsNullOrEmpty(entity) || string.IsNullOrEmpty(keyword))
            {
                return matchs;
            }
            // Both sides are lowercased and stripped of spaces, so "A b" finds "ab". A keyword
            // made only of spaces leaves nothing to search for and returns the empty list.
            string tmpKeyword = keyword.ToLower().Replace(" ", "");
            if (tmpKeyword.Length == 0)
            {
                return matchs;
            }
            string tmpEntity = entity.ToLower().Replace(" ", "");
            int start = 0;
            int matchedAlready = 0;
            int matchLength = tmpKeyword.Length;
            string tmpEntityValue = tmpEntity;
            // Each search restarts on the tail after the last hit, so hits never overlap, and
            // matchedAlready maps tail offsets back into tmpEntity. For "Ab ab" and "ab":
            // tmpEntity is "abab", the first hit is (0,2), the tail becomes "ab" with
            // matchedAlready 2, the second hit is (2,2), and the empty tail ends the loop. For
            // "aaa" and "aa" only (0,2) is found.
            while (!string.IsNullOrEmpty(tmpEntityValue) && (start = tmpEntityValue.IndexOf(tmpKeyword)) != -1)
            {
                matchs.Add(new SearchMatch(matchedAlready + start, matchLength));
                tmpEntityValue = tmpEntityValue.Substring(start + matchLength);
                matchedAlready += start + matchLength;
            }
            return matchs;
        }

        /// <summary>
        /// An entity with no dictionary entry is kept with a null match list. An entity whose entry
        /// is null or empty is dropped, because Merge returns null for it.
        /// </summary>
        public static void MergeMatchs(Dictionary<T, List<SearchMatch>> matchs, List<T> filteredEntities, out List<T> result, out List<List<SearchMatch>> finalMatchs)
        {
            result = new List<T>();
            finalMatchs = new List<List<SearchMatch>>();
            if (filteredEntities.Count == 0)
                return;
            foreach (T entity in filteredEntities)
            {
                if (matchs.ContainsKey(entity))
                {
                    List<SearchMatch> finalMatch = Merge(matchs[entity]);
                    if (finalMatch != null)
                    {
                        result.Add(entity);
                        finalMatchs.Add(finalMatch);
                    }
                }
                else
                {
                    result.Add(entity);
                    finalMatchs.Add(null);
                }
            }
        }

        /// <summary>
        /// finalMatchSet holds one list per dictionary, each parallel to result. An entity is kept
        /// if any dictionary lacks it or yields merged spans. It is dropped only when every
        /// dictionary holds an entry that merges to null, and an empty matchSet keeps nothing.
        /// </summary>
        public static void MergeMatchs(List<Dictionary<T, List<SearchMatch>>> matchSet, List<T> filteredEntities, out List<T> result, out List<List<List<SearchMatch>>> finalMatchSet)
        {
            int matschSetSize = matchSet.Count;
            result = new List<T>();
            finalMatchSet = new List<List<List<SearchMatch>>>(matschSetSize);
            for (int i = 0; i < matschSetSize; i++)
            {
                finalMatchSet.Add(new List<List<SearchMatch>>());
            }

            if (filteredEntities.Count == 0)
                return;
            foreach (T entity in filteredEntities)
            {
                List<List<SearchMatch>> finalMatch = new List<List<SearchMatch>>(matschSetSize);
                bool selected = false;
                foreach (Dictionary<T, List<SearchMatch>> matchs in matchSet)
                {
                    if (matchs.ContainsKey(entity))
                    {
                        List<SearchMatch> fm = Merge(matchs[entity]);
                        if (fm != null)
                        {
                            finalMatch.Add(fm);
                            selected = true;
                        }
                        else
                        {
                            finalMatch.Add(null);
                        }
                    }
                    else
                    {
                        selected = true;
                        finalMatch.Add(null);
                    }
                }
                if (selected)
                {
                    result.Add(entity);
                    // Results are spread column-wise, so finalMatchSet[d][k] holds the spans from
                    // dictionary d for result[k].
                    for (int finalMatchIndex = 0; finalMatchIndex < matschSetSize; finalMatchIndex++)
                    {
                        finalMatchSet[finalMatchIndex].Add(finalMatch[finalMatchIndex]);
                    }
                }
            }
        }

        /// <summary>
        /// After the list is sorted by start and then by length, one sweep keeps an open span ori
        /// and either widens it or emits it. For example, (0,2),(1,3),(5,1) become (0,4),(5,1).
        /// </summary>
        public static List<SearchMatch> Merge(List<SearchMatch> matchs)
        {
            if (matchs == null || matchs.Count == 0)
                return null;
            matchs.Sort(new MatchOrderComparer());
            List<SearchMatch> final = new List<SearchMatch>();
            SearchMatch ori = null;
            SearchMatch tmp = null;
            foreach (SearchMatch m in matchs)
            {
                if (ori == null)
                    ori = m;
                else
                    if (!TryMergeMatch(m, ori, out ori, out tmp))
                    {
                        final.Add(ori);
                        ori = tmp;
                    }
            }
            if (ori != null)
                final.Add(ori);
            return final;
        }

        /// <summary>
        /// Spans that only touch are merged: (0,2) and (2,3) give (0,5), while (0,2) and (3,1) stay
        /// apart. When the spans meet, both outputs receive their union.
        /// </summary>
        private static bool TryMergeMatch(SearchMatch m, SearchMatch ori, out SearchMatch merged, out SearchMatch tmp)
        {
            if (m.start + m.length < ori.start)
            {
                merged = m;
                tmp = ori;
                return false;
            }
            if (m.start > ori.start + ori.length)
            {
                merged = ori;
                tmp = m;
                return false;
            }

            int start = m.start <= ori.start ? m.start : ori.start;
            int end = m.start + m.length >= ori.start + ori.length ? m.start + m.length : ori.start + ori.length;
            int length = end - start;
            merged = new SearchMatch(start, length);
            tmp = merged;
            return true;
        }

        /// <summary>
        /// Orders by ascending start, then by ascending length; spans equal in both compare as 0.
        /// </summary>
        private class MatchOrderComparer : IComparer<SearchMatch>
        {
            public int Compare(SearchMatch x, SearchMatch y)
            {
                if (x.start > y.start)
                    return 1;
                else if (x.start == y.start)
                {
                    if (x.length < y.length)
                        return -1;
                    else if (x.length == y.length)
                        return 0;
                    else
                        return 1;
                }
                return -1;
            }
        }
    }
}
