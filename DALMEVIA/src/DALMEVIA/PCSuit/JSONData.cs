/*
 * Sends JSON commands over a device connection and routes each reply to the callback stored under
 * its message id. The public ExecuteJsonCmd numbers the command, stores its callback, puts command
 * and payload into fields and has the private overload hand them to the provider. JSONCallback
 * later finds the callback by id. Subclasses map command strings to numeric ids and back, and
 * decide through RemoveMsgID when an id is finished.
 */
using CoreUtils.Common;
using CoreUtils.Network.TCP;
using JsonConvert = Newtonsoft.Json.JsonConvert;
using Newtonsoft.Json;

namespace DALMEVIA.PCSuit
{
    using System;
    using System.Collections.Generic;
    using DALMEVIA.PCSuit.Network.ConnectionService;
    using DALMEVIA.PCSuit.Network.ConnectionService.SD;
    using DALMEVIA.PCSuit.Properties;

    /// <summary>
    /// 和资源管理器类似的数据自动更新
    /// 提供完整的json基础库，提供对Json协议的支持。
    /// </summary>
    internal class JSONData: AdapterParent
    {
        /// <summary>
        /// 异常捕获基础类
        /// </summary>
        private readonly GlobalException globalException = null;

        /// <summary>
        /// json数据提供类
        /// </summary>
        private JSONProviderParse jsonProvider;

        /// <summary>
        /// 当前操作
        /// </summary>
        protected string cmdstr;

        /// <summary>
        /// 当前数据ID
        /// </summary>
        protected int currentmessageID;

        /// <summary>
        /// 按操作ID保存的执行回调
        /// </summary>
        private readonly Dictionary<int, JSONDataCallback> jsonCallbacks = new Dictionary<int, JSONDataCallback>();

        /// <summary>
        /// 当前并发的操作ID
        /// </summary>
        protected List<int> jsonMessageID;

        /// <summary>
        /// 设备现行状态
        /// </summary>
        protected CacheMultiDeviceStatus sysInfo;

        /// <summary>
        /// 需要发送的字符串
        /// </summary>
        protected string transstr;
        /// <summary>
        /// 和资源管理器操作类似的Json自动更新类
        /// </summary>
        internal JSONData()
        {
            try
            {
                this.globalException = GlobalException.GetInstance();
                // 设备状态获取
                sysInfo = CacheMultiDeviceStatus.GetInstance();

                //Device ready
                if (sysInfo.GetConnectedStatus() == DeviceConnectionStatus.CONNECTED_ON_MTP || sysInfo.GetConnectedStatus() == DeviceConnectionStatus.CONNECTED_ON_USB || sysInfo.GetConnectedStatus() == DeviceConnectionStatus.CONNECTED_ON_WIFI)
                {
                    // The provider is built only for MTP, USB or WiFi connections; otherwise it
                    // stays null and ExecuteJsonCmd returns false until ReconnectNetwork creates
                    // one.
                    this.jsonProvider = new JSONProviderParse();
                }

                AdapterWatcher.GetInstance().AddAdapterItem(this);
            }
            catch (System.Exception ex)
            {
                LogEx.TRACE("[General]", "Exception catch from JSONData");
                this.globalException.Handle(ex);
            }
        }

        /// <summary>
        /// 析构函数
        /// </summary>
        ~JSONData()
        {
            try
            {
                if (this.jsonProvider != null)
                {
                    this.jsonProvider.Close();
                }
            }
            catch (System.Exception ex)
            {
                this.globalException.Handle(ex);
            }
        }

        #region AdapterParent members

        public override void StopNetworkConnection()
        {
            try
            {
                if (this.jsonProvider != null)
                {
                    this.jsonProvider.Close();
                }

                // Clearing the field after Close makes ExecuteJsonCmd refuse commands until
                // ReconnectNetwork runs.
                this.jsonProvider = null;
            }
            catch (System.Exception ex)
            {
                GlobalException.GetInstance().Handle(ex);
            }
        }

        public override void ReconnectNetwork()
        {
            try
            {
                this.jsonProvider = null;
                // A new provider is built here without the connection check the constructor makes.
                this.jsonProvider = new JSONProviderParse();
            }
            catch (System.Exception ex)
            {
                GlobalException.GetInstance().Handle(ex);
            }
        }

        public override void Refresh()
        {
        }
        #endregion

        internal bool ExecuteJsonCmd(string cmd, string json, JSONDataCallback callback)
        {
            // Nothing is sent or stored when there is no provider or an override of
            // DisableExcuteCommand returns true.
            if (this.jsonProvider == null || this.DisableExcuteCommand())
            {
                LogEx.WARN("[General]", "ExecuteJsonCmd Disabled " + cmd);
                return false;
            }

            // The test sees the value before the increment, so ids run 1, 2, … 2147483646 and then
            // wrap: an old value of 2147483646 becomes 2147483647, the test is true and the id is
            // set to 1, so int.MaxValue is never used.
            if (currentmessageID++ == 2147483646)
            {
                currentmessageID = 1;
            }

            if (this.jsonMessageID == null)
            {
                this.jsonMessageID = new List<int>();
            }

            this.jsonMessageID.Add(this.currentmessageID);
            // These fields carry the command to the private overload, so they must be set just
            // before it runs; the next call overwrites them.
            this.transstr = json;
            this.cmdstr = cmd;
            // Each command's callback is held under its message id, so a reply reaches its own
            // caller even when another command was issued meanwhile.
            this.jsonCallbacks[this.currentmessageID] = callback;
            this.ExecuteJsonCmd();
            return true;
        }

        private void ExecuteJsonCmd()
        {
            if (this.transstr == null)
            {
                LogEx.WARN("[General]", "ExecuteMusicCmd get a null transstr");
            }

            if (this.jsonProvider != null)
            {
                // A null payload is only logged and is still sent; the base GetCmdID gives 0 for
                // every command string.
                this.jsonProvider.SendJSONObject(this.currentmessageID, this.GetCmdID(this.cmdstr), 0, this.transstr, this.JSONCallback, this.OnError);
            }
        }

        internal void JSONCallback(int msgid, int cmd, int errcode, string json)
        {
            // A reply whose id was never issued, or is no longer in the list, is only logged.
            if (this.jsonMessageID != null && this.jsonMessageID.Contains(msgid))
            {
                try
                {
                    //在某些情况下callback会为空
                    JSONDataCallback callback;
                    if (this.jsonCallbacks.TryGetValue(msgid, out callback) && callback != null)
                    {
                        callback(this.GetRetCmd(cmd), errcode, json);
                    }
                    // The callback is removed only once a RemoveMsgID override has taken the id
                    // out of the list; with the base no-op both stay, and another reply with that
                    // id calls the callback again.
                    this.RemoveMsgID(cmd, msgid);
                    if (!this.jsonMessageID.Contains(msgid))
                    {
                        this.jsonCallbacks.Remove(msgid);
                    }
                }
                catch (System.Exception ex)
                {
                    // An exception from the callback is logged here and skips RemoveMsgID, so the
                    // id stays registered.
                    LogEx.ERROR("[General]", "JSONData JsonConvert Error " + ex.Message);
                }
            }
            else
            {
                LogEx.TRACE("[General]", "JSONData Wrong id " + msgid);
            }
        }

        internal void OnError(int ErrorCode)
        {
            // Codes 4 and 3 are reported as a lost connection; any other code as a network error
            // with the code appended.
            if (ErrorCode == 4 || ErrorCode == 3)
            {
                this.globalException.Handle(new ConnectionLostException());
                return;
            }

            LogEx.TRACE("[General]", "Error in JSONData");
            this.globalException.Handle(new Exception(Resources.Error_Network + ": " + ErrorCode));
        }

        protected virtual void RemoveMsgID(int cmd, int msgid)
        {
        }

        protected virtual int GetCmdID(string strcmd)
        {
            // The base maps every command string to 0.
            return 0;
        }

        protected virtual string GetRetCmd(int cmd)
        {
            return null;
        }

        /// <summary>
        /// 停止使用JSONData,和销毁普通功能的效果相同，根据需要重写此函数；
        /// </summary>
        /// <returns></returns>
        protected virtual bool DisableExcuteCommand()
        {
            // When an override returns true, the public ExecuteJsonCmd logs a warning and returns
            // false.
            return false;
        }
    }
}
