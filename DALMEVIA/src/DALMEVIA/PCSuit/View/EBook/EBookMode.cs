/*
 * Lists e-book view modes, numbered NORMAL 1, NOSD 2, OFFLINE 3.
 */
namespace DALMEVIA.PCSuit.View.EBook
{
	public enum EBookMode
	{
		NORMAL = 1,
		NOSD,
		OFFLINE
	}
}
