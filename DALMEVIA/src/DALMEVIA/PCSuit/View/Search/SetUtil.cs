/*
 * Intersects several lists by walking the shortest one and keeping each of its elements that every
 * other list contains. The result follows that list's order and keeps its duplicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DALMEVIA.PCSuit.View.Search
{
    public class SetUtil
    {
        /// <summary>
        /// A null or empty sets argument throws. Membership uses List.Contains, a linear scan per
        /// other list. For {1,2,2} and {2,3}, the shorter {2,3} drives the loop and the result is
        /// {2}.
        /// </summary>
        public static List<T> Intersect<T>(List<List<T>> sets)
        {
            if (sets == null)
            {
                throw new ArgumentNullException();
            }

            if (sets.Count == 0)
            {
                throw new Exception("No candidate set in sets");
            }

            List<T> intersect = new List<T>();
            // The caller's list is sorted in place, so iteration runs over the smallest set and
            // keeps outer loop work low.
            sets.Sort(new LengthComparer<T>());
            foreach (T element in sets[0])
            {
                bool shouldAdd = true;
                for (int i = 1; i < sets.Count; i++)
                {
                    if (!sets[i].Contains(element))
                    {
                        shouldAdd = false;
                        break;
                    }
                }
                if (shouldAdd)
                {
                    intersect.Add(element);
                }
            }
            return intersect;
        }

        /// <summary>
        /// Lists of equal length compare equal, and List.Sort is not stable, so which of them
        /// drives the loop is not fixed.
        /// </summary>
        public class LengthComparer<T> : Comparer<List<T>>
        {
            public override int Compare(List<T> x, List<T> y)
            {
                if (x.Count > y.Count)
                    return 1;
                else if (x.Count == y.Count)
                    return 0;
                else
                    return -1;
            }
        }
    }
}
