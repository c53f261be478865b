// Stands in for WebKit.NET's WebKit.WebKitBrowser (an embedded WebKit renderer) with the members the
// main program uses. No HTML is rendered. The control shows the page address it was sent to, raises
// DocumentCompleted after each navigation, lists every script the program invokes on it, and has a
// line where a person types a page call "page id argument" (e.g. "contact showcontactsummarys {}")
// and presses Enter to raise JavaScriptExternalCall, as a page does.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace WebKit
{
    public delegate void JavaScriptExternalCallEventHandler(object sender, JavaScriptExternalEventArgs e);

    public delegate void HookAdvertiseEventHandler(object sender, HookAdvertiseEventArgs e);

    /// <summary>A call from a page to the program: page name, call id and its argument (JSON).</summary>
    public class JavaScriptExternalEventArgs : EventArgs
    {
        public string strPage;
        public string strId;
        public string strArg;

        public JavaScriptExternalEventArgs(string page, string id, string arg)
        {
            strPage = page;
            strId = id;
            strArg = arg;
        }
    }

    /// <summary>A page asking the program to open an advertised address (strArg).</summary>
    public class HookAdvertiseEventArgs : EventArgs
    {
        public string strArg;
    }

    public class WebKitBrowser : UserControl
    {
        public event WebBrowserDocumentCompletedEventHandler DocumentCompleted;
        public event JavaScriptExternalCallEventHandler JavaScriptExternalCall;
        public event HookAdvertiseEventHandler HookAdvertiseDelegate;

        public string ApplicationName { get; set; }
        public bool AllowDownloads { get; set; }
        public bool AllowNewWindows { get; set; }

        readonly Label mAddress = new Label();
        readonly ListBox mScriptList = new ListBox();
        readonly TextBox mCallLine = new TextBox();
        readonly List<string> mScripts = new List<string>();
        Uri mUrl;
        bool mDebug;

        public WebKitBrowser() : this(false)
        {
        }

        public WebKitBrowser(bool debug)
        {
            mDebug = debug;
            mAddress.Dock = DockStyle.Top;
            mAddress.AutoEllipsis = true;
            mAddress.UseMnemonic = false;
            mScriptList.Dock = DockStyle.Fill;
            mScriptList.HorizontalScrollbar = true;
            mCallLine.Dock = DockStyle.Bottom;
            mCallLine.KeyDown += OnCallLineKeyDown;
            Controls.Add(mScriptList);
            Controls.Add(mCallLine);
            Controls.Add(mAddress);
        }

        /// <summary>The page shown; setting it navigates there.</summary>
        public Uri Url
        {
            get { return mUrl; }
            set { NavigateTo(value); }
        }

        public void Navigate(string url)
        {
            NavigateTo(new Uri(url));
        }

        public void Reload(WebBrowserRefreshOption option)
        {
            NavigateTo(mUrl);
        }

        /// <summary>The scripts invoked so far, oldest first.</summary>
        public IList<string> Scripts
        {
            get { lock (mScripts) { return mScripts.ToArray(); } }
        }

        /// <summary>Records the script in the list; there is no page to run it, so nothing is returned.</summary>
        public object InvokeScript(string script, bool async)
        {
            lock (mScripts)
            {
                mScripts.Add(script);
            }
            OnUiThread(() => mScriptList.Items.Add(script));
            return null;
        }

        public void SetProxy(string host, int port, string user, string password)
        {
        }

        public void SetFocus()
        {
            mCallLine.Focus();
        }

        public void KillFocus()
        {
        }

        public void DebugSwitch(bool on)
        {
            mDebug = on;
        }

        /// <summary>Raises JavaScriptExternalCall for a line "page id argument" (the argument may hold spaces).</summary>
        public void RunPageCall(string line)
        {
            string[] parts = (line ?? "").Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < 2)
            {
                return;
            }
            JavaScriptExternalCallEventHandler handler = JavaScriptExternalCall;
            if (handler != null)
            {
                handler(this, new JavaScriptExternalEventArgs(parts[0], parts[1], parts.Length > 2 ? parts[2] : ""));
            }
        }

        void OnCallLineKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter)
            {
                return;
            }
            e.SuppressKeyPress = true;
            string line = mCallLine.Text;
            mCallLine.Clear();
            RunPageCall(line);
        }

        void NavigateTo(Uri url)
        {
            if (IsHandleCreated && InvokeRequired)
            {
                BeginInvoke(new Action<Uri>(NavigateTo), url);
                return;
            }
            mUrl = url;
            mAddress.Text = url == null ? "" : (url.IsFile ? url.LocalPath : url.ToString());
            // The page "loads" once the caller's message loop runs again, as a real page would.
            Timer done = new Timer();
            done.Interval = 1;
            done.Tick += delegate
            {
                done.Stop();
                done.Dispose();
                WebBrowserDocumentCompletedEventHandler handler = DocumentCompleted;
                if (handler != null)
                {
                    handler(this, new WebBrowserDocumentCompletedEventArgs(url));
                }
            };
            done.Start();
        }

        void OnUiThread(Action action)
        {
            if (IsHandleCreated && InvokeRequired)
            {
                BeginInvoke(action);
            }
            else
            {
                action();
            }
        }
    }
}
