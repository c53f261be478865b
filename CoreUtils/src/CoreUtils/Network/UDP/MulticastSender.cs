/*
 * A sender whose socket is bound to one local address, joined to a fixed multicast group and aimed
 * at that group, so Send reaches the group. Incoming datagrams flow through the base receive loop.
 */
#region using

using System.Net;
using System.Net.Sockets;
using CoreUtils.Common;
using System;
#endregion

namespace CoreUtils.Network.UDP
{
    class MulticastSender : SenderBase
    {
        public const string CAST_GROUP = "224.0.1.241";

        public MulticastSender(IPEndPoint local, UDPServer.OnDataDelgate ondata) {
            try
            {
                mOnData = ondata;
                mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                mSocket.Bind(local);
                IPAddress address = IPAddress.Parse(CAST_GROUP); 
                MulticastOption mu = new MulticastOption(address);
                mSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, mu);

                // mPort still holds the base default of 10102 here, so Send targets the group on
                // that port until SetAddr changes it.
                iep = new IPEndPoint(address, mPort);
                EndPoint remote = new IPEndPoint(IPAddress.Any, 0);
                mSocket.BeginReceiveFrom(recvData, 0, BUF_SIZE, SocketFlags.None, ref remote, 
                    new AsyncCallback(RecvBackMethod), mSocket);
            }
            catch (Exception ex)
            {
                // A failure is only logged, so a sender can exist without an active receive.
                LogEx.ERROR("MulticastSender", "  Init failed: " + ex.Message);
            }
        }
    }
}
