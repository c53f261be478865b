/*
 * Shows the info page in a web view: Load points the browser at Info\info.html under the web path
 * and hands any failure to the global exception handler. The data, refresh, request and mode
 * overrides do nothing, Quit does nothing and Disconnect only writes a trace line.
 */
using CoreUtils.Common;
using System.IO;
using System.Windows.Forms;
using DALMEVIA.PCSuit.Network.ConnectionService;
using static DALMEVIA.PCSuit.MainForm;

namespace DALMEVIA.PCSuit.View.Info
{
    public class InfoView : WebView
    {
        private event MessageEventHandler EventHandler;

        public InfoView(Panel f, MessageHandler h, JSExternalCall j, string p) : base(f, h, j, p)
        {
        }

        public override void SetEventHandler(MessageEventHandler handler)
        {
            // Clearing the event first means each call replaces the earlier handler instead of
            // adding another one beside it.
            EventHandler = null;
            EventHandler += handler;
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

        public override void Refresh()
        {
        }

        public override void Load()
        {
            try
            {
                // Path.Combine joins the relative page path to mWebpath; if the result is not a
                // valid URI, the Uri constructor throws and the catch below reports it.
                mBrowser.Url = new System.Uri(Path.Combine(mWebpath, "Info\\info.html"));
            }
            catch (System.Exception ex)
            {
                GlobalException.GetInstance().Handle(ex);
            }
        }

        public override void Disconnect()
        {
            LogEx.TRACE("[Info]", "Disconnect");
        }

        public override void Quit()
        {
        }

        public override void ProcessRequest(string action, string json)
        {
        }

        public override void DoSwitchMode(DeviceConnectionStatus mode)
        {
        }
    }
}
