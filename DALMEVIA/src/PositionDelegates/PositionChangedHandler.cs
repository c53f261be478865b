/*
 * Declares a callback that receives a position as an int.
 */
namespace PositionDelegates
{
    internal delegate void PositionChangedHandler(int position);
}
