/*
 * Describes one song for import: id, size, duration, source URL, target file name, tags, format,
 * origin and an add flag.
 */
namespace MusicImport.Models
{
	internal class SongItem
	{
		public long id;

		public string caption;

		public long filesize;

		public long duration;

		public string url;

		public string filename;

		public string title;

		public string artist;

		public string album;

		public string format;

		public bool canadd;

		public string from;
	}
}
