/*
 * Storage capacity figures; havesdcard starts at -1, while total and available start at 0.
 */
namespace Storage
{
	internal class StorageInfo
	{
		public StorageInfo()
		{
			this.havesdcard = -1L;
			this.total = 0L;
			this.available = 0L;
		}

		public long havesdcard;

		public long total;

		public long available;

		public string availablesize;
	}
}
