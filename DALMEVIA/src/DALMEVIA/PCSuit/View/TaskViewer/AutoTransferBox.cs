using System.Drawing;
using System.Windows.Forms;
using CoreUtils.Common;

namespace DALMEVIA.PCSuit.View.TaskViewer
{
    /// <summary>
    /// Tip shown once about downloads being sent to the phone automatically: closing it records
    /// that it was shown (the setting TasksView.Start checks).
    /// </summary>
    class AutoTransferBox : Form
    {
        public AutoTransferBox()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(340, 90);
            Label tip = new Label { Location = new Point(12, 12), Size = new Size(316, 40),
                Text = "Unfinished downloads are sent to the phone automatically once it is connected." };
            Button ok = new Button { Location = new Point(252, 58), Text = "OK", DialogResult = DialogResult.OK };
            Controls.AddRange(new Control[] { tip, ok });
            AcceptButton = ok;
            FormClosed += delegate
            {
                UserSettings.SetKeyValue(UserSettings.Type.Common_AutoStartTransferConnected_Notify, bool.TrueString);
                UserSettings.Commit();
            };
        }
    }
}
