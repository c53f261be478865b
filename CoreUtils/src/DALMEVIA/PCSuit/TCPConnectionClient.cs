/*
 * Sends and receives length-framed packets over one TCP connection per client. Each frame is a
 * 4-byte big-endian length that counts the whole frame, then the payload, then one 0x5E tail byte.
 * Clients are built through Create, which records them in a static list that StopAllClients can
 * shut down. The expected order is Start with a receiver, then any number of Send calls, then
 * Stop. On the receive side, ReceiveCallback feeds each chunk to ConsumeData, which rebuilds
 * frames across chunks in a SocketState and passes each finished payload to the receiver's OnData.
 * Any socket or framing error goes through OnError, which stops the client and raises the
 * receiver's OnError once.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using CoreUtils.Network.TCP;

namespace DALMEVIA.PCSuit
{
    class TCPConnectionClient : DALMEVIA.PCSuit.Network.ConnectionService.ITCPConnection
    {
        #region class SocketState
        /// <summary>
        /// Holds the partial frame between receive callbacks. One instance is created per Start and
        /// passed to every later BeginReceive.
        /// </summary>
        class SocketState
        {
            internal const int HEADER_SIZE = 4;
            /// <summary>
            /// This is the size of each receive chunk, 66560 bytes, and also the first payload
            /// allocation.
            /// </summary>
            internal const int BUFFER_SIZE = 1024 * 65;     // 65 KB

            internal SocketState()
            {
                Header = new byte[HEADER_SIZE];
                Buffer = new byte[BUFFER_SIZE];

                Reset();
            }

            internal byte[] Header
            {
                get;
                private set;
            }

            internal byte[] Buffer
            {
                get;
                private set;
            }

            internal byte[] Data
            {
                get;
                set;
            }

            /// <summary>
            /// This counts header bytes plus payload bytes received so far. The tail byte is not
            /// counted.
            /// </summary>
            internal int DataReceived
            {
                get;
                set;
            }

            /// <summary>
            /// A value of 0 means the header has not been parsed yet.
            /// </summary>
            internal int PkgLen
            {
                get;
                set;
            }

            internal TCPConnectionClient TcpClient
            {
                get;
                set;
            }

            internal Socket WorkSocket
            {
                get;
                set;
            }

            /// <summary>
            /// Clears everything tied to the current frame so the next byte read starts a new
            /// header.
            /// </summary>
            internal void Reset()
            {
                Header[0] = 0;
                Header[1] = 0;
                Header[2] = 0;
                Header[3] = 0;

                PkgLen = 0;
                DataReceived = 0;
                Data = null;
            }
        }
        #endregion

        //default value
        private string mIp = "127.0.0.1";
        /// <summary>
        /// The only constructor overwrites both defaults.
        /// </summary>
        private int mPort = 10101;

        /// <summary>
        /// The send buffer is 1 MiB; the receive buffer is set to five times this.
        /// </summary>
        private const Int32 TCP_BUF_SIZE = 1024 * 1024;
        private const Int32 TAIL_SIZE = 1;

        private static readonly List<TCPConnectionClient> mClients = new List<TCPConnectionClient>();

        /// <summary>
        /// A static counter of successful starts. It is only used to number clients in log lines.
        /// </summary>
        private static int mConnectionCount;
        private int mConnectionIndex;

        private bool mConnected;

        private ITCPReceiver mReceiver;

        private Socket mSocket;

        private int mWorkPort;

        #region proxy tools

        [DllImport("wininet.dll", CharSet = CharSet.Auto)]
        private extern static bool InternetGetConnectedState(ref InternetConnectionState_e lpdwFlags, int dwReserved);

        [Flags]
        private enum InternetConnectionState_e : int
        {
            INTERNET_CONNECTION_PROXY = 0x4,
        }

        /// <summary>
        /// Flags starts at zero, so the result is false unless the wininet call sets the proxy bit;
        /// the call's return value is ignored.
        /// </summary>
        public static bool IsConnectingThroughProxy()
        {
            InternetConnectionState_e flags = 0;
            InternetGetConnectedState(ref flags, 0);

            bool ret = false;
            if ((flags & InternetConnectionState_e.INTERNET_CONNECTION_PROXY) != 0)
            {
                ret = true;
            }

            return ret;
        }

        #endregion

        /// <summary>
        /// Stores the address and port that this client's Connect uses.
        /// </summary>
        private TCPConnectionClient(string ip, int port)
        {
            mIp = ip;
            mPort = port;
        }

        public static TCPConnectionClient Create(string ip, int port)
        {
            lock (mClients)
            {
                TCPConnectionClient cc = new TCPConnectionClient(ip, port);
                // Registering here lets StopAllClients reach every client made through Create.
                mClients.Add(cc);
                return cc;
            }
        }

        public static void StopAllClients()
        {
            lock (mClients)
            {
                // Iterates a copy because Stop removes the client from mClients. The lock is
                // reentrant on the same thread, so the nested lock in Stop does not block.
                new List<TCPConnectionClient>(mClients).ForEach(x => x.Stop());
                mClients.Clear();
            }
        }

        /// <summary>
        /// Returns 1 once connected and listening, otherwise -1. A malformed address string makes
        /// IPAddress.Parse in Connect throw out of this call instead.
        /// </summary>
        public int Start(ITCPReceiver rcv)
        {
            mReceiver = rcv;

            mConnected = Connect();
            if (mConnected)
            {
                if (!Receive(this))
                {
                    return -1;
                }
                else
                {
                    mConnectionCount++;
                    mConnectionIndex = mConnectionCount;

                    TCPLog.d(" ############# the " + mConnectionIndex + "'th tcp client started #############");

                    return 1;
                }
            }

            return -1;
        }

        /// <summary>
        /// Runs once per connection because mConnected is cleared first; the client leaves mClients
        /// when it is stopped.
        /// </summary>
        public void Stop()
        {
            // The stop line is logged even when the client was never connected.
            TCPLog.d(" ############# the " + mConnectionIndex + "'th tcp client stopped !!!!! #############");

            if (!mConnected)
            {
                return;
            }

            // Clearing the flag before closing makes later OnError calls, such as from the closing
            // socket's callback, return without raising the receiver again.
            mConnected = false;

            if (mSocket != null)
            {
                try
                {
                    if (mSocket.Connected)
                    {
                        mSocket.Shutdown(SocketShutdown.Both);
                    }
                    mSocket.Close();

                    lock (mClients)
                    {
                        mClients.Remove(this);
                    }

                    mSocket = null;
                }
                catch (Exception)
                {
                    TCPLog.e("exception caught when stopping tcp");
                }
            }
        }

        public bool Send(byte[] data)
        {
            TCPLog.d(" Enter Send");

            // Takes a local copy so that Stop nulling mSocket mid-send cannot cause a null
            // reference.
            Socket socket = mSocket;
            if (!mConnected || !IsConnected(socket))
            {
                TCPLog.e(" ##Connection is not established or lost, but try to send data !!");
                return false;
            }

            try
            {
                Int32 dataLen = data.Length;
                // The length counts 4 header bytes, the payload and 1 tail byte. For example, a
                // 10-byte payload gets header 00 00 00 0F in a 15-byte frame, with 0x5E at index
                // 14.
                byte[] header = IntToByteArray(dataLen + 5);

                byte[] wData = new byte[dataLen + 5];

                Array.Copy(header, 0, wData, 0, 4);
                Array.Copy(data, 0, wData, 4, dataLen);
                wData[wData.Length - 1] = 0x5E;

                int size = wData.Length;
                int beginIndex = 0;
                int realSize;

                // Socket.Send may accept fewer bytes than offered, so the loop resends the rest
                // from beginIndex.
                while (size > 0)
                {
                    realSize = socket.Send(wData, beginIndex, size, SocketFlags.None);
                    size -= realSize;
                    TCPLog.d(" ##### " + realSize + " bytes sent, " + size + " bytes remained");
                    beginIndex += realSize;
                }

                return true;
            }
            catch (SocketException e)
            {
                TCPLog.e("exception rasied with send  -> " + e.Message + "Error code: " + e.ErrorCode);
                return false;
            }
            catch (ObjectDisposedException e)
            {
                TCPLog.e("exception rasied with send  -> " + e.Message);
                return false;
            }
        }

        private bool Connect()
        {
            try
            {
                // The socket is IPv4 only.
                mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                mSocket.SendBufferSize = TCP_BUF_SIZE;
                mSocket.ReceiveBufferSize = TCP_BUF_SIZE * 5;
            }
            catch (SocketException e)
            {
                TCPLog.e(e.Message);
                return false;
            }

            IPAddress ipAddr = IPAddress.Parse(mIp);
            mWorkPort = mPort;

            try
            {
                IPEndPoint remoteEP = new IPEndPoint(ipAddr, mWorkPort);
                mSocket.Connect(remoteEP);

                TCPLog.d("Connection has been established on port:" + mWorkPort);

                return true;
            }
            catch (Exception e)
            {
                // A failed connect closes and drops the socket, so mSocket is null whenever
                // Connect returns false.
                mSocket.Close();
                mSocket = null;

                TCPLog.d("Connected but error happed. #" + e.Message);
            }

            return false;
        }

        private int Receive()
        {
            Receive(this);
            return 1;
        }

        private bool Receive(TCPConnectionClient tc)
        {
            try
            {
                SocketState ss = new SocketState();
                ss.WorkSocket = tc.mSocket;
                ss.TcpClient = tc;

                // ReceiveCallback re-arms itself with the same SocketState, so a frame split
                // across chunks keeps its partial data.
                tc.mSocket.BeginReceive(ss.Buffer, 0, SocketState.BUFFER_SIZE, SocketFlags.None, new AsyncCallback(ReceiveCallback), ss);

                return true;
            }
            catch (Exception e)
            {
                TCPLog.e(e.ToString());
                return false;
            }
        }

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

                // This waits 1 microsecond for a pending error condition on the socket; an error
                // counts as disconnected.
                bool part1 = socket.Poll(1, SelectMode.SelectError);

                if (part1)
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

        private static byte[] IntToByteArray(Int32 value)
        {
            // This writes big-endian bytes, most significant first; for example, 15 becomes {0, 0,
            // 0, 15}.
            return new byte[] { 
                (byte) ((value >> 24) & 0xFF), 
                (byte) ((value >> 16) & 0xFF), 
                (byte) ((value >> 8) & 0xFF), 
                (byte) (value & 0xFF) 
            };
        }

        private static Int32 ByteArrayToInt(byte[] arr, Int32 pos)
        {
            Int32 value = 0;

            // The byte is promoted to int before shifting, so a first byte of 0x80 or more gives a
            // negative length, which ConsumeData rejects as no larger than the header.
            value |= (arr[pos + 0] << 24);
            value |= (arr[1 + pos] << 16);
            value |= (arr[2 + pos] << 8);
            value |= (arr[3 + pos] << 0);

            return value;
        }

        private static void DispatchData(ITCPReceiver receiver, byte[] data)
        {
            if (receiver != null)
            {
                // Exceptions from the receiver are logged and swallowed so that they do not end
                // the receive loop.
                try
                {
                    TCPLog.d("dispatching " + data.Length + " bytes to the receiver.. #1  ");
                    receiver.OnData(data);
                }
                catch (Exception ex)
                {
                    TCPLog.e("Error happened in DispatchData: " + ex.Message);
                    TCPLog.e("Call stack: " + ex.StackTrace);
                }
            }
            else
            {
                TCPLog.e("no receiver specified");
            }
        }

        /// <summary>
        /// Takes up to leftover bytes of ss.Buffer from start and advances the frame in ss. It
        /// returns the number of bytes used, or -1 if the length is too small or the tail byte is
        /// wrong. It finishes at most one frame per call, so the caller loops until the chunk is
        /// used up.
        /// </summary>
        private static Int32 ConsumeData(SocketState ss, Int32 leftover, Int32 start)
        {
            TCPLog.d(
                string.Format("ConsumeData: {0} leftover, starting at {1}", leftover, start)
                );

            Int32 bytesConsumed = 0;

            // try to complete header first
            if (ss.DataReceived < SocketState.HEADER_SIZE)
            {
                Int32 cplHeaderBytes = Math.Min(leftover, SocketState.HEADER_SIZE - ss.DataReceived);
                Buffer.BlockCopy(
                    ss.Buffer,
                    start,
                    ss.Header,
                    ss.DataReceived,
                    cplHeaderBytes
                    );

                leftover -= cplHeaderBytes;
                ss.DataReceived += cplHeaderBytes;
                bytesConsumed += cplHeaderBytes;
                start += cplHeaderBytes;
            }

            // This stops if the header is still partial or the chunk ended exactly at its end; the
            // length is then parsed on the next call.
            if (ss.DataReceived < SocketState.HEADER_SIZE || leftover <= 0)
            {
                return bytesConsumed;
            }

            // try to get package length
            if (ss.PkgLen == 0)
            {
                ss.PkgLen = ByteArrayToInt(ss.Header, 0);
                if (ss.PkgLen <= SocketState.HEADER_SIZE)
                {
                    return -1;
                }

                TCPLog.d(
                    string.Format("ConsumeData: pkgLen = {0}", ss.PkgLen)
                    );
            }

            Int32 dataReceived = ss.DataReceived - SocketState.HEADER_SIZE;
            // For example, with PkgLen 15 and the header complete, dataReceived is 0 and
            // dataRequired is 10. If a chunk has 6 bytes left, 6 are copied now and 4 more on the
            // next call.
            Int32 dataRequired = ss.PkgLen - SocketState.HEADER_SIZE - TAIL_SIZE - dataReceived;
            if (dataRequired > 0)
            {
                if (ss.Data == null)
                {
                    TCPLog.d(
                        string.Format("ConsumeData: dataRequired = {0}", dataRequired)
                        );
                }

                Int32 cplDataBytes = Math.Min(leftover, dataRequired);
                EnsureDataCapacity(ss, dataReceived, dataReceived + cplDataBytes);
                Buffer.BlockCopy(
                    ss.Buffer,
                    start,
                    ss.Data,
                    dataReceived,
                    cplDataBytes
                    );

                ss.DataReceived += cplDataBytes;
                leftover -= cplDataBytes;
                bytesConsumed += cplDataBytes;
                start += cplDataBytes;
            }

            // The tail is checked only once the whole payload is in and at least one byte remains.
            // Otherwise the frame waits, and a later call skips straight here because dataRequired
            // is 0.
            if (ss.DataReceived + TAIL_SIZE == ss.PkgLen &&
                leftover >= TAIL_SIZE)
            {
                byte tail = ss.Buffer[start];
                if (tail != 0x5E)
                {
                    TCPLog.d(
                        string.Format("ConsumeData: data is corrupt!")
                        );
                    return -1;
                }

                // Only the count is bumped; start is not used after this.
                ++bytesConsumed;

                DispatchData(ss.TcpClient.mReceiver, ss.Data);
                // After Reset, the caller's next call begins a new frame at the byte after the
                // tail.
                ss.Reset();
            }

            return bytesConsumed;
        }

        /// <summary>
        /// Grows ss.Data to hold at least capacityNeeded bytes, keeping the first dataReceived
        /// bytes. Capacity never exceeds the payload size, so the finished array is exactly the
        /// payload length.
        /// </summary>
        private static void EnsureDataCapacity(SocketState ss, Int32 dataReceived, Int32 capacityNeeded)
        {
            if (ss.Data != null && ss.Data.Length >= capacityNeeded)
            {
                return;
            }

            Int32 dataTotal = ss.PkgLen - SocketState.HEADER_SIZE - TAIL_SIZE;
            // The first allocation is 66560 bytes, and each later one doubles. For example, a
            // 200000-byte payload goes from 66560 to 133120 and then is capped at 200000. The long
            // avoids overflow when doubling.
            long grown = ss.Data == null ? SocketState.BUFFER_SIZE : (long)ss.Data.Length * 2;
            Int32 capacity = (Int32)Math.Min(dataTotal, Math.Max(grown, capacityNeeded));

            byte[] data = new byte[capacity];
            if (ss.Data != null)
            {
                Buffer.BlockCopy(ss.Data, 0, data, 0, dataReceived);
            }
            ss.Data = data;
        }

        private void ReceiveCallback(IAsyncResult ar)
        {
            TCPLog.d("ReceiveCallback: data received");

            SocketState ss = (SocketState)ar.AsyncState;
            Socket socket = ss.WorkSocket;
            // A disconnected socket is treated as an error before EndReceive is called.
            if (!socket.Connected)
            {
                TCPLog.d("ReceiveCallback: socket is disconnected");
                OnError();
                return;
            }

            try
            {
                Int32 bytesReceived = socket.EndReceive(ar);
                TCPLog.d("#< received: " + bytesReceived + " bytes data");

                // Zero bytes means the peer closed the connection, which is handled as an error.
                if (bytesReceived > 0)
                {
                    Int32 bytesConsumed = 0;

                    Int32 leftover = bytesReceived;
                    Int32 start = bytesConsumed;
                    do
                    {
                        bytesConsumed = ConsumeData(ss, leftover, start);
                        if (bytesConsumed < 0)
                        {
                            OnError();

                            ss.Reset();
                            break;
                        }

                        start += bytesConsumed;
                        // Leftover is recomputed from the absolute offset, so it counts down as
                        // frames in the same chunk are consumed.
                        leftover = bytesReceived - start;
                        TCPLog.d(
                            string.Format("ReceiveCallback: {0} bytes consumed, {1} leftover", bytesConsumed, leftover)
                            );
                    }
                    while (leftover > 0);
                }
                else
                {
                    OnError();

                    ss.Reset();
                }

                // Listening is re-armed only while the socket is still connected, so an error that
                // stopped the client ends the receive chain.
                if (socket.Connected)
                {
                    socket.BeginReceive(ss.Buffer, 0, ss.Buffer.Length, SocketFlags.None, new AsyncCallback(ReceiveCallback), ss);
                }
            }
            catch (Exception e)
            {
                TCPLog.e("ERROR type: " + e.GetType() + " err:" + e);
                // Exceptions such as EndReceive failing on a socket closed by Stop also route
                // here; once mConnected is false they have no further effect.
                OnError();
            }
        }

        private void OnError()
        {
            // Only the first error while connected stops the client and notifies the receiver,
            // because Stop clears mConnected.
            if (mConnected)
            {
                Stop();

                TCPLog.e(" @@OnError invoked");
                if (mReceiver != null)
                {
                    mReceiver.OnError(4);
                }
            }
        }
    }
}
