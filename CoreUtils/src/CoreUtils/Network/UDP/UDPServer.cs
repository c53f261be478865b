/*
 * Listens for UDP datagrams on a configurable port (10103 by default) after joining a multicast
 * group. Start binds the socket, sets the running flag and starts a background thread whose
 * blocking receive loop copies each datagram and calls the delegate on that thread. Stop clears
 * the flag and closes the socket, which makes the pending receive throw and ends the loop.
 */
using System.Net;
using System.Net.Sockets;
using CoreUtils.Common;
using System.Threading;
using System;

namespace CoreUtils.Network.UDP {
    public interface IUdpServer {
        bool Start(UDPServer.OnDataDelgate ondata);

        void Stop();

        void SetPort(int port);

        bool IsRunning();
    }

    public class UDPServer : IUdpServer {
        public delegate void OnDataDelgate(byte[] data, EndPoint endPoint);
        private const int BUF_SIZE = 1024 * 65;

        private Socket mSocket;
        private int mPort = 10103;
        private bool isRunning = false;
        private OnDataDelgate mOnData;
        private byte[] mBuffer = new byte[BUF_SIZE];

        ~UDPServer() {
            Stop();
        }

        public bool Start(OnDataDelgate ondata) {
            mOnData = ondata;
            // mOnData is stored even when binding fails and Start returns false.
            if ( BandingPort() ){
                isRunning = true;
                Thread thread = new Thread(DispitchData) { IsBackground = true };
                thread.Start();
            }
            else
                return false;
            
            return true;
        }

        public void Stop() {
            if (isRunning) {
                try {
                    isRunning = false;
                    // Because the flag is cleared first, the Stop call from the loop's catch block
                    // does nothing.
                    mSocket.Shutdown(SocketShutdown.Both);
                    mSocket.Close(0);
                }
                catch (Exception ex) {
                    LogEx.TRACE("UDPServer", "stop failed: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// mPort is read only by BandingPort, so a new port takes effect on the next Start.
        /// </summary>
        public void SetPort(int port) {
            mPort = port;
        }

        public bool IsRunning() {
            return isRunning;
        }

        private bool BandingPort() {
            try {
                IPEndPoint localEndPoint = new IPEndPoint(IPAddress.Any, mPort);
                mSocket = new Socket(AddressFamily.InterNetwork,
                    SocketType.Dgram, ProtocolType.Udp);
                // Membership is set after Bind, as a socket must be bound to join a group; a port
                // already in use fails here and Start returns false.
                mSocket.Bind(localEndPoint);
                IPAddress address = IPAddress.Parse("224.0.1.241");
                mSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership,
                    new MulticastOption(address, IPAddress.Any));
            }
            catch (Exception ex) {
                LogEx.TRACE("UDPServer", "BandingPort failed: " + ex.Message);
                Console.WriteLine("UDPServer: BandingPort failed: " + ex.Message);
                return false;
            }

            return true;
        }

        private void DispitchData() {
            int bytes;
            EndPoint remotePoint = new IPEndPoint(IPAddress.Any, 0);
            try {
                while (isRunning) {
                    bytes = mSocket.ReceiveFrom(mBuffer, ref remotePoint);
                    if ((mOnData != null) && (bytes > 0)) {
                        // mBuffer is reused by the next ReceiveFrom, so the delegate gets its own
                        // copy sized to the datagram.
                        byte[] buf = new byte[bytes];
                        Buffer.BlockCopy(mBuffer, 0, buf, 0, bytes);
                        mOnData(buf, remotePoint);
                    }
                }
            }
            catch (Exception ex) {
                LogEx.TRACE("UDPServer", "DispitchData failed: " + ex.Message);
                // Any receive error ends the thread, including the one caused by Stop closing the
                // socket; the server then needs Start again.
                Stop();
                isRunning = false;
            }
        }
    }
}
