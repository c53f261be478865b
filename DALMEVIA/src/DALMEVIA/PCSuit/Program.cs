/*
 * Starts the desktop client as a single instance and runs its startup sequence. A named mutex
 * decides whether another copy is already running. If that copy's window is found, the window is
 * raised, the command line is sent to it as a WM_COPYDATA message joined with "####", and this
 * process exits. ProcessRecvCmdLine splits that message back into arguments on the receiving side.
 * Otherwise Main enables tracing, starts adb on the thread pool, sets the zh-CN culture and runs a
 * splash form on its own thread. It then records the arguments into Portal.CommandLine, installs
 * exception handlers and runs MainForm until it closes. mCTS is shared by the splash and the main
 * form, and mutexNeedCreated decides whether the finally block releases the mutex.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using DALMEVIA.PCSuit.Network.ConnectionService;
using CoreUtils.Async;
using Microsoft.Win32;
using System.Diagnostics;
using System.IO;
using System.Management;

namespace DALMEVIA.PCSuit
{
	static class Program
	{
		#region 变量定义

		/// <summary>
		/// application mutex name
		/// </summary>
		const string mApplicationMutexName = "NORVITECENT";

		/// <summary>
		/// application title name
		/// </summary>
		private const string mApplicationTitle = "豌豆荚娱乐精灵";

		/// <summary>
		/// application cancellation token
		/// </summary>
		static CoreUtils.Async.CancellationTokenSource mCTS = new CoreUtils.Async.CancellationTokenSource();

		/// <summary>
		/// norvitec splash form
		/// </summary>
		static SplashForm mSplashForm;

		/// <summary>
		/// norvitec mutex 
		/// </summary>
		static Mutex mMutexNorvitec;

		/// <summary>
		/// main form
		/// </summary>
		static MainForm mMainForm;

		/// <summary>
		/// mutex need to be create
		/// </summary>
		static bool mutexNeedCreated = false;


		/// <summary>
		/// Globaliztion Culture Settings
		/// </summary>
		static System.Globalization.CultureInfo mCultureSettings = null;

		#endregion

		#region enternal functions

		[System.Runtime.InteropServices.DllImport("User32.dll")]
		static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);

		[System.Runtime.InteropServices.DllImport("User32.dll")]
		static extern bool SetForegroundWindow(IntPtr hWnd);

		[System.Runtime.InteropServices.DllImport("User32.dll")]
		static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, ref COPYDATASTRUCT lParam);//发送WM_COPYDATA消息的函数

		/// <summary>
		/// With a null class name, FindWindow matches top-level windows by title only and returns
		/// IntPtr.Zero when none is found.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "FindWindow")]
		extern static IntPtr FindWindow(string strClass, string strWindow);

		#endregion

		#region application entry

		/// <summary>
		/// 应用程序的主入口点。
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			try
			{
				// A true result means the arguments were handed to the running instance, so this
				// process ends without creating any UI.
				if (CheckFENVILIARunning(args))
				{
					return;
				}

				CheckTraceEnable();

				// Queues device discovery on a pool thread so adb start-up overlaps the splash
				// screen and main form construction.
				PreheatAdb();

				#region 正常启动豌豆荚

				SetupEnviroment();

				// The splash thread is started before the command line is parsed, so the splash
				// shows while the remaining start-up runs.
				StartSplashForm();

				ProcessCmdLine(args);

				Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(ApplicationThreadExceptionHandler);
				Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
				AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

				mMainForm = new MainForm(mCTS);

				// Blocks on this thread's message loop until MainForm closes; the finally block
				// then runs.
				Application.Run(mMainForm);

				#endregion
			}
			catch (Exception e)
			{
				try
				{
					GlobalException.GetInstance().Handle(e);

					UserActionLog.GetInstance().AddLog(new UserLog.LogDataItem((new UserLog.Exception.CrashLog()).GetClassName(), null));
					UserActionLog.GetInstance().ForceSendLogtoServer();

					// The restart happens only if the user picks OK; on Cancel the process just
					// ends, and the finally block still releases the mutex.
					if (DialogResult.OK == MessageBox.Show(PCSuit.Properties.Resources.Norvitec_Crash_Text, DALMEVIA.PCSuit.Properties.Resources.Norvitec_Crash_Title, MessageBoxButtons.OKCancel, MessageBoxIcon.Error))
					{
						Process crashReporter = new Process()
						{
							StartInfo = 
							{
								FileName = DALMEVIA.PCSuit.Properties.Resources.Crash_Norvitec_Ent,
								CreateNoWindow = true
							}
						};

						crashReporter.Start();
						// Releases the mutex before Application.Restart so the new process can
						// create and own it. ReleaseMutex then nulls the field, which makes the
						// later call from finally do nothing.
						ReleaseMutex();
						Application.Restart();
					}
				}
				catch (Exception) { }
			}
			finally
			{
				// Only a process that created the mutex owns it; the second-instance path leaves
				// mutexNeedCreated false and skips the release.
				if (mutexNeedCreated)
				{
					ReleaseMutex();
				}
			}
		}

		#endregion

		#region last checking

		/// <summary>
		/// check if Norvitec is running
		/// </summary>
		/// <param name="args">the command line</param>
		/// <returns>true: wandoujai is running, false: no</returns>
		private static bool CheckFENVILIARunning(string[] args)
		{
			// With initiallyOwned true, this thread owns the mutex only when this call created it,
			// which mutexNeedCreated reports.
			mMutexNorvitec = new Mutex(true, mApplicationMutexName, out mutexNeedCreated);
			if (!mutexNeedCreated)
			{
				IntPtr hwnd = FindFENVILIAHwnd(mApplicationTitle);
				// If the mutex exists but no window with this title is found, the method falls
				// through to false and a second copy carries on starting.
				if (hwnd != IntPtr.Zero)
				{
					SetForegroud(hwnd);
					SendCommandLine(hwnd, args);

					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// check the debug setting when start, if the "norvitec.debug" file detected, trace will record to local
		/// </summary>
		private static void CheckTraceEnable()
		{
			try
			{
				string webrootpath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
				// The marker file is deleted right after file logging is turned on, so it affects
				// only this one launch.
				if (File.Exists(webrootpath + "norvitec.debug"))//文件存在
				{
					CoreUtils.Common.LogEx.EnableWritingFile(true);
					File.Delete(webrootpath + "norvitec.debug");
				}

				// An install whose first source is this value keeps file logging on at every
				// launch.
				if (CoreUtils.Common.Config.GetFirstSource() == "Norvitec_Tester")
				{
					CoreUtils.Common.LogEx.EnableWritingFile(true);
				}
			}
			catch (Exception) { }
		}

		/// <summary>
		/// in case adb connection failed
		/// </summary>
		private static void PreheatAdb()
		{
			try
			{
				//耗时的 adb cmd
				System.Threading.ThreadPool.QueueUserWorkItem(StartupAdb);
			}
			catch (Exception) { }
		}

		#endregion


		/// <summary>
		/// prepare for the application
		/// </summary>
		private static void SetupEnviroment()
		{
			try
			{
				// The culture is stored in mCultureSettings so StartSplashForm can hand the same
				// object to the splash thread as its start state.
				mCultureSettings = new System.Globalization.CultureInfo("zh-CN");
				System.Threading.Thread.CurrentThread.CurrentUICulture = mCultureSettings;
				DALMEVIA.PCSuit.Properties.Resources.Culture = mCultureSettings;
				mCultureSettings.ClearCachedData();

				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);

				// The user-log fields are filled on a pool thread, so host lookups and WMI queries
				// do not hold up start-up.
				System.Threading.ThreadPool.QueueUserWorkItem(SetUserLogItems);

				// Makes relative paths resolve against the application folder rather than the
				// launcher's working directory.
				Directory.SetCurrentDirectory(AppDomain.CurrentDomain.SetupInformation.ApplicationBase);
			}
			catch (Exception) { }
		}

		/// <summary>
		/// start a split form shown during app starting
		/// </summary>
		private static void StartSplashForm()
		{
			Thread t = new System.Threading.Thread(ShowSplashForm);
			// As a background thread, the splash cannot keep the process alive after Main returns.
			t.IsBackground = true;
			try
			{
				t.Start(mCultureSettings);
			}
			catch (ThreadStateException) { }
		}

		#region process commands

		/// <summary>
		/// The field order mirrors the Win32 COPYDATASTRUCT. lpData is marshalled as an ANSI
		/// string, which is why SendCommandLine counts Encoding.Default bytes for cbData.
		/// </summary>
		public struct COPYDATASTRUCT
		{

			public IntPtr dwData;
			public int cbData;
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
			public string lpData;
		}

		public static void ProcessRecvCmdLine(Message message)
		{
			try
			{
				//接收受到的数据
				COPYDATASTRUCT mystr = new COPYDATASTRUCT();
				Type mytype = mystr.GetType();
				// GetLParam reads the struct that the sender's lParam points at and copies it into
				// a managed instance.
				mystr = (COPYDATASTRUCT)message.GetLParam(mytype);
				string strCommond = mystr.lpData;

				//检查该字符串中有多少条命令
				int offset = 0, len = 0;
				// For "-videourl####abc####" (length 20), the first "####" is at 9, giving
				// "-videourl", and offset becomes 13. The next one is at 16, giving "abc", and
				// offset becomes 20, at which point the loop stops.
				len = strCommond.IndexOf("####", offset);
				List<string> strList = new List<string>();
				// The len > offset test also ends parsing at an empty argument ("####" right at
				// offset), so that argument and any after it are dropped.
				while (offset >= 0 && len > offset)
				{
					strList.Add(strCommond.Substring(offset, len - offset));
					offset = len + 4;
					// Stops once offset reaches the last character, so text after the final
					// separator is never read.
					if (offset >= strCommond.Length - 1)
					{
						break;
					}
					len = strCommond.IndexOf("####", offset);
				}

				//检查命令并进行相应处理
				ProcessCmdLine(strList.ToArray());
			}
			catch (Exception) { }
		}

		/// <summary>
		/// 处理App启动时带入的命令行
		/// </summary>
		/// <param name="args"></param>
		private static void ProcessCmdLine(string[] args)
		{
			try
			{
				// Arguments are handled in order, and each match overwrites Portal.CommandLine, so
				// when several match, the last one decides the view, command and argument.
				if (args != null && args.Length > 0)
				{
					CoreUtils.Common.LogEx.TRACE("[Form]", "Arg count ：" + args.Length);
					for (int i = 0; i < args.Length; ++i)
					{
						string arg = args[i];
						CoreUtils.Common.LogEx.TRACE("[Form]", "Arg " + i + "：" + arg);

						UserActionLog.GetInstance().AddLog(new UserLog.LogDataItem("wdjcommand", arg));

						// Within the scheme, the apk prefix is tested first, then video, then
						// music. Replace removes the prefix wherever it occurs and keeps the rest
						// as the URL; the music type is routed to AppmanView the same way as apk.
						if (arg.IndexOf("norvitec://") >= 0)
						{
							if (arg.IndexOf("norvitec://type=apk") >= 0)
							{
								string url = arg.Replace("norvitec://type=apk", "");
								PCSuit.Portal.CommandLine.ViewToShow = "AppmanView";
								PCSuit.Portal.CommandLine.CmdToProcess = "-appmanurl";
								PCSuit.Portal.CommandLine.ArgtoProcess = url;
							}
							else if (arg.IndexOf("norvitec://type=video") >= 0)
							{
								string url = arg.Replace("norvitec://type=video", "");
								PCSuit.Portal.CommandLine.ViewToShow = "VideoView";
								PCSuit.Portal.CommandLine.CmdToProcess = "-videotype";
								PCSuit.Portal.CommandLine.ArgtoProcess = url;
							}
							else if (arg.IndexOf("norvitec://type=music") >= 0)
							{
								string url = arg.Replace("norvitec://type=music", "");
								PCSuit.Portal.CommandLine.ViewToShow = "AppmanView";
								PCSuit.Portal.CommandLine.CmdToProcess = "-appmanurl";
								PCSuit.Portal.CommandLine.ArgtoProcess = url;
							}
						}
						else
						{

							switch (arg)
							{
								case "-videourl":
									{
										if (i + 1 < args.Length)
										{
											string url = args[i + 1];
											// A following argument that starts with "-" is treated
											// as an option rather than a URL. The break leaves the
											// switch without consuming it, so the loop processes
											// it next.
											if (url.IndexOf("-") == 0)
											{
												break;
											}

											// Skips the URL so it is not examined again as an
											// argument of its own.
											i++;

											PCSuit.Portal.CommandLine.ViewToShow = "VideoView";
											PCSuit.Portal.CommandLine.CmdToProcess = "-videourl";
											PCSuit.Portal.CommandLine.ArgtoProcess = url;
										}
									}
									break;

								default:
									break;
							}//switch
						}//if (arg.IndexOf("norvitec://") >= 0)
					}
				}
			}
			catch (Exception) { }
		}
		#endregion

		/// <summary>
		/// release the mutex
		/// </summary>
		public static void ReleaseMutex()
		{
			if (mMutexNorvitec != null)
			{
				// ReleaseMutex throws if the calling thread does not own the mutex, so this must
				// run on the thread that created it in CheckFENVILIARunning.
				mMutexNorvitec.ReleaseMutex();
				// Close frees the handle after release, and nulling the field makes later calls
				// no-ops.
				mMutexNorvitec.Close();
				mMutexNorvitec = null;
			}
		}

		#region event handles

		/// <summary>
		/// 记录异常信息
		/// </summary>
		private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			try
			{
				CoreUtils.Common.LogEx.TRACE("[General]", "UnhandledException");

				//log
				UserActionLog.GetInstance().AddLog(new UserLog.LogDataItem((new UserLog.Exception.UnhandledExceptionLog()).GetClassName(), (e.ExceptionObject as Exception).Message + (e.ExceptionObject as Exception).StackTrace));

				Exception ex = e.ExceptionObject as Exception;

				// The same GlobalException handler used by Main's catch receives the exception
				// here, after the log entry is added.
				GlobalException.GetInstance().Handle(ex);

				UserActionLog.GetInstance().ForceSendLogtoServer();

				System.Threading.Thread.Sleep(2000);

				// ResetAbort cancels the pending abort only when this handler runs on the thread
				// being aborted; any other exception leaves the thread as it is.
				if (ex is ThreadAbortException)
				{
					Thread.ResetAbort();
				}

			}
			catch (Exception) { }
		}


		/// <summary>
		/// 记录异常信息
		/// </summary>
		private static void ApplicationThreadExceptionHandler(object sender, System.Threading.ThreadExceptionEventArgs e)
		{
			try
			{
				CoreUtils.Common.LogEx.TRACE("[General]", "ApplicationThreadExceptionHandler");

				UserActionLog.GetInstance().AddLog(new UserLog.LogDataItem((new UserLog.Exception.ThreadExceptionLog()).GetClassName(), e.Exception.Message + e.Exception.StackTrace));
				GlobalException.GetInstance().Handle(e.Exception);

				UserActionLog.GetInstance().ForceSendLogtoServer();

				System.Threading.Thread.Sleep(2000);

				if (e.Exception is ThreadAbortException)
				{
					Thread.ResetAbort();
				}
			}
			catch (Exception) { }
		}

		#endregion

		/// <summary>
		/// 预开启adb
		/// </summary>
		private static void StartupAdb(object state)
		{
			try
			{
				// Asking for available devices is what makes adb start; the result is discarded.
				ConnectionMgr.GetInstance().GetDeviceMgr().GetAvailableDevices();
			}
			catch (Exception) { }
		}

		/// <summary>
		/// 设置PCInfo相关值：Source， GUID IP，Clientversion，PcOS， pcscreenresolution
		/// </summary>
		private static void SetUserLogItems(object state)
		{
			try
			{
				string guidStr = CoreUtils.Common.Config.GetGUIDValue();
				// On first run no GUID is stored, so one is created before it is copied into the
				// user log.
				if (string.IsNullOrEmpty(guidStr))
				{
					CoreUtils.Common.Config.InitGUID();
				}

				UserActionLog userlog = UserActionLog.GetInstance();

				userlog.SetGUID(CoreUtils.Common.Config.GetGUIDValue());

				#region Source

				string sourceStr = CoreUtils.Common.Config.GetFirstSource();
				// When no first source is stored, the last source is used and saved as the first,
				// so later launches read it directly.
				if (string.IsNullOrEmpty(sourceStr))
				{
					string lastsr = CoreUtils.Common.Config.GetLastSource();
					if (string.IsNullOrEmpty(lastsr))
					{
						CoreUtils.Common.Config.SetLastSource(sourceStr);
						CoreUtils.Common.Config.SetFirstSource(sourceStr);
					}
					else
					{
						sourceStr = lastsr;
						CoreUtils.Common.Config.SetFirstSource(sourceStr);
					}
				}
				userlog.SetSource(sourceStr);

				#endregion

				userlog.SetPCOS(Environment.OSVersion.VersionString);
				// Width and height are joined with "*", for example "1920*1080".
				userlog.SetPCScreenResolution(SystemInformation.PrimaryMonitorSize.Width.ToString() + "*" + SystemInformation.PrimaryMonitorSize.Height.ToString());
				userlog.SetClientVersion(Application.ProductVersion);

				string strHostName = System.Net.Dns.GetHostName();
				System.Net.IPAddress[] addressList = System.Net.Dns.GetHostAddresses(strHostName);
				string strReturn = null;
				if (addressList != null)
				{
					foreach (var item in addressList)
					{
						if (item != null)
						{
							// Each non-null address is followed by ";", so two addresses give
							// "A;B;". With no addresses, the value passed to SetIP stays null.
							strReturn = strReturn + item.ToString() + ";";
						}
					}
				}
				userlog.SetIP(strReturn);

				// Called directly with null, so it runs on the same pool thread, after the other
				// fields are set.
				SetOSBits(null);
			}
			catch (Exception e)
			{
				GlobalException.GetInstance().Handle(e);
			}
		}

		/// <summary>
		/// 设置操作系统位数
		/// </summary>
		private static void SetOSBits(object osObj)
		{
			try
			{
				UserActionLog userlog = UserActionLog.GetInstance();
				ManagementObjectSearcher myCpu = new ManagementObjectSearcher("select * from Win32_Processor");
				ManagementObject myObject = null;
				// Only the processor listed last is kept, and its AddressWidth decides the value.
				// Any value other than "32" or "64" is recorded as "Unknow".
				foreach (ManagementObject processor in myCpu.Get())
				{
					myObject = processor;
				}

				if (myObject.Properties["AddressWidth"].Value.ToString() == "32")
				{
					userlog.SetPCOSBits("32");
				}
				else if (myObject.Properties["AddressWidth"].Value.ToString() == "64")
				{
					userlog.SetPCOSBits("64");
				}
				else
				{
					userlog.SetPCOSBits("Unknow");
				}
			}
			catch (Exception e)
			{
				GlobalException.GetInstance().Handle(e);
			}
		}

		#region form opration

		/// <summary>
		/// 启动等待画面
		/// </summary>
		private static void ShowSplashForm(object state)
		{
			try
			{
				// state is the culture object passed by StartSplashForm. ShowDialog runs a message
				// loop on this splash thread until the dialog closes.
				mSplashForm = new SplashForm(state);
				mSplashForm.mCancellationToken = mCTS.Token;
				mSplashForm.ShowDialog();
			}
			catch (ThreadAbortException)
			{
				try
				{
					mSplashForm.Close();
					// Aborting this thread closes the splash, and ResetAbort lets the thread end
					// normally instead of re-raising the abort.
					Thread.ResetAbort();
				}
				catch (Exception e)
				{
					GlobalException.GetInstance().Handle(e);
				}
			}

		}

		/// <summary>
		/// 查找豌豆荚
		/// </summary>
		/// <param name="title"></param>
		private static IntPtr FindFENVILIAHwnd(string title)
		{
			try
			{
				IntPtr ptr = FindWindow(null, title);
				return ptr;
			}
			catch (Exception e)
			{
				GlobalException.GetInstance().Handle(e);
			}
			return IntPtr.Zero;
		}

		private static void SetForegroud(IntPtr hwnd)
		{
			try
			{
				// Show state 1 (SW_SHOWNORMAL) restores a minimized window before it is brought to
				// the foreground.
				ShowWindowAsync(hwnd, 1);
				SetForegroundWindow(hwnd);
			}
			catch (Exception e)
			{
				GlobalException.GetInstance().Handle(e);
			}
		}

		/// <summary>
		/// 发送命令行到App
		/// </summary>
		/// <param name="args"></param>
		private static void SendCommandLine(IntPtr hwnd, string[] args)
		{
			// With no arguments nothing is sent, so the existing window is only raised.
			if (args == null || args.Length == 0)
			{
				return;
			}

			try
			{
				//命令行拼成字符串
				string strCommond = "";
				// A "####" follows every argument, including the last, which is the format
				// ProcessRecvCmdLine expects; ["a"] becomes "a####".
				foreach (string arg in args)
				{
					strCommond = strCommond + arg;
					strCommond += "####";
				}
				byte[] sarr = System.Text.Encoding.Default.GetBytes(strCommond);
				int len = sarr.Length;
				COPYDATASTRUCT cds;
				cds.dwData = (IntPtr)100;
				cds.lpData = strCommond;
				// The extra byte counts the terminating null of the ANSI string, so "a####" (5
				// bytes) gives cbData 6.
				cds.cbData = len + 1;
				SendMessage(hwnd, 0x4A, 0, ref cds);//模拟发送WM_COPYDATA消息
			}
			catch (Exception e)
			{
				GlobalException.GetInstance().Handle(e);
			}
		}
		#endregion
	}
}
