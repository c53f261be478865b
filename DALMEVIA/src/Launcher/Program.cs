/*
 * Starts the client as a single Windows Forms process and passes later launches' arguments to it.
 * Main first kills same-named processes when no window carries the application title, then takes a
 * named mutex; if another process holds it, that process's window is brought forward and receives
 * the arguments in a WM_COPYDATA message, which ProcessCopyData splits apart again. Otherwise
 * startup may hand off to a forced upgrade, then installs exception handlers, sets culture and
 * rendering options, shows a splash form on its own thread and builds MainForm. Startup and
 * forwarded arguments both go through HandleParseArg into static CommandLine fields.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using Newtonsoft.Json;
using System.Diagnostics;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Properties;
using System.IO;
using System.Text;
using System.Collections.Generic;
using CoreUtils.Async;
using CoreUtils.Common;
using System.Runtime.InteropServices;
using System.Globalization;
using LogEx = CoreUtils.Common.LogEx;

namespace Launcher
{
    internal static class AppBootstrap
    {
        private const string mApplicationMutexName = "NORVITECEXE";
        internal const string mApplicationTitle = "豌豆荚手机精灵";
        private const string mAppHelper = "豌豆荚自动启动";

        /// <summary>
        /// Mirrors the Win32 COPYDATASTRUCT: dwData is a caller-chosen tag, cbData the byte count
        /// and lpData a pointer to the bytes; sequential layout keeps this field order for
        /// marshaling.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct CopyDataStruct
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;
        }

        private const int GWL_EXSTYLE = -20;
        private const int WS_EX_TOPMOST = 0x00000008;

        [DllImport("user32.dll")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr WindowHandle);
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int SendMessage(
        IntPtr hWnd, // handle to destination window 
        int Msg, // message 
        int wParam, // first message parameter 
        ref CopyDataStruct lParam // second message parameter 
        );

        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32")]
        public static extern int GetWindowLong(IntPtr pwnd, int n);

        [DllImport("user32")]
        public static extern int SetWindowLong(IntPtr pwnd, int n, int idx);

        private const int SW_SHOWNA = 8; //  显示,不激活
        private const int SW_NORMAL = 1;   //   正常激活显示
        private const int SW_SHOWNOACTIVATE = 4;

        static SplashForm mSplashForm = null;
        // Set once the splash is on screen: until then MainForm is not built (Mono's fonts are not
        // safe while two threads create their first forms).
        static readonly ManualResetEvent mSplashShown = new ManualResetEvent(false);
        // 异常退出情况可能无法释放Mutex 所以增加一个flag来判定一下exe是否已经启动
        static Mutex mMutexNorvitec = null;
        /// <summary>
        /// Receives createdNew from the Mutex constructor: true only when this process created the
        /// mutex and so owns it. Main releases the mutex at exit only in that case.
        /// </summary>
        static bool mutexNeedCreated = false;

        private static MainForm mMainForm;

        /// <summary>
        /// One token source whose token is given to both MainForm and the splash form.
        /// </summary>
        private static CoreUtils.Async.CancellationTokenSource mCTS = new CoreUtils.Async.CancellationTokenSource();

        /// <summary>
        /// Set to zh-CN by InitCultureSettings and handed to the splash thread as its start
        /// argument; stays null if that setup throws.
        /// </summary>
        private static CultureInfo mCultureSettings = null;

        public static string[] Arguments = null;


        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] arg)
        {
            // The do/while(false) block lets each early exit use break and still reach the mutex
            // release after the loop.
            do
            {
                try
                {
                    Arguments = arg;
                    // The stopwatch starts at process entry and is passed to MainForm, so its
                    // timings include all of the startup steps below.
                    var watch = new System.Diagnostics.Stopwatch();
                    watch.Start();
                    LogEx.TRACE("[=PERFORMANCE=]", "stopwatch started");

                    // 开始的时候试图直接杀掉所有的process
                    try
                    {
                        // This runs before the mutex check: a same-named process without a window
                        // titled mApplicationTitle is killed so it does not keep this launch from
                        // taking the single-instance mutex.
                        var existed = IntPtr.Zero;
                        existed = FindWindow(null, mApplicationTitle);
                        if (existed.Equals(IntPtr.Zero)) // 主进程窗口找不到代表主进程已异常退出了
                        {
                            // 找到主程序的进程
                            var myProc = System.IO.Path.GetFileName(Application.ExecutablePath);
                            // GetProcessesByName takes a name without extension, so for example
                            // "Launcher.exe" becomes "launcher"; every process of that name other
                            // than this one is killed, and a failed Kill is ignored.
                            myProc = myProc.ToLower().Replace(".exe", "");

                            var processes = Process.GetProcessesByName(myProc);
                            foreach (var p in processes)
                            {
                                if (Process.GetCurrentProcess().Id != p.Id)
                                {
                                    try
                                    {
                                        p.Kill();
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        LogEx.TRACE("[fenvilia start]", e.Message);
                    }

                    // 第二个进程尝试启动，或从命令行 + url启动应用等。
                    if (TryToActivateExistingInstance(arg))
                    {
                        // Another process already owns the mutex; this process never owned it, so
                        // mutexNeedCreated is false and nothing is released after the loop.
                        break;
                    }

                    // Must run before the upgrade check, which reads BranchConfig.GetUpgradeInfo.
                    BranchConfig.Init();

                    // 检查现成客户端是否需要重启以使用自动更新的版本
                    if (CheckIfNeedToUseUpgradedVersionOfAutoUpgradeFile())
                    {
                        // An installer process was started and Application.Exit called, so startup
                        // stops here; this process still owns the mutex and releases it after the
                        // loop.
                        break;
                    }

                    CollectDownloadActionLog();

                    // Installs the exception handlers before any form exists, because
                    // SetUnhandledExceptionMode throws once a window has been created on the
                    // thread.
                    HandleApplicationCrash();

                    CheckAndClearDebugFileFlag();

                    // Starts OnApplicationStart on the thread pool so its device-manager warm-up
                    // does not delay the splash or MainForm.
                    PrepareAppContext();

                    // Must precede SetupSplashForm and MainForm: EnableVisualStyles and
                    // SetCompatibleTextRenderingDefault only take effect if called before the
                    // first window is created.
                    InitCultureSettings();

                    // The splash appears next; then HandleParseArg fills the static CommandLine
                    // fields from the arguments before MainForm is constructed.
                    SetupSplashForm();

                    // 处理自动启动传入的参数
                    HandleParseArg(arg);

                    // !!! 创建主界面
                    mMainForm = new MainForm(mCTS, watch);
                    mMainForm.TopMost = true;
                    // Reading Handle forces creation of the native window now, before
                    // Application.Run starts the message loop.
                    var handle = mMainForm.Handle;

                    // Runs the recommendation fetch on a pool thread so it does not block the UI
                    // thread.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(WebPageRetrieveUserRecommendRequest));

                    // Blocks until the main form closes; control then leaves the loop and reaches
                    // the mutex release.
                    Application.Run(mMainForm);
                }
                catch (Exception e)
                {
                    // sender is null here, so Handle receives true as its first argument.
                    UnhandledExceptionHandler(null, e);
                }

            }
            while (false);

            // Only the process that created the mutex releases it.
            if (mutexNeedCreated)
            {
                ReleaseSingleInstanceMutex();
            }
        }

        /// <summary>
        /// Finds the window titled mAppHelper and sends it cmd as the message number with an empty
        /// CopyDataStruct; does nothing when no such window exists. SendMessage blocks until that
        /// window has handled the message.
        /// </summary>
        public static void SendHelperCommand(int cmd)
        {
            System.IntPtr handle = FindWindow(null, mAppHelper);
            if (handle != System.IntPtr.Zero)
            {
                CopyDataStruct cds;
                cds = new CopyDataStruct();
                SendMessage(handle, cmd, 0, ref cds);
            }
        }

        /// <summary>
        /// Thread-pool callback queued from Main after MainForm is built.
        /// </summary>
        private static void WebPageRetrieveUserRecommendRequest(object behaviorObj)
        {
            DALMEVIA.PCSuit.Model.App.AppUserRecommendHelper.RetrieveUserRecommend();
        }

        /// <summary>
        /// Returns true when it has launched the updater and asked the application to exit. That
        /// requires a forced upgrade in BranchConfig, both the check file and the package file on
        /// disk, the package MD5 matching the value stored in the check file's JSON, and
        /// CompareVersion(ProductVersion, info.version) below zero. If the version is not lower,
        /// both files are deleted; on an MD5 mismatch they are left in place. Any exception is
        /// logged and the method returns restartNow as it stands.
        /// </summary>
        static bool CheckIfNeedToUseUpgradedVersionOfAutoUpgradeFile()
        {
            var restartNow = false;
            try
            {
                var info = BranchConfig.GetUpgradeInfo();

                if (info != null && info.force)
                {
                    var filePath = CoreUtils.Common.Config.GetOfflineAutoUpgradeCheckFileName();
                    var obliquqFilePath = CoreUtils.Common.Config.GetOfflineAutoUpgradeFileName();

                    if (System.IO.File.Exists(obliquqFilePath) && System.IO.File.Exists(filePath))
                    {
                        string json = System.IO.File.ReadAllText(filePath);
                        DALMEVIA.PCSuit.CloudServer.AutoUpgrade.NewUpgradeCheckInfo v = JsonConvert.DeserializeObject<DALMEVIA.PCSuit.CloudServer.AutoUpgrade.NewUpgradeCheckInfo>(json);

                        if (info != null && CoreUtils.Common.TypeConvert.CheckIsFileMd5Equal(obliquqFilePath, v.value))
                        {
                            if (DALMEVIA.PCSuit.View.Welcome.WelcomeView.CompareVersion(Application.ProductVersion, info.version) < 0)
                            {
                                DALMEVIA.PCSuit.CloudServer.AutoUpgrade.GetInstance().SetNewUpgradeVersion(info.version);
                                restartNow = true;

                                Process p = new Process();
                                // Arguments are the quoted package path, the quoted path of this
                                // executable and a quoted "1"; the updater is looked for in the
                                // startup folder.
                                p.StartInfo.Arguments = "\"" + obliquqFilePath + "\" " + "\"" + Application.ExecutablePath + "\" " + "\"1\"";
                                p.StartInfo.FileName = System.IO.Path.Combine(Application.StartupPath, "AutoInstallUpdate.exe");
                                p.StartInfo.UseShellExecute = false;
                                p.StartInfo.CreateNoWindow = true;
                                //退出
                                p.Start();
                                Application.Exit();
                            }
                            else
                            {
                                // 重启之后的后续执行，清空观察文件
                                CoreUtils.Common.FileUtil.SafeFileDelete(filePath);
                                CoreUtils.Common.FileUtil.SafeFileDelete(obliquqFilePath);
                            }

                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogEx.ERROR("[AutoUpgrade]", e.Message + e.StackTrace);
            }
            return restartNow;
        }

        /// <summary>
        /// Starts the user action log, creates the GUID when none is stored, and writes today's
        /// date (DateTime.Now.Date in the current culture's format) into CollectSettingShowDay; the
        /// stored value is parsed into dt before being replaced. All exceptions are swallowed.
        /// </summary>
        static void CollectDownloadActionLog()
        {
            try
            {
                DALMEVIA.PCSuit.UserActionLog.GetInstance().StartLog();
                DALMEVIA.PCSuit.UserActionLog.GetInstance().Start();
                if (CoreUtils.Common.Config.GetGUIDValue() == null)
                {
                    CoreUtils.Common.Config.InitGUID();
                }

                DateTime dt = DateTime.MinValue;
                DateTime.TryParse(CoreUtils.Common.UserSettings.GetKeyValue(CoreUtils.Common.UserSettings.Type.CollectSettingShowDay), out dt);
                CoreUtils.Common.UserSettings.SetKeyValue(CoreUtils.Common.UserSettings.Type.CollectSettingShowDay, DateTime.Now.Date.ToString());
            }
            catch (Exception /*ex*/)
            {
            }
        }

        /// <summary>
        /// Releases the mutex first so the restarted process can create and own it instead of
        /// treating itself as a second instance.
        /// </summary>
        static void RestartApplication()
        {
            ReleaseSingleInstanceMutex();

            Application.Restart();
        }

        static void HandleApplicationCrash()
        {
            Application.ThreadException += new ThreadExceptionEventHandler(ApplicationThreadException);
            // CatchException sends UI-thread exceptions to the ThreadException handler instead of
            // ending the process; exceptions on other threads reach the AppDomain handler.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            System.AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomainUnhandledException);
        }

        static void ApplicationThreadException(object sender, ThreadExceptionEventArgs e)
        {
            UnhandledExceptionHandler(sender, e.Exception);
        }

        /// <summary>
        /// Logs and reports an exception from any thread; if reporting itself throws, the exception
        /// goes through UnhandledExceptionHandler instead. ExceptionObject can be a non-Exception
        /// object, in which case the cast gives null and logging is skipped.
        /// </summary>
        static void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                Exception ex = e.ExceptionObject as Exception;
                if (ex != null)
                {
                    LogEx.TRACE("CurrentDomainUnhandledException   ", ex.Message + "   " + ex.StackTrace);
                }
                CoreUtils.ExceptionHandler.GlobalExceptionHandler.ReportException(e.ExceptionObject as Exception);
            }
            catch (Exception /*ex*/)
            {
                UnhandledExceptionHandler(sender, e.ExceptionObject as Exception);
            }
        }

        /// <summary>
        /// Logs the exception and lets GlobalExceptionHandler.Handle choose the outcome: Restart
        /// releases the mutex and restarts, Exit closes the windows and message loops, and any
        /// other result lets the program continue. The first argument to Handle is true only when
        /// sender is null, as in Main's catch. Failures inside are swallowed, so this method never
        /// throws back to its caller.
        /// </summary>
        static void UnhandledExceptionHandler(object sender, Exception e)
        {
            try
            {
                LogEx.TRACE("UnhandledExceptionHandler   ", e.Message + "   " + e.StackTrace);

                CoreUtils.ExceptionHandler.GlobalExceptionHandler.ExceptionResult r = CoreUtils.ExceptionHandler.GlobalExceptionHandler.Handle(sender != null ? false : true, e);

                if (r == CoreUtils.ExceptionHandler.GlobalExceptionHandler.ExceptionResult.Restart)
                {
                    RestartApplication();
                }
                else if (r == CoreUtils.ExceptionHandler.GlobalExceptionHandler.ExceptionResult.Exit)
                {
                    Application.Exit();
                }
            }
            catch (Exception /*ex*/)
            {

            }

        }

        /// <summary>
        /// Creates the named mutex with initial ownership; createdNew false means another process
        /// already holds it. Then the existing window, if found by title, is restored, brought to
        /// the front and sent this process's arguments, and true is returned even when no window
        /// was found, so the caller stops. The mutex stays in a static field until
        /// ReleaseSingleInstanceMutex.
        /// </summary>
        static bool TryToActivateExistingInstance(string[] arg)
        {
            mMutexNorvitec = new Mutex(true, mApplicationMutexName, out mutexNeedCreated);
            if (!mutexNeedCreated)
            {
                IntPtr handle = FindAppWindow(mApplicationTitle);
                if (handle != System.IntPtr.Zero)
                {
                    ActivateExistingInstance(handle);
                    // 特殊处理 如果存在老进程，启动的是一个国家的链接，交给老进程去做动作。
                    SendParamsToActivatedInstance(handle, arg);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// A debug marker file in the document folder turns on file logging for this run and is
        /// then deleted, so it affects a single launch; a first source equal to NorvitecTesterDebug
        /// turns it on at every launch. The path is formed by plain concatenation, so
        /// GetDocumentPath's result must end in a separator.
        /// </summary>
        static void CheckAndClearDebugFileFlag()
        {
            try
            {
                String documentPath = CoreUtils.Common.Config.GetDocumentPath();
                if (File.Exists(documentPath + ResourcesMainform.NorvitecDebug))
                {
                    LogEx.EnableWritingFile(true);
                    File.Delete(documentPath + ResourcesMainform.NorvitecDebug);
                }

                if (CoreUtils.Common.Config.GetFirstSource() == ResourcesMainform.NorvitecTesterDebug)
                {
                    LogEx.EnableWritingFile(true);
                }
            }
            catch (Exception /*ex*/)
            {
            }
        }

        static void PrepareAppContext()
        {
            try
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback(OnApplicationStart), null);
            }
            catch (Exception /*ex*/)
            {
            }
        }

        static void InitCultureSettings()
        {
            try
            {
                // Only this thread's UI culture and the resource culture change; a thread started
                // later does not pick this up, so the splash thread gets the culture as its start
                // argument.
                mCultureSettings = new CultureInfo("zh-CN");
                Thread.CurrentThread.CurrentUICulture = mCultureSettings;
                Resources.Culture = mCultureSettings;
                mCultureSettings.ClearCachedData();

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // Makes relative file paths resolve from the application folder rather than from
                // wherever the launch started.
                System.IO.Directory.SetCurrentDirectory(AppDomain.CurrentDomain.SetupInformation.ApplicationBase);
            }
            catch (Exception /*ex*/)
            {
            }
        }

        static void SetupSplashForm()
        {
            // The splash form runs its own message loop on a background thread so it shows while
            // MainForm is built, and cannot keep the process alive.
            // Under Mono the first text measure loads the fonts, which is not safe from two UI
            // threads at once: it is done here, before MainForm and the splash start.
            TextRenderer.MeasureText("splash", Control.DefaultFont);
            // Mono posts every WinForms synchronization context (BackgroundWorker completions,
            // WebView.CallJS) to the thread that first makes one; that must be this UI thread,
            // not the splash thread, which ends.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Thread splashThread = new Thread(new ParameterizedThreadStart(RunSplashForm));
            splashThread.IsBackground = true;
            try
            {
                splashThread.Start(mCultureSettings);
                // Waits up to 5 s for the splash's Shown event; after a timeout, startup goes on
                // without it.
                mSplashShown.WaitOne(5000);
            }
            catch (System.Threading.ThreadStateException /*ex*/)
            {
            }
        }

        /// <summary>
        /// Receives the arguments that SendParamsToActivatedInstance packs into a WM_COPYDATA
        /// message: the cbData bytes at lpData are copied, decoded as UTF-8 and split on the "####"
        /// that follows every argument, then passed to HandleParseArg.
        /// </summary>
        public static void ProcessCopyData(Message m)
        {
            try
            {
                CopyDataStruct cds = new CopyDataStruct();
                cds = (CopyDataStruct)m.GetLParam(cds.GetType());
                byte[] bytes = new Byte[cds.cbData];
                System.Runtime.InteropServices.Marshal.Copy(cds.lpData, bytes, 0, cds.cbData);
                string extra = Encoding.UTF8.GetString(bytes);

                int p = 0, p1 = 0;
                p1 = extra.IndexOf("####", p);
                List<string> srcs = new List<string>();
                while (p >= 0 && (p1) > p)
                {
                    var current = extra.Substring(p, p1 - p);
                    srcs.Add(current);
                    p = p1 + 4;
                    if (p >= (extra.Length - 1))
                        break;
                    p1 = extra.IndexOf("####", p);
                }
                HandleParseArg(srcs.ToArray());
            }
            catch (Exception /*ex*/)
            {
            }
        }

        static void HandleParseArg(string[] arg)
        {
            try
            {
                if (arg == null || arg.Length <= 0)
                {
                    return;
                }

                LogEx.TRACE("[Form]", "Arg count ：" + arg.Length);
                for (int i = 0; i < arg.Length; i++)
                {
                    var a = arg[i];
                    LogEx.TRACE("[Form]", "Arg " + i + "：" + a);

                    DALMEVIA.PCSuit.UserActionLog.GetInstance().AddLog(new DALMEVIA.PCSuit.UserLog.LogDataItem("wdjcommand", a), false);

                    // url
                    if (a.IndexOf("norvitec://") >= 0)
                    {
                        if (a.IndexOf("norvitec://type=apk") >= 0)
                        {
                            var url = a.Replace("norvitec://type=apk", "");
                            DALMEVIA.PCSuit.Portal.CommandLine.ViewToShow = "AppmanView";
                            DALMEVIA.PCSuit.Portal.CommandLine.CmdToProcess = "-appmanurl";
                            DALMEVIA.PCSuit.Portal.CommandLine.ArgtoProcess = url;
                        }
                        else if (a.IndexOf("norvitec://type=video") >= 0)
                        {
                            var url = a.Replace("norvitec://type=video", "");
                            DALMEVIA.PCSuit.Portal.CommandLine.ViewToShow = "VideoView";
                            DALMEVIA.PCSuit.Portal.CommandLine.CmdToProcess = "-videotype";
                            DALMEVIA.PCSuit.Portal.CommandLine.ArgtoProcess = url;
                        }
                        else if (a.IndexOf("norvitec://type=music") >= 0)
                        {
                            var url = a.Replace("norvitec://type=music", "");
                            DALMEVIA.PCSuit.Portal.CommandLine.ViewToShow = "MusicView";
                            DALMEVIA.PCSuit.Portal.CommandLine.CmdToProcess = "-musictype";
                            DALMEVIA.PCSuit.Portal.CommandLine.ArgtoProcess = url;
                        }
                        else if (a.IndexOf("norvitec://type=ebook") >= 0)
                        {
                            var url = a.Replace("norvitec://type=ebook", "");
                            DALMEVIA.PCSuit.Portal.CommandLine.ViewToShow = "EBookView";
                            DALMEVIA.PCSuit.Portal.CommandLine.CmdToProcess = "-ebooktype";
                            DALMEVIA.PCSuit.Portal.CommandLine.ArgtoProcess = url;
                        }
                        else if (a.IndexOf("norvitec://type=search") >= 0)
                        {
                            var url = a.Replace("norvitec://type=search", "");
                            // Only a cat value of "video" is acted on; ArgtoProcess gets the whole
                            // remainder, not just the category, and other categories leave
                            // CommandLine unchanged.
                            var kind = StringUtil.JustAfter(url, "&cat=", "&");
                            switch (kind)
                            {
                                case "video":
                                    DALMEVIA.PCSuit.Portal.CommandLine.ViewToShow = "VideoView";
                                    DALMEVIA.PCSuit.Portal.CommandLine.CmdToProcess = "-videotype";
                                    DALMEVIA.PCSuit.Portal.CommandLine.ArgtoProcess = url;
                                    break;
                            }
                        }
                    }
                    else if (a == "-videourl")
                    {
                        // -videourl needs a following value. The IEAddinLog entry is written once
                        // such a value exists, but a value starting with "-" is another option and
                        // is left for the next iteration; otherwise the value is consumed by i++.
                        if (i + 1 >= arg.Length)
                        {
                            continue;
                        }
                        var ieAddinLog = new DALMEVIA.PCSuit.UserLog.Action.IEAddinLog();
                        DALMEVIA.PCSuit.UserActionLog.GetInstance().AddLog(new DALMEVIA.PCSuit.UserLog.LogDataItem(ieAddinLog.GetClassName(), null), false);
                        var url = arg[i + 1];
                        if (url.IndexOf("-") == 0)// 接着的参数是打头的参数 而不是 url参数
                        {
                            continue;
                        }
                        i++;

                        DALMEVIA.PCSuit.Portal.CommandLine.ViewToShow = "VideoView";
                        DALMEVIA.PCSuit.Portal.CommandLine.CmdToProcess = "-videourl";
                        DALMEVIA.PCSuit.Portal.CommandLine.ArgtoProcess = url;
                    }
                    else if (a == "-musicurl")
                    {
                        if (i + 1 >= arg.Length)
                        {
                            continue;
                        }
                        continue;
                    }
                    else if (a == "-musicurlarray")
                    {
                        int pp = i + 1;
                        if (pp >= arg.Length)
                        {
                            continue;
                        }

                        continue;
                    }
                }
            }
            catch (Exception /*ex*/)
            {

            }
        }

        /// <summary>
        /// ReleaseMutex has to run on the owning thread, the one that ran
        /// TryToActivateExistingInstance. Nulling the field makes a second call a no-op, as when
        /// RestartApplication ran before Main's final release.
        /// </summary>
        public static void ReleaseSingleInstanceMutex()
        {
            if (mMutexNorvitec != null)
            {
                mMutexNorvitec.ReleaseMutex();
                mMutexNorvitec.Close();
                mMutexNorvitec = null;
            }
        }

        /// <summary>
        /// Pool-thread work queued by PrepareAppContext; any failure of PreHeatAdb is ignored.
        /// </summary>
        private static void OnApplicationStart(Object stateInfo)
        {
            try
            {
                DALMEVIA.PCSuit.Network.ConnectionService.ConnectionMgr.GetInstance().GetDeviceMgr().PreHeatAdb();
            }
            catch (Exception /*e*/)
            {
            }
        }

        /// <summary>
        /// Runs on the splash thread with the culture object as o. ShowDialog runs a modal message
        /// loop here until the form closes, and Shown sets mSplashShown to release
        /// SetupSplashForm's wait. If the thread is aborted, the form is closed and ResetAbort
        /// keeps the abort from being rethrown at the end of the catch.
        /// </summary>
        private static void RunSplashForm(object o)
        {
            try
            {
                mSplashForm = new SplashForm(o);
                mSplashForm.mCancellationToken = mCTS.Token;
                mSplashForm.Shown += delegate { mSplashShown.Set(); };
                mSplashForm.ShowDialog();
            }
            catch (System.Threading.ThreadAbortException /*ex*/)
            {
                // 关闭直接结束线程
                try
                {
                    mSplashForm.Close();
                    Thread.ResetAbort();
                }
                catch (Exception e)
                {
                    GlobalException.GetInstance().Handle(e);
                }
            }
        }

        /// <summary>
        /// Looks up a top-level window by exact title with any class; returns IntPtr.Zero when none
        /// exists or the call throws.
        /// </summary>
        public static IntPtr FindAppWindow(String WindowHandleName)
        {
            try
            {
                var existed = FindWindow(null, WindowHandleName);
                return existed;
            }
            catch (Exception e)
            {
                GlobalException.GetInstance().Handle(e);
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// SW_NORMAL restores a minimized or maximized window and activates it; ShowWindowAsync
        /// posts the request without waiting for the other process, and SetForegroundWindow then
        /// brings the window to the front.
        /// </summary>
        static void ActivateExistingInstance(IntPtr handle)
        {
            try
            {
                ShowWindowAsync(handle, SW_NORMAL);
                SetForegroundWindow(handle);
            }
            catch (Exception e)
            {
                GlobalException.GetInstance().Handle(e);
            }
        }

        /// <summary>
        /// Packs every argument followed by "####" into one UTF-8 string, so ["a","b"] becomes
        /// "a####b####", and sends it as WM_COPYDATA (0x4A) with dwData 100 in an unmanaged buffer.
        /// SendMessage returns only after the target has handled the message, so the finally block
        /// can free the buffers afterwards. Does nothing for a null or empty array.
        /// </summary>
        static void SendParamsToActivatedInstance(IntPtr handle, String[] arg)
        {
            if (arg == null || arg.Length == 0)
            {
                return;
            }
            try
            {
                string extra = "";
                foreach (var i in arg)
                {
                    extra += i;
                    extra += "####";
                }
                byte[] buf = Encoding.UTF8.GetBytes(extra);
                CopyDataStruct cds;
                cds = new CopyDataStruct();
                cds.dwData = (IntPtr)100;
                cds.cbData = buf.Length;
                cds.lpData = Marshal.AllocHGlobal(buf.Length);
                Marshal.Copy(buf, 0, cds.lpData, buf.Length);
                IntPtr ptrCopyData = Marshal.AllocHGlobal(Marshal.SizeOf(cds));
                Marshal.StructureToPtr(cds, ptrCopyData, true);
                try
                {
                    SendMessage(handle, 0x4A, 0, ref cds);
                }
                finally
                {
                    Marshal.FreeHGlobal(cds.lpData);
                    Marshal.DestroyStructure(ptrCopyData, typeof(CopyDataStruct));
                    Marshal.FreeHGlobal(ptrCopyData);
                }
            }
            catch (Exception e)
            {
                GlobalException.GetInstance().Handle(e);
            }
        }
    }
}
