/*
 * Holds a player's volume and position as integers.
 */
namespace Playback
{
	internal class PlayerState
	{
		public int volume;

		public int position;
	}
}
