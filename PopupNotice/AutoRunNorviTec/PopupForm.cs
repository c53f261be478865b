using System;
using System.Windows.Forms;

namespace AutoRunNorviTec
{
    /// <summary>
    /// A borderless window showing the notice page in a WebBrowser. The page starts loading at
    /// once, while the window is still hidden; DocumentCompleted tells when it is ready to show.
    /// Mono's WebBrowser has no page engine here and never completes a page, so under Mono the
    /// form reports the page (already checked to answer 200 by the scheduler) as loaded itself.
    /// </summary>
    public class PopupForm : Form
    {
        private readonly WebBrowser mBrowser;

        public long InfoId { get; private set; }

        public event WebBrowserDocumentCompletedEventHandler DocumentCompleted;

        public PopupForm(string url, long id)
        {
            InfoId = id;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            mBrowser = new WebBrowser();
            mBrowser.Dock = DockStyle.Fill;
            mBrowser.ScrollBarsEnabled = false;
            mBrowser.DocumentCompleted += OnBrowserDocumentCompleted;
            Controls.Add(mBrowser);
            CreateHandle();
            mBrowser.Navigate(url);
            if (Type.GetType("Mono.Runtime") != null)
            {
                BeginInvoke(new WebBrowserDocumentCompletedEventHandler(OnBrowserDocumentCompleted),
                    mBrowser, new WebBrowserDocumentCompletedEventArgs(new Uri(url)));
            }
        }

        private void OnBrowserDocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            WebBrowserDocumentCompletedEventHandler handler = DocumentCompleted;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
