/*
 * Frames JSON text into binary messages, sends them over a TCP connection obtained from
 * ConnectionMgr at construction, and turns replies into callbacks. SendJSONObject writes id, a
 * fixed type marker, cmd and errcode as integers, then the UTF-8 JSON, stores the caller's
 * callbacks and sends. OnData reads the four integers back and decompresses the rest into the
 * string given to the JSON callback, while OnError forwards error codes. Each send replaces the
 * stored callbacks, so incoming data and errors reach whichever callbacks the latest send
 * supplied.
 */
using System;
using System.IO;

using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.Network.ConnectionService.SD;

using CoreUtils.Network.TCP;
using System.Text;

namespace DALMEVIA.PCSuit
{
    public class JSONProviderParse : ITCPReceiver
    {
        const int TYPE_JSON_OBJECT = 100;

        #region interface
        /// <summary>
        /// Registered with this object as its receiver; stopped by Close.
        /// </summary>
        ITCPConnection mClient;
        /// <summary>
        /// Null until the first SendJSONObject, so errors arriving before then are dropped.
        /// </summary>
        ErrorCallback mErrorcallback;
        JSONCallback mJsoncallback;

        readonly byte[] mTypeJSONObject = TypeConvert.Int2Bytes(TYPE_JSON_OBJECT);
        /// <summary>
        /// Connects immediately, so construction throws if no connection can be obtained.
        /// </summary>
        public JSONProviderParse()
        {
            CreateConnection();
        }

        public void OnData(byte[] data)
        {
            int index = 0;
            int id = TypeConvert.Bytes2Int(data, index);
            byte[] temp = TypeConvert.Int2Bytes(id);
            // Field width comes from Int2Bytes, keeping header parsing in step with how
            // SendJSONObject wrote it; with 4-byte integers the body starts at index 16.
            int length = temp.Length;
            index += length;

            // The type field is skipped over, not checked.
            int type = TypeConvert.Bytes2Int(data, index);
            index += length;

            int cmd = TypeConvert.Bytes2Int(data, index);
            index += length;

            int errcode = TypeConvert.Bytes2Int(data, index);
            index += length;
            // Everything after the four header fields is treated as compressed body.
            String jObjStr = ZipandUnZip.DecompressData(data, index, data.Length - index);
            if (jObjStr != null) jObjStr = jObjStr.Replace("'", "'"); 

            if(null != mJsoncallback)
            {
                mJsoncallback(id, cmd, errcode, jObjStr);
            }
        }

        public void OnError(int errorCode)
        {
            if (null != mErrorcallback)
            {
                mErrorcallback(errorCode);
            }
        }

        /// <summary>
        /// Stops the connection if the object is collected without Close.
        /// </summary>
        ~JSONProviderParse()
        {
            Close();
        }

        public void Close()
        {
            try
            {
                if (mClient != null)
                {
                    mClient.Stop();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
        }

        public int SendJSONObject(int id, int cmd, int errcode, string jsonobj, JSONCallback callback, ErrorCallback errcallback)
        {
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    WriteBuffer(ms, TypeConvert.Int2Bytes(id));
                    WriteBuffer(ms, mTypeJSONObject);
                    WriteBuffer(ms, TypeConvert.Int2Bytes(cmd));
                    WriteBuffer(ms, TypeConvert.Int2Bytes(errcode));
                    // Null or empty JSON is sent as "{}".
                    string data =String.IsNullOrEmpty(jsonobj)?"{}":jsonobj;
                    WriteBuffer(ms, Encoding.UTF8.GetBytes(data));
                    // Callbacks are stored before sending, so a reply that arrives during Send
                    // finds them.
                    mJsoncallback = callback;
                    mErrorcallback = errcallback;
                    return SendData(ms.ToArray());
                }
            }
            catch (ConnectionException)
            {
                // Connection loss propagates unchanged so callers can tell it apart from other
                // failures.
                throw;
            }
            catch (Exception ex)
            {
                CoreUtils.Common.LogEx.TRACE("[Provider]", ex.Message + "SendJsonObject stack:" + ex.StackTrace);
                throw new Exception(ex.Message, ex);
            }
        }

        static void WriteBuffer(Stream s, byte[] data)
        {
            s.Write(data, 0, data.Length);
        }

        private void CreateConnection()
        {
            try
            {
                mClient = ConnectionMgr.GetInstance().GetConnection(this);
                if (mClient == null)
                {
                    throw new Exception("JSONProviderParse Connection Fail!");
                }
            }
            catch (ConnectionException)
            {
                // Stops a connection that was obtained before the failure.
                if (mClient != null) mClient.Stop();
                throw;
            }
            catch (Exception ex)
            {
				if (mClient != null) mClient.Stop();
                throw new Exception(ex.Message + "Stack: " + ex.StackTrace);
            }
        }

        private int SendData(byte[] data)
        {
            // A false result from Send becomes a ConnectionException; success always returns 1.
            bool isSend = mClient.Send(data);
            if (isSend)
            {

                return 1;
            }
            else
                throw new ConnectionException("Lost of Connection");
        }
    }
    #endregion
}
