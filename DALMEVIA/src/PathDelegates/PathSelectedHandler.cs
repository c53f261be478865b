/*
 * Declares a callback that receives a selected path as a string.
 */
namespace PathDelegates
{
    internal delegate void PathSelectedHandler(string path);
}
