using System.Web;

using DeviceLayer;
using DeviceLayer.PhoneConnector;

using CoreUtils.Common;
using CoreUtils.Network.TCP;
using CoreUtils.DeviceMgr;
using CoreUtils.Network.Ethernet;
using CoreUtils.Network.SimpleUSB;
using CoreUtils.Setting;
using DeviceCommon.DataAccessLayer;


namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    /// <summary>
    /// Holds no state and does nothing when constructed.
    /// </summary>
    public class DeviceConnector
    {
        public DeviceConnector()
        { 

        }
 

    }
}
