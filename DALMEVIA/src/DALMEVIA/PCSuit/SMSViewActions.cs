/*
 * Holds the action names of the SMS view as string constants, alongside those inherited from
 * View.Actions. Two pairs share a value: selectorcontactsearch with SMS_SELECTOR_CONTACT_SEARCH,
 * and sendercontactsearch with SMS_SENDER_CONTACT_SEARCH. A string comparison therefore cannot
 * tell the two names in either pair apart.
 */
namespace DALMEVIA.PCSuit {
    class SMSViewActions : DALMEVIA.PCSuit.View.Actions
    {
        public const string NOTIFICATION = "notification";
        public const string tcp_error = "tcp_error";
        public const string selectorcontactsearch = "selectorcontactsearch";
        public const string sendercontactsearch = "sendercontactsearch";
        public const string do_sendsms = "do_sendsms";

        public const string SEND_MESSAGE     = "sendmessage";
        public const string do_Cancel = "do_Cancel";        
        /// <summary>
        /// Deleting and sending each have their own progress action and cancel action.
        /// </summary>
        public const string SMS_DELETING_PROGRESS = "delprogress";
        public const string SMS_DELETING_CANCEL = "delcancel";
        public const string SMS_SENDING_PROGRESS = "sendprogress";
        public const string SMS_SENDING_CANCEL = "sendcancel";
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
        public const string SMS_CONTACT_ADD = "addcontact";
        public const string SMS_CONTACT_SHW = "showcontact";
        public const string SMS_SENDER_CONTACT_SEARCH = "sendercontactsearch";
        public const string SMS_SELECTOR_CONTACT_SEARCH = "selectorcontactsearch";
        public const string SMS_LOCAL_SENDER = "localsendsms";
        public const string SMS_RE_SENDER = "resendsms";
        public const string SMS_EXPORT = "exportsms";
        public const string SMS_PORTAL_RENDER = "renderportal";
        public const string SMS_SENDER_SHOW = "showsender";
        /// <summary>
        /// Paired names for entering and leaving a portal.
        /// </summary>
        public const string PORTAL_ENTER = "portalenter";
        public const string PORTAL_LEAVE = "portalleave";
        
    }
}
