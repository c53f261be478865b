using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using CoreUtils.DeviceMgr.Connection;

using DALMEVIA.PCSuit.View;
using DALMEVIA.PCSuit.View.Toolbar;
namespace DALMEVIA.PCSuit
{
    public partial class MainForm : Form, IToolbarImp
    {
        /// <summary>
        /// Static constructor resets the shared API handle and connection mode, so every instance
        /// starts disconnected until a connection is made.
        /// </summary>
        static MainForm()
        {
            mApi = null;
            mConnectionMode = ConnectionMode.None;
            // Both debug and log-file switches read the same resource value, so changing that
            // resource toggles them together.
            DEBUG_OPEN_CODE = Properties.ResourcesMainform.NorvitecDebug;
            LOGFILE_OPEN_CODE = Properties.ResourcesMainform.NorvitecDebug;
        }

        /// <summary>
        /// Outcomes of a connection attempt; OK is the only success value.
        /// </summary>
        private enum ConnectionResult
        {
            OK,
            START_APK_FAILED,
            INSTALL_APK_FAILED,
            NO_DEVICE,
            NO_WORKINGDEVICE_FOR_ADB,
            NO_APK_EXIST,
            OFFLINE,
            UNKNOWN,
            SYSTEM_CONNECTION_FAILED,
            WIFI_IP_UNREACHABLE
        }

        public delegate void JSExternalCall(object sender, WebKit.JavaScriptExternalEventArgs args);

        public delegate void MessageHandler(CallbackMessageEventArgs e);

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
            this.installStatusBar = new ToolStripStatusLabel();
            this.toolStripProgressBar1 = new ToolStripProgressBar();
            this.msgNotifier = new NotifyIcon(this.components);
            this.menuSettings = new ContextMenuStrip(this.components);
            this.menuSetting = new ToolStripMenuItem();
            this.ContextMenuSwitchLanguage = new ToolStripMenuItem();
            this.menuCheckUpdate = new ToolStripMenuItem();
            this.menuHelp = new ToolStripMenuItem();
            this.menuAbout = new ToolStripMenuItem();
            this.pnlToolBar = new Panel();
            this.buttonInfo = new PictureBox();
            this.buttonPhoto = new PictureBox();
            this.buttonEBook = new PictureBox();
            this.panelStatus = new Panel();
            this.pbSwitch = new PictureBox();
            this.panelTitle = new Panel();
            this.btnManagerSD = new Label();
            this.panelSwitch = new Panel();
            this.SwitchDevices = new Label();
            this.buttonVideo = new PictureBox();
            this.buttonMusic = new PictureBox();
            this.buttonApp = new PictureBox();
            this.buttonSMS = new PictureBox();
            this.buttonContacts = new PictureBox();
            this.buttonWelcome = new PictureBox();
            this.actionBtns = new Panel();
            this.SubmitFeedback = new Label();
            this.btnFeedback = new Panel();
            this.labelSetting = new Label();
            this.btnClose = new PictureBox();
            this.btnMax = new PictureBox();
            this.btnMin = new PictureBox();
            this.taskViewPanel = new Panel();
            this.labelRestart = new Label();
            this.btnRestart = new Button();
            this.panelMain = new Panel();
            this.trayIcon = new NotifyIcon(this.components);
            this.trayMenu = new ContextMenuStrip(this.components);
            this.OpenNorvitecToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new ToolStripMenuItem();
            this.taskStatusTips = new ToolTip(this.components);
            this.tooltipSwichMode = new ToolTip(this.components);
            this.pnlToolBar.SuspendLayout();
            ((ISupportInitialize)(this.buttonInfo)).BeginInit();
            ((ISupportInitialize)(this.buttonPhoto)).BeginInit();
            ((ISupportInitialize)(this.buttonEBook)).BeginInit();
            ((ISupportInitialize)(this.pbSwitch)).BeginInit();
            this.panelTitle.SuspendLayout();
            this.panelSwitch.SuspendLayout();
            ((ISupportInitialize)(this.buttonVideo)).BeginInit();
            ((ISupportInitialize)(this.buttonMusic)).BeginInit();
            ((ISupportInitialize)(this.buttonApp)).BeginInit();
            ((ISupportInitialize)(this.buttonSMS)).BeginInit();
            ((ISupportInitialize)(this.buttonContacts)).BeginInit();
            ((ISupportInitialize)(this.buttonWelcome)).BeginInit();
            this.actionBtns.SuspendLayout();
            this.btnFeedback.SuspendLayout();
            ((ISupportInitialize)(this.btnClose)).BeginInit();
            ((ISupportInitialize)(this.btnMax)).BeginInit();
            ((ISupportInitialize)(this.btnMin)).BeginInit();
            this.panelMain.SuspendLayout();
            this.trayMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // installStatusBar
            // 
            this.installStatusBar.Name = "installStatusBar";
            resources.ApplyResources(this.installStatusBar, "installStatusBar");
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            resources.ApplyResources(this.toolStripProgressBar1, "toolStripProgressBar1");
            // 
            // msgNotifier
            // 
            resources.ApplyResources(this.msgNotifier, "msgNotifier");
            this.msgNotifier.BalloonTipClosed += new EventHandler(this.DisposeMsgNotifier);
            this.msgNotifier.BalloonTipClicked += new EventHandler(this.OnMsgNotifierClick);
            // 
            // menuSettings
            // 
            this.menuSettings.Name = "menuSettings";
            resources.ApplyResources(this.menuSettings, "menuSettings");
            // 
            // menuSetting
            // 
            this.menuSetting.DropDownItems.AddRange(new ToolStripItem[] {
            this.ContextMenuSwitchLanguage});
            this.menuSetting.Name = "menuSetting";
            resources.ApplyResources(this.menuSetting, "menuSetting");
            // 
            // ContextMenuSwitchLanguage
            // 
            this.ContextMenuSwitchLanguage.Name = "ContextMenuSwitchLanguage";
            resources.ApplyResources(this.ContextMenuSwitchLanguage, "ContextMenuSwitchLanguage");
            this.ContextMenuSwitchLanguage.Click += new EventHandler(this.ToggleLanguage);
            // 
            // menuCheckUpdate
            // 
            this.menuCheckUpdate.Name = "menuCheckUpdate";
            resources.ApplyResources(this.menuCheckUpdate, "menuCheckUpdate");
            // 
            // menuHelp
            // 
            this.menuHelp.Name = "menuHelp";
            resources.ApplyResources(this.menuHelp, "menuHelp");
            // 
            // menuAbout
            // 
            this.menuAbout.Name = "menuAbout";
            resources.ApplyResources(this.menuAbout, "menuAbout");
            // 
            // pnlToolBar
            // 
            this.pnlToolBar.BackColor = Color.White;
            this.pnlToolBar.BackgroundImage = Properties.Resources.Dialog_BG_2;
            resources.ApplyResources(this.pnlToolBar, "pnlToolBar");
            this.pnlToolBar.Controls.Add(this.buttonInfo);
            this.pnlToolBar.Controls.Add(this.buttonPhoto);
            this.pnlToolBar.Controls.Add(this.buttonEBook);
            this.pnlToolBar.Controls.Add(this.panelStatus);
            this.pnlToolBar.Controls.Add(this.pbSwitch);
            this.pnlToolBar.Controls.Add(this.panelTitle);
            this.pnlToolBar.Controls.Add(this.buttonVideo);
            this.pnlToolBar.Controls.Add(this.buttonMusic);
            this.pnlToolBar.Controls.Add(this.buttonApp);
            this.pnlToolBar.Controls.Add(this.buttonSMS);
            this.pnlToolBar.Controls.Add(this.buttonContacts);
            this.pnlToolBar.Controls.Add(this.buttonWelcome);
            this.pnlToolBar.Controls.Add(this.actionBtns);
            this.pnlToolBar.Name = "pnlToolBar";
            this.pnlToolBar.DoubleClick += new EventHandler(this.OnMaximizeClick);
            this.pnlToolBar.MouseLeave += new EventHandler(this.ResetCursors);
            this.pnlToolBar.MouseMove += new MouseEventHandler(this.OnToolBarMouseMove);
            this.pnlToolBar.Click += new EventHandler(this.OnDeviceStatusTick);
            this.pnlToolBar.MouseDown += new MouseEventHandler(this.OnToolBarMouseDown);
            this.pnlToolBar.MouseUp += new MouseEventHandler(this.EndDrag);
            // 
            // buttonInfo
            // 
            this.buttonInfo.BackColor = Color.Transparent;
            resources.ApplyResources(this.buttonInfo, "buttonInfo");
            this.buttonInfo.Name = "buttonInfo";
            this.buttonInfo.TabStop = false;
            this.buttonInfo.Tag = "";
            this.buttonInfo.MouseLeave += new EventHandler(this.OnButtonLeave);
            this.buttonInfo.Click += new EventHandler(this.OnInfoClick);
            this.buttonInfo.MouseEnter += new EventHandler(this.OnButtonHover);
            // 
            // buttonPhoto
            // 
            this.buttonPhoto.BackColor = Color.Transparent;
            this.buttonPhoto.Image = Properties.Resources.photo_off;
            resources.ApplyResources(this.buttonPhoto, "buttonPhoto");
            this.buttonPhoto.Name = "buttonPhoto";
            this.buttonPhoto.TabStop = false;
            this.buttonPhoto.Tag = "";
            this.buttonPhoto.MouseLeave += new EventHandler(this.OnButtonLeave);
            this.buttonPhoto.Click += new EventHandler(this.OnPhotoClick);
            this.buttonPhoto.MouseEnter += new EventHandler(this.OnButtonHover);
            // 
            // buttonEBook
            // 
            this.buttonEBook.BackColor = Color.Transparent;
            this.buttonEBook.Image = Properties.Resources.book_off;
            resources.ApplyResources(this.buttonEBook, "buttonEBook");
            this.buttonEBook.Name = "buttonEBook";
            this.buttonEBook.TabStop = false;
            this.buttonEBook.Tag = "";
            this.buttonEBook.MouseLeave += new EventHandler(this.OnButtonLeave);
            this.buttonEBook.Click += new EventHandler(this.OnEbookClick);
            this.buttonEBook.MouseEnter += new EventHandler(this.OnButtonHover);
            // 
            // panelStatus
            // 
            resources.ApplyResources(this.panelStatus, "panelStatus");
            this.panelStatus.Name = "panelStatus";
            this.panelStatus.Click += new EventHandler(this.OnTaskViewClick);
            // 
            // pbSwitch
            // 
            resources.ApplyResources(this.pbSwitch, "pbSwitch");
            this.pbSwitch.Name = "pbSwitch";
            this.pbSwitch.TabStop = false;
            // 
            // panelTitle
            // 
            this.panelTitle.BackColor = Color.Transparent;
            this.panelTitle.Controls.Add(this.btnManagerSD);
            this.panelTitle.Controls.Add(this.panelSwitch);
            resources.ApplyResources(this.panelTitle, "panelTitle");
            this.panelTitle.Name = "panelTitle";
            // 
            // btnManagerSD
            // 
            resources.ApplyResources(this.btnManagerSD, "btnManagerSD");
            this.btnManagerSD.BackColor = Color.Transparent;
            this.btnManagerSD.Cursor = Cursors.Hand;
            this.btnManagerSD.ForeColor = Color.SteelBlue;
            this.btnManagerSD.Name = "btnManagerSD";
            this.btnManagerSD.Click += new EventHandler(this.OnWelcomeClick);
            // 
            // panelSwitch
            // 
            resources.ApplyResources(this.panelSwitch, "panelSwitch");
            this.panelSwitch.Controls.Add(this.SwitchDevices);
            this.panelSwitch.Name = "panelSwitch";
            this.panelSwitch.MouseLeave += new EventHandler(this.OnSwitchDevicesHoverLeave);
            this.panelSwitch.MouseDown += new MouseEventHandler(this.OnSwitchDevicesMouseDown);
            this.panelSwitch.MouseHover += new EventHandler(this.OnSwitchDevicesHoverEnter);
            // 
            // SwitchDevices
            // 
            this.SwitchDevices.AutoEllipsis = true;
            this.SwitchDevices.BackColor = Color.Transparent;
            this.SwitchDevices.Cursor = Cursors.Hand;
            resources.ApplyResources(this.SwitchDevices, "SwitchDevices");
            this.SwitchDevices.ForeColor = Color.Black;
            this.SwitchDevices.Name = "SwitchDevices";
            this.SwitchDevices.Tag = "Boolean.FalseString";
            this.SwitchDevices.MouseLeave += new EventHandler(this.OnSwitchDevicesHoverLeave);
            this.SwitchDevices.Click += new EventHandler(this.OnSwitchDevicesClick);
            this.SwitchDevices.MouseDown += new MouseEventHandler(this.OnSwitchDevicesMouseDown);
            this.SwitchDevices.MouseHover += new EventHandler(this.OnSwitchDevicesHoverEnter);
            // 
            // buttonVideo
            // 
            this.buttonVideo.BackColor = Color.Transparent;
            this.buttonVideo.Image = Properties.Resources.video_off;
            resources.ApplyResources(this.buttonVideo, "buttonVideo");
            this.buttonVideo.Name = "buttonVideo";
            this.buttonVideo.TabStop = false;
            this.buttonVideo.MouseLeave += new EventHandler(this.OnButtonLeave);
            this.buttonVideo.Click += new EventHandler(this.OnVideoClick);
            this.buttonVideo.MouseHover += new EventHandler(this.OnButtonHover);
            // 
            // buttonMusic
            // 
            this.buttonMusic.BackColor = Color.Transparent;
            this.buttonMusic.Image = Properties.Resources.music_off;
            resources.ApplyResources(this.buttonMusic, "buttonMusic");
            this.buttonMusic.Name = "buttonMusic";
            this.buttonMusic.TabStop = false;
            this.buttonMusic.MouseLeave += new EventHandler(this.OnButtonLeave);
            this.buttonMusic.Click += new EventHandler(this.OnMusicButtonClick);
            this.buttonMusic.MouseHover += new EventHandler(this.OnButtonHover);
            // 
            // buttonApp
            // 
            this.buttonApp.BackColor = Color.Transparent;
            this.buttonApp.Image = Properties.Resources.app_off;
            resources.ApplyResources(this.buttonApp, "buttonApp");
            this.buttonApp.Name = "buttonApp";
            this.buttonApp.TabStop = false;
            this.buttonApp.MouseLeave += new EventHandler(this.OnButtonLeave);
            this.buttonApp.Click += new EventHandler(this.OnAppButtonClick);
            this.buttonApp.MouseHover += new EventHandler(this.OnButtonHover);
            // 
            // buttonSMS
            // 
            this.buttonSMS.BackColor = Color.Transparent;
            this.buttonSMS.Image = Properties.Resources.sms_off;
            resources.ApplyResources(this.buttonSMS, "buttonSMS");
            this.buttonSMS.Name = "buttonSMS";
            this.buttonSMS.TabStop = false;
            this.taskStatusTips.SetToolTip(this.buttonSMS, resources.GetString("buttonSMS.ToolTip"));
            this.buttonSMS.MouseLeave += new EventHandler(this.OnButtonLeave);
            this.buttonSMS.Click += new EventHandler(this.OnSmsButtonClick);
            this.buttonSMS.MouseHover += new EventHandler(this.OnButtonHover);
            // 
            // buttonContacts
            // 
            this.buttonContacts.BackColor = Color.Transparent;
            this.buttonContacts.Image = Properties.Resources.contacts_off;
            resources.ApplyResources(this.buttonContacts, "buttonContacts");
            this.buttonContacts.Name = "buttonContacts";
            this.buttonContacts.TabStop = false;
            this.taskStatusTips.SetToolTip(this.buttonContacts, resources.GetString("buttonContacts.ToolTip"));
            this.buttonContacts.MouseLeave += new EventHandler(this.OnButtonLeave);
            this.buttonContacts.Click += new EventHandler(this.OnContactButtonClick);
            this.buttonContacts.MouseHover += new EventHandler(this.OnButtonHover);
            // 
            // buttonWelcome
            // 
            this.buttonWelcome.BackColor = Color.Transparent;
            this.buttonWelcome.Image = Properties.Resources.welcome_off;
            resources.ApplyResources(this.buttonWelcome, "buttonWelcome");
            this.buttonWelcome.Name = "buttonWelcome";
            this.buttonWelcome.TabStop = false;
            this.buttonWelcome.Tag = "";
            this.buttonWelcome.MouseLeave += new EventHandler(this.OnButtonLeave);
            this.buttonWelcome.Click += new EventHandler(this.OnWelcomeButtonClick);
            this.buttonWelcome.MouseHover += new EventHandler(this.OnButtonHover);
            // 
            // actionBtns
            // 
            this.actionBtns.BackColor = Color.Transparent;
            resources.ApplyResources(this.actionBtns, "actionBtns");
            this.actionBtns.CausesValidation = false;
            this.actionBtns.Controls.Add(this.SubmitFeedback);
            this.actionBtns.Controls.Add(this.btnFeedback);
            this.actionBtns.Controls.Add(this.btnClose);
            this.actionBtns.Controls.Add(this.btnMax);
            this.actionBtns.Controls.Add(this.btnMin);
            this.actionBtns.Name = "actionBtns";
            this.actionBtns.DoubleClick += new EventHandler(this.OnMaximizeClick);
            this.actionBtns.MouseLeave += new EventHandler(this.ResetCursors);
            this.actionBtns.MouseMove += new MouseEventHandler(this.OnToolBarMouseMove);
            this.actionBtns.Click += new EventHandler(this.OnDeviceStatusRefresh);
            this.actionBtns.MouseDown += new MouseEventHandler(this.OnToolBarMouseDown);
            this.actionBtns.MouseUp += new MouseEventHandler(this.EndDrag);
            // 
            // SubmitFeedback
            // 
            resources.ApplyResources(this.SubmitFeedback, "SubmitFeedback");
            this.SubmitFeedback.Cursor = Cursors.Hand;
            this.SubmitFeedback.ForeColor = Color.SteelBlue;
            this.SubmitFeedback.Name = "SubmitFeedback";
            this.SubmitFeedback.Click += new EventHandler(this.OnFeedbackClick);
            // 
            // btnFeedback
            // 
            this.btnFeedback.BackgroundImage = Properties.Resources.feedback;
            this.btnFeedback.Controls.Add(this.labelSetting);
            resources.ApplyResources(this.btnFeedback, "btnFeedback");
            this.btnFeedback.Name = "btnFeedback";
            this.btnFeedback.MouseLeave += new EventHandler(this.OnFeedbackHoverLeave);
            this.btnFeedback.MouseClick += new MouseEventHandler(this.OnSettingsClick);
            this.btnFeedback.MouseHover += new EventHandler(this.OnFeedbackHoverEnter);
            // 
            // labelSetting
            // 
            resources.ApplyResources(this.labelSetting, "labelSetting");
            this.labelSetting.Name = "labelSetting";
            this.labelSetting.MouseLeave += new EventHandler(this.OnFeedbackHoverLeave);
            this.labelSetting.MouseClick += new MouseEventHandler(this.OnSettingsClick);
            this.labelSetting.MouseHover += new EventHandler(this.OnFeedbackHoverEnter);
            // 
            // btnClose
            // 
            this.btnClose.BackgroundImage = Properties.Resources.close;
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.TabStop = false;
            this.btnClose.MouseLeave += new EventHandler(this.OnCloseHoverLeave);
            this.btnClose.Click += new EventHandler(this.OnCloseClick);
            this.btnClose.MouseDown += new MouseEventHandler(this.OnCloseMouseDown);
            this.btnClose.MouseHover += new EventHandler(this.OnCloseHoverEnter);
            // 
            // btnMax
            // 
            resources.ApplyResources(this.btnMax, "btnMax");
            this.btnMax.Name = "btnMax";
            this.btnMax.TabStop = false;
            this.btnMax.MouseLeave += new EventHandler(this.OnMaxHoverLeave);
            this.btnMax.Click += new EventHandler(this.OnMaximizeClick);
            this.btnMax.MouseDown += new MouseEventHandler(this.OnMaxMouseDown);
            this.btnMax.MouseHover += new EventHandler(this.OnMaxHoverEnter);
            // 
            // btnMin
            // 
            this.btnMin.BackgroundImage = Properties.Resources.min;
            resources.ApplyResources(this.btnMin, "btnMin");
            this.btnMin.Name = "btnMin";
            this.btnMin.TabStop = false;
            this.btnMin.MouseLeave += new EventHandler(this.OnMinHoverLeave);
            this.btnMin.Click += new EventHandler(this.OnMinimizeClick);
            this.btnMin.MouseDown += new MouseEventHandler(this.OnMinMouseDown);
            this.btnMin.MouseHover += new EventHandler(this.OnMinHoverEnter);
            // 
            // taskViewPanel
            // 
            resources.ApplyResources(this.taskViewPanel, "taskViewPanel");
            this.taskViewPanel.BackColor = Color.LightGray;
            this.taskViewPanel.ForeColor = Color.Transparent;
            this.taskViewPanel.MaximumSize = new Size(300, 492);
            this.taskViewPanel.MinimumSize = new Size(300, 110);
            this.taskViewPanel.Name = "taskViewPanel";
            // 
            // labelRestart
            // 
            resources.ApplyResources(this.labelRestart, "labelRestart");
            this.labelRestart.Name = "labelRestart";
            // 
            // btnRestart
            // 
            resources.ApplyResources(this.btnRestart, "btnRestart");
            this.btnRestart.Name = "btnRestart";
            this.btnRestart.UseVisualStyleBackColor = true;
            this.btnRestart.Click += new EventHandler(this.OnRestartClick);
            // 
            // panelMain
            // 
            this.panelMain.AccessibleRole = AccessibleRole.None;
            this.panelMain.BackColor = Color.Transparent;
            this.panelMain.CausesValidation = false;
            this.panelMain.Controls.Add(this.btnRestart);
            this.panelMain.Controls.Add(this.labelRestart);
            this.panelMain.Cursor = Cursors.Hand;
            this.panelMain.ForeColor = Color.White;
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Name = "panelMain";
            this.panelMain.MouseMove += new MouseEventHandler(this.OnPanelMainMouseMove);
            this.panelMain.MouseDown += new MouseEventHandler(this.OnPanelMainMouseDown);
            // 
            // trayIcon
            // 
            this.trayIcon.ContextMenuStrip = this.trayMenu;
            resources.ApplyResources(this.trayIcon, "trayIcon");
            this.trayIcon.MouseClick += new MouseEventHandler(this.OnTrayIconMouseClick);
            // 
            // trayMenu
            // 
            this.trayMenu.Items.AddRange(new ToolStripItem[] {
            this.OpenNorvitecToolStripMenuItem,
            this.toolStripMenuItem1});
            this.trayMenu.Name = "trayMenu";
            resources.ApplyResources(this.trayMenu, "trayMenu");
            // 
            // OpenNorvitecToolStripMenuItem
            // 
            this.OpenNorvitecToolStripMenuItem.Name = "OpenNorvitecToolStripMenuItem";
            resources.ApplyResources(this.OpenNorvitecToolStripMenuItem, "OpenNorvitecToolStripMenuItem");
            this.OpenNorvitecToolStripMenuItem.Click += new EventHandler(this.OnTrayIconDoubleClick);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.Click += new EventHandler(this.OnExitClick);
            // 
            // MainForm
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = SystemColors.ScrollBar;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.taskViewPanel);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.pnlToolBar);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "MainForm";
            this.WindowState = FormWindowState.Minimized;
            this.Deactivate += new EventHandler(this.HandleNoOp);
            this.Load += new EventHandler(this.InitializeViews);
            this.MouseCaptureChanged += new EventHandler(this.MainForm_MouseCaptureChanged);
            this.Shown += new EventHandler(this.OnFormShown);
            this.FormClosed += new FormClosedEventHandler(this.OnMainFormClosed);
            this.FormClosing += new FormClosingEventHandler(this.OnMainFormClosing);
            this.MouseMove += new MouseEventHandler(this.OnMouseMoveDrag);
            this.pnlToolBar.ResumeLayout(false);
            ((ISupportInitialize)(this.buttonInfo)).EndInit();
            ((ISupportInitialize)(this.buttonPhoto)).EndInit();
            ((ISupportInitialize)(this.buttonEBook)).EndInit();
            ((ISupportInitialize)(this.pbSwitch)).EndInit();
            this.panelTitle.ResumeLayout(false);
            this.panelTitle.PerformLayout();
            this.panelSwitch.ResumeLayout(false);
            ((ISupportInitialize)(this.buttonVideo)).EndInit();
            ((ISupportInitialize)(this.buttonMusic)).EndInit();
            ((ISupportInitialize)(this.buttonApp)).EndInit();
            ((ISupportInitialize)(this.buttonSMS)).EndInit();
            ((ISupportInitialize)(this.buttonContacts)).EndInit();
            ((ISupportInitialize)(this.buttonWelcome)).EndInit();
            this.actionBtns.ResumeLayout(false);
            this.actionBtns.PerformLayout();
            this.btnFeedback.ResumeLayout(false);
            this.btnFeedback.PerformLayout();
            ((ISupportInitialize)(this.btnClose)).EndInit();
            ((ISupportInitialize)(this.btnMax)).EndInit();
            ((ISupportInitialize)(this.btnMin)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.trayMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }

    public class CallbackMessageEventArgs : EventArgs
    {
        public DALMEVIA.PCSuit.View.WebView View;

        public string ErrCode;
        public string Operation;
        public string Arg;

        /// <summary>
        /// View is required; the error code, operation and argument start null.
        /// </summary>
        public CallbackMessageEventArgs(DALMEVIA.PCSuit.View.WebView view)
        {
            this.View = view;
        }
    }
}
