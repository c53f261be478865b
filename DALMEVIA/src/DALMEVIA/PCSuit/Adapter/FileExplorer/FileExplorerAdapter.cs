/*
 * Singleton adapter that asks the connected device to start or stop an FTP server, building each
 * request with a DataProviderParse and sending it through the same provider. On first creation the
 * instance registers itself with AdapterWatcher. The provider is created at construction only if
 * the device is not disconnected. ReconnectNetwork replaces the provider and StopNetworkConnection
 * stops its connection. Incoming TCP data and errors are accepted and ignored.
 */
using CoreUtils.Network.TCP;
using DALMEVIA.PCSuit.Model;
using CoreUtils.Common;

namespace DALMEVIA.PCSuit.Adapter.FileExplorer
{
    class FileExplorerAdapter : AdapterParent, ITCPReceiver
    {
        private DataProviderParse mDataProvider = null;

        private static FileExplorerAdapter mInstance;

        /// <summary>
        /// The first call creates the instance and registers it with AdapterWatcher; later calls
        /// return that same instance.
        /// </summary>
        public static FileExplorerAdapter GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new FileExplorerAdapter();

                AdapterWatcher.GetInstance().AddAdapterItem(mInstance);
            }
            return mInstance;
        }

        private FileExplorerAdapter()
        {
            var curStatus = CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();
            if (curStatus != Network.ConnectionService.DeviceConnectionStatus.Disconnected)
            {
                mDataProvider = new DataProviderParse(this);
            }
        }

        #region Implement ApdaterParent
        public override void ReconnectNetwork()
        {
            // Replaces any earlier provider with a new one bound to this adapter as its receiver.
            mDataProvider = new DataProviderParse(this);
        }

        public override void StopNetworkConnection()
        {
            if (mDataProvider != null)
            {
                mDataProvider.StopConnection();
            }
        }

        public override void Refresh()
        {

        }
        #endregion

        public void StartFtpServer()
        {
            // requestID starts at -1 and is passed by ref. The request is sent only if the
            // provider changed it, so a -1 left in place means nothing is sent. The trace line
            // runs before the call and so always logs -1.
            int requestID = -1;
            LogEx.TRACE("START FTP APK ", "Begin to Get APK request id =" + requestID);
            byte[] request = mDataProvider.StartFtpServer(ref requestID);

            if (requestID != -1)
            {
                mDataProvider.SendData(request);
            }
        }

        public void StopFtpServer()
        {
            // Same pattern as StartFtpServer: the stop request is sent only when the provider
            // assigns a request id other than -1.
            int requestID = -1;
            LogEx.TRACE("STOP FTP APK ", "Begin to Get APK request id =" + requestID);
            byte[] request = mDataProvider.StopFtpServer(ref requestID);

            if (requestID != -1)
            {
                mDataProvider.SendData(request);
            }
        }


        #region ITCPReceiver Members

        /// <summary>
        /// Received data and error codes are ignored; the FTP requests are sent without waiting for
        /// any reply here.
        /// </summary>
        public void OnData(byte[] data)
        {
        }

        public void OnError(int ErrorCode)
        {
        }

        #endregion
    }
}
