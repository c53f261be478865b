/*
 * Shows account pages in a web view and handles actions sent back by page script. A "userinfo"
 * action signs the user in, "rememberauth" decides whether the next sign-in is saved, and "logout"
 * ends the session. The data-sync overrides do nothing. The type given at construction changes the
 * "userinfo" handling for the BINDSINA flow. UserObj is the payload SetUser sends, and
 * AccountCallbackItem describes which dialog to open.
 */
using System;
using System.Windows.Forms;

using WebKit;
using CoreUtils.Common;
using Newtonsoft.Json;
using System.Web;
using DALMEVIA.PCSuit.Network.Account;
namespace DALMEVIA.PCSuit.View.Account
{
    public class AccountView : WebView
    {
        /// <summary>
        /// False by default. It is set by a "rememberauth" request, which must arrive before
        /// "userinfo" for the account to be saved.
        /// </summary>
        private bool mRemberAuth = false;
        /// <summary>
        /// Only the four-argument constructor sets this; the other constructor leaves it null.
        /// </summary>
        private String type;
        private MessageEventHandler mEventHandler;

        public AccountView( Panel f, MainForm.MessageHandler h, MainForm.JSExternalCall j ,string type )
            : base( f, h, j, null )
        {
            this.type = type;
        }

        public AccountView(Panel f, MainForm.MessageHandler h, MainForm.JSExternalCall j, string p, bool retrieveDataNeeded)
            : base( f, h, j, p, retrieveDataNeeded )
        {
        }

        public void OpenPage( String url )
        {
            this.mBrowser.Navigate( url );
            this.Show();

        }


        /// <summary>
        /// Clears any earlier subscriber first, so only the latest handler receives notifications.
        /// </summary>
        public override void SetEventHandler( MessageEventHandler handler )
        {
            this.mEventHandler = null;
            this.mEventHandler += handler;
        }

        public override void RetrieveData()
        {
            //do nothing
        }

        public override void SynchronizeData()
        {
            //do nothing
        }

        public override void PushDataToView()
        {
            //do nothing
        }

        public override void Load()
        {
        }

        public override void Refresh()
        {

        }

        public override void ProcessRequest( string action, string json )
        {
            switch ( action )
            {
                case "userinfo":
                    // GerUserInfo returns null for malformed JSON, and an account without a member
                    // record is ignored.
                    WdAccountInfo info = GerUserInfo( json );
                    if ( info != null && info.member != null )
                    {
                        // In the binding flow, CurrentUser is only replaced: nothing is saved, the
                        // main form is not notified, and the view is not updated.
                        if ( "BINDSINA".Equals( type ) )
                        {
                            DALMEVIA.PCSuit.Network.Account.AccountRequestUtility.CurrentUser = info;
                            return;
                        }

                        if( mRemberAuth )
                        {
                            // Stores the account as JSON under the same key that RestoreSavedUser
                            // reads at the next start.
                            UserSettings.SetKeyValue( UserSettings.Type.NorvitecAccount, JsonConvert.SerializeObject( info ) );
                        }

                        NotifyMainForm( this, mEventHandler, "login", info.member.username, null );
                        // CurrentUser is assigned before SetUser so the view receives the new name
                        // and auth.
                        DALMEVIA.PCSuit.Network.Account.AccountRequestUtility.CurrentUser = info;
                        AccountControl.AccountController.GetInstance().SetUser();
                    }
                    break;
                case "rememberauth":
                    // Only the exact string "1" turns remembering on; any other value, including
                    // null, turns it off.
                    if ( "1".Equals( json ) )
                    {
                        mRemberAuth = true;
                    }
                    else
                    {
                        mRemberAuth = false;
                    }
                    break;
                case "logout":
                    // The session is cleared first, which also sends blank user data to the view,
                    // and then the main form is told about the logout.
                    AccountControl.AccountController.GetInstance().ClearUserSession();
                    NotifyMainForm( this, mEventHandler, "logout", null, null );
                    break;

                default:
                    break;
            }

        }

        public override void ProcessResponse( string json )
        {
        }

        public override void DoSwitchMode( DALMEVIA.PCSuit.Network.ConnectionService.DeviceConnectionStatus mode )
        {
        }

        /// <summary>
        /// Logs the error and returns null instead of throwing when the JSON cannot be parsed.
        /// </summary>
        private WdAccountInfo GerUserInfo( String json )
        {
            try
            {
                WdAccountInfo info = JsonConvert.DeserializeObject<WdAccountInfo>( json );
                return info;
            }
            catch ( Exception ex )
            {
                LogEx.ERROR( "[Account]", "GerUserInfo Error" + ex.Message );
            }
            return null;
        }
    }


    /// <summary>
    /// The "setuser" payload. The name is URL-encoded and is empty when no user is signed in.
    /// </summary>
    public class UserObj
    {
        public string name;
        public string auth;
    }

    /// <summary>
    /// Tells AccountForm which flow to open. The type holds one of the CallbackType values.
    /// </summary>
    public class AccountCallbackItem
    {
        public string type;
        public string detail;
        public class CallbackType
        {
            public const string LOGIN = "LOGIN";

            public const string LOGOUT = "LOGOUT";

            public const string BINDSINA = "BINDSINA";

            public const string REGISTER = "REGISTER";
        }
    }
}
