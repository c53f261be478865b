/*
 * Holds string action names as public constants on a class derived from Actions. They cover
 * groups, contact summaries, contact details and items, photos, contact SMS, import and export,
 * SNS accounts and bindings, and progress and refresh. Every value is a lower-case word with no
 * spaces, and each value is distinct, so the value alone identifies its constant.
 */
using CoreUtils.Common;

namespace DALMEVIA.PCSuit.View.Contacts
{
    public class ContactActions : Actions
    {
        //联系人管理协议
        public const string GROUP_ADD = "addgroup";
        /// <summary>
        /// Const strings are copied into each assembly that uses them at compile time, so a changed
        /// value reaches those callers only after they are rebuilt.
        /// </summary>
        public const string GROUP_EDT = "editgroup";
        public const string GROUP_DEL = "deletegroup";
        public const string GROUP_SHW = "showgroups";
        public const string ACCOUNT_SHOW = "showaccount";

        public const string CONTACTSUMMARY_GROUP = "groupcontactsummarys";
        public const string CONTACTSUMMARY_REMOVE_GROUP = "removegroupcontactsummarys";
        public const string CONTACTSUMMARY_STAR = "starcontactsummary";
        public const string CONTACTSUMMARY_DEL = "deletecontactsummary";
        public const string CONTACTSUMMARY_SHW = "showcontactsummarys";
        public const string CONTACTSUMMARY_SEARCH = "searchcontactsummarys";
        public const string CONTACTSUMMARY_REFRESH = "refreshcontactsummarys";
        public const string CONTACTDETAILLIST_GET = "getcontactdetaillist";
        public const string CONTACT_ADD = "addcontact";
        public const string CONTACT_DEL = "deletecontact";
        public const string CONTACT_SHW = "showcontact";
        public const string CONTACT_EDT = "editcontact";
        public const string CONTACT_ITEM_EDT = "editcontactitem";
        public const string CONTACT_ITEM_DEL = "deletecontactitem";
        public const string SELECT_PHOTO = "selectphoto";
        public const string EDIT_PHOTO = "editphoto";
        public const string CONTACT_SMS_SHW = "showcontactsms";
        public const string SMS_LOCAL_SENDER = "localsendsms";    
        public const string CONTACT_SMS_SETFlAG = "setflagcontactsms";
        public const string CONTACT_SMS_DEL = "deletecontactsms";
        public const string CONTACT_SMS_SENDINGPROGRESS = "sendingprogress";
        public const string CONTACT_SMS_DELETINGPROGRESS = "deletingprogress";
        /// <summary>
        /// SMS_SENDING_CANCEL, CONTACT_IMPORT_CANCEL, CONTACT_IMPORT_OUTLOOK_GMAIL_CANCEL and
        /// PROGRESS_CANCEL each hold a different string, so the cancel actions cannot be confused
        /// by value.
        /// </summary>
        public const string SMS_SENDING_CANCEL = "sendcancel";
        public const string CONTACT_SET_RINGTONE = "setcontactringtone";
        public const string CONTACTEDITOR_ADD = "addcontacteditor";
        public const string CONTACTEDITOR_SHW = "showcontacteditor";
        /// <summary>
        /// The import group has one action per import source, plus two separate import steps
        /// (SENDDATA and ADDTOPHONE) with values of their own.
        /// </summary>
        public const string CONTACT_IMPORT_FILE = "contactimportfile";
        public const string CONTACT_IMPORT_OUTLOOK = "contactimportoutlook";
        public const string CONTACT_IMPORT_GMAIL = "contactimportgmail";
        public const string CONTACT_IMPORT_SENDDATA = "contactimportsenddata";
        public const string CONTACT_IMPORT_ADDTOPHONE = "contactimportaddtophone";
        public const string CONTACT_EXPORT = "contactexport";
        public const string CONTACT_IMPORT_CANCEL = "cancelimportprogress";
        public const string CONTACT_IMPORT_OUTLOOK_GMAIL_CANCEL = "outlookgmailcancel";
        public const string LOAD_SMS_VIEW = "loadsmsview";
        public const string SNS_REFRESHSNS = "refreshsns";
        public const string SNS_GETACCOUNTS = "getaccounts";
        public const string SNS_GETFRIENDS = "getfriends";
        public const string SNS_GETBINDINGS = "getbindings";
        public const string SNS_EDITBINDINGS = "editbindings";
        public const string SNS_AUTOBIND = "autobind";
        public const string CONTACT_PROGRESS_SHW = "contactprogressshow";
        public const string PROGRESS_CANCEL = "progresscancel";
        public const string START_REFRESH = "startrefresh";
        public const string FINISH_REFRESH = "finishrefresh";
        public const string CONTACT_SHOW_PHOTO = "showcontactphoto";
        public const string CONTACT_MOVE_ACCOUNT_GROUP = "moveaccountgroup";
    }
}
