/*
 * Client side of a length-prefixed TCP protocol. Create builds a client for one IPv4 address and
 * port and records it in a static list, and Start connects, arms an asynchronous receive and
 * counts the client. Send frames each payload as a 4-byte big-endian total length, then the
 * payload, then a '^' tail byte. Incoming bytes reach ReceiveCallback on a thread-pool thread,
 * which feeds them through ConsumeData into one SocketState kept across reads, so a frame split
 * over several reads is rebuilt before DispatchData hands it to the receiver. A disconnect or
 * malformed frame goes through OnError, which stops the client and reports CONNECTION_LOST.
 */
namespace CoreUtils.Network.TCP
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    using DALMEVIA.PCSuit.Network.ConnectionService;

    public class TCPConnectionClient : ITCPConnection
    {
        /// <summary>
        /// Send buffer size in bytes (1 MiB); Connect sets the receive buffer to five times this.
        /// </summary>
        private const int TCP_BUF_SIZE = 1 * 1024 * 1024;
        /// <summary>
        /// Length of the '^' (0x5E) byte that ends every frame; it counts in the frame length but
        /// is never copied into the payload.
        /// </summary>
        private const int TAIL_SIZE = 1;

        /// <summary>
        /// WinINet flag bit set by InternetGetConnectedState when the connection goes through a
        /// proxy; it is the only flag this code reads.
        /// </summary>
        [Flags]
        private enum InternetConnectionState_e : int
        {
            INTERNET_CONNECTION_PROXY = 0x04
        }
        [DllImport("wininet.dll", EntryPoint = "InternetGetConnectedState", CharSet = CharSet.Auto)]
        private extern static bool InternetGetConnectedState(ref InternetConnectionState_e lpdwFlags, int dwReserved);
        /// <summary>
        /// Asks WinINet for the current connection flags and returns true only when the proxy bit
        /// is set; the native call's bool result is not consulted, so flags it leaves untouched
        /// stay zero and give false.
        /// </summary>
        public static bool IsConnectingThroughProxy()
        {
            InternetConnectionState_e flags = default(InternetConnectionState_e);
            InternetGetConnectedState(ref flags, 0);
            bool isConnectingThroughProxy = false;
            if ((flags & InternetConnectionState_e.INTERNET_CONNECTION_PROXY) != 0)
            {
                isConnectingThroughProxy = true;
            }
            return isConnectingThroughProxy;
        }

        /// <summary>
        /// Shared by all clients and raised by each successful Start; its value at that moment
        /// becomes that client's index, which appears only in log lines.
        /// </summary>
        private static int mConnectionCount = 0;

        private int mConnectionIndex;

        /// <summary>
        /// Per client, so each constructor call sets the address and port for that client only;
        /// Connect reads what this client's Create set.
        /// </summary>
        private string mIp = "127.0.0.1";
        private int mPort = 10101;
        /// <summary>
        /// Registry of clients made by Create, locked around every change; Stop and StopAllClients
        /// take entries out.
        /// </summary>
        private static readonly List<TCPConnectionClient> mClients = new List<TCPConnectionClient>();

        /// <summary>
        /// Set by Start from Connect's result and cleared first in Stop; Send, IsConnected and
        /// OnError all check it.
        /// </summary>
        private bool mConnected = false;
        private ITCPReceiver mReceiver = null;
        private Socket mSocket;

        private TCPConnectionClient(string ip, int port)
        {
            mIp = ip;
            mPort = port;
        }

        /// <summary>
        /// The only way to build a client; the instance is added to the shared list under its lock
        /// before it is returned.
        /// </summary>
        public static TCPConnectionClient Create(string ip, int port)
        {
            lock (mClients)
            {
                TCPConnectionClient client = new TCPConnectionClient(ip, port);
                mClients.Add(client);
                return client;
            }
        }

        /// <summary>
        /// Stops each registered client and then empties the list. Stop also removes from this
        /// list; the lock is re-entrant on the same thread, and a copy is enumerated so the
        /// removals do not disturb it.
        /// </summary>
        public static void StopAllClients()
        {
            lock (mClients)
            {
                new List<TCPConnectionClient>(mClients).ForEach(x => x.Stop());
                mClients.Clear();
            }
        }

        /// <summary>
        /// Copied from mPort at each Connect and used for the endpoint.
        /// </summary>
        private int mWorkPort; // real working port

        /// <summary>
        /// connect & receive message from server
        /// </summary>
        public int Start(ITCPReceiver rcv)
        {
            // Stored before the first read is armed, since DispatchData reaches the receiver
            // through this field as soon as a frame completes.
            mReceiver = rcv;
            mConnected = Connect();

            if (mConnected)
            {
                // A failed BeginReceive also gives -1, and the client is then not counted.
                if (!Receive(this))
                {
                    return -1;
                }
                mConnectionCount++;
                mConnectionIndex = mConnectionCount;
                TCPLog.d(" ############# the " + mConnectionIndex + "'th tcp client started #############");
                return 1;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Does nothing if not connected. The client leaves the shared list when it is stopped.
        /// </summary>
        public void Stop()
        {
            TCPLog.d(" ############# the " + mConnectionIndex + "'th tcp client stopped !!!!! #############");
            if (!mConnected)
            {
                return;
            }
            
            // Cleared before the socket closes, so a receive callback failing on the closed socket
            // finds the client stopped and OnError does nothing.
            mConnected = false;
            if (mSocket != null)
            {
                try
                {
                    // Shutdown is tried only on a socket still connected; Close runs either way.
                    if (mSocket.Connected)
                    {
                        mSocket.Shutdown(SocketShutdown.Both);
                    }
                    mSocket.Close();
                    // Removal from the list and the null assignment come after Shutdown and Close
                    // in the same try, so they are skipped if either throws.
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

            // The field is read once into a local, so the checks and the send loop all use the
            // same socket even if Stop nulls the field meanwhile.
            Socket socket = mSocket;
            // do not let user write to socket when not connected
            if (!mConnected || !IsConnected(socket))
            {
                TCPLog.e(" ##Connection is not established or lost, but try to send data !!");
                return false;
            }

            try
            {
                int dataLen = data.Length;

                // The length word counts the 4 header bytes, the payload and the tail: a 10-byte
                // payload gives 15, sent as 00 00 00 0F, then the 10 bytes, then 0x5E.
                byte[] hdr = IntToByteArray(dataLen + 5);
                byte[] final = new byte[dataLen + 5];

                Array.Copy(hdr, 0, final, 0, 4);
                Array.Copy(data, 0, final, 4, dataLen);
                final[dataLen + 4] = 0x5E; // '^'
                int length = dataLen + 5;
                int i = 0;

                // Socket.Send may write fewer bytes than asked, so the offset advances by each
                // count until the whole frame is out.
                while (length > 0)
                {
                    int byteSent = socket.Send(final, i, length, SocketFlags.None);
                    length -= byteSent;
                    TCPLog.d(" ##### " + byteSent + " bytes sent, " + length + " bytes remained");
                    i = i + byteSent;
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

        /// <summary>
        /// Opens an IPv4 TCP socket to this client's address and port. IPAddress.Parse sits outside
        /// both try blocks, so a malformed address throws to the caller.
        /// </summary>
        private bool Connect()
        {
            IPAddress hostIP;

            try
            {
                // A new socket is made on every Connect; a SocketException while creating it or
                // setting buffer sizes makes Connect return false.
                mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                mSocket.SendBufferSize = TCP_BUF_SIZE;
                mSocket.ReceiveBufferSize = TCP_BUF_SIZE * 5;
            }
            catch (SocketException e)
            {
                TCPLog.e(e.Message);
                return false;
            }
            hostIP = IPAddress.Parse(mIp);
            mWorkPort = mPort;
            try
            {
                IPEndPoint EPhost = new IPEndPoint(hostIP, mWorkPort);
                mSocket.Connect(EPhost);
                TCPLog.d("Connection has been established on port:" + mWorkPort);
                return true;
            }
            catch (Exception e)
            {
                // A failed connect closes and drops the socket, so Stop and Send see null and
                // Start returns -1.
                mSocket.Close();
                mSocket = null;
                TCPLog.d("Connected but error happed. #" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Ignores what the overload reports and returns 1 every time.
        /// </summary>
        private int Receive()
        {
            Receive(this);
            return 1;
        }

        private bool Receive(TCPConnectionClient tc)
        {
            try
            {
                // One SocketState per Start; ReceiveCallback reuses this object for every later
                // read on the socket, carrying partial frames between reads.
                SocketState socketState = new SocketState();
                socketState.WorkSocket = tc.mSocket;
                socketState.TcpClient = tc;

                // tcp connection callback is implemented by a new separate thread (in the common thread pool)
                tc.mSocket.BeginReceive(socketState.Buffer, 0, SocketState.BUFFER_SIZE, SocketFlags.None,
                    new AsyncCallback(ReceiveCallback), socketState);
                return true;
            }
            catch (Exception e)
            {
                TCPLog.e(e.ToString());
                return false;
            }
        }

        /// <summary>
        /// True only when the client is flagged connected, the socket is not null and a
        /// 1-microsecond Poll in error mode shows no pending error; any exception counts as
        /// disconnected.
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

                bool hasError = socket.Poll(1, SelectMode.SelectError);
                if (hasError)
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
        /// Reassembly state for one socket: Header gathers the 4 length bytes, Buffer takes raw
        /// reads, Data holds the payload in progress, DataReceived counts header plus payload bytes
        /// taken so far (never the tail), and PkgLen is the decoded frame length, 0 until the
        /// header is complete.
        /// </summary>
        private class SocketState
        {
            public const int HEADER_SIZE = 4;
            public const int BUFFER_SIZE = 66560;

            public SocketState()
            {
                Header = new byte[HEADER_SIZE];
                Buffer = new byte[BUFFER_SIZE];
                Reset();
            }

            public byte[] Header { get; private set; }

            public byte[] Buffer { get; private set; }

            public byte[] Data { get; set; }

            public int DataReceived { get; set; }

            public int PkgLen { get; set; }

            public TCPConnectionClient TcpClient { get; set; }

            public Socket WorkSocket { get; set; }

            /// <summary>
            /// Readies the state for the next frame: PkgLen 0 makes ConsumeData decode a fresh
            /// header, and Data is set to null rather than cleared, so the array given to the
            /// receiver is never written again.
            /// </summary>
            public void Reset()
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

        /// <summary>
        /// Big-endian, most significant byte first: 15 becomes 00 00 00 0F.
        /// </summary>
        private static byte[] IntToByteArray(int value)
        {
            return new byte[]{
                (byte)((value >> 24) & 0xFF),
                (byte)((value >> 16) & 0xFF),
                (byte)((value >> 8) & 0xFF),
                (byte) (value & 0xFF)
            };
        }

        /// <summary>
        /// Reverses IntToByteArray over the four bytes at pos; a first byte of 0x80 or more gives a
        /// negative int, which ConsumeData rejects as corrupt.
        /// </summary>
        private static int ByteArrayToInt(byte[] arr, int pos)
        {
            int result = 0;
            result |= arr[0 + pos] << 24;
            result |= arr[1 + pos] << 16;
            result |= arr[2 + pos] << 8;
            result |= arr[3 + pos];
            return result;
        }

        /// <summary>
        /// Exceptions from the receiver are logged and swallowed here, so they never reach
        /// ReceiveCallback and do not stop the client.
        /// </summary>
        private static void DispatchData(ITCPReceiver receiver, byte[] data)
        {
            if (receiver != null)
            {
                try
                {
                    TCPLog.d("dispatching " + data.Length + " bytes to the receiver.. #1  ");
                    receiver.OnData(data);
                }
                catch (Exception e)
                {
                    TCPLog.e("Error happened in DispatchData: " + e.Message);
                    TCPLog.e("Call stack: " + e.StackTrace);
                }
            }
            else
            {
                TCPLog.e("no receiver specified");
            }
        }

        /// <summary>
        /// Consumes the received data and packs the into a packet.
        /// </summary>
        /// <param name="ss">The socket state object</param>
        /// <param name="leftover">The amount of bytes leftover from the previous recv()</param>
        /// <param name="start">The starting position in the ss.Buffer</param>
        /// <returns>Returns the number of bytes consumed, or -1 if data received is corrupt</returns>
        private static int ConsumeData(SocketState ss, int leftover, int start)
        {
            TCPLog.d(string.Format("ConsumeData: {0} leftover, starting at {1}", leftover, start));
            int consumed = 0;
            int copy;

            // Header bytes may arrive over several reads; only as many as are still missing are
            // taken.
            if (ss.DataReceived < SocketState.HEADER_SIZE)
            {
                copy = Math.Min(leftover, SocketState.HEADER_SIZE - ss.DataReceived);
                Buffer.BlockCopy(ss.Buffer, start, ss.Header, ss.DataReceived, copy);

                leftover -= copy;
                ss.DataReceived += copy;
                consumed += copy;
                start += copy;
            }

            // Return if the header is still incomplete or this read is used up; the frame goes on
            // with the next call.
            if (ss.DataReceived < SocketState.HEADER_SIZE || leftover <= 0)
            {
                return consumed;
            }

            // PkgLen is decoded once per frame; a length of 4 or less cannot hold the tail and
            // marks the stream corrupt.
            if (ss.PkgLen == 0)
            {
                ss.PkgLen = ByteArrayToInt(ss.Header, 0);
                if (!(ss.PkgLen > SocketState.HEADER_SIZE))
                {
                    return -1;
                }
                TCPLog.d(string.Format("ConsumeData: pkgLen = {0}", ss.PkgLen));
            }

            // Trace for PkgLen 15 once the header is in: dataCopied is 0, so dataRequired = 15 - 4
            // - 1 - 0 = 10 payload bytes still to copy.
            int dataCopied = ss.DataReceived - SocketState.HEADER_SIZE;
            int dataRequired = ss.PkgLen - SocketState.HEADER_SIZE - TAIL_SIZE - dataCopied;
            if (dataRequired > 0)
            {
                if (ss.Data == null)
                {
                    TCPLog.d(string.Format("ConsumeData: dataRequired = {0}", dataRequired));
                }

                copy = Math.Min(leftover, dataRequired);

                // the packet buffer grows with the bytes actually received, up to the declared length
                int needed = dataCopied + copy;
                if (ss.Data == null || ss.Data.Length < needed)
                {
                    // The new size doubles the current one, capped at the full payload size, but
                    // is never below what this copy needs: 10000 bytes arriving in 1000-byte reads
                    // give 1000, 2000, 4000, 4000, 8000 and so on up to 10000. So the finished
                    // array is exactly the payload length, and the long cast keeps the doubling
                    // from overflowing.
                    int total = dataCopied + dataRequired;
                    int current = ss.Data == null ? 0 : ss.Data.Length;
                    int size = Math.Max(needed, (int)Math.Min((long)current * 2, (long)total));
                    byte[] grown = ss.Data;
                    Array.Resize(ref grown, size);
                    ss.Data = grown;
                }

                Buffer.BlockCopy(ss.Buffer, start, ss.Data, dataCopied, copy);

                ss.DataReceived += copy;
                leftover -= copy;
                consumed += copy;
                start += copy;
            }

            // The tail is checked only when all payload bytes are in and at least one unread byte
            // remains; otherwise the next read supplies it. In the 15-byte trace DataReceived
            // reaches 14, and 14 + 1 = 15.
            if (ss.DataReceived + TAIL_SIZE == ss.PkgLen && leftover >= TAIL_SIZE)
            {
                byte b = ss.Buffer[start];
                if (b != 0x5E)
                {
                    TCPLog.d(string.Format("ConsumeData: data is corrupt!"));
                    return -1;
                }

                consumed += TAIL_SIZE;

                // Dispatch runs on the callback thread, so the next frame in the same read is not
                // parsed until the receiver returns.
                DispatchData(ss.TcpClient.mReceiver, ss.Data);
                ss.Reset();
            }

            return consumed;
        }

        // receive protocal:
        // length [bit 0 ~ bit 31]
        // data   [bit 32 ~ bit length-1]
        // '^'    [bit length]
        // you can´t call Receive() again within ReceiveCallback()
        private void ReceiveCallback(IAsyncResult ar)
        {
            TCPLog.d("ReceiveCallback: data received");

            // Every callback for this socket gets the same SocketState back, so a partly built
            // frame survives between reads.
            SocketState socketState = (SocketState)ar.AsyncState;
            Socket socket = socketState.WorkSocket;

            // A socket closed by Stop shows as not connected here, and OnError then does nothing
            // because mConnected is already false.
            if (!socket.Connected)
            {
                TCPLog.d("ReceiveCallback: socket is disconnected");
                OnError();
                return;
            }

            try
            {
                // EndReceive returns 0 when the peer has closed its side, which goes to the else
                // branch.
                int read = socket.EndReceive(ar);

                TCPLog.d("#< received: " + read + " bytes data");

                if (read > 0)
                {
                    // previous is the offset in Buffer where unconsumed bytes begin; each
                    // ConsumeData call finishes at most one frame, so a read holding several
                    // frames loops once per frame.
                    int previous = 0, leftover = read;
                    do
                    {
                        int consumed = ConsumeData(socketState, leftover, previous);

                        if (consumed < 0)
                        {
                            // received corrupt data - drop connection
                            OnError();
                            // Drops the half-built frame so nothing more from the corrupt stream
                            // reaches the receiver.
                            socketState.Reset();
                            break;
                        }

                        previous += consumed;
                        leftover = read - previous;
                        TCPLog.d(string.Format("ReceiveCallback: {0} bytes consumed, {1} leftover", consumed, leftover));
                    }
                    while (leftover > 0);
                }
                else
                {
                    OnError();
                    socketState.Reset();
                }

                // The next read is armed only after every byte of this one is consumed, so one
                // read is pending at a time and frames are parsed in arrival order.
                if (socket.Connected)
                {
                    socket.BeginReceive(socketState.Buffer, 0, socketState.Buffer.Length, SocketFlags.None,
                        new AsyncCallback(ReceiveCallback), socketState);
                }
            }
            catch (Exception e)
            {
                TCPLog.e("ERROR type: " + e.GetType() + " err:" + e);
                OnError();
            }
        }

        /// <summary>
        /// Stop runs before the receiver is told, and because Stop clears mConnected, repeated
        /// errors on one connection reach the receiver only once.
        /// </summary>
        private void OnError()
        {
            if (mConnected)
            {
                Stop();
                TCPLog.e(" @@OnError invoked");
                if (mReceiver != null)
                {
                    mReceiver.OnError(ErrorCodes.CONNECTION_LOST);
                }
            }
        }
    }
}
