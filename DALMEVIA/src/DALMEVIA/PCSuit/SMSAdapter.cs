/*
 * Declares SMS query states, callback types and the system notification interface. QuerySmsState
 * has four states from AllReady to NotSet, and CACHE_STATUS_ALREADY shares AllReady's value 0.
 * SendSMSCallBack has the shape SMSSendTask's callback matches, where a null error string means
 * the send worked.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DALMEVIA.PCSuit.View.TaskViewer;
using CoreUtils.Common;
using Newtonsoft.Json.Linq;
using CoreUtils.Network.TCP;
using System.Data.SqlClient;
using DALMEVIA.PCSuit.UserLog;
using DALMEVIA.PCSuit.Model;
using DALMEVIA.PCSuit.UserLog.Data;
using Newtonsoft.Json;

namespace DALMEVIA.PCSuit
{
	public enum QuerySmsState
	{
		AllReady,
		FirstPartReady,
		StillQuerying,
		NotSet,
		CACHE_STATUS_ALREADY = AllReady
	}

	public delegate void GetSMSCallback(string errorMessage, List<SMS> smsList, QuerySmsState state);
	public delegate void SendSMSCallBack(SMS sentSMS, string errorCode);
	public delegate void BatcheDeleteSMSCallBack(bool isCancel, string errorCode);
	public delegate void NormalSMSCallBack(string errorCode);
	public delegate void NormalSystemNotificationCallBack(SystemNotification message);
	public delegate void SMSProgressCallback(DALMEVIA.PCSuit.View.TaskViewer.TasksData progress);

	interface ISystemNotification
	{
		bool SendSystemNotification(NormalSystemNotificationCallBack func);
	}
}
