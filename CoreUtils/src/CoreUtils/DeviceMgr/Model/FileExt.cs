/*
 * File extension kinds valued 1 to 3; zero names no member.
 */
namespace CoreUtils.DeviceMgr.Model
{
    public enum FileExt
    {
        Exe = 1,
        Inf,
        Msi
    }
}
