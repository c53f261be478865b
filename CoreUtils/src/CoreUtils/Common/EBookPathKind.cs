/*
 * E-book path choice starting at 1; zero matches no member.
 */
namespace CoreUtils.Common
{
    public enum EBookPathKind
    {
       EBookReader=1,
       CustomPath=2
    }
}
