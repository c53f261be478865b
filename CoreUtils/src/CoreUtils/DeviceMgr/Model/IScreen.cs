/*
 * Internal contract for types holding a settable Screen object.
 */
namespace CoreUtils.DeviceMgr.Model
{
    interface IScreen
    {
        Screen Screen
        {
            get;
            set;
        }
    }
}
