/*
 * Internal contract for types holding a settable Storage object.
 */
namespace CoreUtils.DeviceMgr.Model
{
    interface IStorage
    {
        //内存和sd卡类
        Storage Storage
        {
            get;
            set;
        }
    }
}
