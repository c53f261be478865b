/*
 * Lists e-book view actions, with None as 0 and OpenLink as 1.
 */
namespace DALMEVIA.PCSuit.View.EBook
{
	internal enum ActionType
	{
		None,
		OpenLink
	}
}
