/*
 * Details for saving a song: the source file name, a new file name that stays null until set,
 * tags, lyric, pictures, music id and list name.
 */
namespace SongSaving
{
	internal class SongSaveInfo
	{
		public SongSaveInfo()
		{
			this.newfilename = null;
		}

		public string filename;

		public string newfilename;

		public string title;

		public string artist;

		public string album;

		public string lyric;

		public string arpic;

		public string alpic;

		public int music_id;

		public string listname;
	}
}
