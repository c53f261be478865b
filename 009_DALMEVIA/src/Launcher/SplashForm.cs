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
            Label label = new Label();
            label.Dock = DockStyle.Fill;
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.Text = Application.ProductName;
            Controls.Add(label);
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
