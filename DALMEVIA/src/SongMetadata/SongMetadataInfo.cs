/*
 * Metadata for one song that pairs local lyric, artist picture and album picture paths with their
 * remote counterparts, alongside local and remote file locations, a user, title and artist and
 * album names with ids, a music id, an index and a type code. album_id and lrclist are set to null
 * in the constructor, the same value they would have by default.
 */
namespace SongMetadata
{
	internal class SongMetadataInfo
	{
		public SongMetadataInfo()
		{
			this.album_id = null;
			this.lrclist = null;
		}

		public string user;

		public string title;

		public string artist_id;

		public string artist;

		public string album_id;

		public string album;

		public string lrclist;

		public string lrcfile;

		public string artistpic;

		public string albumpic;

		public string remotelrcfile;

		public string remoteartistpic;

		public string remotealbumpic;

		public string localfile;

		public string remotepath;

		public string remotefile;

		public int music_id;

		public int index;

		public int type;
	}
}
