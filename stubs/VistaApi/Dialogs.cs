// Stands in for the Vista_Api OpenFileDialog and FolderBrowserDialog (Vista-style pickers):
// each hands its settings on to the WinForms dialog of the same name and shows that.
using System.Windows.Forms;

namespace Vista_Api
{
    public class OpenFileDialog
    {
        private readonly System.Windows.Forms.OpenFileDialog mDialog = new System.Windows.Forms.OpenFileDialog();

        public string Filter { get { return mDialog.Filter; } set { mDialog.Filter = value; } }
        public string InitialDirectory { get { return mDialog.InitialDirectory; } set { mDialog.InitialDirectory = value; } }
        public bool Multiselect { get { return mDialog.Multiselect; } set { mDialog.Multiselect = value; } }
        public string FileName { get { return mDialog.FileName; } set { mDialog.FileName = value; } }
        public string[] FileNames { get { return mDialog.FileNames; } }

        public DialogResult ShowDialog()
        {
            return mDialog.ShowDialog();
        }
    }

    public class FolderBrowserDialog
    {
        private readonly System.Windows.Forms.FolderBrowserDialog mDialog = new System.Windows.Forms.FolderBrowserDialog();

        public string SelectedPath { get { return mDialog.SelectedPath; } set { mDialog.SelectedPath = value; } }

        public DialogResult ShowDialog()
        {
            return mDialog.ShowDialog();
        }
    }
}
