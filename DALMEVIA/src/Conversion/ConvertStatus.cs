/*
 * Plain data holder for a conversion result: error code, file name, duration and percentage.
 */
namespace Conversion
{
	internal class ConvertStatus
	{
		public int errcode;

		public string filename;

		public int duration;

		public int percent;
	}
}
