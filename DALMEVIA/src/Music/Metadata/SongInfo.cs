/*
 * Plain holder for one song's metadata fields, with no behavior of its own.
 */
namespace Music.Metadata {
	using tag = TagLib;

	internal class SongInfo {
		public string id;
		public string duration;
		public string title;
		public string artist;
		public string album;
		public string lyric;
		public string arpic;
		public string alpic;
		public int star;
		public SongInfo() {
		}
	}
}
