using DALMEVIA.PCSuit.View.BackupRestore;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// Dialog that hosts the restore page (RestoreView). Replies from the phone reach the view through
    /// OnData, page calls through ExternalCall.
    /// </summary>
    public class RestoreForm : ViewHostForm<RestoreView>
    {
        public RestoreForm(MainForm.MessageHandler messageHandler, MainForm.JSExternalCall externalCall, string folderName)
            : base(panel => new RestoreView(panel, messageHandler, externalCall, folderName))
        {
        }

        public void OnData(CallbackMessageEventArgs e)
        {
            mView.Json_OnData(e);
        }

        public void ExternalCall(string id, string args)
        {
            mView.ExecuteCmd(id, args);
        }
    }
}
