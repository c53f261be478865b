/*
 * Search keyword with a requested count and a start offset; the keyword starts null and the count
 * starts at 0.
 */
namespace Search
{
	internal class SearchRequest2
	{
		public SearchRequest2()
		{
			this.keyword = null;
			this.reqcount = 0;
		}

		public string keyword;

		public int reqcount;

		public int start;
	}
}
