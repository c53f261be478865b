/*
 * Carries one track's owner, title, artist and album data along with local and remote paths for
 * its file, lyrics and pictures. Callers fill in every field directly.
 */
namespace Music.Tracks {
	using System.Text;

	using tag = TagLib;
	using wsz = System.Text.UnicodeEncoding;
	using CoreUtils.Common;
	using DALMEVIA.PCSuit;
	using Music.Metadata;

	internal class TrackDetails {

		public string user;
		public string title; //music title
		public string artist_id; //artist id
		public string artist; //artist name
		public string album_id; //album id
		public string album; //album name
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
		/// <summary>
		/// album_id and lrclist are string fields, which already default to null.
		/// </summary>
		public TrackDetails() {
			album_id = null;
			lrclist = null;
		}
	}
}
