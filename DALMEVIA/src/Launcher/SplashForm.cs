using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DALMEVIA.PCSuit;
using CoreUtils.Async;

namespace Launcher
{
    /// <summary>
    /// Start-up window shown on its own thread while MainForm is built. It closes itself once
    /// mCancellationToken is cancelled (MainForm cancels it when it is shown).
    /// </summary>
    class SplashForm : Form
    {
        public CancellationToken mCancellationToken;

        private readonly Timer mTimer = new Timer();

        public SplashForm(object culture)
        {
            CultureInfo cultureInfo = culture as CultureInfo;
            if (cultureInfo != null)
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = cultureInfo;
            }
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            Size = new Size(400, 240);
            // A plain window: no text, because Mono's text rendering (libgdiplus) is not safe on
            // two UI threads at once, and MainForm is built on the other one meanwhile.
            BackColor = Color.FromArgb(137, 137, 137);
            mTimer.Interval = 100;
            mTimer.Tick += OnTick;
            mTimer.Start();
        }

        private void OnTick(object sender, EventArgs e)
        {
            if (mCancellationToken != null && mCancellationToken.IsCancellationRequested)
            {
                mTimer.Stop();
                Close();
            }
        }
    }
}
