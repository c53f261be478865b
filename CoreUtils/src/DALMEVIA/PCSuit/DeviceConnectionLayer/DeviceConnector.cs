/*
 * Declares an empty class whose only constructor takes no arguments and does nothing.
 */
using System.Web;


using CoreUtils.Common;
using CoreUtils.Network.TCP;
using CoreUtils.DeviceMgr;


namespace DALMEVIA.PCSuit.DeviceConnectionLayer
{
    public class DeviceConnector
    {
        public DeviceConnector()
        { 

        }
 

    }
}
