/*
 * Main window of the phone-manager suite. Win32 calls give it a shadowed, chamfered borderless
 * frame. WndProc routes some window messages to helpers. The current device is read from and
 * written to the device monitor's connected Android or storage device. Requests that arrive on the
 * command line open the video, music or e-book view and queue work there, or start an app install.
 * HandleCommandLine consumes the shared CommandLine fields, so each request runs once.
 */
#region

using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.InteropServices;
using System.Web;
using System.Windows.Forms;
using CoreUtils;
using CoreUtils.Async;
using CoreUtils.Common;
using CoreUtils.DeviceMgr.Connection;
using DALMEVIA.PCSuit.Portal;
using DALMEVIA.PCSuit.UserLog;
using DALMEVIA.PCSuit.UserLog.Action;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.View;
using DALMEVIA.PCSuit.View.Sms;
using DALMEVIA.PCSuit.View.Toolbar;
using WebKit;
using Newtonsoft.Json;
using System.Diagnostics;
using PhoneSystem;
using AppInstallation;
using EBookBridging;
using MusicImport.Models;

#endregion

namespace DALMEVIA.PCSuit {
	[ComVisible(true)]
	public partial class MainForm : Form, IToolbarImp {
		#region //private tags

		//this tag indicate whether to install apk on device or not
		const Boolean NOT_INSTALL_APK = false;

		const String APK_NAME = @"AndroidDaemon.apk";
		const String PKG_NAME = @"com.wd.AndroidDaemon";
		const String DEAMON_INTENT = @"com.wd.AndroidDaemon/.AndroidDaemon";
		const String EVER_CONNECT_SUCCESS = "wdjconnect.success";

		//for windows message processing
		private const int CS_DROPSHADOW = 0x00020000;
		private const int GCL_STYLE = (-26);
		private const int WS_SYSMENU = 0x00080000;
		private const int WS_MINIMIZEBOX = 0x00020000;
		private const int WM_DEVICECHANGE = 0x0219; // device change event 
		private const int DBT_DEVICEARRIVAL = 0x8000; // device detected 
		private const int DBT_DEVICEQUERYREMOVE = 0x8001; // device is about to be removed
		private const int DBT_DEVICEREMOVECOMPLETE = 0x8004; // device is gone 
		private const int DBT_DEVTYP_VOLUME = 0x00000002; // drive type is logical volume 
		private const int DBT_DEVTYP_DEVICEINTERFACE = 0x00000005;
		private const int DBT_DEVTYP_HANDLE = 0x00000006;
		/// <summary>
		/// Height in pixels given to the task panel by UpdateWindowRegion when the task view
		/// reports no tasks.
		/// </summary>
		private const int TASKMINHEIGHT = 105;

		private bool mIsDragging;

		//this tag indicates whether apk is beeing installed or not
		private bool mIsUpdatingApk;
		private object mObjLock;
		private Point mStartPoint;
		private Point mEndPoint;
		private bool mMouseIsDown;
		private Rectangle mMouseRect;
		private bool mDoingLogout;
		private string mFenviliaFolderName;
		private WebView mCurrentView;
		private WebView mPreviousView;
		private SMSListView mSmsListView;
		private BackupForm mBackupForm;
		private RestoreForm mRestoreForm;
		private IDeviceMgr mDeviceMgr;
		private IDeviceMonitor mDeviceMonitor;
		private bool mIsMainFormClosing;
		private PhoneSystem.SystemAdapter mSysModel;
		/// <summary>
		/// Static, so every MainForm instance shares one value; it is read and written through the
		/// static DeviceConnected property.
		/// </summary>
		private static Boolean mDeviceConnected;
		private GeneralDevice mCurrentDevice = null;
		private GeneralDevice mPriviousAndroidDevice = null;
		/// <summary>
		/// Static like mDeviceConnected and exposed through CurrentConnectionMode, so code holding
		/// no form reference can read the mode.
		/// </summary>
		private static ConnectionMode mConnectionMode;

		private Boolean mConnectionRefreshNeeded;
		private Boolean mDeviceEverConnected;
		private object mUsbEventObject;
		private object mConnectMutexObject;
		private List<DeviceInfo> mAdbDeviceList;
		/// <summary>
		/// Readonly, so the reference to this queue of script events never changes after
		/// construction; only its contents do.
		/// </summary>
		private readonly Queue<JavaScriptExternalEventArgs> mExternalQueue = new Queue<JavaScriptExternalEventArgs>();
		private PictureBox mButtonFocused;
		/// <summary>
		/// UpdateWindowRegion sets this false while the task panel is visible and true when it is
		/// hidden.
		/// </summary>
		private bool mIsDefaultMainformSize = true;
		private bool mIsShowingConnectPhoneTips;
		private CursorState mCursorState = CursorState.None;
		private BranchConfig.InfoTabInfo mInfoTabPara;
		private System.Timers.Timer mFormTopMostTimer;
		private bool mIsJsDebugable = false;
		private bool mNetViewsPreloaded;
		private bool mLocalViewsPreloaded;
		private static CommonApi mApi;
		private static String DEBUG_OPEN_CODE;
		private static String LOGFILE_OPEN_CODE;
		private CancellationTokenSource mCTS;
		private Stopwatch mStopwatch;
		private IContainer components;
		private Panel pnlToolBar;
		//app state bar
		private ToolStripStatusLabel installStatusBar;
		private ToolStripProgressBar toolStripProgressBar1;
		private NotifyIcon msgNotifier;

		private ContextMenuStrip menuSettings;
		private ToolStripMenuItem menuSetting;
		private ToolStripMenuItem menuCheckUpdate;
		private ToolStripMenuItem menuHelp;
		private ToolStripMenuItem menuAbout;
		private ToolStripMenuItem ContextMenuSwitchLanguage;
		private Panel actionBtns;
		private PictureBox btnMin;
		private PictureBox btnClose;
		private PictureBox btnMax;
		private Label labelRestart;
		private Button btnRestart;
		private Panel panelMain;
		private Panel taskViewPanel;
		private NotifyIcon trayIcon;
		private PictureBox buttonWelcome;
		private PictureBox buttonVideo;
		private PictureBox buttonMusic;
		private PictureBox buttonApp;
		private PictureBox buttonSMS;
		private PictureBox buttonContacts;
		private Panel btnFeedback;
		private Panel panelTitle;
		private Panel panelSwitch;
		private Label SwitchDevices;
		private PictureBox pbSwitch;
		private ToolTip taskStatusTips;
		private ContextMenuStrip trayMenu;
		private ToolStripMenuItem toolStripMenuItem1;
		private PictureBox buttonEBook;
		private PictureBox buttonPhoto;
		private ToolTip tooltipSwichMode;
		private Label SubmitFeedback;
		private ToolStripMenuItem OpenNorvitecToolStripMenuItem;
		private Label btnManagerSD;
		private Panel panelStatus;
		private PictureBox buttonInfo;
		private Label labelSetting;
		#endregion
		#region Win32

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int SetClassLong(IntPtr hwnd, int nIndex, int dwNewLong);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int GetClassLong(IntPtr hwnd, int nIndex);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern int GetWindowLong(HandleRef hWnd, int nIndex);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr SetWindowLong(HandleRef hWnd, int nIndex, int dwNewLong);

		[DllImport("user32.dll")]
		private static extern bool SetForegroundWindow(IntPtr hWnd);
		#endregion
		/// <summary>
		/// The setter is private, so only this class can replace the shared API object; every other
		/// caller gets read access only.
		/// </summary>
		public static CommonApi Api {
			get { return mApi; }
			private set { mApi = value; }
		}
		/// <summary>
		/// The Android device wins: the storage device's physical device is returned only when the
		/// Android slot is empty or has no physical device. Null means neither slot holds one.
		/// </summary>
		internal CoreUtils.DeviceMgr.Model.Device CurrentDevice {
			get {
				if(mDeviceMonitor.ConnectedAndroidDevice != null && ((GeneralDevice)mDeviceMonitor.ConnectedAndroidDevice).physicalDevice != null) {
					return ((GeneralDevice)mDeviceMonitor.ConnectedAndroidDevice).physicalDevice;
				} else if(mDeviceMonitor.ConnectedStorageDevice != null && ((GeneralDevice)mDeviceMonitor.ConnectedStorageDevice).physicalDevice != null) {
					return ((GeneralDevice)mDeviceMonitor.ConnectedStorageDevice).physicalDevice;
				} else {
					return null;
				}
			}
			// Writes go to the same slot the getter would read, and the display name is copied
			// from the new value, so value must not be null. If neither slot has a physical
			// device, the write is dropped.
			set {
				if(mDeviceMonitor.ConnectedAndroidDevice != null && ((GeneralDevice)mDeviceMonitor.ConnectedAndroidDevice).physicalDevice != null) {
					((GeneralDevice)mDeviceMonitor.ConnectedAndroidDevice).physicalDevice = value;
					((GeneralDevice)mDeviceMonitor.ConnectedAndroidDevice).displayName = value.DisplayName;
				} else if(mDeviceMonitor.ConnectedStorageDevice != null && ((GeneralDevice)mDeviceMonitor.ConnectedStorageDevice).physicalDevice != null) {
					((GeneralDevice)mDeviceMonitor.ConnectedStorageDevice).physicalDevice = value;
					((GeneralDevice)mDeviceMonitor.ConnectedStorageDevice).displayName = value.DisplayName;
				}
			}
		}
		internal static Boolean DeviceConnected {
			get { return mDeviceConnected; }
			set { mDeviceConnected = value; }
		}
		internal static ConnectionMode CurrentConnectionMode {
			get { return mConnectionMode; }
			set { mConnectionMode = value; }
		}
		internal GeneralDevice CurrentAndroidDevice {
			get { return mCurrentDevice; }
		}

		/// <summary>
		/// The base handler runs first, so default processing happens before the extra handling.
		/// Any exception goes to GlobalException and never leaves the message loop.
		/// </summary>
		protected override void WndProc(ref Message message) {
			try {
				base.WndProc(ref message);
				// Passes the message's LParam buffer to WmGetMinMaxInfo, which applies the
				// window's size limits.
				if(message.Msg == 0x24) {
					SetWindowMinMax.WmGetMinMaxInfo(message.HWnd, message.LParam);
				} else if(message.Msg == 74) {
					Launcher.AppBootstrap.ProcessCopyData(message);
					CallbackMessageEventArgs args = new CallbackMessageEventArgs(null);
					args.Operation = "commandprocessrunning";
					args.ErrCode = null;
					RelayMsgToForm(args);
				}
				if(message.Msg == 0x2B10) {
					this.Show();
				}
			} catch(Exception e) {
				GlobalException.GetInstance().Handle(e);
			}
		}
		/// <summary>
		/// Recomputes the window's outline, the main panel and toolbar sizes, and the task panel's
		/// place and height. Both visibility branches build the same path and differ only in how
		/// they set mIsDefaultMainformSize. Corners are cut by 1 pixel when maximized and by 4
		/// otherwise.
		/// </summary>
		private void UpdateWindowRegion() {
			try {
				int w = 0;
				GraphicsPath gp = new GraphicsPath();
				Rectangle mainBounds = new Rectangle();
				if(taskViewPanel.Visible) {
					if(mIsDefaultMainformSize) {
						mIsDefaultMainformSize = false;
					}
					w = Width;
					mainBounds = new Rectangle(0, 0, w, Height);
					gp = CreateRoundedPath(mainBounds, WindowState == FormWindowState.Maximized ? 1 : 4);
				} else {
					if(!mIsDefaultMainformSize) {
						mIsDefaultMainformSize = true;
					}
					w = Width;
					mainBounds = new Rectangle(0, 0, w, Height);
					gp = CreateRoundedPath(mainBounds, WindowState == FormWindowState.Maximized ? 1 : 4);
				}
				Region = new Region(gp);

				// The main panel is 2 pixels narrower than the form and fills the height below the
				// toolbar, less 2 pixels.
				panelMain.Size = new Size(w - 2, Height - pnlToolBar.Height - 2);

				mainBounds = new Rectangle(0, 0, w - 2, pnlToolBar.Height);
				gp = CreateRoundedPath(mainBounds, WindowState == FormWindowState.Maximized ? 1 : 4);
				pnlToolBar.Region = new Region(gp);
				pnlToolBar.Size = new Size(w - 2, pnlToolBar.Height);
				// Pins the task panel 305 pixels from the right edge, 10 pixels above the
				// toolbar's bottom.
				taskViewPanel.Location = new Point(Width - 305, pnlToolBar.Height - 10);
				int taskCount = ViewFactory.TasksView == null ? 0 : ViewFactory.TasksView.GetAllTaskCount();
				// Each task adds 66 pixels to a 38-pixel base, so 3 tasks give 38 + 198 = 236.
				// With no task view or zero tasks, TASKMINHEIGHT (105) is used.
				int taskPanelMinHeight = taskCount > 0 ? (38 + 66 * taskCount) : TASKMINHEIGHT;
				taskViewPanel.MaximumSize = new Size(300, panelMain.Height + 6);
				taskViewPanel.Size = new Size(taskViewPanel.Width, taskPanelMinHeight);
				// If the computed height is taller than the main panel, it is cut to the main
				// panel's height plus 6, which matches MaximumSize.
				if(taskViewPanel.Height > panelMain.Height) {
					taskViewPanel.Size = new Size(taskViewPanel.Width, panelMain.Height + 6);
				}
			} catch(Exception ee) {
				GlobalException.GetInstance().Handle(ee);
			}
		}
		/// <summary>
		/// Builds a closed outline with the two top corners cut diagonally by anglewidth pixels and
		/// square bottom corners. Any exception makes it return null.
		/// </summary>
		private GraphicsPath CreateRoundedPath(Rectangle rect, int anglewidth) {
			try {
				GraphicsPath path = new GraphicsPath();
				
					
						// For rect (0,0,800,600) and anglewidth 4, the first three lines run
						// (0,4)→(4,0)→(796,0)→(800,4): the top edge with both corners cut.
						int x = rect.Left; int y = rect.Top + anglewidth;
						int endX = x + anglewidth; int endY = rect.Top;
						path.AddLine(x, y, endX, endY);
					
						x = endX; y = endY;
						endX = rect.Right - anglewidth; endY = rect.Top;
						path.AddLine(x, y, endX, endY);
					
						x = endX; y = endY;
						endX = rect.Right; endY = rect.Top + anglewidth;
						path.AddLine(x, y, endX, endY);
					
						x = endX; y = endY;
						endX = rect.Right; endY = rect.Bottom;
						// Continuing the example, the right side runs (800,4)→(800,600) and the
						// bottom runs (800,600)→(0,600).
						path.AddLine(x, y, endX, endY);
					
						x = endX; y = endY;
						endX = rect.Left; endY = rect.Bottom;
						path.AddLine(x, y, endX, endY);
					
						x = endX; y = endY;
						endX = x; y = rect.Top + anglewidth;
						path.AddLine(x, y, endX, endY);
				
				// CloseFigure joins the last point back to the starting point (left, top +
				// anglewidth), which closes the left side.
				path.CloseFigure();
				return path;
			} catch(Exception) {
				return null;
			}
		}
		/// <summary>
		/// Adds CS_DROPSHADOW to the window class style through GCL_STYLE. It then reads the window
		/// style at index -16 and writes it back with the same bit and WS_SYSMENU added. Since this
		/// changes the class, it affects every window of that class.
		/// </summary>
		private void EnableDropShadow() {
			SetClassLong(this.Handle, GCL_STYLE, GetClassLong(this.Handle, GCL_STYLE) | CS_DROPSHADOW);
			int style = GetWindowLong(new HandleRef(this, this.Handle), (-16));
			SetWindowLong(new HandleRef(this, this.Handle), (-16), (style | CS_DROPSHADOW | WS_SYSMENU));
		}
		private void HideTaskViewIfCursorOutside() {
			Point pCursor = Cursor.Position;
			Point pTask = taskViewPanel.PointToScreen(Point.Empty);
			// The panel is hidden only when the cursor is strictly outside its screen rectangle; a
			// cursor exactly on an edge counts as inside.
			if(pCursor.X < pTask.X || pCursor.Y < pTask.Y || pCursor.X > pTask.X + taskViewPanel.Width || pCursor.Y > pTask.Y + taskViewPanel.Height) {
				if(taskViewPanel.Visible) {
					taskViewPanel.Visible = false;
				}
			}
		}
		/// <summary>
		/// Handles at most one pending request per call, chosen by CommandLine.ViewToShow. The
		/// video, music and e-book branches run only while their toolbar button is enabled, so a
		/// request for a disabled view stays pending. The app-install branch has no such check and
		/// opens no view.
		/// </summary>
		private void HandleCommandLine() {
			if(CommandLine.ViewToShow == "VideoView" && this.buttonVideo.Enabled) {
				String CmdVideo = CommandLine.CmdToProcess;
				String ArgVideo = CommandLine.ArgtoProcess;
				// Command and argument are copied into locals and the shared fields are cleared
				// before the view switch, so a later or re-entrant call will not run the same
				// request twice.
				CommandLine.ViewToShow = null;
				CommandLine.CmdToProcess = null;
				CommandLine.ArgtoProcess = null;
				OnVideoClick(null, null);
				// The command is sent only if the click actually left the video view as current;
				// otherwise the request is dropped, because the fields are already cleared.
				if(mCurrentView is DALMEVIA.PCSuit.View.Video.VideoView) {
					switch (CmdVideo) {
						case "-videourl": {
							String videoSourceUrl = ArgVideo;
							if (!String.IsNullOrEmpty(videoSourceUrl)) {
								((DALMEVIA.PCSuit.View.Video.VideoView)mCurrentView).QueueCommand("addoutsideinternettask", videoSourceUrl);
							}
							break;
						}
						case "-videotype": {
							// With -videotype the argument holds more fields, and only the text
							// StringUtil.JustAfter finds between "&url=" and "==" is queued.
							String videoSourceUrl = StringUtil.JustAfter(ArgVideo, "&url=", "==");
							if (!String.IsNullOrEmpty(videoSourceUrl)) {
								((DALMEVIA.PCSuit.View.Video.VideoView)mCurrentView).QueueCommand("addoutsideinternettask", videoSourceUrl);
							}
							break;
						}
					}
				}
			} else if(CommandLine.ViewToShow == "MusicView" && this.buttonMusic.Enabled) {
				String CmdMusic = CommandLine.CmdToProcess;
				String ArgMusic = CommandLine.ArgtoProcess;
				CommandLine.ViewToShow = null;
				CommandLine.CmdToProcess = null;
				CommandLine.ArgtoProcess = null;
				OnMusicButtonClick(null, null);
				if(mCurrentView is DALMEVIA.PCSuit.View.Music.MusicView) {
					switch (CmdMusic) {
						case "-musicurl": {
							String musicSourceUrl = ArgMusic;
							if (!String.IsNullOrEmpty(musicSourceUrl)) {
								((DALMEVIA.PCSuit.View.Music.MusicView)mCurrentView).SendCommand("music_portal_music_url", musicSourceUrl);
							}
							break;
						}
						case "-musictype": {
							// Artist, title and album are URL-decoded before being packed into a
							// SongItem; the url field is passed as extracted. The view receives
							// the resulting JSON string.
							String orgJson = JsonConvert.SerializeObject(new SongItem {
								artist = HttpUtility.UrlDecode(StringUtil.JustAfter(ArgMusic, "&artist=", "&")),
								title = HttpUtility.UrlDecode(StringUtil.JustAfter(ArgMusic, "&title=", "&")),
								album = HttpUtility.UrlDecode(StringUtil.JustAfter(ArgMusic, "&album=", "&")),
								url = StringUtil.JustAfter(ArgMusic, "&url=", "==")
							});
							String musicSourceUrl = orgJson;
							if (!String.IsNullOrEmpty(musicSourceUrl)) {
								((DALMEVIA.PCSuit.View.Music.MusicView)mCurrentView).SendCommand("music_portal_music_url", musicSourceUrl);
							}
							break;
						}
					}
				}
			} else if(CommandLine.ViewToShow == "AppmanView") {
				String CmdAppman = CommandLine.CmdToProcess;
				String ArgAppman = CommandLine.ArgtoProcess;
				CommandLine.ViewToShow = null;
				CommandLine.CmdToProcess = null;
				CommandLine.ArgtoProcess = null;
				switch (CmdAppman) {
					case "-appmanurl": {
						String appName = HttpUtility.UrlDecode(StringUtil.JustAfter(ArgAppman, "&name=", "&"));
						String url = StringUtil.JustAfter(ArgAppman, "&url=", "==");
						if (!String.IsNullOrEmpty(url)) {
							if (url.StartsWith("file:///")) {
								String path = url.Substring("file:///".Length);
								AppLocalInstallLog log = new AppLocalInstallLog()
								{
									name = Path.GetFileNameWithoutExtension(path),
									source = AppLocalInstallLog.Type.LOCAL
								};
								// The log entry is added before the install starts, so it is
								// recorded whatever the install's outcome.
								CloudServer.InstanceLog.GetInstace().AddLog(new LogDataItem(log.GetClassName(), JsonConvert.SerializeObject(log)));
								AppInstallCoordinator.GetInstance().InstallApkFile(path, true, false, 0, true, true);
							} else {
								AppInstallCoordinator.GetInstance().DownloadApp(url, appName, true, AppMarketDownloadLog.SourceType.INVOKE);
							}
						}
						break;
					}
				}
			} else if(CommandLine.ViewToShow == "EBookView" && this.buttonEBook.Enabled) {
				String CmdEBook = CommandLine.CmdToProcess;
				String ArgEBook = CommandLine.ArgtoProcess;
				CommandLine.ViewToShow = null;
				CommandLine.CmdToProcess = null;
				CommandLine.ArgtoProcess = null;
				OnEbookClick(null, null);
				if(mCurrentView is DALMEVIA.PCSuit.View.EBook.EBookView) {
					switch (CmdEBook) {
						case "-ebooktype": {
							String eBookTitle = HttpUtility.UrlDecode(StringUtil.JustAfter(ArgEBook, "&title=", "&"));
							String eBookUrl = StringUtil.JustAfter(ArgEBook, "&url=", "==");
							// Both the decoded title and the URL must be non-empty; the download
							// is queued under the title through ImportManager2.
							if (!String.IsNullOrEmpty(eBookTitle) && !String.IsNullOrEmpty(eBookUrl)) {
								ImportManager2.GetInstance().AddDownloadWithRename(eBookTitle, eBookUrl);
							}
							break;
						}
					}
				}
			}
		}
	}
}
