/*
 * Computes the Levenshtein edit distance between two strings, ignoring case through ToLower.
 */
using System;

namespace CoreUtils.Common
{
    public class TextSimilarity
    {
        public static int LevenshteinDistance(string strA, string strB)
        {
            // Either string null or empty gives int.MaxValue, so two empty strings do not compare
            // as 0.
            if (string.IsNullOrEmpty(strA) || string.IsNullOrEmpty(strB))
            {
                return int.MaxValue;
            }

            string lowA = strA.ToLower();
            string lowB = strB.ToLower();

            int lenA = strA.Length;
            int lenB = strB.Length;
            // dif[i, j] holds the distance between the first i chars of A and the first j chars of
            // B; row 0 and column 0 are the cost of inserting or deleting everything.
            int[,] dif = new int[lenA + 1, lenB + 1];
            for (int i = 0; i <= lenA; i++)
            {
                dif[i, 0] = i;
            }

            for (int i = 0; i <= lenB; i++)
            {
                dif[0, i] = i;
            }

            for (int i = 1; i <= lenA; i++)
            {
                for (int j = 1; j <= lenB; j++)
                {
                    int r = 0;
                    if (lowA[i - 1] != lowB[j - 1])
                    {
                        r = 1;
                    }
                    // Takes the cheapest of delete, insert and substitute, where a substitution
                    // costs 0 when the lowered chars match. Example: "Cat" against "cut" gives 1.
                    // Memory grows as (lenA+1)*(lenB+1).
                    int differ1 = dif[(i - 1), j] + 1;
                    int differ2 = dif[i, (j - 1)] + 1;
                    int differ3 = dif[(i - 1), (j - 1)] + r;
                    int differ = differ1 < differ2 ? differ1 : differ2;
                    differ = differ < differ3 ? differ : differ3;
                    dif[i, j] = differ;
                }
            }

            return dif[lenA, lenB];
        }
    }
}
