using DALMEVIA.PCSuit.View.Backup;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// Dialog that hosts the backup page (BackupView). Replies from the phone reach the view through
    /// OnData, page calls through ExternalCall.
    /// </summary>
    public class BackupForm : ViewHostForm<BackupView>
    {
        public BackupForm(MainForm.MessageHandler messageHandler, MainForm.JSExternalCall externalCall, string folderName)
            : base(panel => new BackupView(panel, messageHandler, externalCall, folderName))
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
