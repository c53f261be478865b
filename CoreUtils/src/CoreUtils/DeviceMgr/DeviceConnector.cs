/*
 * Declares an empty public class that has no members or behaviour.
 */
using System.Runtime.CompilerServices;

namespace CoreUtils.DeviceMgr
{
    public class DeviceConnector
    {
    }
}
