using System.Windows.Forms;
using DALMEVIA.PCSuit.View.BackupRestore;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// Dialog that hosts the restore page (RestoreView). Replies from the phone reach the view through
    /// OnData, page calls through ExternalCall; clear ends the view's work before the dialog goes.
    /// </summary>
    public class RestoreForm : Form
    {
        private readonly RestoreView mView;

        public RestoreForm(MainForm.MessageHandler messageHandler, MainForm.JSExternalCall externalCall, string folderName)
        {
            Panel panel = new Panel();
            panel.Dock = DockStyle.Fill;
            Controls.Add(panel);
            mView = new RestoreView(panel, messageHandler, externalCall, folderName);
        }

        public void OnData(CallbackMessageEventArgs e)
        {
            mView.Json_OnData(e);
        }

        public void ExternalCall(string id, string args)
        {
            mView.ExecuteCmd(id, args);
        }

        public void clear()
        {
            mView.Quit();
        }
    }
}
