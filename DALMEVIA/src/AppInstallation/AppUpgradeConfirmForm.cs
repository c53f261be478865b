using System.Drawing;
using System.Windows.Forms;

namespace AppInstallation
{
    /// <summary>
    /// Asks before an app is replaced by a differently signed APK: IsContinue says whether to go on,
    /// IsAddtoOmit whether the user asked not to be offered upgrades of this app again.
    /// </summary>
    class AppUpgradeConfirmForm : Form
    {
        public bool IsContinue { get; private set; }

        public bool IsAddtoOmit { get; private set; }

        public AppUpgradeConfirmForm(string appName, bool isSysApp, bool isRoot)
        {
            Text = appName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(380, 130);

            Label message = new Label { Location = new Point(12, 12), Size = new Size(356, 48),
                Text = appName + (isSysApp ? " (system app)" : "") + ": the installed app is signed differently; replacing it removes the installed one first." };
            CheckBox omit = new CheckBox { Location = new Point(12, 64), AutoSize = true, Text = "Don't offer upgrades of this app again" };
            Button ok = new Button { Location = new Point(206, 94), Text = "Continue", DialogResult = DialogResult.OK };
            Button cancel = new Button { Location = new Point(290, 94), Text = "Cancel", DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { message, omit, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            FormClosed += delegate
            {
                IsContinue = DialogResult == DialogResult.OK;
                IsAddtoOmit = omit.Checked;
            };
        }
    }
}
