/*
 * Sends probe data two ways. Send multicasts the same data out of every local IPv4 address,
 * through one MulticastSender per address. SendTo unicasts to a given host and port through a
 * single UdpSender. All senders share one data delegate, so replies from either path reach the
 * same handler.
 */
#region using

using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using CoreUtils.Common;
using System;
#endregion

namespace CoreUtils.Network.UDP
{
    class ProbeService
    {  
        // 发送器列表
        private List<IUdpSender> mSenders;

        // 探测发送器
        private IUdpSender mProbeSender;

        // 数据处理事件
        private UDPServer.OnDataDelgate mOnData;

        //远程终端节点
        private IPEndPoint remotePoint;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ondata">数据处理事件</param>
        public ProbeService(UDPServer.OnDataDelgate ondata) {
            this.mOnData = ondata;

            // This one endpoint object is reused and overwritten by every SendTo call.
            remotePoint = new IPEndPoint (IPAddress.Any, 0);
            mSenders = new List<IUdpSender>();
            mProbeSender = new UdpSender(ondata);

            string name = Dns.GetHostName();
            IPAddress[] addrs = Dns.GetHostAddresses(name);
            foreach(IPAddress addr in addrs) {
                if (addr.AddressFamily == AddressFamily.InterNetwork) {
                    // Port 0 lets the system pick a port per address; IPv6 addresses are skipped
                    // because the senders use IPv4 sockets.
                    IUdpSender brotherSender = new MulticastSender(new IPEndPoint(addr, 0), ondata);
                    mSenders.Add(brotherSender);
                }
            }
        }

        /// <summary>
        /// 广播发送数据
        /// </summary>
        /// <param name="data">需要发送的数据</param>
        public void Send(byte[] data) {
            // Each sender catches its own errors and its result is ignored, so one failing address
            // does not stop sending on the others.
            foreach( IUdpSender s in mSenders) {
                s.Send(data);
            }
        }

        /// <summary>
        /// 指定发送数据
        /// </summary>
        /// <param name="data">发送数据</param>
        /// <param name="ip">远程InterNet地址</param>
        /// <param name="port">远程套接字端口</param>
        public void SendTo(byte[] data, string ip, int port) {
            try {
                remotePoint.Address = IPAddress.Parse(ip);
                remotePoint.Port = port;
                mProbeSender.SendTo(data, remotePoint);
            } catch (Exception ex) {
                CoreUtils.Common.LogEx.ERROR("[ProbeService]", "SendTo failed  " + ex.Message);
            }
        }
    }
}
