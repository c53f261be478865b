/*
 * Declares a callback that receives an id and an error code, both long.
 */
namespace ErrorDelegates
{
    internal delegate void ErrorCodeHandler(long id, long errcode);
}
