/*
 * A unicast sender: it binds an IPv4 socket to any address on a system-chosen port and starts the
 * base receive loop, so replies to that port reach the delegate.
 */
using System;
using System.Net;
using System.Net.Sockets;
using CoreUtils.Common;

namespace CoreUtils.Network.UDP {
    public class UdpSender : SenderBase {
        public UdpSender(UDPServer.OnDataDelgate ondata) {
            mOnData = ondata;
            try {
                mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                mSocket.Bind(new IPEndPoint(IPAddress.Any, 0));

                EndPoint remote = new IPEndPoint(IPAddress.Any, 0);
                mSocket.BeginReceiveFrom(recvData, 0, BUF_SIZE, SocketFlags.None, ref remote, 
                    new AsyncCallback(RecvBackMethod), mSocket);
            }
            catch (Exception ex) {
                // A failure is only logged, leaving the sender without a pending receive.
                LogEx.ERROR("MulticastSender", "  Init failed: " + ex.Message);
            }
        }
    }
}
