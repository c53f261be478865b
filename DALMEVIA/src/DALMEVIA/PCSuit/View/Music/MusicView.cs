/*
 * Routes requests from the music web page to handlers by action name and sends every result back
 * as a command name, JSON text and an optional error code. Song-list commands go to the daemon
 * adapter, whose later answers arrive in OnMusicData, while import, playback and lyric/picture
 * actions go to their own handlers. OnMusicData and SendToPage both hand results to NotifyMainForm
 * with the single subscriber kept in EventHandler; the two internal answer methods at the end turn
 * such messages into Response JSON for ProcessResponse. A successful song-list load also refreshes
 * the song cache that DoSearchCore reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.Portal;
using App.Music.Commands;
using MusicBridge;
using MusicBridging;
using MusicSync;
using SongCaching;
using static DALMEVIA.PCSuit.MainForm;

namespace DALMEVIA.PCSuit.View.Music
{
    /// <summary>
    /// The music page (Music\music.html, page id "music"). Page requests arrive through
    /// RequestRouter as ProcessMusicRequest; the phone's song lists go through the daemon's JSON
    /// commands, imports through MusicImportManager, playback through MusicPlayController and
    /// lyrics/pictures through MusicDownloader. Every answer goes back through the main form
    /// (NotifyMainForm), whose CallbackRouter hands it to US8uNomJ1f, or to XHIu8A0REi when it
    /// carries an error code, on the UI thread.
    /// </summary>
    public class MusicView : WebView
    {
        /// <summary>
        /// Portal type key passed to every PortalManager call, so the page only ever lists, adds
        /// and deletes music portals.
        /// </summary>
        private const string PORTAL_TYPE = "music";

        /// <summary>
        /// The one subscriber is passed to every NotifyMainForm call in this class, so replacing it
        /// redirects all answers.
        /// </summary>
        private event MessageEventHandler EventHandler;
        /// <summary>
        /// Runs the list and song commands in ProcessMusicRequest; its answers come back through
        /// OnMusicData.
        /// </summary>
        private MusicCommandAdapter mDaemon;
        private MusicPlayController mPlayer;
        private MusicDownloader mLrcPic;
        /// <summary>
        /// A shared singleton holding the connection status that RetrieveData and Disconnect pass
        /// to SwitchMode.
        /// </summary>
        private readonly CacheMultiDeviceStatus mDeviceStatus = CacheMultiDeviceStatus.GetInstance();

        public MusicView(Panel f, MessageHandler h, JSExternalCall j, string p) : base(f, h, j, p)
        {
            InitializeView();
        }

        public MusicView(Panel f, MessageHandler h, JSExternalCall j, string p, bool retrieveDataNeeded) : base(f, h, j, p, retrieveDataNeeded)
        {
            InitializeView();
        }

        /// <summary>
        /// Called by both constructors. Assigning the import manager's callback replaces whatever
        /// was set before, so the most recently built view receives import reports.
        /// </summary>
        private void InitializeView()
        {
            mDaemon = new MusicCommandAdapter();
            mPlayer = new MusicPlayController(new CommandDelegates.CommandHandler(SendToPage), new JSONDataCallback(OnMusicData));
            mLrcPic = new MusicDownloader(new JSONDataCallback(OnMusicData));
            MusicImportManager.GetInstance().mJscallback = new CommandDelegates.CommandHandler(SendToPage);
        }

        /// <summary>
        /// Clears any earlier subscriber first, so only the latest handler stays attached.
        /// </summary>
        public override void SetEventHandler(MessageEventHandler handler)
        {
            EventHandler = null;
            EventHandler += handler;
        }

        /// <summary>
        /// Sends the config GUID and product version as one JSON object under M_SET_GUID, then the
        /// current connection mode, then the portal list.
        /// </summary>
        public override void RetrieveData()
        {
            GuidObject guid = new GuidObject();
            guid.guid = CoreUtils.Common.Config.GetGUIDValue();
            guid.version = Application.ProductVersion;
            SendToPage(MusicActions.M_SET_GUID, JsonConvert.SerializeObject(guid));
            SwitchMode(mDeviceStatus.GetConnectedStatus());
            ShowPortals();
        }

        public override void SynchronizeData()
        {
        }

        public override void PushDataToView()
        {
        }

        public override void Load()
        {
            try
            {
                // Path.Combine gives the page file path; if the Uri cannot be built, for example
                // from a relative path, the exception goes to GlobalException instead of the
                // caller.
                mBrowser.Url = new Uri(Path.Combine(mWebpath, @"Music\music.html"));
            }
            catch (Exception e)
            {
                GlobalException.GetInstance().Handle(e);
            }
        }

        public override void Refresh()
        {
        }

        public override void ProcessRequest(string action, string json)
        {
            ProcessMusicRequest(action, json);
        }

        /// <summary>
        /// A command from the main form (command line, portal links) runs like a page request.
        /// </summary>
        public void SendCommand(string cmd, string arg)
        {
            ProcessMusicRequest(cmd, arg);
        }

        public void HandlePortalRequest(string cmd, string arg)
        {
            ProcessMusicRequest(cmd, arg);
        }

        public void CallJS(string method, string arg)
        {
            CallJS(method, new string[] { arg });
        }

        /// <summary>
        /// Every caller (page, main form, portal links) lands here, so adding an action only needs
        /// a new case.
        /// </summary>
        public void ProcessMusicRequest(string action, string json)
        {
            LogEx.TRACE("[Music]", "ProcessMusicRequest " + action);
            switch (action)
            {
                case MusicActions.M_INIT:
                case MusicActions.M_JSINIT:
                case MusicActions.M_FINISHINIT:
                case MusicActions.SHOW_LIST:
                case MusicActions.INSERT_LIST:
                case MusicActions.DELETE_LIST:
                case MusicActions.UPDATE_LIST:
                case MusicActions.INSERT_SONG:
                case MusicActions.DELETE_SONG:
                case MusicActions.REMOVE_SONG:
                case MusicActions.UPDATE_SONG:
                case MusicActions.ADDTO_LIST:
                case MusicActions.ADD_FAV:
                case MusicActions.REMOVE_FAV:
                case MusicActions.CDCARD_INFO:
                case MusicActions.RINGTONE_SET:
                    // Null or empty JSON is sent as EMPTY_JSON. When the daemon refuses the
                    // command, the page at once gets that action back with EMPTY_JSON and error
                    // code "-1"; otherwise the answer arrives later through OnMusicData.
                    if (!mDaemon.ExecuteJsonCmd(action, string.IsNullOrEmpty(json) ? MusicActions.EMPTY_JSON : json, new JSONDataCallback(OnMusicData)))
                    {
                        NotifyMainForm(this, EventHandler, action, MusicActions.EMPTY_JSON, "-1");
                    }
                    break;
                case MusicActions.M_QUERY:
                case MusicActions.M_REFRESH:
                    // Query and refresh reuse M_INIT with the same JSON, so they take the daemon
                    // branch above and refresh the song cache in the same way.
                    ProcessMusicRequest(MusicActions.M_INIT, json);
                    break;
                case MusicActions.IMPORT_LOCAL_SHOW:
                case MusicActions.IMPORT_LOCAL_DIR:
                case MusicActions.IMPORT_LOCAL_FILE:
                case MusicActions.IMPORT_LOCAL_DELETE:
                case MusicActions.IMPORT_LOCAL_CLEAR:
                case MusicActions.IMPORT_LOCAL_START:
                case MusicActions.IMPORT_LOCAL_QUIT:
                case MusicActions.TASKVIEW_LOCAL_RETRY:
                case MusicActions.TASKVIEW_LOCAL_DELETE:
                    // These actions are forwarded with their own names and unchanged JSON.
                    MusicImportManager.GetInstance().DispatchLocalImportAction(action, json);
                    break;
                case MusicActions.SELECT_DIR:
                    // The two picker actions are renamed to their import counterparts, so the
                    // import manager sees only the IMPORT_LOCAL names.
                    MusicImportManager.GetInstance().DispatchLocalImportAction(MusicActions.IMPORT_LOCAL_DIR, json);
                    break;
                case MusicActions.SELECT_FILE:
                    MusicImportManager.GetInstance().DispatchLocalImportAction(MusicActions.IMPORT_LOCAL_FILE, json);
                    break;
                case MusicActions.IMPORT_INTERNET_SHOW:
                case MusicActions.IMPORT_INTERNET_SEARCH:
                case MusicActions.IMPORT_INTERNET_SEARCH_SELECT:
                case MusicActions.IMPORT_INTERNET_SEARCH_QUIT:
                case MusicActions.IMPORT_INTERNET_DELETE:
                case MusicActions.IMPORT_INTERNET_CLEAR:
                case MusicActions.IMPORT_INTERNET_START:
                case MusicActions.IMPORT_INTERNET_QUIT:
                case MusicActions.PORTAL_MUSIC_URL:
                case MusicActions.PORTAL_MUSIC_URL_ARRAY:
                case MusicActions.PORTAL_MUSIC_SEARCH:
                case MusicActions.TASKVIEW_INTERNET_RETRY:
                case MusicActions.TASKVIEW_INTERNET_DELETE:
                    // Internet imports and portal URL or search requests all go to the import
                    // manager's Internet dispatcher.
                    MusicImportManager.GetInstance().DispatchInternetImportAction(action, json);
                    break;
                case MusicActions.PLAY_SONG:
                    mPlayer.PullSong(action, json);
                    break;
                case MusicActions.PLAY_LOCAL:
                    mPlayer.PlayLocalSong(action, json);
                    break;
                case MusicActions.STOP_SONG:
                    // The transfer is stopped before playback, so both stop for this one action.
                    mPlayer.StopTransfer(action, json);
                    mPlayer.StopPlayback();
                    break;
                case MusicActions.SET_VOLUME:
                    mPlayer.SetVolume(action, json);
                    break;
                case MusicActions.GET_VOLUME:
                    mPlayer.GetVolume(action, json);
                    break;
                case MusicActions.SET_PLAYPOS:
                    mPlayer.SetPosition(action, json);
                    break;
                case MusicActions.GET_PLAYPOS:
                    mPlayer.GetPosition(action, json);
                    break;
                case MusicActions.ARTIST_PIC:
                    mLrcPic.GetArtistPic(action, json);
                    break;
                case MusicActions.SHOW_LRCPIC:
                    mLrcPic.ShowLrcPic(action, json);
                    break;
                case MusicActions.BATCH_LRCPIC:
                    mLrcPic.GetBatchLrcPic(action, json);
                    break;
                case MusicActions.BATCH_LRCPIC_CANCEL:
                    mLrcPic.GetBatchLrcPicCancel(action, json);
                    break;
                case MusicActions.COPY_LRC:
                    // The request text itself is copied as it is, without JSON parsing.
                    CopyText(json);
                    break;
                case MusicActions.SEARCH_LOCAL:
                    DoSearch(json);
                    break;
                case MusicActions.M_SHOW_PORTAL:
                    ShowPortals();
                    break;
                case MusicActions.PORTAL_LIST_ADD:
                    AddPortal(json);
                    break;
                case MusicActions.PORTAL_LIST_DELETE:
                    DeletePortal(json);
                    break;
                default:
                    // Unknown actions are only traced; the page gets no answer for them.
                    LogEx.TRACE("[Music]", "unhandled music request " + action);
                    break;
            }
        }

        /// <summary>
        /// Page search box: the matching songs of the phone's list held in SongCache.
        /// </summary>
        public override void DoSearchCore(string key)
        {
            // A null cache sends an empty list. A null or empty key matches every song, and
            // matches keep cache order; for example key "lo" matches a title "Hello" because case
            // is ignored.
            List<Song> result = new List<Song>();
            List<Song> cache = SongCache.GetInstance().Cache;
            if (cache != null)
            {
                foreach (Song song in cache)
                {
                    if (string.IsNullOrEmpty(key) || Contains(song.title, key) || Contains(song.artist, key) || Contains(song.album, key))
                    {
                        result.Add(song);
                    }
                }
            }
            SendToPage(MusicActions.SEARCH_RESULT, JsonConvert.SerializeObject(result));
        }

        private static bool Contains(string text, string key)
        {
            // A null field never matches. The key is never null here, because IsNullOrEmpty in the
            // caller short-circuits first.
            return text != null && text.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public override void Disconnect()
        {
            // Playback stops first, then the page is switched to the mode from the shared status.
            mPlayer.StopPlayback();
            SwitchMode(mDeviceStatus.GetConnectedStatus());
        }

        public override void Quit()
        {
            mPlayer.StopPlayback();
            // Releases the shared import manager as well as stopping playback.
            MusicImportManager.GetInstance().Release();
        }

        public override void DoSwitchMode(DeviceConnectionStatus mode)
        {
            // Any status other than Connected counts as disconnected.
            bool connected = mode == DeviceConnectionStatus.Connected;
            // The page gets {"connected":true} or {"connected":false}; only the connected case
            // reloads the song lists through M_INIT with EMPTY_JSON.
            SendToPage("switchmode", JsonConvert.SerializeObject(new { connected = connected }));
            if (connected)
            {
                ProcessMusicRequest(MusicActions.M_INIT, MusicActions.EMPTY_JSON);
            }
        }

        #region portal
        private void ShowPortals()
        {
            List<PortalCategory> categories;
            // The categories from the remote list are wrapped in a PortalObject and sent under
            // M_SHOW_PORTAL.
            PortalManager.GetInstance().GetRemotePortalList(PORTAL_TYPE, out categories);
            PortalObject portals = new PortalObject();
            portals.list = categories;
            SendToPage(MusicActions.M_SHOW_PORTAL, JsonConvert.SerializeObject(portals));
        }

        public void AddPortal(string json)
        {
            try
            {
                // Bad JSON throws here and is passed to GlobalException, so the page gets no
                // answer.
                PortalItem item = JsonConvert.DeserializeObject<PortalItem>(json);
                List<PortalItem> local = new List<PortalItem>();
                // AddLocalPortal needs the type's table loaded first.
                PortalManager.GetInstance().GetLocalPortalList(PORTAL_TYPE, ref local);
                // The page is refreshed only when the add reports a positive result; otherwise
                // nothing is sent.
                if (PortalManager.GetInstance().AddLocalPortal(PORTAL_TYPE, item) > 0)
                {
                    ShowPortals();
                }
            }
            catch (Exception ex)
            {
                GlobalException.GetInstance().Handle(ex);
            }
        }

        public void DeletePortal(string json)
        {
            try
            {
                PortalItem item = JsonConvert.DeserializeObject<PortalItem>(json);
                List<PortalItem> local = new List<PortalItem>();
                PortalManager.GetInstance().GetLocalPortalList(PORTAL_TYPE, ref local);
                // Same pattern as AddPortal: the table is loaded, the item deleted, and the list
                // resent only on a positive result.
                if (PortalManager.GetInstance().DelLocalPortal(PORTAL_TYPE, item) > 0)
                {
                    ShowPortals();
                }
            }
            catch (Exception ex)
            {
                GlobalException.GetInstance().Handle(ex);
            }
        }
        #endregion

        #region answers
        private void CopyText(string text)
        {
            // The clipboard needs an STA thread; page requests run on pool threads.
            Thread t = new Thread(() => Clipboard.SetText(text ?? string.Empty));
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            // Join holds the caller until the clipboard copy has finished, so the copy is done
            // when CopyText returns.
            t.Join();
        }

        /// <summary>
        /// Importers and the player report by name and JSON text.
        /// </summary>
        private void SendToPage(string cmd, string json)
        {
            // A null error code sends the message down the normal answer path.
            NotifyMainForm(this, EventHandler, cmd, json, null);
        }

        /// <summary>
        /// Daemon answers and player/lyric results; a non-zero code goes the error way. The
        /// phone's song list is kept in SongCache for the search engines.
        /// </summary>
        private void OnMusicData(string cmd, int errcode, string json)
        {
            // Only a successful M_INIT with JSON text refreshes the cache. A parse failure is only
            // logged, and the answer is still forwarded below.
            if (errcode == 0 && cmd == MusicActions.M_INIT && !string.IsNullOrEmpty(json))
            {
                try
                {
                    MusicObject music = JsonConvert.DeserializeObject<MusicObject>(json);
                    if (music != null)
                    {
                        SongCache.GetInstance().RefreshSongs(music.songs);
                    }
                }
                catch (Exception ex)
                {
                    LogEx.WARN("[Music]", "music list not read: " + ex.Message);
                }
            }
            // A zero code becomes null; any other code is sent as its decimal text, for example 3
            // becomes "3".
            NotifyMainForm(this, EventHandler, cmd, json, errcode == 0 ? null : errcode.ToString());
        }

        /// <summary>
        /// Normal answer (CallbackRouter, UI thread): passed to the page.
        /// </summary>
        internal void US8uNomJ1f(CallbackMessageEventArgs args)
        {
            // The operation and the message text converted by Response.ToContent are serialized
            // into a normal Response and handed to ProcessResponse.
            ProcessResponse(JsonConvert.SerializeObject(Response.CreateNormalResponse(args.Operation, Response.ToContent(args.Arg))));
        }

        /// <summary>
        /// Answer with an error code (CallbackRouter, UI thread).
        /// </summary>
        internal void XHIu8A0REi(CallbackMessageEventArgs args)
        {
            // Same as the normal answer, but the Response also carries the error code.
            ProcessResponse(JsonConvert.SerializeObject(Response.CreateErrorResponse(args.Operation, args.ErrCode, Response.ToContent(args.Arg))));
        }

        #endregion
    }
}
