/*
 * Pair of counters, current and total, describing how far a fetch has got.
 */
namespace DALMEVIA.PCSuit
{
	public class LrcPicFetchObject
	{
		public long current;

		public long total;
	}
}
