/*
 * Declares a callback that receives a title as a string.
 */
namespace TitleDelegates
{
    internal delegate void TitleChangedHandler(string title);
}
