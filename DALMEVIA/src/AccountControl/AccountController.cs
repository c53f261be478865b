/*
 * Keeps one shared controller for the account dialog and the signed-in user. It opens a modal
 * AccountForm for login, logout, register and callback requests coming from page script, and
 * passes any other operation to the form that is already open. It restores a saved account from
 * user settings and checks it online on a background thread. It pushes the current user's name and
 * auth to the app view. AccountRequestUtility.CurrentUser is the shared state, and the stored
 * eventHandler is what the background check uses to report "accupdate" or "logout".
 */
using System;
using System.Windows.Forms;
using CoreUtils.Common;
using Newtonsoft.Json;
using System.Web;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.View.Account;
using DALMEVIA.PCSuit.Network.Account;
using System.Threading;

namespace AccountControl
{
    class AccountController
    {
        /// <summary>
        /// The most recently opened form. Operations this class does not recognise are forwarded to
        /// it as long as it has not been disposed.
        /// </summary>
        private AccountForm mAccountForm;

        private static AccountController mInstance;

        /// <summary>
        /// Replaced on every HandleExternalCall, so the background refresh reports to whichever
        /// handler arrived last. If it is null, the refresh still clears the session but raises no
        /// event.
        /// </summary>
        private DALMEVIA.PCSuit.MainForm.MessageHandler eventHandler;

        /// <summary>
        /// Creates the controller on the first call and returns that same instance on every later
        /// call.
        /// </summary>
        public static AccountController GetInstance()
        {
            if ( mInstance == null )
            {
                mInstance = new AccountController();
            }
            return mInstance;
        }

        public void SetEventHandler( DALMEVIA.PCSuit.MainForm.MessageHandler b )
        {
            eventHandler = b;
        }

        public void HandleExternalCall( String operation, String json, DALMEVIA.PCSuit.MainForm.MessageHandler eventHandler, DALMEVIA.PCSuit.MainForm.JSExternalCall jsCaller )
        {
            this.eventHandler = eventHandler;
            // Routes the request by its operation name. A name that matches no branch is treated
            // as a message for the open form.
            if ( "accountcallback".Equals( operation ) )
            {

                try
                {
                    // Any exception is swallowed by the empty catch below, including a JSON parse
                    // failure and anything thrown while the dialog is shown, so a bad callback
                    // opens nothing.
                    AccountCallbackItem callbackItem = JsonConvert.DeserializeObject<AccountCallbackItem>( json );
                    if ( callbackItem != null )
                    {

                        // A BINDSINA callback opens the dialog only when a user with a member
                        // record is signed in and activesina is not "1". For example, activesina
                        // "1", or no signed-in user, means nothing is shown. Every other callback
                        // type always opens the dialog.
                        if ( !"BINDSINA".Equals( callbackItem.type ) || ( AccountRequestUtility.CurrentUser != null && AccountRequestUtility.CurrentUser.member != null && !"1".Equals( AccountRequestUtility.CurrentUser.member.activesina ) ) )
                        {
                             PopAccountForm(eventHandler ,jsCaller, callbackItem );
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            else if ( "login".Equals( operation ) )
            {
                this.PopAccountForm(eventHandler,jsCaller, new AccountCallbackItem() { type = "LOGIN" } );
            }
            else if ( "logoutshow".Equals( operation ) )
            {
                this.PopAccountForm( eventHandler, jsCaller, new AccountCallbackItem() { type = "LOGOUT" } );
            }
            else if ( "register".Equals( operation ) )
            {
                this.PopAccountForm( eventHandler, jsCaller, new AccountCallbackItem() { type = "REGISTER" } );
            }
            else
            {
                if ( mAccountForm != null && !mAccountForm.IsDisposed )
                {
                    mAccountForm.ExternalCall( operation, json );
                }
            }
        }

        private void PopAccountForm(DALMEVIA.PCSuit.MainForm.MessageHandler _MessageHandler, DALMEVIA.PCSuit.MainForm.JSExternalCall _JSCaller, AccountCallbackItem callbackItem )
        {
            mAccountForm = new AccountForm( _MessageHandler, _JSCaller, callbackItem );
            // ShowDialog blocks until the form closes, so HandleExternalCall does not return
            // before then.
            mAccountForm.ShowDialog();
        }

        /// <summary>
        /// Does nothing without an AppView. Otherwise it sends a "setuser" response whose name and
        /// auth default to empty strings, so after a logout the view receives blanks.
        /// </summary>
        public void SetUser()
        {
            if ( ViewFactory.AppView != null )
            {
                UserObj userObj = new UserObj();
                userObj.name = string.Empty;
                userObj.auth = string.Empty;
                if ( AccountRequestUtility.CurrentUser != null )
                {
                    userObj.auth = AccountRequestUtility.CurrentUser.auth;
                    if ( AccountRequestUtility.CurrentUser.member != null )
                    {
                        // The username is URL-encoded before it is sent; for example, "a b"
                        // becomes "a+b".
                        userObj.name = HttpUtility.UrlEncode( AccountRequestUtility.CurrentUser.member.username ?? string.Empty );
                    }
                }
               

                ViewFactory.AppView.ProcessResponse( DALMEVIA.PCSuit.View.Response.CreateNormalResponse( "setuser", userObj ) );

            }
        }

        /// <summary>
        /// Returns null when nothing is stored, when the stored account has no member, or on any
        /// exception, such as malformed JSON. Only a member-bearing account becomes CurrentUser,
        /// and its online check starts before the method returns.
        /// </summary>
        public WdAccountInfo RestoreSavedUser()
        {
            try
            {
                string accountInfoStr = UserSettings.GetKeyValue( UserSettings.Type.NorvitecAccount );
                if ( accountInfoStr == null )
                {
                    return null;
                }
                WdAccountInfo accountInfo = JsonConvert.DeserializeObject<WdAccountInfo>( accountInfoStr );
                if ( accountInfo.member == null )
                {
                    AccountRequestUtility.CurrentUser = null;
                    return null;
                }
                else
                {
                    AccountRequestUtility.CurrentUser = accountInfo;
                    // A background thread does not keep the process alive at exit, and the caller
                    // gets the cached user without waiting for the network.
                    new Thread( new ParameterizedThreadStart( refreshUser ) ) { IsBackground = true }.Start();
                    return AccountRequestUtility.CurrentUser;
                }
            } catch ( Exception )
            {
            }
            return null;
            
        }

        /// <summary>
        /// Runs on the worker thread and raises eventHandler from that thread. If Online returns
        /// false, nothing changes. If it returns true and hands back info while the current user
        /// still has a member, "accupdate" is raised with the username; any other result ends the
        /// session. The returned info is only checked for null and is not stored.
        /// </summary>
        private void refreshUser( object state )
        {
            WdAccountInfo accountInfo;
            if ( AccountRequestUtility.CurrentUser != null && AccountRequestUtility.Online( "fenvilia_auth=" + AccountRequestUtility.CurrentUser.auth, out accountInfo ) )
            {
                if ( accountInfo != null && AccountRequestUtility.CurrentUser != null && AccountRequestUtility.CurrentUser.member != null )
                {
                    if ( eventHandler != null )
                    {
                        eventHandler( new DALMEVIA.PCSuit.CallbackMessageEventArgs( null ) { Operation = "accupdate", Arg = AccountRequestUtility.CurrentUser.member.username } );
                    }
                }
                else
                {
                    ClearUserSession();
                    if ( eventHandler != null )
                    {
                        eventHandler( new DALMEVIA.PCSuit.CallbackMessageEventArgs( null ) { Operation = "logout" } );
                    }
                }
            }
        }

        /// <summary>
        /// The order matters. The stored account and CurrentUser are cleared before SetUser runs,
        /// so the view receives empty name and auth.
        /// </summary>
        public void ClearUserSession()
        {
            UserSettings.SetKeyValue( UserSettings.Type.NorvitecAccount, null );
            AccountRequestUtility.CurrentUser = null;
            DALMEVIA.PCSuit.Model.App.AppMarketHelper.ClearUeserCommentCache();
            SetUser();
        }
    }
}
