/*
 * Records why a connection to a device address failed, without blocking the caller. WriteFailedLog
 * starts a background thread that runs DoWriteFailed. DoWriteFailed parses the address, checks
 * whether it lies in a subnet of an active local IPv4 interface, and pings it. It then writes two
 * log records with those two reasons through UserActionLog. The only state is the device type
 * given to the constructor, which goes into the second record.
 */
using System;
using CoreUtils.Common;
using System.Threading;
using System.Net;
using DALMEVIA.PCSuit.UserLog;
using DALMEVIA.PCSuit.UserLog.Action;
using DALMEVIA.PCSuit.CloudServer;
using Newtonsoft.Json;
using DALMEVIA.PCSuit;
using CoreUtils.DeviceMgr;
using CoreUtils.DeviceMgr.Utility;
using System.Net.NetworkInformation;
using CoreUtils.DeviceMgr.Model;

namespace DALMEVIA.PCSuit.Adapter.SystemNotification
{
    public class FailedHelper
    {

        /// <summary>
        /// Device type copied into each NewConnectUnsuccessLog record; the ConnectRateLog record
        /// does not use it.
        /// </summary>
        private DALMEVIA.PCSuit.Network.ConnectionService.DeviceInfo.TYPE mType;
        public FailedHelper(DALMEVIA.PCSuit.Network.ConnectionService.DeviceInfo.TYPE type)
        {
            this.mType = type;
        }

        /// <summary>
        /// Returns at once. The interface scan and a ping that can block for up to 3000 ms run on a
        /// background thread, which does not keep the process alive when it exits.
        /// </summary>
        public void WriteFailedLog(string ip)
        {
            Thread thread = new Thread(new ParameterizedThreadStart(DoWriteFailed));
            thread.IsBackground = true;
            thread.Start(ip);
        }

        /// <summary>
        /// Takes object because it is the ParameterizedThreadStart target. A null address ends the
        /// thread with nothing logged, and any text that IPAddress.TryParse rejects, such as a host
        /// name, is logged with OTHER as both reasons.
        /// </summary>
        private void DoWriteFailed(object address)
        {
            if (address == null)
            {
                return;
            }

            IPAddress ip;

            if(IPAddress.TryParse(address.ToString(),out ip))
            {
                //获取地址失败的原因
                FailReason subnetReason;

                if (IsInSameSubnet(ip))
                {
                    subnetReason = FailReason.IN_SUBNET;
                }
                else
                {
                    subnetReason = FailReason.NOT_IN_SUBNET;
                }

                //检测网络是否可以联通
                FailReason networkReason = CheckNetwork(ip);

                //写入本地log日志
                WriteFailedLogToLocalFile(subnetReason, networkReason);

                //写入云端日志
                WriteFailedLogToLocalServer(subnetReason, networkReason, mType);

            }
            else
            {
                //写入本地log日志
                WriteFailedLogToLocalFile(FailReason.OTHER, FailReason.OTHER);

                //写入云端日志
                WriteFailedLogToLocalServer(FailReason.OTHER, FailReason.OTHER, mType);

            }
        }

        ///<summary>
        ///用来检测主机能不能与目标主机通讯
        ///</summary>
        ///<param name="destIP">要检测的目标主机IP</param>
        ///<returns>FailReason</returns>
        private DALMEVIA.PCSuit.UserLog.Action.FailReason CheckNetwork(IPAddress destIP)
        {
            if (destIP == null)
            {
                return FailReason.OTHER;
            }

            //初始化Ping对象  
            Ping pingSender = new Ping();

            //Ping选项设置  
            PingOptions options = new PingOptions();
            options.DontFragment = true;

            //测试数据  
            byte[] buffer = new byte[32];
            // One 32-byte zero-filled packet with a 3000 ms limit; DontFragment asks that the
            // packet not be split on the way.
            int timeOut = 3000;//超时时间

            //发送Ping包
            // A ping that fails with an error (for example, network unreachable; a PingException,
            // or under Mono the SocketException itself) counts as a failed ping.
            PingReply reply = null;
            try
            {
                reply = pingSender.Send(destIP, timeOut, buffer, options);
            }
            catch (PingException)
            {
            }
            catch (System.Net.Sockets.SocketException)
            {
            }

            // Only a reply with status Success maps to SSID_ERR_TIMEOUT. A timeout, any other
            // status or a caught exception (reply left null) maps to SSID_OTHER.
            if (reply != null && reply.Status == IPStatus.Success)
            {
                return FailReason.SSID_ERR_TIMEOUT;
            }
            else
            {
                return FailReason.SSID_OTHER;
            }
        }

        private bool IsInSameSubnet(IPAddress ip)
        {
            if (ip == null)
            {
                return false;
            }

            NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface inter in interfaces)
            {
                // An error on one interface is traced, and the scan goes on with the next
                // interface.
                try
                {
                    if (inter.OperationalStatus == OperationalStatus.Up && inter.NetworkInterfaceType != NetworkInterfaceType.Tunnel && inter.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    {
                        IPInterfaceProperties interProp = inter.GetIPProperties();
                        UnicastIPAddressInformationCollection addressInfos = interProp.UnicastAddresses;
                        foreach (UnicastIPAddressInformation address in addressInfos)
                        {
                            if (address.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork && address.Address != null && address.IPv4Mask != null)
                            {
                                int length = address.Address.GetAddressBytes().Length;
                                int maskLength = address.IPv4Mask.GetAddressBytes().Length;
                                int lengthSrc = ip.GetAddressBytes().Length;

                                byte[] AddressBytes = address.Address.GetAddressBytes();
                                byte[] SrcAddressBytes = ip.GetAddressBytes();
                                byte[] MaskBytes = address.IPv4Mask.GetAddressBytes();
                                if (length == maskLength && length == lengthSrc)
                                {
                                    bool same = true;
                                    for (int index = 0; index < length; index++)
                                    {
                                        if ((AddressBytes[index] & MaskBytes[index]) != (SrcAddressBytes[index] & MaskBytes[index]))
                                        {
                                            //网络地址不一致，直接跳出循环
                                            same = false;
                                            break;
                                        }
                                    }
                                    if (same)
                                    {
                                        //如果找到，直接return
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogEx.TRACE("[WindowsHelper]", "IsInSameSubnet failed " + ex.Message);
                }
            }
            return false;
        }

        /// <summary>
        /// 写入本地log日志
        /// </summary>
        /// <param name="reason">FailReason</param>
        /// <param name="reason2">检测ping返回的失败原因</param>
        private void WriteFailedLogToLocalFile(FailReason reason, FailReason reason2)
        {
            try
            {
                ConnectRateLog Log = new ConnectRateLog();
                Log.isNewDevice = false;
                Log.isFinalSuccess = false;
                Log.isConnectionGuide = false;
                Log.failReason = reason;
                Log.failReason2 = reason2;
                Log.connectionType = DALMEVIA.PCSuit.Network.ConnectionService.DeviceInfo.TYPE.WIFIDEVICE;

                UserActionLog.GetInstance().AddLog(new LogDataItem(Log.GetClassName(), JsonConvert.SerializeObject(Log)), true);
            }
            catch (Exception ex)
            {
                LogEx.TRACE("[LOG]", ex.Message + ex.StackTrace);
            }


        }

        /// <summary>
        /// 写入云端日志
        /// </summary>
        private void WriteFailedLogToLocalServer(FailReason reason1, FailReason reason2, DALMEVIA.PCSuit.Network.ConnectionService.DeviceInfo.TYPE type)
        {
            try
            {
                NewConnectUnsuccessLog Log = new NewConnectUnsuccessLog();
                Log.failReason = reason1;
                Log.failReason2 = reason2;
                Log.deviceType = type;
                Log.workingCompositeDevice = DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.GetInstance().GetDeviceMonitor().ConnectedAndroidDevice;
                Log.currentDriver = DriverManager.GetInstance().CurrentDriver;
                Log.os = new OSEnvironment(WindowsHelper.GetWindowsBit(), WindowsHelper.GetWindowsVersion());
                UserActionLog.GetInstance().AddLog(new LogDataItem(Log.GetClassName(), JsonConvert.SerializeObject(Log)), true);
            }
            catch (Exception)
            {
            }
        }
    }
}
