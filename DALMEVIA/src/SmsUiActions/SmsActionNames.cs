/*
 * Defines the string names of SMS page actions as constants on a subclass of Actions, grouped by
 * contact, progress and page events. The class has no code of its own.
 */
using System.Windows.Forms;
using DALMEVIA.PCSuit.View;
using CoreUtils.Common;
using DALMEVIA.PCSuit;

namespace SmsUiActions
{
	class SmsActionNames:Actions
	{
        public const string SMS_BATCHSEND_TIPS = "batchsendtips";
        public const string SMS_BATCHSEND_SETTING = "batchsendsetting";
        public const string NOTIFICATION = "notification";
        public const string tcp_error = "tcp_error";
        /// <summary>
        /// This value and sendercontactsearch below equal SMS_SELECTOR_CONTACT_SEARCH and
        /// SMS_SENDER_CONTACT_SEARCH, so either constant of each pair names the same action.
        /// </summary>
        public const string selectorcontactsearch = "selectorcontactsearch";
        public const string sendercontactsearch = "sendercontactsearch";
        public const string do_sendsms = "do_sendsms";        
        public const string SEND_MESSAGE = "sendmessage";
        public const string do_Cancel = "do_Cancel";

        #region sms contact

        public const string SMS_CONTACT_ADD = "addcontact";
        public const string SMS_CONTACT_SHW = "showcontact";
        public const string SMS_CONTACT_LOAD_FINISHED = "loadcontactfinished";

        #endregion


        #region progress
        public const string SMS_DELETING_PROGRESS = "delprogress";
        public const string SMS_DELETING_CANCEL = "delcancel";
        public const string SMS_SENDING_PROGRESS = "sendprogress";
        public const string SMS_SENDING_CANCEL = "sendcancel";
        #endregion

        public const string SMS_INIT = "initsms";
        public const string SMS_SHW = "showsms";
		public const string SMS_GROUP_SHW = "showgroup";	
		public const string SMS_DEL = "delsms";
		public const string SMS_READ = "readsms";
		public const string SMS_UNREAD = "unreadsms";
		public const string SMS_SEND = "sendsms";
		public const string SMS_SEND_REFRESH = "sendrefreshsms";
		public const string SMS_REFRESH = "refreshsms";
		public const string SMS_INCOMING = "incomingsms";	
      	public const string SMS_SEARCH = "searchsms";
		/// <summary>
		/// Same string as sendercontactsearch above.
		/// </summary>
		public const string SMS_SENDER_CONTACT_SEARCH = "sendercontactsearch";
		public const string SMS_SELECTOR_CONTACT_SEARCH = "selectorcontactsearch";
		public const string SMS_LOCAL_SENDER="localsendsms";
		public const string SMS_RE_SENDER = "resendsms";
		public const string SMS_EXPORT="exportsms";
		public const string SMS_PORTAL_RENDER = "renderportal";
		public const string SMS_SENDER_SHOW = "showsender";

        public const string PORTAL_ENTER = "portalenter";
        public const string PORTAL_LEAVE = "portalleave";

        public const string SMS_UNSENT_SHOW = "smsunsentshow";
        public const string MMS_PHONE_SHOW = "phonemmsshow";
	}
}
