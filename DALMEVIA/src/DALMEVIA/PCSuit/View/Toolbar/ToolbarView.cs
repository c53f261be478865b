/*
 * Hosts the toolbar HTML page in the base WebView's browser and passes the page's requests to a
 * toolbar implementation. Load points the browser at Toolbar\toolbar.html under mWebpath. When the
 * page later sends an action, ProcessRequest deserializes a ToolbarButtons value from the JSON for
 * button clicks and hands it to IToolbarImp.OnButtonClick, and ignores drags and unknown actions.
 * SetToolbarInteraceImpl has to be called before clicks arrive, or they are dropped. The data-sync
 * and mode-switch hooks of the base class do nothing here.
 */
using System;
using System.Windows.Forms;
using MainForm = DALMEVIA.PCSuit.MainForm;
using CoreUtils.Common;
using System.IO;
using Newtonsoft.Json;
using DALMEVIA.PCSuit.Network;

namespace DALMEVIA.PCSuit.View.Toolbar
{
    public class ToolbarView : WebView
    {
        private IToolbarImp mToolbarImp;
        public ToolbarView(Panel f, MainForm.MessageHandler h, 
            MainForm.JSExternalCall j, string p)
            : base(f, h, j, p)
        {
        }

        /// <summary>
        /// Backing delegate for ProcessRequestDone; in this class ProcessResponse only tests it for
        /// null to write a log line.
        /// </summary>
        private MessageEventHandler EventHandler;
        private event MessageEventHandler ProcessRequestDone
        {
            add
            {
                EventHandler += value;
            }

            remove
            {
                EventHandler -= value;
            }
        }

        /// <summary>
        /// Clears any handlers added earlier, so after this call only the given handler is
        /// attached.
        /// </summary>
        public override void SetEventHandler(MessageEventHandler handler)
        {
            EventHandler = null;
            EventHandler += handler;
        }

        public void SetToolbarInteraceImpl(IToolbarImp iToolbarImp)
        {
            mToolbarImp = iToolbarImp;
        }

        public override void RetrieveData()
        {
        }

        public override void SynchronizeData()
        {
        }

        public override void PushDataToView()
        {
        }
        
        public override void Load()
        {
            // Path.Combine keeps mWebpath as the base and appends the relative page path with its
            // backslash separator.
            Uri url = new Uri(Path.Combine(mWebpath, @"Toolbar\toolbar.html"));

            mBrowser.Url = url;
        }

        public override void Refresh()
        {
        }
        
        /// <summary>
        /// A button click passes on the button the page reported in the json payload.
        /// </summary>
        public override void ProcessRequest(string action, string json)
        {
            switch (action)
            {
                case ToolbarActions.ButtonClick:
                    // While no implementation has been set, a click is dropped silently and the
                    // JSON is not deserialized.
                    if (mToolbarImp != null)
                    {
                        mToolbarImp.OnButtonClick(JsonConvert.DeserializeObject<ToolbarButtons>(json));
                    }
                    break;
                case ToolbarActions.MouseDrag:
                    break;
                default:
                    break;
            }
        }

        public override void DoSwitchMode(Network.ConnectionService.DeviceConnectionStatus mode)
        {
        }

        public override void ProcessResponse(String json)
        {
            base.ProcessResponse(json);
            // Runs after the base handling; this override only writes trace lines for a page that
            // is not ready or a missing handler, and does nothing further with the JSON.
            if (!mPageReady)
            {
                LogEx.TRACE("[ToolBar]", "Page Not Ready" + json);
                return;
            }
            if (EventHandler == null)
            {
                LogEx.TRACE("[ToolBar]", "EventHandler Not Set" + json);
            }
        }
    }
}
