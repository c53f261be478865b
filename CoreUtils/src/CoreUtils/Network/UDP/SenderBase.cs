/*
 * Shared base for the UDP senders. A subclass creates and binds mSocket and starts the first
 * asynchronous receive; after that, RecvBackMethod keeps one receive pending, copies each datagram
 * out of the shared buffer and hands it to mOnData. Send uses the stored endpoint iep, while
 * SendTo takes an explicit one. When the receive loop has stopped on an error, the next successful
 * send restarts it.
 */
#region using
using System.Net;
using System.Net.Sockets;
using CoreUtils.Common;
using System;
#endregion

namespace CoreUtils.Network.UDP
{
    public interface IUdpSender {
        bool Send(byte[] data);
        bool SetAddr(string ip, int port);
        bool SendTo(byte[] data, IPEndPoint remote);
    }

    public abstract class SenderBase : IUdpSender {
        /// <summary>
        /// 65 × 1024 = 66560 bytes, more than the largest UDP payload, so one datagram always fits.
        /// </summary>
        protected const int BUF_SIZE = 1024 * 65;

        protected Socket mSocket;
        protected IPEndPoint iep;
        protected int mPort = 10102;
        protected UDPServer.OnDataDelgate mOnData;
        protected byte[] recvData = new byte[BUF_SIZE];

        private bool recvFailed = false;

        /// <summary>
        /// Exceptions during close are swallowed, including a null socket left by a failed
        /// constructor.
        /// </summary>
        ~SenderBase() {
            try {
                mSocket.Close();
            }
            catch (Exception) { }
        }

        public bool SetAddr(string ip, int port) {
            try {
                // The endpoint is built before mPort changes, so a bad ip or an out-of-range port
                // returns false and leaves both fields as they were.
                iep = new IPEndPoint(IPAddress.Parse(ip), port);
                mPort = port;
            } catch (Exception) {
                return false;
            }

            return true;
        }

        public bool Send(byte[] data) {
            try {
                mSocket.SendTo(data, iep);
                // The flag is checked only after SendTo returns, so a send that throws leaves the
                // receive loop stopped.
                if (recvFailed) {
                    EndPoint remote = new IPEndPoint(IPAddress.Any, 0);
                    mSocket.BeginReceiveFrom(recvData, 0, BUF_SIZE, SocketFlags.None, ref remote, 
                        new AsyncCallback(RecvBackMethod), mSocket);
                    recvFailed = false;
                }
            }
            catch (Exception ex) {
                LogEx.TRACE("BroadcastSender", "Send failed: " + ex.Message);
                return false;
            }
            return true;
        }

        public bool SendTo(byte[] data, IPEndPoint remote) {
            try {
                mSocket.SendTo(data, remote);
                if (recvFailed)
                {
                    EndPoint remote1 = new IPEndPoint(IPAddress.Any, 0);
                    mSocket.BeginReceiveFrom(recvData, 0, BUF_SIZE, SocketFlags.None, ref remote1, 
                        new AsyncCallback(RecvBackMethod), mSocket);
                    recvFailed = false;
                }
            }
            catch (Exception ex) {
                LogEx.TRACE("BroadcastSender", "Send failed: " + ex.Message);
                return false;
            }
            return true;
        }

        protected void RecvBackMethod(IAsyncResult ar) {
            Socket sender = ar.AsyncState as Socket;
            // Without a socket in the async state, EndReceiveFrom is skipped and a new receive is
            // started on mSocket.
            if (sender == null) {
                try
                {
                    EndPoint remote = new IPEndPoint(IPAddress.Any, 0);
                    mSocket.BeginReceiveFrom(recvData, 0, BUF_SIZE, SocketFlags.None, ref remote, 
                        new AsyncCallback(RecvBackMethod), mSocket);
                } catch (Exception ex) {
                    LogEx.TRACE("BroadcastSender", "CallBackMethod failed: " + ex.Message);
                }
                
                return;
            }

            recvFailed = false;
            try {
                EndPoint remotePoint = new IPEndPoint(IPAddress.Any, 0);
                int bytes = sender.EndReceiveFrom(ar, ref remotePoint);
                if ((bytes > 0) && (mOnData != null)) {
                    // The datagram is copied out because recvData is reused by the next receive,
                    // which starts once the delegate returns.
                    byte[] buf = new byte[bytes];
                    Buffer.BlockCopy(recvData, 0, buf, 0, bytes);
                    mOnData(buf, remotePoint);
                }

                EndPoint remote1 = new IPEndPoint(IPAddress.Any, 0);
                sender.BeginReceiveFrom(recvData, 0, recvData.Length, SocketFlags.None, ref remote1, 
                    new AsyncCallback(RecvBackMethod), sender);
            }
            catch (Exception ex) {
                // No receive is pending from here on until Send or SendTo sees this flag.
                recvFailed = true;
                LogEx.TRACE("BroadcastSender", "CallBackMethod failed: " + ex.Message);
            }
        }
    }
}
