/*
 * Wraps a single long id that refers to a song.
 */
namespace SongIds
{
	internal class SongRef
	{
		public long id;
	}
}
