/*
 * Song details in which every field is a string except the integer star rating.
 */
namespace RemoteSongs
{
	internal class RemoteSongInfo
	{
		public string id;

		public string duration;

		public string title;

		public string artist;

		public string album;

		public string lyric;

		public string arpic;

		public string alpic;

		public int star;
	}
}
