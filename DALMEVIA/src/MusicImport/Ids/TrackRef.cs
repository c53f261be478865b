/*
 * Wraps a single long id that refers to a track.
 */
namespace MusicImport.Ids
{
	internal class TrackRef
	{
		public long id;
	}
}
