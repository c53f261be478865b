using System.Windows.Forms;
using DALMEVIA.PCSuit.Network.ConnectionService;
using static DALMEVIA.PCSuit.MainForm;
using DALMEVIA.PCSuit.View;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// The app management page. (Declared for the build; its page handling is still to be written.)
    /// </summary>
    public class AppManagementView : WebView
    {
        private event MessageEventHandler EventHandler;

        public AppManagementView(Panel f, MessageHandler h, JSExternalCall j, string p) : base(f, h, j, p)
        {
        }

        public AppManagementView(Panel f, MessageHandler h, JSExternalCall j, string p, bool retrieveDataNeeded) : base(f, h, j, p, retrieveDataNeeded)
        {
        }

        /// <summary>
        /// Clears any earlier subscriber first, so only the latest handler stays attached.
        /// </summary>
        public override void SetEventHandler(MessageEventHandler handler)
        {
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

        public override void Load()
        {
        }

        public override void Refresh()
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
