using System.Runtime.InteropServices;
using System;
using System.IO;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Portal;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.CloudServer;
using DALMEVIA.PCSuit.Properties;
using DALMEVIA.PCSuit.UserLog;
using System.Collections.Generic;
using System.Text;
using CoreUtils.ExceptionHandler;
using CoreUtils.Async;

namespace DALMEVIA.PCSuit
{
    public class FENVILIAApplication
	{
		//Mutex for Norvitec program
		private const string mApplicationMutexName = "NORVITECEXE";
        /// <summary>
        /// Exact window title that FindWindow matches when a second instance looks for the first
        /// one; if the main window's title differs, the hand-off silently does nothing.
        /// </summary>
        private const string mApplicationTitle = "豌豆荚手机精灵";
        private static SplashForm mSplashForm = null;
        private static Mutex mMutexNorvitec = null;		
		private static MainForm mMainForm = null;
        /// <summary>
        /// Its token is handed to the splash form, so cancelling this source is how other code can
        /// signal the splash.
        /// </summary>
        private static CoreUtils.Async.CancellationTokenSource mCTS = new CoreUtils.Async.CancellationTokenSource();
        /// <summary>
        /// Filled by the Mutex constructor: true when this process created and owns the mutex,
        /// false when another instance already had it.
        /// </summary>
        private static bool mutexNeedCreated = false;
        /// <summary>
        /// Set in InitApplication and passed as the splash thread's start argument; stays null if
        /// InitApplication has not run or failed early.
        /// </summary>
        private static CultureInfo mCultureSettings = null;

        [DllImport("user32.dll")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);
        /// <summary>
        /// Taking the struct by ref lets the marshaller pass a pointer to it as lParam, which
        /// WM_COPYDATA requires.
        /// </summary>
        [DllImportAttribute("user32.dll")]
        private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, ref COPYDATASTRUCT lParam);
        [DllImport("user32.dll")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        private static void UserActionlog()
        {
            // StartLog is called before Start; keep that order.
            UserActionLog.GetInstance().StartLog();
            

            Console.WriteLine("after the startlog");
            UserActionLog.GetInstance().Start();

        }
        private static void RestartApp()
        {
            // The mutex is freed before restarting so the new process can acquire it and pass the
            // single-instance check instead of handing its arguments back to this exiting one.
            ReleaseMutex();
            Application.Restart();
        }

        private static void RegisterGlobalExceptionHandler()
        {
            Application.ThreadException += new ThreadExceptionEventHandler(OnApplicationThreadException);
            // CatchException sends UI-thread exceptions to ThreadException instead of letting them
            // reach the AppDomain handler; this mode must be set before any control is created.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnDomainUnhandledException);
        }

        private static void OnApplicationThreadException(object sender, ThreadExceptionEventArgs e)
        {
            OnGlobalExceptionDetected(sender, e.Exception);
        }

        /// <summary>
        /// Exceptions from non-UI threads arrive here and are only reported; the restart/exit
        /// decision runs only if reporting itself throws.
        /// </summary>
        private static void OnDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                GlobalExceptionHandler.ReportException(e.ExceptionObject as Exception);
            }
            catch (Exception)
            {
                OnGlobalExceptionDetected(sender, e.ExceptionObject as Exception);
            }
        }

        private static void OnGlobalExceptionDetected(object sender, Exception e)
        {
            try
            {
                // A Restart result restarts the app and an Exit result closes it; any other result
                // keeps the app running.
                GlobalExceptionHandler.ExceptionResult result = GlobalExceptionHandler.Handle(e);
                if (result == GlobalExceptionHandler.ExceptionResult.Restart)
                {
                    RestartApp();
                    return;
                }
                else if (result == GlobalExceptionHandler.ExceptionResult.Exit)
                {
                    Application.Exit();
                }
            }
            catch (Exception)
            { }
        }

        private static bool IsOnlyRunningApp(string[] args)
        {
            // initiallyOwned is true, so the first instance owns the mutex at once; the static
            // field keeps the Mutex object reachable for the process lifetime.
            mMutexNorvitec = new Mutex(true, mApplicationMutexName, out mutexNeedCreated);
            if (!mutexNeedCreated)
            {
                // If the first instance has no window with that title yet, the arguments are
                // dropped, but false is still returned.
                IntPtr hWnd = FindFENVILIAHwnd(mApplicationTitle);
                if (hWnd != IntPtr.Zero)
                {
                    SetFormForeground(hWnd);
                    SendCmdLineMsg(hWnd, args);
                }
                return false;
            }
            return true;
        }

        private static void InitOptions()
        {
            try
            {
                string originalPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
                // If the marker file exists, file logging is turned on and the file is deleted, so
                // the switch lasts for one launch only.
                if (System.IO.File.Exists(originalPath + ResourcesMainform.NorvitecDebug))
                {
                    LogEx.EnableWritingFile(true);
                    System.IO.File.Delete(originalPath + ResourcesMainform.NorvitecDebug);
                }
                // This check runs on every launch, so a matching first source turns file logging
                // on each time.
                if (Config.GetFirstSource() == ResourcesMainform.NorvitecTesterDebug)
                {
                    LogEx.EnableWritingFile(true);
                }
            }
            catch (Exception)
            { }
        }

        private static void CacheDriverRelatedData()
        {
            try
            {
                // Device enumeration runs on the thread pool so startup is not blocked; its return
                // value is discarded and any failure is swallowed.
                ThreadPool.QueueUserWorkItem(
                    (object state) =>
                    {
                        try
                        {
                            ConnectionMgr.GetInstance().GetDeviceMgr().GetAvailableDevices();
                        }
                        catch (Exception)
                        { }
                    },
                    null);
            }
            catch (Exception)
            { }
        }

        private static void InitApplication()
        {
            try
            {
                mCultureSettings = new CultureInfo("zh-CN");
                // Only the current thread gets this UI culture; the splash thread receives it as
                // its start argument instead.
                Thread.CurrentThread.CurrentUICulture = mCultureSettings;
                Resources.Culture = mCultureSettings;
                mCultureSettings.ClearCachedData();

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // Relative paths then resolve against the install folder, whatever working
                // directory the process was started from.
                Directory.SetCurrentDirectory(AppDomain.CurrentDomain.SetupInformation.ApplicationBase);
            }
            catch (Exception)
            { }
        }

        private static void bringUpSplashForm()
        {
            Thread e = new Thread(new ParameterizedThreadStart(splashFormInvoke));
            // As a background thread, the splash never keeps the process alive on its own.
            e.IsBackground = true;

                    try
                    {
                        e.Start(mCultureSettings);
                    }
                    catch (ThreadStateException)
                    {
            }
        }

        public static void ProcessRecvCmdLine(Message message)
        {
            try
            {
                // Parses the WM_COPYDATA payload back into arguments. With lpData "a####b####"
                // (length 10), the first marker is at 1, giving "a"; index moves to 5, the next
                // marker is at 6, giving "b"; index becomes 10, which is at least 9, so the loop
                // stops with [a, b].
                COPYDATASTRUCT data = new COPYDATASTRUCT();
                Type t = data.GetType();
                data = (COPYDATASTRUCT)message.GetLParam(t);
                String arg = data.lpData;

                int index = 0;
                int next_index = arg.IndexOf("####", index);
                List<string> args = new List<string>();
                // The loop needs a marker after the current index, so a payload that starts with
                // "####" yields no arguments, and text after the last marker is dropped.
                while (index >= 0 && next_index > index)
                {
                    string _arg = arg.Substring(index, next_index - index);
                    args.Add(_arg);
                    index = next_index + 4;
                    if (index >= arg.Length - 1)
                    {
                        break;
                    }
                    next_index = arg.IndexOf("####", index);
                }

                ProcessCommandLines(args.ToArray());



            }
            catch (Exception) { }
        }

        /// <summary>
        /// Each argument is checked in turn, and later matches overwrite earlier CommandLine
        /// values, so the last recognised argument wins.
        /// </summary>
        private static void ProcessCommandLines(string[] args1)
        {
            try
            {
                if (args1 != null && args1.Length > 0)
                {
                    LogEx.TRACE("[Form]", "Arg count ：" + args1.Length);

                    for (int i = 0; i < args1.Length; i++)
                    {
                        string arg = args1[i];

                        LogEx.TRACE("[Form]", "Arg " + i + "：" + arg);


                        // Every argument is logged to the user action log, whether it is
                        // recognised or not.
                        UserActionLog.GetInstance().AddLog(new LogDataItem("wdjcommand",arg), true);
                        

                        // IndexOf matches the scheme anywhere in the argument, not only at its
                        // start; a norvitec argument with none of the four types below is ignored.
                        if (arg.IndexOf("norvitec://") >= 0)
                        {
                            if (arg.IndexOf("norvitec://type=apk") >= 0)
                            {
                                string url1 = arg.Replace("norvitec://type=apk", "");
                               
                                CommandLine.ViewToShow = "AppmanView";
                                CommandLine.CmdToProcess = "-appmanurl";
                                CommandLine.ArgtoProcess = url1;
                            
                            }
                            else if (arg.IndexOf("norvitec://type=video") >= 0)
                            {
                                string url1 =   arg.Replace("norvitec://type=video","" );
                                CommandLine.ViewToShow = "VideoView";
                                CommandLine.CmdToProcess = "-videotype";
                                CommandLine.ArgtoProcess = url1 ;                               
                            }
                            else if (arg.IndexOf("norvitec://type=music") >= 0)
                            {
                                string url1 = arg.Replace("norvitec://type=music", "");
                                CommandLine.ViewToShow = "MusicView";
                                CommandLine.CmdToProcess = "-musictype";
                                CommandLine.ArgtoProcess = url1;
                            }
                            else if (arg.IndexOf("norvitec://type=ebook") >= 0)
                            {
                                string url1 = arg.Replace("norvitec://type=ebook", "");
                                CommandLine.ViewToShow = "EBookView";
                                CommandLine.CmdToProcess = "-ebooktype";
                                CommandLine.ArgtoProcess = url1;
                            }
                        }
                        else
                        {
                            switch (arg)
                            {     
                                case "-videourl":
                                    {

                                        // The next argument is used as the URL only when it exists
                                        // and does not start with "-"; i++ then skips it so it is
                                        // not read as an option. Otherwise "-videourl" does
                                        // nothing.
                                        if (i + 1 < args1.Length)
                                        {
                                            string url = args1[i + 1];
                                            if (url.IndexOf("-") != 0)
                                            {
                                                i++;
                                                CommandLine.ViewToShow = "VideoView";
                                                CommandLine.CmdToProcess = "-videourl";
                                                CommandLine.ArgtoProcess = url;
                                            }
                                        }
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Mutex.ReleaseMutex throws if the calling thread does not own the mutex, so this must run
        /// on the thread that created it; the null check makes repeat calls no-ops.
        /// </summary>
        public static void ReleaseMutex() // Releases the mutex.  
        {
            if (mMutexNorvitec != null)
            {
                mMutexNorvitec.ReleaseMutex();
                mMutexNorvitec.Close();
                mMutexNorvitec = null;
            }
        }

        /// <summary>
        /// ShowDialog runs its own message loop, blocking this thread until the splash closes. On a
        /// thread abort, the splash is closed and the abort is reset so the thread can end
        /// normally.
        /// </summary>
        private static void splashFormInvoke(object arg)
		{			
			try
			{
               
                mSplashForm = new SplashForm(arg);
                mSplashForm.mCancellationToken = mCTS.Token;
				mSplashForm.ShowDialog();
			}
			catch (ThreadAbortException)
			{
				try
				{					
					mSplashForm.Close();
					Thread.ResetAbort();
				}
				catch (Exception e3)
				{					
					GlobalException.GetInstance().Handle(e3);
				}
			}
		}

		public static IntPtr FindFENVILIAHwnd(string title)
		{
			try
			{
				// With a null class name, FindWindow matches by title only and returns IntPtr.Zero
				// when no such window exists.
				IntPtr wdjhWnd = FindWindow(null, title);
				return wdjhWnd;
			}
			catch (Exception e)
			{				
				GlobalException.GetInstance().Handle(e);
			}
			return IntPtr.Zero;
		}

		private static void SetFormForeground(IntPtr ptr)
		{
			try
			{		
				// 1 is SW_SHOWNORMAL, which restores a minimised window before it is brought to
				// the front.
				ShowWindowAsync(ptr, 1);
				SetForegroundWindow(ptr);
			}
			catch (Exception e)
			{				
				GlobalException.GetInstance().Handle(e);
			}
        }

        /// <summary>
        /// Mirrors the Win32 COPYDATASTRUCT layout; lpData is marshalled as a pointer to an ANSI
        /// string.
        /// </summary>
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            [MarshalAs(UnmanagedType.LPStr)]
            public String lpData;
        }

        private static void SendCmdLineMsg(IntPtr ptr,string[] args)
        {
            if (args == null || args.Length == 0)
            {
                return;
            }
            try
            {
                // Every argument, including the last, is followed by "####"; ProcessRecvCmdLine
                // depends on that trailing marker to end each piece.
                String message_data ="";
                foreach (var _args in args)
                {
                    message_data += _args;
                    message_data += "####";
                }
   
                // The byte count uses the system ANSI code page, matching the LPStr marshalling of
                // lpData.
                byte[] message_bytes = Encoding.Default.GetBytes(message_data);
                
                int len = message_bytes.Length;

                    COPYDATASTRUCT cds2 = new COPYDATASTRUCT();
                    cds2.dwData = (IntPtr)100;
                    cds2.lpData =  message_data;
                    // The extra byte covers the terminating null that the marshaller appends to
                    // lpData.
                    cds2.cbData = len + 1;
                    // 0x004A is WM_COPYDATA. SendMessage blocks until the other window's procedure
                    // has handled the message, and ProcessRecvCmdLine never reads dwData.
                    SendMessage(ptr, 0x004A, 0, ref cds2);
            }
            catch(Exception e)
            {
                GlobalException.GetInstance().Handle(e);
            }
        }
    }
}
