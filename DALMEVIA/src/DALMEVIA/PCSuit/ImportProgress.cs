/*
 * Progress report for one import step; percent and speed both start at -1 until a caller assigns
 * them.
 */
namespace DALMEVIA.PCSuit
{
	public class ImportProgress
	{
		public ImportProgress()
		{
			this.percent = -1L;
			this.speed = -1L;
		}

		public string caption;

		public string message;

		public long percent;

		public long speed;
	}
}
