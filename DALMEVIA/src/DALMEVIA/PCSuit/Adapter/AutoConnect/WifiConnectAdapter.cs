/*
 * Requests the Wi-Fi auto-connect id and key from the connected device and hands them back through
 * a callback. A caller passes a handler to SendWifiConnectionInfoRequest, which stores it, builds
 * a GetWifiAutoConnectInfo request carrying the client id, and sends it. OnDataReceived parses the
 * reply and calls the stored handler. Send or receive errors go to doRetry, which resends with the
 * same handler while errorCount is below MAX_SEND_COUNT. A matching reply resets errorCount, so
 * later failures get a fresh retry budget.
 */
using System;
using System.Text;
using System.Net.Sockets;
using CoreUtils.Common;
using CoreUtils.Network;
using System.Data;
using CoreUtils.Network.WDDataTable;

namespace DALMEVIA.PCSuit.Adapter.AutoConnect
{
    public class WifiConnectAdapter:AdapterParent
    {
        /// <summary>
        /// Caps resends, not total sends: with 2, one request plus up to two resends can go out
        /// before errorCount is reset.
        /// </summary>
        const int MAX_SEND_COUNT = 2;
        private int errorCount = 0;
        public delegate void WifiConnectInfo(Network.ConnectionService.AutoConnectInfo info);
        public event WifiConnectInfo onWifiConnectInfo;

        /// <summary>
        /// Created on the first GetInstance call and reused afterward, so the handler and
        /// errorCount are shared by every caller.
        /// </summary>
        private static WifiConnectAdapter mInstance = null;
        /// <summary>
        /// Get singleton instance
        /// </summary>
        public static WifiConnectAdapter GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new WifiConnectAdapter();
            }
            return mInstance;
        }


        /// <summary>
        /// Private so that instances come only from GetInstance.
        /// </summary>
        private WifiConnectAdapter()
        {
        }

        
        #region Send
        public byte[] BuildGetAutoConnectInfo(ref int messageID)
        {
            try
            {
                DataTableMarshal dataMarshal = new DataTableMarshal();
                // AddHeader sets messageID through ref; the caller compares it with its starting
                // value of -1 to know whether a header was built.
                dataMarshal.AddHeader(ref messageID, (int)CoreUtils.Network.WDDataTable.DataTableHeaderType.Type.GetWifiAutoConnectInfo, 1, 1);
                dataMarshal.AddString(CommonUtil.ClientId);
                return dataMarshal.GetBytes();
            }
            catch (Exception ex)
            {
                LogEx.TRACE("[Provider]", ex.Message + " stack:" + ex.StackTrace);
                // Logs, then rethrows with the original as inner exception;
                // SendWifiConnectionInfoRequest turns this into false.
                throw new Exception(ex.Message, ex);
            }
        }

        
        public bool SendWifiConnectionInfoRequest(WifiConnectInfo func)
        {
            try
            {
                // Overwrites any earlier handler, so only the most recent caller receives the next
                // reply.
                this.onWifiConnectInfo = func;
                int sendMessageID = -1;
                byte[] buffer = BuildGetAutoConnectInfo(ref sendMessageID);
                // If messageID is still -1, nothing is sent and false is returned.
                if (sendMessageID != -1)
                {
                    if (!SendData(buffer))
                    {
                        return false;
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                // Any exception, including one from building the request, becomes false, so
                // callers only see the boolean.
                return false;
            }
        }

        private void doRetry()
        {
            // Example: errorCount 0 becomes 1 and resends, 1 becomes 2 and resends, and at 2
            // nothing more is sent.
            if (errorCount < MAX_SEND_COUNT)
            {
                errorCount++;
                SendWifiConnectionInfoRequest(this.onWifiConnectInfo);
            }
        }
        #endregion Send

        #region Receive
        public override void OnDataReceived(byte[] data)
        {
            DataTable receiveDataTable = null;
            try
            {
                int messageID;
                int messageType;
                // Splits the raw bytes into message id, message type and a DataTable, which the
                // finally block disposes.
                TypeConvert.ByteToData(data, out messageID, out messageType, out receiveDataTable);
                if (messageType == (int)DataTableHeaderType.Type.Exception)
                {
                    String messageLog = messageID.ToString() + ": " + Properties.Resources.Unsuccess_Operation + " \n";
                    LogEx.ERROR("[General]", "Trace from Model: DataTableHeaderType.Type.Exception: " + messageLog);
                    // Reads the first row's two cells; a reply without them throws and is only
                    // logged by the catch below.
                    LogEx.ERROR("[General]", "DataTable Error Type: " + TypeConvert.BinaryObjectToString(receiveDataTable.Rows[0][0]));
                    LogEx.ERROR("[General]", "DataTable Error Info: " + TypeConvert.BinaryObjectToString(receiveDataTable.Rows[0][1]));
                }
                else if (messageType == (int)CoreUtils.Network.WDDataTable.DataTableHeaderType.Type.GetWifiAutoConnectInfo)
                {
                    //wifi连接重发次数置为0
                    errorCount = 0;
                    // errorCount is reset above even when no handler is set.
                    if (onWifiConnectInfo != null)
                    {
                        // Needs exactly one row with two non-null cells; any other shape is
                        // dropped without calling the handler.
                        if (receiveDataTable.Columns.Count == 2 && receiveDataTable.Rows.Count == 1 
                            && receiveDataTable.Rows[0][0] != null && receiveDataTable.Rows[0][1] != null)
                        {
                            Network.ConnectionService.AutoConnectInfo info = new Network.ConnectionService.AutoConnectInfo();
                            info.id = TypeConvert.BinaryObjectToString(receiveDataTable.Rows[0][0]);
                            info.key = TypeConvert.BinaryObjectToString(receiveDataTable.Rows[0][1]);
                            this.onWifiConnectInfo(info);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogEx.ERROR("[WifiConnectAdapter]", ex.Message);
            }
            finally
            {
                if (receiveDataTable != null)
                {
                    receiveDataTable.Dispose();
                }
            }
        }

        /// <summary>
        /// The messageId is ignored; receive errors and send errors draw on the same retry budget.
        /// </summary>
        public override void OnDataReceivedError(int messageId)
        {
            doRetry();
        }

        public override void OnDataSent(int messageId)
        {
        }

        /// <summary>
        /// send data error handler
        /// </summary>
        /// <param name="messageId"></param>
        public override void OnDataSendError(int messageId)
        {
            doRetry();
        }

        #endregion Receive
        
        /// <summary>
        /// Refresh data
        /// </summary>
        public override void Refresh()
        {
        }
    }
}
