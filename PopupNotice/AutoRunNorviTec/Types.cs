using System;
using System.Windows.Forms;

namespace AutoRunNorviTec
{
    /// <summary>
    /// What PopupScheduler asks its host to do, on the host's UI thread.
    /// </summary>
    public enum OpearationType
    {
        CREATE_WIN,
        SHOW_WIN,
        CLOSE_WIN,
    }

    public delegate void MessageHandler(CallbackMessageEventArgs args);

    public class CallbackMessageEventArgs : EventArgs
    {
        /// <summary>
        /// The popup the message is about; null for CREATE_WIN, whose Argument is the notice.
        /// </summary>
        public PopupForm Window;
        public OpearationType Operation;
        public object Argument;

        public CallbackMessageEventArgs(PopupForm window)
        {
            Window = window;
        }
    }

    /// <summary>
    /// One notice as the popup service sends it (JSON). id: above 0 a notice, 0 nothing new,
    /// below 0 stop asking. display 1 shows it; winWidth/winHeight size it; left/top place it
    /// (0/0 centred, negative from the right/bottom edge); topmost 1 keeps it on top; duration
    /// closes it after that many seconds (0: stays); checkfrequency is the next polling period.
    /// </summary>
    public class PopWinObject
    {
        public long id;
        public int checkfrequency;
        public int display;
        public int winWidth;
        public int winHeight;
        public int left;
        public int top;
        public int topmost;
        public int duration;
        public string contenturl;
    }
}
