/*
 * Maintains a TCP client connection that frames outgoing bytes and rebuilds incoming frames,
 * handing each complete frame to callbacks supplied by the caller. Create builds an instance and
 * records it in a shared static list so StopAllClients can reach every live client. Start then
 * connects with a three-second timeout and launches a background thread that loops on a blocking
 * Receive. Each received chunk is fed repeatedly to ConsumeData, which keeps partial-frame
 * progress in a ReceiveState between chunks and calls DispatchData once a frame's '^' tail byte
 * arrives. Errors on any path go through TriggerError, which stops the socket and reports through
 * the error callback. Send only writes after a successful Start or Restart, because it returns
 * false while mConnected is false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;

namespace CoreUtils.Network.TCP
{
    public class TCPConnectionClientV2 : DALMEVIA.PCSuit.Network.ConnectionService.ITCPConnectionV2
    {
        /// <summary>
        /// Multiplied by five (5 MiB) to set the socket's receive buffer size in DoConnect.
        /// </summary>
        const int TCP_BUF_SIZE = (1024 * 1024);
        /// <summary>
        /// Number of trailer bytes after each frame body; the trailer is the single '^' byte that
        /// Send writes and ConsumeData checks.
        /// </summary>
        const int TAIL_SIZE = 1;
        /// <summary>
        /// Stored by Start and invoked from the receive thread, so these callbacks run off the
        /// caller's thread.
        /// </summary>
        private OnDataDelgate mOnData;
        private OnErrorDelgate mOnError;
        private OnFinishDelgate mOnFinish;

        string mIp = "127.0.0.1";
        int mPort = 0x2775;

        /// <summary>
        /// Every client made by Create; guarded by locking the list itself, and Stop removes its
        /// own entry.
        /// </summary>
        static readonly List<TCPConnectionClientV2> mClients = new List<TCPConnectionClientV2>();
        /// <summary>
        /// Incremented on each successful Start to give mConnectionIndex, which only labels log
        /// lines.
        /// </summary>
        static int mConnectionCount = 0;
        int mConnectionIndex;

        /// <summary>
        /// Set by Start and Restart after a successful connect and cleared by Stop; Send,
        /// IsConnected and TriggerError test it first, and the receive thread leaves its loop once
        /// it goes false.
        /// </summary>
        bool mConnected = false;
        Socket mSocket = null;
        int mWorkPort;

        /// <summary>
        /// Last body passed to Send, kept so Resend can send it again after reconnecting.
        /// </summary>
        byte[] mDataToSend;
        int mResendCount = 0;

        //内部使用
        private class ReceiveState
        {
            /// <summary>
            /// Holds one frame's progress between chunks: Header collects the 4-byte big-endian
            /// length, DataReceived counts bytes taken so far including the header, PkgLen is the
            /// decoded length and Data holds body bytes that follow the header.
            /// </summary>
            public const int HEADER_SIZE = 4;
            public const int BUFFER_SIZE = 65 * 1024; // 65K 简单加大一点

            public byte[] Header { get; private set; }
            public byte[] Buffer { get; private set; }
            public byte[] Data { get; set; }
            public int DataReceived { get; set; }
            public int PkgLen { get; set; }

            public TCPConnectionClientV2 TcpClient { get; set; }
            public Socket WorkSocket { get; set; }

            public ReceiveState()
            {
                Header = new byte[HEADER_SIZE];
                Buffer = new byte[BUFFER_SIZE];
                PrepareNextPackage();
            }

            /// <summary>
            /// Called after each dispatched frame and after a corrupt one, so no leftover header
            /// bytes or length carry into the next frame.
            /// </summary>
            public void PrepareNextPackage()
            {
                Header[0] = Header[1] = Header[2] = Header[3] = 0;
                PkgLen = 0;
                DataReceived = 0;
                Data = null;
            }
        }


        /// <summary>
        /// Wraps a byte array so it can travel as the single object argument of
        /// DispatchDataOverMessage.
        /// </summary>
        private class DataHolder
        {       //内部使用
            public byte[] data;
        }
        [Flags]
        private enum InternetConnectionState_e : int
        {
            /// <summary>
            /// The only flag declared; it is the bit IsConnectingThroughProxy tests.
            /// </summary>
            INTERNET_CONNECTION_PROXY = 0x4,
        }

        [DllImport("wininet.dll", CharSet = CharSet.Auto)]
        private static extern bool InternetGetConnectedState(ref InternetConnectionState_e lpSFlags, int dwReserved);

        /// <summary>
        /// Asks wininet's InternetGetConnectedState for connection flags and reports whether the
        /// proxy bit is set; the answer depends only on the flags written back.
        /// </summary>
        public static bool IsConnectingThroughProxy()
        {
            var flags = new InternetConnectionState_e();
            InternetGetConnectedState(ref flags, 0);
            var isConnectingThroughProxy = false;
            if ((flags & InternetConnectionState_e.INTERNET_CONNECTION_PROXY) != 0)
            {
                isConnectingThroughProxy = true;
            }
            return isConnectingThroughProxy;
        }

        /// <summary>
        /// Private so instances come only from Create, which also registers them in mClients;
        /// TimeoutObject starts unsignalled and DoConnect resets it before each attempt.
        /// </summary>
        private TCPConnectionClientV2(string ip, int port)
        {
            TimeoutObject = new ManualResetEvent(false);
            mIp = ip;
            mPort = port;
        }
        public static TCPConnectionClientV2 Create(string ip, int port)
        {
            lock (mClients)
            {
                var client = new TCPConnectionClientV2(ip, port);
                mClients.Add(client);
                return client;
            }
        }
        public static void StopAllClients()
        {
            lock (mClients)
            {
                // Iterates a copy because each Stop removes its client from mClients; the nested
                // lock inside Stop is taken by the same thread, which Monitor allows.
                mClients.ToList().ForEach((client) => { client.Stop(); });
                mClients.Clear();
            }
        }
        /// <summary>
        /// Callbacks are stored before connecting so the receive thread sees them as soon as it
        /// starts; on a failed or timed-out connect no thread starts and false is returned.
        /// </summary>
        public bool Start(OnDataDelgate ondata, OnErrorDelgate onerror, OnFinishDelgate onfin)
        {
            TCPLog.d("Enter TCPConnectionV2.Start");
            mOnData = ondata;
            mOnError = onerror;
            mOnFinish = onfin;
            mConnected = DoConnect();
            if (mConnected)
            {
                //开启线程接收网络数据
                StartReceiveTask(this);

                // The index is assigned only here, so a later Restart logs under the same number.
                mConnectionCount++;
                mConnectionIndex = mConnectionCount;

                TCPLog.d(" ############# the " + mConnectionIndex + "'th tcp client started #############");

                return true;
            }
            return false;
        }
        /// <summary>
        /// Reconnects with a fresh socket from DoConnect and a new receive thread, keeping the
        /// callbacks and index set by Start; it does not add the client back to mClients after a
        /// Stop removed it.
        /// </summary>
        public bool Restart()
        {
            TCPLog.d("Enter TCPConnectionV2.Start");
            mConnected = DoConnect();
            if (mConnected)
            {
                //开启线程接收网络数据
                StartReceiveTask(this);

                TCPLog.d(" ############# the " + mConnectionIndex + "'th tcp client started #############");
                return true;
            }
            return false;
        }
        public void Stop()
        {
            TCPLog.d(" ############# the " + mConnectionIndex + "'th tcp client stopped !!!!! #############");
            // Returns early when not connected; this is also what keeps TriggerError from
            // reporting twice for one connection.
            if (!mConnected) return;

            mConnected = false; // to wake up the background receiving threads       
            if (mSocket != null)
            {
                try
                {
                    if (mSocket.Connected)
                    {
                        mSocket.Shutdown(SocketShutdown.Both);
                    }
                    mSocket.Close();

                    // After this the client is no longer in the static list, so StopAllClients no
                    // longer reaches it.
                    lock (mClients)
                    {
                        mClients.Remove(this);
                    }
                    mSocket = null;
                }
                catch (System.Exception)
                {
                    TCPLog.e("exception caught when stopping tcp");
                }
            }
        }
        /// <summary>
        /// Frames the body as a 4-byte big-endian length, the body, then '^', where the length
        /// counts all three parts; a 10-byte body gives header {0,0,0,15}, body at 4..13 and '^' at
        /// 14.
        /// </summary>
        public bool Send(byte[] data)
        {
            if (!mConnected || !IsConnected(mSocket))
            {
                return false;
            }

            try
            {
                var length = data.Length;
                byte[] header = getLengthFilling(length + TAIL_SIZE + 4);
                byte[] packet = new byte[length + TAIL_SIZE + 4];
                Array.Copy(header, 0, packet, 0, 4);
                Array.Copy(data, 0, packet, 4, length);
                packet[length + 4] = (byte)'^';

                // Saved before writing, so after a failed send the body is still available to
                // Resend and GetUnSendData.
                mDataToSend = data;

                int sendlen = length + TAIL_SIZE + 4;
                int send_size = 0;
                // A blocking Socket.Send may accept fewer bytes than asked, so the offset advances
                // by each return until the whole packet is written.
                while (sendlen > 0)
                {
                    int ret = mSocket.Send(packet, send_size, sendlen, SocketFlags.None);
                    sendlen = sendlen - ret;
                    send_size = send_size + ret;
                }

                return true;
            }
            catch (SocketException e)
            {
                TCPLog.e("exception rasied with send  -> " + e.Message + "Error code: " + e.ErrorCode);
                return false;
            }

        }


        /// <summary>
        /// Reconnects through Restart first, then repeats the last Send body with the same framing;
        /// returns true when no body was saved, and mResendCount counts only attempts that got past
        /// the reconnect.
        /// </summary>
        public bool Resend()
        {
            if (!Restart())
            {
                TCPLog.e(" ##Restart failed in resend");
                return false;
            }

            if (!mConnected || !IsConnected(mSocket))
            {
                return false;

            }

            try
            {
                mResendCount++;

                if (mDataToSend != null)
                {
                    // The same frame as Send: length header, body and '^'.
                    return Send(mDataToSend);
                }

                return true;
            }
            catch (SocketException e)
            {
                TCPLog.e("exception rasied with send  -> " + e.Message + "Error code: " + e.ErrorCode);
                return false;
            }

        }
        public int GetResendCount()
        {
            return mResendCount;
        }

        public byte[] GetUnSendData()
        {
            return mDataToSend;
        }

        public bool IsConnected()
        {
            return IsConnected(mSocket);
        }

        /// <summary>
        /// Builds a new socket each call and waits at most 3000 ms for the asynchronous connect;
        /// returns true only when ConnectCallback reported success within that time.
        /// </summary>
        private bool DoConnect()
        {
            try
            {
                mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                mSocket.ReceiveBufferSize = TCP_BUF_SIZE * 5;
                mSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Debug, true);
            }
            catch (SocketException e)
            {

                TCPLog.e(e.Message);
                return false;
            }


            var address = IPAddress.Parse(mIp);
            mWorkPort = mPort;
            IPEndPoint endPoint = null;
            try
            {
                endPoint = new IPEndPoint(address, mWorkPort);

                // Reset before BeginConnect so a signal left from an earlier attempt cannot
                // satisfy this wait.
                TimeoutObject.Reset();
                mSocket.BeginConnect(endPoint, new AsyncCallback(ConnectCallback), mSocket);
                // ConnectCallback writes IsConnectionSuccessful before it signals, so the flag is
                // settled when the wait returns true.
                if (TimeoutObject.WaitOne(3000, false))
                {
                    if (IsConnectionSuccessful)
                    {
                        return true;
                    }
                    return false;
                }
                else
                {
                    // On timeout the socket is closed but mSocket keeps the closed instance.
                    mSocket.Close();

                    return false;
                }
            }
            catch (Exception e)
            {
                mSocket.Close();
                mSocket = null;
                TCPLog.d("Connected but error happed. #" + e.Message);
                return false;
            }
        }

        //开启线程接收数据。
        private void StartReceiveTask(TCPConnectionClientV2 client)
        {
            // Each thread gets a fresh ReceiveState, so a partial frame from an earlier connection
            // is never continued.
            var state = new ReceiveState
            {
                WorkSocket = client.mSocket,
                TcpClient = client
            };

            Thread thread = new Thread(ReceivedThreadFunc);
            thread.IsBackground = true;
            thread.Start(state);
        }

        /// <summary>
        /// The socket is captured once at start, so after Restart the new socket is served by its
        /// own new thread while this one ends on the old socket.
        /// </summary>
        private void ReceivedThreadFunc(Object threadState)
        {
            var state = (ReceiveState)threadState;
            var socket = state.TcpClient.mSocket;
            try
            {
                int bytesRead = 0;
                // Receive blocks until data arrives and returns 0 when the peer closes, which ends
                // the loop.
                while ((bytesRead = (socket.Receive(state.Buffer, 0, ReceiveState.BUFFER_SIZE, SocketFlags.None))) > 0)
                {
                    TCPLog.d(string.Format("# Connection:{0} #ReceivedThreadFunc: {1} bytes received", mConnectionIndex, bytesRead));
                    int startIndex = 0;
                    var bytesLeft = bytesRead;
                    // One chunk can hold the end of one frame and the start of others, so
                    // ConsumeData is called again from the advanced offset; a 20-byte chunk
                    // holding a 15-byte frame and 5 bytes of the next gives a first return of 15,
                    // then a call at offset 15 with 5 bytes left.
                    do
                    {
                        int ret = ConsumeData(state, bytesLeft, startIndex);
                        if (ret < 0)
                        {
                            //损坏的消息包，可能是中间消息丢失了，直接断开，待重新连接并重做消息校验
                            TriggerError(ErrorStatus.INTERNAL_ERROR);
                            state.PrepareNextPackage();
                            break;
                        }
                        startIndex = startIndex + ret;
                        bytesLeft = bytesRead - startIndex;
                    } while (bytesLeft > 0);

                    // After Stop the loop exits even if more data is still arriving.
                    if (!mConnected)
                    {
                        break;
                    }
                }
                // Only a Receive return of 0 or less reaches here with bytesRead not positive; the
                // break on !mConnected leaves it positive, so no error is raised then.
                if (bytesRead <= 0) { TriggerError(ErrorStatus.RECEIVED_ERROR); }
                TCPLog.e(string.Format("##ReceivedThreadFunc: {0} bytes received", bytesRead));
            }
            catch (Exception err)
            {
                // Closing the socket in Stop makes the blocked Receive throw; mConnected is
                // already false then, so that exception is not reported.
                if (mConnected)
                {
                    TCPLog.e("ReceivedThreadFunc:ERROR type: " + err.GetType() + " err:" + err);
                    TriggerError(ErrorStatus.RECEIVED_ERROR);
                }
            }

        }
        /// <summary>
        /// Poll with SelectError and a 1-microsecond wait returns true when an error is pending on
        /// the socket; that case, a null socket and any exception all count as disconnected.
        /// </summary>
        private bool IsConnected(Socket socket)
        {
            if (!mConnected)
            {
                return false;
            }
            try
            {
                if (socket == null)
                {
                    return false;
                }

                var pingedOK = socket.Poll(1, SelectMode.SelectError);

                if (pingedOK == true)
                {
                    TCPLog.e("socket.Poll return true. there is error with the socket. ");
                    return false;
                }

                return true;

            }
            catch (Exception e)
            {
                TCPLog.e("Error: exception happened in IsConnected. " + e.StackTrace);

                return false;
            }
        }
        /// <summary>
        /// Big-endian encoding of the frame length; 15 gives {0,0,0,15} and 300 gives {0,0,1,44}.
        /// </summary>
        private static byte[] getLengthFilling(Int32 value)
        {
            var bytes = new byte[4];

            var byte0 = (byte)((value >> 24) & 0xFF);
            var byte1 = (byte)((value >> 16) & 0xFF);
            var byte2 = (byte)((value >> 8) & 0xFF);
            var byte3 = (byte)((value >> 0) & 0xFF);

            bytes[0] = byte0;
            bytes[1] = byte1;
            bytes[2] = byte2;
            bytes[3] = byte3;
            return bytes;
        }


        /// <summary>
        /// Reverses getLengthFilling, reading four bytes from index with the first as most
        /// significant.
        /// </summary>
        private static Int32 BytesToInt(byte[] bytes, int index)
        {
            Int32 value = 0;
            value |= (bytes[index] << 24);
            value |= (bytes[1 + index] << 16);
            value |= (bytes[2 + index] << 8);
            value |= (bytes[3 + index] << 0);
            return value;
        }

        /// <summary>
        /// Gets a frame body without header or tail; a one-byte '^' body calls OnFinish and other
        /// one-byte bodies are dropped. Otherwise the body's first four bytes are kept as a prefix,
        /// the rest is decompressed, and prefix plus decompressed bytes go to OnData; if
        /// decompression returns null the body goes up as received.
        /// </summary>
        private void DispatchData(byte[] data)
        {
            try
            {
                if (data.Length == 1)
                {
                    if (data[0] == (byte)'^')
                    {
                        mOnFinish(this);
                    }
                    return;
                }
                TCPLog.d("dispatching " + data.Length + " bytes to the receiver.. #1  ");

                byte[] realData = new byte[data.Length - 4];
                System.Buffer.BlockCopy(data, 4, realData, 0, realData.Length);

                var decompressed = CoreUtils.Common.ZipandUnZip.DecompressData(realData);

                if (null == decompressed)
                {
                    CoreUtils.Common.LogEx.ERROR("[TCP]", "Decompress failed, so try to dispatch original data to up layer");
                    mOnData(data, this);

                    return;
                }

                var dec_data = new byte[4 + decompressed.Length];
                System.Buffer.BlockCopy(data, 0, dec_data, 0, 4);
                System.Buffer.BlockCopy(decompressed, 0, dec_data, 4, decompressed.Length);

                mOnData(dec_data, this);
            }
            catch (Exception e)
            {
                TCPLog.e("Error happened in DispatchData: " + e.Message);
                TCPLog.e("Call stack: " + e.StackTrace);
            }
        }



        /// <summary>
        /// Unwraps a DataHolder and forwards its bytes to OnData.
        /// </summary>
        private void DispatchDataOverMessage(object data)
        {
            var dataa = (DataHolder)data;
            mOnData(dataa.data, this);
        }


        /// <summary>
        /// Runs when BeginConnect completes; EndConnect throws on a failed connect, leaving the
        /// flag false, and the finally always signals so DoConnect's wait ends as soon as the
        /// attempt finishes.
        /// </summary>
        private void ConnectCallback(IAsyncResult ar)
        {
            try
            {
                IsConnectionSuccessful = false;

                var socket = ar.AsyncState as Socket;
                if (socket != null)
                {
                    socket.EndConnect(ar);
                    IsConnectionSuccessful = true;
                }
            }
            catch (Exception)
            {
                IsConnectionSuccessful = false;
            }
            finally
            {
                TimeoutObject.Set();
            }
        }
        /// <summary>
        /// Completes an asynchronous invocation of an OnDataDelgate passed as the AsyncState.
        /// </summary>
        private void AsyncFinCallback(IAsyncResult ar)
        {
            var dlgt = (OnDataDelgate)ar.AsyncState;
            dlgt.EndInvoke(ar);
        }

        /// <summary>
        /// Takes up to bytesRead bytes from message.Buffer at startIndex into the current frame and
        /// returns how many it took, or -1 when the declared length is not larger than the header
        /// or the tail byte is not '^'.
        /// </summary>
        private int ConsumeData(ReceiveState message, int bytesRead, int startIndex)
        {
            int consumed = 0;
            int toConsume = 0;
            if (message.DataReceived < ReceiveState.HEADER_SIZE)
            {
                //包头解析
                toConsume = Math.Min(bytesRead, ReceiveState.HEADER_SIZE - message.DataReceived);

                System.Buffer.BlockCopy(message.Buffer, startIndex, message.Header, message.DataReceived, toConsume);
                bytesRead -= toConsume;
                message.DataReceived += toConsume;

                consumed += toConsume;
                startIndex += toConsume;
            }

            // With the header incomplete or the chunk used up, only the header bytes count; the
            // length is decoded on the next call.
            if (message.DataReceived < ReceiveState.HEADER_SIZE || bytesRead <= 0)
            {
                //包头都没收完，等下一波吧
                return consumed;
            }

            // Zero means the length for this frame is not yet decoded; PrepareNextPackage sets it
            // back to zero.
            if (message.PkgLen == 0)
            {
                message.PkgLen = BytesToInt(message.Header, 0);
                if (message.PkgLen <= ReceiveState.HEADER_SIZE)
                {
                    return -1;
                }
            }

            //定位未收完的数据起始点。。
            int dataBegin = message.DataReceived - ReceiveState.HEADER_SIZE;
            //包数据长度。。
            int dataLeft = message.PkgLen - ReceiveState.HEADER_SIZE - TAIL_SIZE - dataBegin;

            // dataBegin is body bytes already stored and dataLeft body bytes still missing; for
            // PkgLen 15, after the header dataBegin is 0 and dataLeft 10, after 6 body bytes they
            // are 6 and 4.
            if (dataLeft > 0)
            {
                int dataTotal = dataBegin + dataLeft;
                if (message.Data == null)
                {
                    // The first allocation is capped at BUFFER_SIZE, so a large declared length is
                    // not allocated at once.
                    message.Data = new byte[Math.Min(dataTotal, ReceiveState.BUFFER_SIZE)];
                }

                toConsume = Math.Min(bytesRead, dataLeft);

                int needed = dataBegin + toConsume;
                if (message.Data.Length < needed)
                {
                    // Grows by doubling, at least to what this chunk needs and at most to the full
                    // body; with dataTotal 200000 and a 66560-byte array the new size is
                    // max(133120, needed), capped at 200000.
                    var grown = new byte[(int)Math.Min((long)dataTotal, Math.Max((long)message.Data.Length * 2, needed))];
                    System.Buffer.BlockCopy(message.Data, 0, grown, 0, dataBegin);
                    message.Data = grown;
                }

                System.Buffer.BlockCopy(message.Buffer, startIndex, message.Data, dataBegin, toConsume);
                message.DataReceived += toConsume;

                bytesRead -= toConsume;
                consumed += toConsume;
                startIndex += toConsume;
            }
            // Equality means header and whole body are in and only the tail byte is missing.
            if (message.DataReceived + 1 == message.PkgLen)
            {
                // The tail is not in this chunk; the state is kept and the next call checks the
                // first byte of the next chunk.
                if (bytesRead < TAIL_SIZE)
                {
                    //再收
                    return consumed;
                }

                //判断是否真正完成
                byte tail = message.Buffer[startIndex];
                if (tail != (byte)'^')
                {
                    TCPLog.e(string.Format("ConsumeData: data is corrupt!"));
                    //包尾不对！严重错误，不要处理
                    return -1;
                }

                // The tail byte counts as consumed but is not stored in Data.
                consumed++;

                DispatchData(message.Data);
                message.PrepareNextPackage();
            }

            return consumed;
        }


        /// <summary>
        /// Asynchronous counterpart of ReceivedThreadFunc: same chunk loop over ConsumeData, then
        /// BeginReceive again with the same state so a partial frame carries into the next chunk.
        /// </summary>
        private void ReceiveCallback(IAsyncResult ar)
        {
            var state = (ReceiveState)ar.AsyncState;
            var socket = state.WorkSocket;

            if (!socket.Connected)
            {
                TCPLog.e("ReceiveCallback: socket is disconnected");
                TriggerError(ErrorStatus.CONNECTION_LOST);
                return;
            }


            try
            {
                System.Net.Sockets.SocketError errorCode;
                int bytesRead = socket.EndReceive(ar, out errorCode);
                if (bytesRead > 0)
                {
                    TCPLog.d(string.Format("##ReceiveCallback: {0} bytes received", bytesRead));
                    int startIndex = 0;
                    int bytesLeft = bytesRead;
                    do
                    {
                        int ret = ConsumeData(state, bytesLeft, startIndex);

                        if (ret < 0)
                        {
                            //损坏的消息包，可能是中间消息丢失了，直接断开，待重新连接并重做消息校验
                            TriggerError(ErrorStatus.INTERNAL_ERROR);
                            state.PrepareNextPackage();
                            break;
                        }

                        //从本波收到的数据中收走ret个字节，提前开始消费后面的数据
                        startIndex = startIndex + ret;
                        bytesLeft = bytesRead - startIndex;

                    } while (bytesLeft > 0);

                }
                else
                {
                    TCPLog.d("#< received: " + bytesRead + " bytes data, SocketError:" + errorCode);
                    TCPLog.d("#< received: " + bytesRead + " bytes data, SocketError:" + errorCode);
                    // A read of zero bytes or an error code is reported as INTERNAL_ERROR and the
                    // receive is not re-armed.
                    TriggerError(ErrorStatus.INTERNAL_ERROR);
                    state.PrepareNextPackage();
                    
                    return;
                }

                if (socket.Connected )
                {
                    socket.BeginReceive(state.Buffer, 0, state.Buffer.Length, SocketFlags.None, new AsyncCallback(ReceiveCallback), state);
                }
                TCPLog.d("##BeginReceive");
            }
            catch (Exception e)
            {
                TCPLog.e("ERROR type: " + e.GetType() + " err:" + e);
                TriggerError(ErrorStatus.RECEIVED_ERROR);
            }
        }

        /// <summary>
        /// Stop runs first and clears mConnected, so later calls do nothing and OnError fires at
        /// most once per connection.
        /// </summary>
        private void TriggerError(ErrorStatus ec)
        {
            if (mConnected)
            {
                Stop();
                TCPLog.e(" @@OnError invoked");
                if (mOnError != null) mOnError(ec, this);
            }
        }


        /// <summary>
        /// Static, so shared by all instances; written by ConnectCallback and read by DoConnect
        /// after its wait.
        /// </summary>
        static bool IsConnectionSuccessful = false;

        #region delegates
        public delegate void OnDataDelgate(byte[] data, DALMEVIA.PCSuit.Network.ConnectionService.ITCPConnectionV2 tcpconn);
        public delegate void OnErrorDelgate(ErrorStatus ErrorCode, DALMEVIA.PCSuit.Network.ConnectionService.ITCPConnectionV2 tcpconn);
        public delegate void OnFinishDelgate(DALMEVIA.PCSuit.Network.ConnectionService.ITCPConnectionV2 tcpconn);                            //手机通知结束时调用
        #endregion



        /// <summary>
        /// Signalled by ConnectCallback and waited on by DoConnect; one per instance.
        /// </summary>
        ManualResetEvent TimeoutObject;

    }
}
