/*
 * Fetches the device's system or user app list over a TCP connection from ConnectionMgr, hands it
 * to a caller's callback and keeps a copy in CacheAppsSyn. GetAppList stores the callback, one
 * slot per list kind, and answers from the cache when it holds the list; otherwise it sends a
 * request table, and OnData later parses the reply, logs the app counts to the user action log,
 * caches the list and invokes the stored callback. The single instance registers with
 * AdapterWatcher and can drop its connection, reconnect or clear the cache through the
 * AdapterParent overrides. Requests fail until Init has obtained a connection.
 */
using System;
using System.Text;

using CoreUtils.Common;
using DALMEVIA.PCSuit.Network.ConnectionService;
using CoreUtils.Network.TCP;
using DALMEVIA.PCSuit.Model;
using DALMEVIA.PCSuit.Adapter;
using DALMEVIA.PCSuit.Network;
using UserLogSpace = DALMEVIA.PCSuit.UserLog;
using Newtonsoft.Json;
using DALMEVIA.PCSuit.UserLog.Data;

namespace DALMEVIA.PCSuit
{
	public delegate void GetAppListCallback(string errorMessage, AppAttribute[] appList);
    public delegate void GetAppListCallbackEx(string errorMessage, AppsInfo appList);
    interface IAppMan
    {
        bool GetAppList(bool isSys, GetAppListCallbackEx callback);
    }

    class ProgramAdapter : AdapterParent, ITCPReceiver, IAppMan
    {
        #region Private mem

        /// <summary>
        /// Null until Init gets a connection and again after ReconnectNetwork clears it.
        /// </summary>
        private ITCPConnection tcpClient = null;//应用的TCP
        /// <summary>
        /// Set only once a connection is held; GetAppList and SyncAppList return false while it is
        /// false.
        /// </summary>
        private bool started = false;
        /// <summary>
        /// One stored callback per list kind; a new request replaces the previous one, so with two
        /// requests outstanding for the same list only the latest caller hears the reply.
        /// </summary>
        private GetAppListCallbackEx appListCallackEx;
        private GetAppListCallbackEx sysAppListCallackEx;

        #endregion

        #region 单件

        private static ProgramAdapter instance;

        private ProgramAdapter()
        {
            Init();
        }

        /// <summary>
        /// The first call creates the instance and registers it with AdapterWatcher.
        /// </summary>
        public static ProgramAdapter GetInstance()
        {
            if (instance == null)
            {
                instance = new ProgramAdapter();
                AdapterWatcher.GetInstance().AddAdapterItem(instance);
            }
            return instance;
        }

		~ProgramAdapter()
		{
			// Any exception is swallowed; an unhandled exception in a finalizer would end the
			// process.
			try {
				if (tcpClient!=null) {
					tcpClient.Stop();
				}
				AdapterWatcher.GetInstance().RemoveAdapterItem(instance); 
			}
			catch (Exception)
			{
			}
		}

        #endregion

		
		#region Make Data Block
		public byte[] MakeRequestAppListDT(int messageID)
		{
			RawDataTable dt = new RawDataTable(20, 0, 0);
			// AddMessageID places the message id in front of the table bytes.
			byte[] base_data = RawDataTable.AddMessageID(messageID, dt.mData);
			return base_data;
		}
		public byte[] MakeRequestAppListDT(int messageID, bool isSys)
		{
			// Type 34 asks for the system list and 35 for the user list.
			RawDataTable dt = new RawDataTable(isSys ? 34 : 35, 0, 0);
			byte[] base_data = RawDataTable.AddMessageID(messageID, dt.mData);
			return base_data;
		}
		#endregion
		#region Solve Data Block

		public AppsInfo SolveDataAppListDT(ref int messageID, byte[] data, ref bool isSys)
		{
			// The message id is stripped into messageID before the rest is parsed as a table.
			byte[] res_data = RawDataTable.CutMessageID(ref messageID, data);
			try
			{
				AppsInfo appsInfo = new AppsInfo();

				RawDataTable dt = new RawDataTable(res_data);
				// Only reply types 36 and 37 are accepted; 36 sets isSys, 37 clears it.
				if (dt.mType == 36 || dt.mType == 37)
				{
					// Row 0 holds the two counts; Convert.ToInt32 throws on non-numeric text, and
					// that exception is not caught here but passes to the caller.
					String sysappCount = dt.GetString(0, 0);
					string usrappCount = dt.GetString(0, 1);
					appsInfo.sysAppsNum = Convert.ToInt32(sysappCount);
					appsInfo.usrAppsNum = Convert.ToInt32(usrappCount);

					isSys = (dt.mType == 36) ? true : false;

					// Each row after the first is one app, so a table of 4 rows gives 3 apps in
					// apps[0] to apps[2].
					appsInfo.apps = new AppAttribute[dt.mRows - 1];
					for (int i = 1; i < dt.mRows; ++i)
					{
						appsInfo.apps[i-1] = new AppAttribute();
						appsInfo.apps[i - 1].iconData = dt.GetBytes(i, 0);
						appsInfo.apps[i - 1].appName = dt.GetString(i, 1);
						appsInfo.apps[i - 1].dataDir = dt.GetString(i, 2);
						appsInfo.apps[i - 1].packageName = dt.GetString(i, 3);
						appsInfo.apps[i - 1].versionName = dt.GetString(i, 4);
						appsInfo.apps[i - 1].versionCode = dt.GetString(i, 5);
						// Only the exact string "1" gives 1; anything else, including null, gives
						// 0.
						appsInfo.apps[i - 1].isSysPkg = (dt.GetString(i, 6) == "1") ? 1 : 0;
						appsInfo.apps[i - 1].pemissions = dt.GetString(i, 7);
						appsInfo.apps[i - 1].pkgSize = dt.GetString(i, 8);
						appsInfo.apps[i - 1].sourcePath = dt.GetString(i, 9);
                    }
					return appsInfo;
				}
				else
				{
					// Any other reply type returns null and leaves isSys as the caller passed it.
					LogEx.ERROR("[APP]", "Error: dt.type is not RawDataTable.DT_RESULTSYSAPPLIST or RawDataTable.DT_RESULTUSRAPPLIST");
					return null;
				}
			}
			catch (RawDataTableException ex)
			{
				LogEx.ERROR("[APP]", "[" + ex.ErrCode + "]" + ex.ErrMessage);
				return null;
			}
		}
		#endregion

        #region Realize AdapterParent

        public bool Init()
        {
            try
			{
				// A new connection is requested only when none is held, so calling Init again
				// keeps the same connection.
				if (tcpClient == null)
				{
					tcpClient = ConnectionMgr.GetInstance().GetConnection(this);
				}
                if (tcpClient != null)
                {
                    started = true;
                    return true;
                }
				return false;
            }
            catch (Exception excep)
            {
                LogEx.ERROR("[APP]", excep.Message);
                return false;
            }
            
        }

        /// <summary>
        /// Returns true when served from the cache, otherwise whatever Send returns; the reply then
        /// arrives through OnData.
        /// </summary>
        public bool GetAppList(Boolean isSys, GetAppListCallbackEx callback)
        {
            if (this.started)
            {
                // A null callback sends nothing and returns false.
                if (callback == null)
                {
                    return false;
                }
                else
                {
                    AppsInfo appsInfo = CacheAppsSyn.GetInstance().GetAppList(isSys);
					if (isSys)
					{
						// The callback is stored even on a cache hit, so a later reply for this
						// list also reaches it.
						this.sysAppListCallackEx = callback;
						if (appsInfo != null)
						{
							callback(null, appsInfo);
							return true;
						}
					}
					else
					{
						this.appListCallackEx = callback;
						if (appsInfo != null)
						{
							callback(null, appsInfo);
							return true;
						}
					}
					
                    // Every request uses message id 888; OnData reads the id back but does not
                    // route by it.
                    byte[] data = this.MakeRequestAppListDT(888, isSys);
					return tcpClient.Send(data);
                }
            }
            else
            {
                return false;
            }
        }

        public bool SyncAppList(GetAppListCallbackEx callback)
        {
            if (this.started)
            {
				// The cached user apps are cleared before the user list is requested through
				// GetAppList.
				CacheAppsSyn.GetInstance().ClearUserApps();
                return this.GetAppList(false, callback);
            }
            else
            {
                return false;
            }
        }
        
        #endregion
		

        #region Realize ITCPReceiver 接口

        public void OnData(byte[] data)
        {
            // Stays -1 until CutMessageID fills it.
            int id = -1;
			try
			{
				bool isSys = false;
				AppsInfo appArray = SolveDataAppListDT(ref id, data, ref isSys);
                // A null result means the reply failed to parse; isSys is still false unless the
                // reply type was read before the failure, so most errors go to the user-list
                // callback.
                if (appArray == null)
                {
					if (isSys && sysAppListCallackEx != null)
					{
						this.sysAppListCallackEx("Error", null);
					}
					else if (appListCallackEx!=null)
					{
						this.appListCallackEx("Error", null);
					}
					else
					{
                        // Caught by the handler below, so with no callback stored the only outcome
                        // is a log entry.
                        throw new InvalidOperationException("No app list callback");
					}
					return;
                }

                // The counts are logged and the list cached before any callback runs.
                UserLog.Data.AppLog appLog = UserLog.DataLogHelper.GenerateAppLog(appArray.sysAppsNum, appArray.usrAppsNum);
                UserActionLog.GetInstance().AddLog(new UserLog.LogDataItem(appLog.GetClassName(), JsonConvert.SerializeObject(appLog)));

				CacheAppsSyn.GetInstance().SetSysAppList(isSys, appArray);
				if (isSys && sysAppListCallackEx != null)
				{
					this.sysAppListCallackEx(null, appArray);
				}
				else if (appListCallackEx != null)
				{
					this.appListCallackEx(null, appArray);
				}
				else
				{
                    throw new InvalidOperationException("No app list callback");
				}
            }
            catch(Exception excep)

            {
				// Exceptions thrown by the callbacks themselves also end here and are only logged.
				LogEx.ERROR("[APP]", excep.Message);
			}
        }

        /// <summary>
        /// Every error code is turned into a ConnectionLostException for GlobalException; the code
        /// itself is ignored.
        /// </summary>
        public void OnError(int ErrorCode)
        {
            CoreUtils.Network.TCP.ConnectionLostException excep = new CoreUtils.Network.TCP.ConnectionLostException();
            GlobalException.GetInstance().Handle(excep);
        }

        #endregion

        #region 刷新用户设置

        public override void StopNetworkConnection()
        {
            try
			{
				// With no connection held this throws, and the exception goes to GlobalException.
				tcpClient.Stop();
			}
			catch (Exception excep)
			{
				GlobalException.GetInstance().Handle(excep);
			}
        }

        public override void ReconnectNetwork()
        {
            // The old connection is not stopped here; clearing the reference first makes Init ask
            // ConnectionMgr for a new one.
            tcpClient = null;
            started = false;
            this.Init();
        }


        public override void Refresh()
        {
            /* 刷新选项 */
            CacheAppsSyn.GetInstance().ClearCache();
        }

        #endregion

        /// <summary>
        /// 获取Android API
        /// </summary>
        /// <returns></returns>
        public int GetPhoneAPI()
        {
            return AdapterParent.apiValue;
        }
    }
}
