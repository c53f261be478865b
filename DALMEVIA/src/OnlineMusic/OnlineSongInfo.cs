/*
 * Song details from an online lookup: ids, tags, picture and lyric strings, file name and a
 * searching flag.
 */
namespace OnlineMusic
{
	internal class OnlineSongInfo
	{
		public int id;

		public string artist_id;

		public string title;

		public string artist;

		public string album;

		public string arpic;

		public string alpic;

		public string lyric;

		public string filename;

		public bool searching;
	}
}
