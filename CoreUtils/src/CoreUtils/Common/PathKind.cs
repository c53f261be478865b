/*
 * Path choice numbered from 1, so zero names no member.
 */
namespace CoreUtils.Common
{
    public enum PathKind
    {
        Default = 1,
        CustomPath = 2,
    }
}
