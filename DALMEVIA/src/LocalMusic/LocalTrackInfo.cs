/*
 * Plain record pairing a local track's numeric id with its file name, artist and title.
 */
namespace LocalMusic
{
	internal class LocalTrackInfo
	{
		public int mid;

		public string filename;

		public string artist;

		public string title;
	}
}
