/*
 * Lists music cache changes, numbered Refresh 1, Insert 2, Update 3, Delete 4.
 */
namespace DALMEVIA.PCSuit.View.Music
{
	public enum MusicCacheOperation
	{
		Refresh = 1,
		Insert,
		Update,
		Delete
	}
}
