/*
 * Exposes a settable UsbConnection for types that carry a USB link.
 */
namespace CoreUtils.DeviceMgr.Model
{
    public interface IConnection
    {
        //USB使用的连接类
        UsbConnection UsbConnection
        {
            get;
            set;
        }
    }
}
