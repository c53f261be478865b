/*
 * Groups a video's counters, rating and honor names; the counters start at zero and honors at an
 * empty list.
 */
using System.Collections.Generic;

namespace Reviews
{
    internal class VideoReview
    {
        public int palyCount;
        public int goodCount;
        public int badCount;
        public int rate;
        public int commentCount;
        public int referCount;
        public List<string> honors;

        public VideoReview()
        {
            this.honors = new List<string>();
        }
    }
}
