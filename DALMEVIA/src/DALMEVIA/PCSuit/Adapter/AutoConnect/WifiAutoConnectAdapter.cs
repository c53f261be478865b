/*
 * Sends Wi-Fi auto-connect authentication requests to a device and turns its replies into
 * callbacks. SendVerifyCode and SendAuthorizeKey each take a new message id and record which
 * device id it belongs to. Each then builds a protocol-buffer request for the getkey or authorize
 * service, sends it, and starts a three-second one-shot timer if the send succeeds. OnDataReceived
 * reads the message id from the first four bytes of a reply and parses the rest as a Response. It
 * stops the timer and raises MessageResponseEvent with Verify for boolean content or GetKey for
 * byte content; if the timer runs out first, the event is raised with TimeOut. The id-to-device
 * map is guarded by objLock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Timers;
using com.norvitec.pmp;
using CoreUtils.Common;
using CoreUtils.DeviceMgr.Utility;
using Google.ProtocolBuffers;
using DALMEVIA.PCSuit.Network.ConnectionService;
using Exception = System.Exception;

namespace DALMEVIA.PCSuit.Adapter.AutoConnect
{
    public class WifiAutoConnectAdapter : AdapterParent
    {
        /// <summary>
        /// The event object is a DeviceVerify for Verify, an AutoConnectInfo or null for GetKey,
        /// and null for TimeOut.
        /// </summary>
        public enum ActionType
        {
            GetKey,
            Verify,
            TimeOut
        }

        /// <summary>
        /// The id is looked up from the reply's message id and can stay null if no mapping exists.
        /// </summary>
        public class DeviceVerify
        {
            public string id;
            public bool pass;
        }

        public delegate void CallBack(ActionType type, object obj);
        public event CallBack MessageResponseEvent;

        private const String GET_KEY_CMD = "pmp://auth/getkey";
        private const String AUTHORIZE_CMD = "pmp://auth/authorize";
        private const String CONTENT_TYPE_BOOL = "vnd.pmp.item/boolean";
        private const String CONTENT_TYPE_BYTE = "vnd.pmp.dir/byte";

        private object objLock = new object();

        /// <summary>
        /// Static and shared, this id is incremented before each send and reset to 0 at
        /// int.MaxValue - 1, so ids run from 1 to int.MaxValue - 1.
        /// </summary>
        private static int MessageId = 0;
        /// <summary>
        /// These four bytes are written after the message id in every request frame.
        /// </summary>
        private readonly byte[] mTypeObject;
        /// <summary>
        /// Maps a request's message id to the device id it was sent for. It is filled before
        /// sending and emptied by Remove when a reply or an error comes back.
        /// </summary>
        private Dictionary<int, string> messId2WifiId = new Dictionary<int, string>();

        /// <summary>
        /// One timer serves all requests, and each new send stops it, so a timeout refers to the
        /// last request sent.
        /// </summary>
        private System.Timers.Timer timer = new System.Timers.Timer(3000);

        private static WifiAutoConnectAdapter mInstance;

        public static WifiAutoConnectAdapter GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new WifiAutoConnectAdapter();
            }

            return mInstance;
        }
        private WifiAutoConnectAdapter()
        {
            mTypeObject = TypeConvert.Int2Bytes(8888);
            // With AutoReset false, the timer fires at most once per Start.
            timer.AutoReset = false;
            timer.Elapsed += new System.Timers.ElapsedEventHandler(Timer_Elapsed);
        }
        /// <summary>
        /// System.Timers raises this on a thread-pool thread, and the event carries no device id.
        /// </summary>
        void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (MessageResponseEvent != null)
            {
                MessageResponseEvent(ActionType.TimeOut, null);
            }
        }
        #region 消息队列操作
        private static void OperateStream(Stream ms, byte[] mess)
        {
            ms.Write(mess, 0, mess.Length);
        }
        #endregion

        #region

        private void BuildHeader(ref Request.Builder requestBuilder, String token, String serviceUri)
        {
            RequestHeader.Builder header = RequestHeader.CreateBuilder();
            if (!String.IsNullOrEmpty(token))
            {
                header.SetToken(token);
            }
            else
            {
                // Without a token, the current message id is used, so the header token matches the
                // id that GetRequestData puts at the front of the frame.
                header.SetToken(MessageId.ToString());
            }
            if (!String.IsNullOrEmpty(serviceUri))
            {
                header.SetServiceUri(serviceUri);
            }
            else
            {
                header.SetServiceUri("");
            }
            string clientId = CommonUtil.ClientId;
            header.SetClient(clientId);

            requestBuilder.SetHeader(header.Build());
        }

        private void BuildBody(ref RequestBody.Builder bodyBuilder, String key, String value)
        {
            KeyValue.Builder builder = KeyValue.CreateBuilder();
            builder.SetKey(key);
            // The string overload stores the value as UTF-8 bytes, while the byte overload below
            // copies raw bytes.
            ByteString byteValue = ByteString.CopyFromUtf8(value);
            builder.SetValue(byteValue);
            bodyBuilder.AddParameters(builder.Build());
        }
        private void BuildBody(ref RequestBody.Builder bodyBuilder, String key, Byte[] value)
        {
            KeyValue.Builder builder = KeyValue.CreateBuilder();
            builder.SetKey(key);
            ByteString byteValue = ByteString.CopyFrom(value);
            builder.SetValue(byteValue);
            bodyBuilder.AddParameters(builder.Build());
        }
        /// <summary>
        /// The frame is laid out as 4 bytes of message id, then the 4 bytes of mTypeObject, then
        /// the serialized request.
        /// </summary>
        private byte[] GetRequestData(Request request)
        {
            MemoryStream OutStream = new MemoryStream();
            OperateStream(OutStream, TypeConvert.Int2Bytes(MessageId));
            OperateStream(OutStream, mTypeObject);
            OperateStream(OutStream, request.ToByteArray());
            return OutStream.ToArray();
        }

        private byte[] RequesGetKey(String extra_data)
        {
            Request.Builder build = Request.CreateBuilder();
            BuildHeader(ref build, null, GET_KEY_CMD);
            RequestBody.Builder body = RequestBody.CreateBuilder();
            // The client id is "DA_PC_" followed by the Base64 of the UTF-8 MAC address string;
            // RequestVerify builds the same id.
            string id = "DA_PC_" + Convert.ToBase64String(Encoding.UTF8.GetBytes(WindowsHelper.GetMacAddress()));
            BuildBody(ref body, "client_id", id);
            BuildBody(ref body, "extra_data", extra_data);
            build.SetBody(body.Build());
            Request request = build.Build();
            return GetRequestData(request);
        }
        private byte[] RequestVerify(String secret_key)
        {
            Request.Builder build = Request.CreateBuilder();
            BuildHeader(ref build, null, AUTHORIZE_CMD);
            RequestBody.Builder body = RequestBody.CreateBuilder();
            string id = "DA_PC_" + Convert.ToBase64String(Encoding.UTF8.GetBytes(WindowsHelper.GetMacAddress()));
            BuildBody(ref body, "client_id", id);
            try
            {
                // The key is expected as Base64 text. Invalid Base64 throws FormatException, and
                // an empty string is sent as the secret key instead.
                Byte[] value = Convert.FromBase64String(secret_key);
                BuildBody(ref body, "secret_key", value);
            }
            catch (Exception)
            {
                BuildBody(ref body, "secret_key", "");
            }

            build.SetBody(body.Build());
            Request request = build.Build();
            return GetRequestData(request);
        }
        #endregion

        /// <summary>
        /// If the first send fails, the data is sent once more, and the result of that second
        /// attempt is returned.
        /// </summary>
        protected override bool SendData(byte[] data)
        {
            bool ret = base.SendData(data);
            if (ret)
                return ret;

            ret = base.SendData(data);
            return ret;
        }
        public bool SendVerifyCode(WifiDevice device)
        {
            // A null device or an empty password returns false before any id is used or the timer
            // is touched.
            if (device == null || String.IsNullOrEmpty(device.password))
            {
                return false;
            }
            if (MessageId == int.MaxValue - 1)
            {
                MessageId = 0;
            }
            // Stopping the timer cancels the pending timeout of an earlier request before this one
            // is sent.
            if (timer.Enabled)
            {
                timer.Stop();
            }
            string extraData = device.password;
            MessageId++;
            lock (objLock)
            {
                // Dictionary.Add throws ArgumentException if this id is already mapped.
                messId2WifiId.Add(MessageId, device.id);
            }
            byte[] data = RequesGetKey(extraData);
            bool result = SendData(data);
            if (result)
            {
                timer.Start();
            }
            return result;
        }
        public bool SendAuthorizeKey(WifiDevice device)
        {
            if (device == null || String.IsNullOrEmpty(device.key))
            {
                return false;
            }
            if (MessageId == int.MaxValue - 1)
            {
                MessageId = 0;
            }
            if (timer.Enabled)
            {
                timer.Stop();
            }
            // The device key goes to RequestVerify, which decodes it as the Base64 secret key.
            string extraData = device.key;
            MessageId++;
            lock (objLock)
            {
                messId2WifiId.Add(MessageId, device.id);
            }
            byte[] data = RequestVerify(extraData);
            bool result = SendData(data);
            if (result)
            {
                timer.Start();
            }
            return result;
        }


        public override void OnDataReceived(byte[] data)
        {
            // This local shadows the static MessageId and holds the id read from the reply.
            int MessageId = -1;
            if (data == null)
            {
                return;
            }
            // A reply must be longer than 4 bytes; for example, a 20-byte reply gives an id from
            // bytes 0 to 3, and the remaining 16 bytes are parsed.
            if (data.Length > 4)
            {
                byte[] buf = new byte[4];
                Buffer.BlockCopy(data, 0, buf, 0, buf.Length);
                MessageId = TypeConvert.Bytes2Int(buf, 0);
                byte[] newData = new byte[data.Length - 4];
                Buffer.BlockCopy(data, 4, newData, 0, newData.Length);
                data = newData;
            }
            else
            {
                LogEx.TRACE("[" + GetType().Name + "]", "OnDataReceived: data is error");
                return;
            }
            try
            {
                Response response = Response.ParseFrom(data);
                if (response.Header.StatusCode == StatusCode.OK)
                {
                    if (response.HasBody)
                    {
                        if (response.Header.ContentType == CONTENT_TYPE_BOOL)
                        {
                            // The timer is stopped only when a subscriber exists and the body has
                            // content.
                            if (MessageResponseEvent != null && response.Body.HasContent)
                            {
                                timer.Stop();
                                DeviceVerify verifys = new DeviceVerify();
                                lock (objLock)
                                {
                                    // If the id is no longer mapped, for example because an
                                    // error already removed it, the event is raised with a null
                                    // id.
                                    if (messId2WifiId.ContainsKey(MessageId))
                                    {
                                        verifys.id = messId2WifiId[MessageId];
                                    }
                                }
                                // Pass is true only for content that is exactly one byte with the
                                // value 1; any other length or value gives false.
                                if (response.Body.Content.ToByteArray().Length == 1)
                                {
                                    if (response.Body.Content.ToByteArray()[0] == 1)
                                    {
                                        verifys.pass = true;
                                        MessageResponseEvent(ActionType.Verify, verifys);
                                    }
                                    else
                                    {
                                        verifys.pass = false;
                                        MessageResponseEvent(ActionType.Verify, verifys);
                                    }
                                }
                                else
                                {
                                    verifys.pass = false;
                                    MessageResponseEvent(ActionType.Verify, verifys);
                                }
                            }
                        }
                        else if (response.Header.ContentType == CONTENT_TYPE_BYTE)
                        {
                            if (MessageResponseEvent != null)
                            {
                                timer.Stop();
                                // Empty or missing content raises GetKey with null, so subscribers
                                // must handle a null object.
                                if (response.Body.HasContent && response.Body.Content.Length > 0)
                                {
                                    AutoConnectInfo secretKey = new AutoConnectInfo();
                                    lock (objLock)
                                    {
                                        if (messId2WifiId.ContainsKey(MessageId))
                                        {
                                            secretKey.id = messId2WifiId[MessageId];
                                        }
                                    }
                                    // The key is stored as Base64, the same form that
                                    // RequestVerify decodes later.
                                    secretKey.key = Convert.ToBase64String(response.Body.Content.ToByteArray());
                                    MessageResponseEvent(ActionType.GetKey, secretKey);
                                }
                                else
                                {
                                    MessageResponseEvent(ActionType.GetKey, null);
                                }
                            }
                        }
                    }
                    // The mapping is removed after any OK reply, even when no event was raised.
                    Remove(MessageId);
                }
            }
            catch (Exception e)
            {
                // A parse failure is only logged; the mapping stays and the timer is not stopped.
                LogEx.TRACE("[" + GetType().Name + "]", "OnDeviceInfo failed: " + e.Message);
            }
        }

        public override void OnDataReceivedError(int messageId)
        {
            // The error callbacks drop the mapping, so a late reply for this id comes with a null
            // device id.
            Remove(messageId);
        }

        public override void OnDataSent(int messageId)
        {
        }

        public override void OnDataSendError(int messageId)
        {
            Remove(messageId);
        }
        public override void Refresh()
        {

        }

        /// <summary>
        /// An id that is not mapped is ignored.
        /// </summary>
        private void Remove(int messageId)
        {
            lock (objLock)
            {
                if (messId2WifiId.ContainsKey(messageId))
                {
                    messId2WifiId.Remove(messageId);
                }
            }
        }

    }
}
