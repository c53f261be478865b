using System;
using System.Windows.Forms;
using DALMEVIA.PCSuit.View;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// Dialog shell shared by BackupForm and RestoreForm: the page view sits on a panel that fills the
    /// dialog; clear ends the view's work before the dialog goes.
    /// </summary>
    public abstract class ViewHostForm<TView> : Form where TView : WebView
    {
        protected readonly TView mView;

        protected ViewHostForm(Func<Panel, TView> createView)
        {
            Panel panel = new Panel();
            panel.Dock = DockStyle.Fill;
            Controls.Add(panel);
            mView = createView(panel);
            mView.Show();
        }

        public void clear()
        {
            mView.Quit();
        }
    }
}
