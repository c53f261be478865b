/*
 * A single, lazily created adapter that sends start and stop FTP-server commands built by
 * CmdBuilder through the base class's SendData. It registers itself with AdapterWatcher when it is
 * first created. Incoming data is passed on to HandleDataReceived, and the other callbacks and
 * Refresh do nothing.
 */
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Network;
using DALMEVIA.PCSuit.Cache;

namespace App.Ftp
{
    class FtpServerAdapter : DALMEVIA.PCSuit.AdapterParent
    {
        private static FtpServerAdapter mInstance;

        public static FtpServerAdapter GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new FtpServerAdapter();
                // Registration runs only on the call that creates the instance, so repeated
                // GetInstance calls never add the same adapter to the watcher again.
                AdapterWatcher.GetInstance().AddAdapterItem(mInstance);
            }
            return mInstance;
        }

        private FtpServerAdapter()
        {
            // Calls CacheMultiDeviceStatus.GetInstance() only for its side effect; the returned
            // value is discarded.
            CacheMultiDeviceStatus.GetInstance();
        }

        public override void OnDataReceived(byte[] data)
        {
            this.HandleDataReceived(data);
        }

        public override void OnDataReceivedError(int messageId)
        {
        }

        public override void OnDataSent(int messageId)
        {
        }

        public override void OnDataSendError(int messageId)
        {
        }

        public override void Refresh()
        {
        }

        public bool StartFtpServer()
        {
            // The builder reports through messageId; if it stays -1, nothing is sent and false is
            // returned.
            int messageId = -1;
            byte[] cmd = CmdBuilder.BuildStartFtpServerCmd(ref messageId);
            if (messageId != -1)
            {
                if (SendData(cmd))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Follows the same rule as StartFtpServer: it returns false if the builder leaves
        /// messageId at -1 or if SendData fails.
        /// </summary>
        public bool StopFtpServer()
        {
            int messageId = -1;
            byte[] cmd = CmdBuilder.BuildStopFtpServerCmd(ref messageId);
            if (messageId != -1)
            {
                if (SendData(cmd))
                {
                    return true;
                }
            }
            return false;
        }

        public void HandleDataReceived(byte[] data)
        {

        }
    }
}
