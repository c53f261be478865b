/*
 * App filter kinds; ALL is 0 and so the default.
 */
namespace com.norvitec.pmp.models
{
    public enum AppType
    {
        ALL = 0,
        USER = 1,
        SYSTEM = 2,
    }
}
