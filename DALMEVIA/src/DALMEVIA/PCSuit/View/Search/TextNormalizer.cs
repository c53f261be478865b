/*
 * Turns text into tokens for pinyin-aware search: each Chinese character becomes one token holding
 * its lowercase pinyin from CoreUtils.Spell, while the other characters between them stay as
 * lowercase runs. Normalize produces these tokens with a parallel list of Chinese flags, and
 * FormatKeyword applies it to each whitespace-separated keyword block. ClusterChineseCharacter
 * groups consecutive Chinese tokens and, following DeriveMode, derives phrases, first-letter
 * acronyms and the spans those phrases cover. In those spans each Chinese character counts as one
 * position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using CoreUtils;

namespace DALMEVIA.PCSuit.View.Search
{
    public class TextNormalizer
    {
        /// <summary>
        /// Full derives every contiguous run in a cluster, Increment derives only the runs starting
        /// at the cluster's first character, and None derives the whole cluster without spans.
        /// </summary>
        public enum DeriveMode { Full = 1, Increment = 2, None = 3 }

        /// <summary>
        /// Appends to chnFlags without clearing it, so chnFlags must be non-null and should start
        /// empty to stay aligned with the returned tokens. Null or empty input throws. Splitting on
        /// space, tab and U+3000 keeps runs from joining across whitespace, so "ab cd" gives "ab"
        /// and "cd". For "abXc", where X is Chinese, the tokens are "ab" (false), X's pinyin (true)
        /// and "c" (false).
        /// </summary>
        public static List<string> Normalize(string input, ref List<bool> chnFlags)
        {
            if (string.IsNullOrEmpty(input))
            {
                throw new ArgumentNullException();
            }

            List<string> blocks = new List<string>(input.Split(new string[] { " ", "\t", "\u3000" }, StringSplitOptions.RemoveEmptyEntries));
            List<string> output = new List<string>();
            foreach (string block in blocks)
            {
                StringBuilder sb = new StringBuilder();
                bool lastIsChn = false;
                for (int i = 0; i < block.Length; i++)
                {
                    if (CoreUtils.Spell.IsChinese(block, i))
                    {
                        // The pending non-Chinese run is flushed first so that tokens keep their
                        // order in the text.
                        if (!lastIsChn && sb.Length > 0)
                        {
                            output.Add(sb.ToString().ToLower());
                            chnFlags.Add(false);
                            sb = new StringBuilder();
                        }
                        string pinyin = Spell.Convert2PY(block.Substring(i, 1)).ToLower();
                        // A character whose pinyin comes back empty yields neither a token nor a
                        // flag.
                        if (!string.IsNullOrEmpty(pinyin))
                        {
                            output.Add(pinyin);
                            chnFlags.Add(true);
                            lastIsChn = true;
                        }
                    }
                    else
                    {
                        if (lastIsChn)
                        {
                            lastIsChn = false;
                        }
                        sb.Append(block.Substring(i, 1));
                    }
                }

                if (sb.Length > 0)
                {
                    output.Add(sb.ToString().ToLower());
                    chnFlags.Add(false);
                }
            }
            return output;
        }

        /// <summary>
        /// Returns false for a null, empty or whitespace-only keyword. Each block's tokens are
        /// joined into one string. Its flag is that of the block's first token, so "abX" is false
        /// and "Xab" is true. Blocks are never empty here, so Normalize does not throw.
        /// </summary>
        public static bool FormatKeyword(string keyword, out List<string> normalizedBlocks, out List<string> originalBlocks, out List<bool> chnFlags)
        {
            normalizedBlocks = new List<string>();
            originalBlocks = new List<string>();
            chnFlags = new List<bool>();

            if (string.IsNullOrEmpty(keyword))
            {
                return false;
            }

            string[] blocks = keyword.Split(new string[] { " ", "\t", "\u3000" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string block in blocks)
            {
                originalBlocks.Add(block);
                List<bool> chnList_tmp = new List<bool>();
                List<string> normalized = Normalize(block, ref chnList_tmp);
                normalizedBlocks.Add(string.Join("", normalized.ToArray()));
                if (chnList_tmp.Count > 0)
                    chnFlags.Add(chnList_tmp[0]);
                else
                    chnFlags.Add(false);
            }

            return normalizedBlocks.Count > 0;
        }

        /// <summary>
        /// chnFlags must be at least as long as normalizedBlocks, as Normalize's parallel output
        /// is. Each cluster's syllables and their first letters are collected, then handed to
        /// FlushChineseCluster at the next non-Chinese token or at the end. Returns true only when
        /// at least one phrase was produced.
        /// </summary>
        public static bool ClusterChineseCharacter(ref List<string> normalizedBlocks, ref List<bool> chnFlags, out List<string> chinesePhrases, out List<string> chineseAcronyms, out List<SearchMatch> matchs, DeriveMode deriveMode)
        {
            bool chnStarted = false;

            chinesePhrases = new List<string>();
            chineseAcronyms = new List<string>();

            matchs = new List<SearchMatch>();

            List<string> chnNumberList = new List<string>();
            List<string> chnNumberSpells = new List<string>();
            int chnCount = 0;

            int matchIter;
            for (matchIter = 0; matchIter < normalizedBlocks.Count; matchIter++)
            {
                if (!chnStarted && chnFlags[matchIter])
                {
                    // A Chinese character comes to the iteration.

                    chnNumberList.Clear();
                    chnNumberList.Add(normalizedBlocks[matchIter]);

                    chnNumberSpells.Clear();
                    // The first letter of each syllable feeds the acronym, and pinyin tokens from
                    // Normalize are never empty.
                    chnNumberSpells.Add(normalizedBlocks[matchIter].Substring(0, 1));

                    chnStarted = true;
                    chnCount = 1;
                }
                else if (chnStarted && chnFlags[matchIter])
                {
                    // A character is in the chinese character cluster.

                    chnNumberList.Add(normalizedBlocks[matchIter]);
                    chnNumberSpells.Add(normalizedBlocks[matchIter].Substring(0, 1));
                    chnCount++;
                }
                else if (chnStarted && !chnFlags[matchIter])
                {
                    FlushChineseCluster(ref normalizedBlocks, ref chnFlags, chinesePhrases, chineseAcronyms, matchs, deriveMode, ref chnStarted, ref chnNumberList, ref chnNumberSpells, ref chnCount, matchIter);
                }
            }

            // Flushes a cluster that reaches the end of the list. Here matchIter equals
            // normalizedBlocks.Count, so the derived start index still points at the cluster's
            // first token.
            FlushChineseCluster(ref normalizedBlocks, ref chnFlags, chinesePhrases, chineseAcronyms, matchs, deriveMode, ref chnStarted, ref chnNumberList, ref chnNumberSpells, ref chnCount, matchIter);

            if (chinesePhrases.Count > 0)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Does nothing unless a cluster is open. It runs at the index just after the cluster, so
        /// matchIter minus the cluster size is the cluster's first token. For syllables a, b, c,
        /// Full adds a, ab, abc, b, bc, c and Increment adds a, ab, abc. Acronyms follow the same
        /// pattern, and spans are added in the same order as the phrases.
        /// </summary>
        private static void FlushChineseCluster(ref List<string> normalizedBlocks, ref List<bool> chnFlags, List<string> chinesePhrases, List<string> chineseAcronym, List<SearchMatch> matchs, DeriveMode deriveMode, ref bool chnStarted, ref List<string> chnNumberList, ref List<string> chnNumberSpells, ref int chnCount, int matchIter)
        {
            if (chnCount >= 1)
            {
                switch (deriveMode)
                {
                    case DeriveMode.Full:
                        chinesePhrases.AddRange(GetAllCombinations(ref chnNumberList));
                        chineseAcronym.AddRange(GetAllCombinations(ref chnNumberSpells));
                        matchs.AddRange(GetAllMatches(ref normalizedBlocks, ref chnFlags, matchIter - chnNumberList.Count, chnNumberList.Count));
                        break;
                    case DeriveMode.Increment:
                        chinesePhrases.AddRange(GetPrefixCombinations(ref chnNumberList));
                        chineseAcronym.AddRange(GetPrefixCombinations(ref chnNumberSpells));
                        matchs.AddRange(GetPrefixMatches(ref normalizedBlocks, ref chnFlags, matchIter - chnNumberList.Count, chnNumberList.Count));
                        break;
                    case DeriveMode.None:
                        chinesePhrases.Add(string.Join("", chnNumberList.ToArray()));
                        chineseAcronym.Add(string.Join("", chnNumberSpells.ToArray()));
                        break;
                }
                chnCount = 0;
                chnStarted = false;
            }
        }

        /// <summary>
        /// Returns the n prefixes joined without separators, shortest first; an empty list gives an
        /// empty result.
        /// </summary>
        private static List<string> GetPrefixCombinations(ref List<string> chnNumberList)
        {
            if (chnNumberList.Count < 1)
            {
                return new List<string>();
            }

            List<string> combinations = new List<string>();
            for (int i = 1; i <= chnNumberList.Count; i++)
            {
                combinations.Add(string.Join("", chnNumberList.GetRange(0, i).ToArray()));
            }

            return combinations;
        }
        /// <summary>
        /// Takes the prefixes of every suffix, which covers every contiguous run: n(n+1)/2 strings
        /// for n items.
        /// </summary>
        private static List<string> GetAllCombinations(ref List<string> chnNumberList)
        {
            if (chnNumberList.Count < 1)
            {
                return new List<string>();
            }

            List<string> allCombinations = new List<string>();
            for (int offset = 0; offset < chnNumberList.Count; offset++)
            {
                List<string> subChnNumberList = chnNumberList.GetRange(offset, chnNumberList.Count - offset);
                allCombinations.AddRange(GetPrefixCombinations(ref subChnNumberList));
            }

            return allCombinations;
        }

        private static List<SearchMatch> GetPrefixMatches(ref List<string> normalizedBlocks, ref List<bool> chnFlags, int startIndex, int chnCount)
        {
            List<SearchMatch> localMatchs = new List<SearchMatch>();

            // Each Chinese token before startIndex counts as one position and each other token
            // counts by its length. For tokens "ab", X, Y flagged false, true, true with
            // startIndex 1, start is 2.
            int start = 0;
            for (int i = 0; i < startIndex; i++)
            {
                if (chnFlags[i])
                {
                    start += 1;
                }
                else
                {
                    start += normalizedBlocks[i].Length;
                }
            }

            // Every span starts at start and grows by one character, giving (2,1) and (2,2) in
            // that example.
            for (int i = 1; i <= chnCount; i++)
            {
                localMatchs.Add(new SearchMatch(start, i));
            }
            return localMatchs;
        }
        /// <summary>
        /// Moves the start token across the cluster and takes shorter prefixes at each step. For
        /// that example it gives (2,1), (2,2) and (3,1).
        /// </summary>
        private static List<SearchMatch> GetAllMatches(ref List<string> normalizedBlocks, ref List<bool> chnFlags, int startIndex, int chnCount)
        {
            List<SearchMatch> localMatchs = new List<SearchMatch>();

            for (int i = 0; i < chnCount; i++)
            {
                localMatchs.AddRange(GetPrefixMatches(ref normalizedBlocks, ref chnFlags, startIndex + i, chnCount - i));
            }
            return localMatchs;
        }
    }
}
