/*
 * Shows the application's user settings in a seven-tab WinForms dialog and writes them back
 * through UserSettings and ProxyMgr. Load copies stored keys into the controls. Edits then live in
 * those controls and in a few pending fields: mType, mCustomDir and mAppAutoUpgrade. Submit runs
 * in a fixed order: it checks the custom resolution digits, then runs the proxy check, which may
 * make a live connection test. Only after that does it write each tab's keys, refresh the static
 * scan and save directory lists in MediaFormats, and call UserSettings.Commit. The path boxes
 * validate on every edit and switch the single shared Submit button, while a static balloon
 * tooltip and timer1 show and hide resolution errors.
 */
using System;
using System.Windows.Forms;
using CoreUtils.Network.Utilitis;
using CoreUtils.Common;
using System.Drawing;
using VideoConversion;
using VideoBridging;
using System.Diagnostics;
using DALMEVIA.PCSuit.Properties;
using System.Collections.Generic;
using DALMEVIA.PCSuit.Adapter.Utils;
using CoreUtils.Consts;
using System.Text.RegularExpressions;
using CoreUtils.Network.Protocols;
using DALMEVIA.PCSuit.Cache;
using DALMEVIA.PCSuit.Network.ConnectionService;

namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// A tabbed settings dialog. Each tab loads its values from UserSettings on Load and writes
    /// them back only when Submit succeeds.
    /// </summary>
    public class FormSettings : Form
    {
        /// <summary>
        /// Each member's value is a tab index used by OpenSetting. The order follows the
        /// Controls.Add order of the tab pages.
        /// </summary>
        public enum Setting
        {
            General = 0,
            Private,
            Proxy,
            App,
            /// <summary>
            /// For example, OpenSetting(Setting.Video) casts to 4 and selects videoTab, the fifth
            /// page added to tabControl; Photo, the last member, is 6.
            /// </summary>
            Video,
            Ebook,
            Photo
        }

        /// <summary>
        /// The event is static, so a subscriber attaches once for every instance of the dialog and
        /// stays attached after a dialog closes. SaveProxyValue raises it only after a proxy check
        /// passes.
        /// </summary>
        public static event EventHandler ProxySettingChangedEvent;

        /// <summary>
        /// This is the pending proxy type. InitProxyValue seeds it from ProxyMgr, and both proxy
        /// radio handlers overwrite it. CheckProxySetting branches on it and stores it with
        /// ProxyMgr.SetProxyType.
        /// </summary>
        ProxyMgr.ProxyType mType = ProxyMgr.ProxyType.NONE;
        ProxyMgr.Proxy mProxy = null;
        /// <summary>
        /// This is the message Submit shows when the proxy check fails. CheckProxySetting replaces
        /// it with a more specific reason when one applies.
        /// </summary>
        string mErrorMessage = ResourcesMainform.ProxyError_Invalid;

        /// <summary>
        /// A null value means no new download folder was picked in this session.
        /// </summary>
        string mCustomDir = null;
        /// <summary>
        /// Holds TrueString or FalseString as the pending auto-upgrade choice. The initial
        /// TrueString is replaced in Load by whatever UserSettings returns, which may be null.
        /// </summary>
        string mAppAutoUpgrade = Boolean.TrueString;

        /// <summary>
        /// The stored resolution mode, read in InitVideoConfig and compared there against the
        /// ResourcesVideo mode strings. Saving reads the radio buttons, not this field.
        /// </summary>
        private string _videoResolution;
        /// <summary>
        /// The stored conversion format, read and matched the same way as the resolution mode.
        /// SaveVideoConfig takes the format from the radio buttons instead.
        /// </summary>
        private string _videoConvertFormat;

        /// <summary>
        /// The ToolTip is static, so every instance of this dialog shares it. Only the first
        /// constructor creates it.
        /// </summary>
        static ToolTip _toolTip = null;
        /// <summary>
        /// Tells timer1_Tick whether a tip still needs hiding. ShowToolTip sets it to true, and the
        /// next tick hides the tip and clears it.
        /// </summary>
        bool _isShow = true;

        /// <summary>
        /// Holds the outcome of the most recent Test button run. CheckProxySetting runs its own
        /// connection test rather than reading this value.
        /// </summary>
        bool isValidProxy = true;

        /// <summary>
        /// InitializeComponent must run first, because InitProxyValue checks a proxy radio button
        /// and fills the host, port, user and password boxes. Checking that button already raises
        /// the radio handlers wired during component setup.
        /// </summary>
        public FormSettings()
        {
            if (_toolTip == null)
            {
                _toolTip = new ToolTip();
                // Balloon style is set once here and kept for every later tip shown by any
                // instance.
                _toolTip.IsBalloon = true;
            }
            this.InitializeComponent();
            this.InitProxyValue();
        }

        /// <summary>
        /// This returns mProxy. This class sets it only to null, in CheckProxySetting.
        /// </summary>
        public ProxyMgr.Proxy GetProxy()
        {
            return mProxy;
        }

        public void OpenSetting(Setting setting)
        {
            // The cast relies on the Setting values 0 to 6 matching the order in which the tab
            // pages are added to tabControl. If a tab is reordered, inserted or removed, this enum
            // has to change with it, or the wrong page opens.
            this.tabControl.SelectedIndex = (int)setting;
        }

        private void FormSettings_Load(object sender, EventArgs e)
        {
            try
            {
                // A setting counts as off only when it equals Boolean.FalseString. A missing or
                // unrecognised value leaves auto start on.
                string autoStart = UserSettings.GetKeyValue(UserSettings.Type.Common_AutoStart);
                // The comparison is ordinal and case sensitive. A stored "false" in lower case is
                // not equal to "False", so it still counts as on.
                if (Boolean.FalseString == autoStart)
                {
                    this.AutoStart.Checked = false;
                }
                else
                {
                    this.AutoStart.Checked = true;
                }

                // CLOSE_EXIT is inverted relative to its name: FalseString means the window close
                // button exits, and anything else means minimise to the tray.
                string closeExit = UserSettings.GetKeyValue(UserSettings.Type.Common_Closeoption);
                if (Boolean.FalseString == closeExit)
                {
                    this.CloseWithoutExit.Checked = false;
                    this.CloseandExist.Checked = true;
                }
                else
                {
                    this.CloseandExist.Checked = false;
                    this.CloseWithoutExit.Checked = true;
                }

                // AUTO_TRANS and AUTO_INSTALL are the opposite of AUTO_START: they are on only
                // when they equal Boolean.TrueString exactly, so a missing value means off.
                if (UserSettings.GetKeyValue(UserSettings.Type.Common_AutoStartTaskStarted) == Boolean.TrueString)
                {
                    this.AutoTransferWhileStarted.Checked = true;
                }
                else
                {
                    this.AutoTransferWhileStarted.Checked = false;
                }

                if (UserSettings.GetKeyValue(UserSettings.Type.Common_AutoStartTransferConnected) == Boolean.TrueString)
                {
                    this.AutoTransferWhileConnect.Checked = true;
                }
                else
                {
                    this.AutoTransferWhileConnect.Checked = false;
                }



                // Only a folder that has actually been set is shown. When it equals the Personal
                // folder combined with the application name, the friendly default label is shown
                // instead of the full path.
                if (CommonUtil.GetCommonFileFolder() != null)
                {
                    // The default folder is rebuilt on each Load as the Personal special folder
                    // joined with the application name, for example <Personal>\<AppName>.
                    string baseDir = Config.GetApplicationName();
                    string Path = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), baseDir);
                    // GetCommonFileFolder is called a second time here, and the box shows the
                    // result of this second call.
                    this.OfflineDownloadPath.Text = CommonUtil.GetCommonFileFolder();
                    // Equals is an exact, case-sensitive match. The same default folder written
                    // with different case or with a trailing backslash is therefore shown as a
                    // full path, not as the default label.
                    if (this.OfflineDownloadPath.Text != null && this.OfflineDownloadPath.Text.Equals(Path))
                    {
                        this.OfflineDownloadPath.Text = Resources.Default_SaveFolder;
                    }

                }

                // mAppAutoUpgrade holds the pending choice as a string. It is only persisted in
                // SettingSubmit_Click, so cancelling discards toggles made with
                // SetAutoUpgradeState.
                this.mAppAutoUpgrade = UserSettings.GetKeyValue(UserSettings.Type.App_AutoUpgrade);
                // Only an exact TrueString counts as enabled. Null, empty or any other stored text
                // shows the disabled label and the enable button.
                if (mAppAutoUpgrade == Boolean.TrueString)
                {
                    this.AutoUpgradeState.Text = ResourcesApp.Setting_AutoUpgrade_Enable_Text;
                    this.SetAutoUpgradeState.Text = ResourcesApp.Setting_Disable_AutoUpgrade_Text;
                }
                else
                {
                    this.AutoUpgradeState.Text = ResourcesApp.Setting_AutoUpgrade_Disable_Text;
                    this.SetAutoUpgradeState.Text = ResourcesApp.Setting_Enable_AutoUpgrade_Text;
                }

                // These four run inside the same try block, so an exception in any one of them
                // stops the ones after it.
                this.InitVideoConfig();
                // InitInstallConfig reads the device API level and connection status at the moment
                // the dialog loads. A device that connects or disconnects later does not change
                // the options shown.
                this.InitInstallConfig();
                this.InitEBookConfig();
                this.InitPhotoConfig();
            }
            catch (Exception xe)
            {
                // Load failures are only logged. The form still opens, with the values set before
                // the exception and designer defaults for everything after it.
                CoreUtils.Common.LogEx.ERROR("[General]", xe.Message + xe.StackTrace);
            }
        }

        private void SettingCancel_Click(object sender, EventArgs e)
        {
            // Closing here discards the pending fields mType, mCustomDir and mAppAutoUpgrade.
            // Nothing from this dialog's controls reaches UserSettings or ProxyMgr.
            this.Close();
        }

        /// <summary>
        /// Submit passes three gates in order: the resolution digits, the proxy check, and then the
        /// saves inside the try block. Commit runs and the form closes only when every step
        /// completes.
        /// </summary>
        private void SettingSubmit_Click(object sender, EventArgs e)
        {
            // The digit check runs only when a custom resolution is chosen. The other resolution
            // modes ignore the width and height boxes.
            if (this.radioButtonCustom.Checked)
            {
                // 分辨率大小校验
                Regex regex = new Regex("^\\d+$");
                // The pattern accepts one or more digits and nothing else. "480" passes, while "",
                // "48a" and "-1" fail. Trim lets leading and trailing spaces through the check.
                if (!regex.IsMatch(this.textBoxWidth.Text.Trim()))
                {
                    // ShowToolTip focuses the failing box. Returning here leaves the dialog open
                    // with nothing written.
                    ShowToolTip(textBoxWidth, ResourcesVideo.Video_Resolution_Not_integer);
                    return;
                }

                if (!regex.IsMatch(this.textBoxHeight.Text.Trim()))
                {
                    ShowToolTip(textBoxHeight, ResourcesVideo.Video_Resolution_Not_integer);
                    return;
                }

            }

            // Nothing is written to UserSettings until the proxy check passes. A failed proxy test
            // therefore leaves every tab unsaved.
            if (!SaveProxyValue())
            {
                // On a failed check, SaveProxyValue has already shown the reason in a message box.
                // When it returns false because of an exception, Submit stops with no message.
                return;
            }

            try
            {

                // bool.ToString yields "True" or "False", the same text as Boolean.TrueString and
                // FalseString. Load's exact comparisons therefore read these values back as saved.
                UserSettings.SetKeyValue(UserSettings.Type.Common_AutoStart, AutoStart.Checked.ToString());
                UserSettings.SetKeyValue(UserSettings.Type.Common_Closeoption, CloseWithoutExit.Checked.ToString());
                UserSettings.SetKeyValue(UserSettings.Type.Common_AutoStartTaskStarted, AutoTransferWhileStarted.Checked.ToString());
                UserSettings.SetKeyValue(UserSettings.Type.Common_AutoStartTransferConnected, AutoTransferWhileConnect.Checked.ToString());
                // This is the pending string from Load or SetAutoUpgradeState_Click. If Load read
                // null and the button was never clicked, null is written back.
                UserSettings.SetKeyValue(UserSettings.Type.App_AutoUpgrade, this.mAppAutoUpgrade);

                // These save methods read back keys they have just set, such as Video_Scan_Path,
                // Photo_Camera_Path and EBook_Path. They rely on GetKeyValue returning values set
                // earlier in this session, before Commit.
                this.SaveVideoConfig();
                this.SaveEBookConfig();
                this.SaveInstallConfig();
                this.SavePhotoConfig();

                // mCustomDir is set only by FolderCallback, so the download folder is rewritten
                // only when the user picked a new folder in this session.
                if (mCustomDir != null)
                {
                    UserSettings.SetKeyValue(UserSettings.Type.Common_DownloadFolder, mCustomDir);

                    // mCustomDir is never empty here, because FolderCallback stores only non-empty
                    // paths. The last-character index below therefore stays in range.
                    string appDir = "";
                    // This adds "Download\\" under the chosen folder and avoids a doubled
                    // backslash. For example, "D:\\Data\\" becomes "D:\\Data\\Download\\", and
                    // "D:\\Data" gives the same result.
                    if (mCustomDir[mCustomDir.Length - 1] == '\\')
                    {
                        appDir = mCustomDir + "Download\\";
                    }
                    else
                    {
                        appDir = mCustomDir + "\\Download\\";
                    }

                    // App_DownloadFolder always ends in a backslash. Common_DownloadFolder keeps
                    // the folder exactly as it was picked.
                    UserSettings.SetKeyValue(UserSettings.Type.App_DownloadFolder, appDir);

                    // The video import controller is told after the new save folder is stored, so
                    // it picks up the updated directory.
                    VideoImportController.GetInstance().UpdateTempDirectory();

                }

                // A null AppView is skipped, so saving still works when that view has not been
                // set.
                if (ViewFactory.AppView != null)
                {
                    ViewFactory.AppView.DeviceStatusChanged();
                }

                // Individual SetKeyValue calls are only made durable by this Commit. An exception
                // thrown before this point skips the commit and keeps the dialog open.
                UserSettings.Commit();
                Close();
            }
            catch (Exception xe)
            {
                // Errors here are only logged and the dialog stays open. By this point
                // CheckProxySetting has already passed the proxy type, and on success the proxy,
                // to ProxyMgr, and earlier SetKeyValue calls stay pending in UserSettings.
                CoreUtils.Common.LogEx.ERROR("[General]", xe.Message + xe.StackTrace);
            }
        }

        /// <summary>
        /// The tip is attached to the control and also shown at once. timer1 hides it on its next
        /// tick, at a 10 second interval.
        /// </summary>
        private void ShowToolTip(Control control, string strTipContent)
        {
            //show tipcontent   
            _toolTip.SetToolTip(control, strTipContent);
            // Show displays the text next to the control at once. SetToolTip also registers the
            // text, so it appears again on hover until another call replaces it.
            _toolTip.Show(strTipContent, control);
            // Focus moves the caret into the box that failed, so the value can be corrected
            // directly.
            control.Focus();

            _isShow = true;
            // timer1 is already enabled by the designer, so Start does not restart its interval.
            // The next tick, which hides the tip, can therefore come sooner than 10 seconds after
            // this call.
            timer1.Start();
            if (_isShow == false)
            {
                timer1.Stop();
            }
        }

        /// <summary>
        /// A true result means the proxy check passed, the dialog was closed and subscribers were
        /// notified. On false the dialog stays open with an error box.
        /// </summary>
        private bool SaveProxyValue()
        {
            // ret starts false. An exception thrown by CheckProxySetting therefore returns false,
            // and Submit stops without saving.
            bool ret = false;

            try
            {
                if (CheckProxySetting())
                {
                    // The form is closed here, before Submit writes the other tabs. Submit still
                    // reads the controls afterwards and calls Close again after Commit.
                    this.Close();
                    ret = true;

                    // The event is raised with null sender and null arguments, so subscribers must
                    // not rely on either.
                    if (ProxySettingChangedEvent != null)
                    {
                        // If a subscriber throws, the catch below logs it, and true is still
                        // returned because ret was already set.
                        ProxySettingChangedEvent(null, null);
                    }
                }
                else
                {
                    // mErrorMessage holds the last reason CheckProxySetting recorded, or the
                    // general invalid-proxy text if it recorded none.
                    MessageBox.Show(this.mErrorMessage);
                    ret = false;
                }
            }
            catch (Exception xe)
            {
                CoreUtils.Common.LogEx.ERROR("[General]", xe.Message + xe.StackTrace);
            }

            return ret;
        }

        private void InitProxyValue()
        {
            // The SYSTEM type and any unknown type are shown as "no proxy", so saving the dialog
            // stores NONE for them.
            this.mType = ProxyMgr.GetProxyType();
            switch (this.mType)
            {
                case ProxyMgr.ProxyType.NONE:
                    this.radioBtn_None.Checked = true;
                    break;
                case ProxyMgr.ProxyType.USER_PROXY:
                    this.radioBtn_Custom.Checked = true;
                    break;
                case ProxyMgr.ProxyType.IE_PROXY:
                default:
                    this.radioBtn_None.Checked = true;
                    break;
            }

            // Host, port and credentials are filled in even when the type is NONE. The disabled
            // fields then keep the last custom proxy for when the user switches back.
            ProxyMgr.Proxy proxy = ProxyMgr.GetProxy();
            // With no stored proxy, the designer values stay: an empty host box and port "80".
            if (null == proxy)
            {
                return;
            }

            this.textBox_Host.Text = proxy.Ip;
            // The port stays a string throughout, both in the text box and in ProxyMgr.Proxy.
            this.textBox_Port.Text = proxy.Port;
            this.textBox_User.Text = proxy.User;
            this.textBox_Pwd.Text = proxy.Password;
        }

        /// <summary>
        /// For a custom proxy, the result is decided by the live connection test. For any other
        /// type it is always true and clears mProxy.
        /// </summary>
        private bool CheckProxySetting()
        {
            bool ret = false;

            // mType reflects the radio selection at Submit time, not the type read in the
            // constructor, because both proxy radio handlers overwrite it.
            if (this.mType == ProxyMgr.ProxyType.USER_PROXY)
            {
                //validate 
                if (this.textBox_Host.Text == null || this.textBox_Host.Text.Equals("") ||
                    this.textBox_Port.Text == null || this.textBox_Port.Text.Equals(""))
                {
                    // This only chooses the message shown if the method returns false. The
                    // returned value is set by the connection test further down.
                    this.mErrorMessage = ResourcesMainform.ProxyError_Host_Empty;
                    ret = false;
                }

                if (this.textBox_Host.Text.IndexOf("//") != -1)
                {
                    int index = this.textBox_Host.Text.IndexOf("//");
                    this.textBox_Host.Text = this.textBox_Host.Text.Substring(index + 2, this.textBox_Host.Text.Length - index - 2);
                }
                // An "@" or ":" in the host means credentials or a port were typed into it. Those
                // values have their own boxes.
                if (this.textBox_Host.Text.IndexOf("@") != -1 || this.textBox_Host.Text.IndexOf(":") != -1)
                {
                    this.mErrorMessage = ResourcesMainform.ProxyError_Host_Invalid;
                    ret = false;
                }

                // Each port character must be a digit from 0 to 9. "8080" passes, while "80a"
                // records the invalid message. There is no range check, so "99999" passes this
                // loop.
                for (int length = 0; length < this.textBox_Port.Text.Length; length++)
                {
                    if (this.textBox_Port.Text[length] < '0' || this.textBox_Port.Text[length] > '9')
                    {
                        this.mErrorMessage = ResourcesMainform.ProxyError_Host_Invalid;
                        ret = false;
                    }
                }

                // Empty user name and password are stored as null, not as empty strings.
                ProxyMgr.Proxy proxy = new ProxyMgr.Proxy();
                // Host and port are trimmed before the test and the save. The Test button, by
                // contrast, sends the raw text.
                proxy.Ip = textBox_Host.Text.Trim();
                proxy.Port = textBox_Port.Text.Trim();
                proxy.User = String.IsNullOrEmpty(textBox_User.Text) ? null : textBox_User.Text.Trim();
                proxy.Password = String.IsNullOrEmpty(textBox_Pwd.Text) ? null : textBox_Pwd.Text.Trim();
                // A real connection test through HttpService runs on the UI thread during Submit.
                // Only a passing test saves the proxy through ProxyMgr.SetProxy.
                bool result = HttpService.IsValidProxy(proxy);
                // ProxyTestResult on the proxy tab shows the outcome, even though this runs as
                // part of Submit.
                if (result)
                {
                    ProxyTestResult.ForeColor = System.Drawing.Color.Black;
                    ProxyTestResult.Text = Resources.Settings_ConnectedSuccess;
                    // SetProxy runs only on success. A failed test leaves ProxyMgr's stored proxy
                    // as it was, while the type is still written below.
                    ProxyMgr.SetProxy(proxy);
                    ret = true;
                }
                else
                {
                    ProxyTestResult.ForeColor = System.Drawing.Color.Red;
                    ProxyTestResult.Text = Resources.Settings_ConnectedUnSuccess;

                    ret = false;
                }

            }
            else
            {
                // Leaving the custom option clears mProxy but does not remove the host and port
                // held by ProxyMgr. InitProxyValue shows them again the next time the dialog
                // opens.
                this.mProxy = null;
                ret = true;
            }

            // The proxy type is written whether or not validation passed.
            ProxyMgr.SetProxyType(this.mType);
            return ret;
        }

        /// <summary>
        /// 选择不使用代理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioBtn_None_CheckedChanged(object sender, EventArgs e)
        {
            // Clearing the result label and disabling the test button keeps an old result from
            // showing while the no-proxy option is selected.
            this.SetProxyCustom(false);
            ProxyTestResult.Text = "";
            ProxyTest.Enabled = false; ;
            this.mType = ProxyMgr.ProxyType.NONE;
        }

        /// <summary>
        /// 选择自定义代理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioBtn_Custom_CheckedChanged(object sender, EventArgs e)
        {
            // Neither proxy handler tests Checked, so each one also runs when its button is being
            // unchecked. The fields, the test button and mType end up as set by whichever of the
            // two handlers runs last.
            this.SetProxyCustom(true);
            ProxyTest.Enabled = true; ;
            this.mType = ProxyMgr.ProxyType.USER_PROXY;
        }

        private void SetProxyCustom(bool isEnable)
        {
            // The credential boxes are enabled and disabled together with host and port, so they
            // are editable only under the custom option.
            this.textBox_Host.Enabled = isEnable;
            this.textBox_Port.Enabled = isEnable;
            this.textBox_User.Enabled = isEnable;
            this.textBox_Pwd.Enabled = isEnable;
        }

        /// <summary>
        /// A thin wrapper kept so that every per-tab save goes through a single call.
        /// </summary>
        private void SaveUserSettings(UserSettings.Type type, String value)
        {
            UserSettings.SetKeyValue(type, value);
        }

        /// <summary>
        /// 选择同步目录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetOfflinePath_Click(object sender, EventArgs e)
        {
            //弹出文件夹选择对话框
            string downloadLocation = CommonUtil.GetCommonFileFolder();
            // On first use, the folder picker starts in the Personal folder under the application
            // name and "Download".
            if (downloadLocation == null) // 初始没有设置过，默认是c盘的目录
            {
                // Path.Combine with a base that ends in a backslash gives a folder with a trailing
                // backslash, for example <Personal>\<AppName>\Download\.
                string baseDir = Config.GetApplicationName() + "\\" + "Download" + "\\";
                downloadLocation = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), baseDir);
            }
            
            // The picker reports its result asynchronously through FolderCallback. This method
            // returns before a folder is chosen.
            FENVILIADialog.SelectWritableFolder(downloadLocation, null, FolderCallback);
        }

        /// <summary>
        /// Called by the folder picker started in SetOfflinePath_Click. succeed reports whether the
        /// pick worked and path is the chosen folder; tag is not read here.
        /// </summary>
        private void FolderCallback(bool succeed, string path, object tag)
        {
            try
            {
                if (succeed)
                {
                    // A successful pick that returns an empty path clears the pending custom
                    // folder, so Submit keeps the stored one.
                    if (!String.IsNullOrEmpty(path))
                    {
                        // The box shows the raw path. Unlike Load, a pick equal to the default
                        // folder is not replaced by the default label.
                        this.OfflineDownloadPath.Text = path;
                        this.mCustomDir = path;
                    }
                    else
                    {
                        this.mCustomDir = null;
                    }
                }
                else
                {
                    // The failure is traced and then shown to the user; mCustomDir and the path
                    // box keep their previous values.
                    CoreUtils.Common.LogEx.TRACE("[EBookLocalLog]", "SelectFolderCallback failed!");
                    // A failed pick is reported as an access error, and the previous selection
                    // stays in place.
                    MessageBox.Show(Resources.Failed_UnauthorizedException);
                }
            }
            catch (Exception xe)
            {
                CoreUtils.Common.LogEx.ERROR("[General]", xe.Message + xe.StackTrace);
            }
        }

        /// <summary>
        /// 设置自动更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetAutoUpgradeState_Click(object sender, EventArgs e)
        {
            try
            {
                // Any value other than TrueString counts as off, so the first click after a
                // missing stored value turns auto-upgrade on.
                if (this.mAppAutoUpgrade == Boolean.TrueString)
                {
                    this.AutoUpgradeState.Text = ResourcesApp.Setting_AutoUpgrade_Disable_Text;
                    this.SetAutoUpgradeState.Text = ResourcesApp.Setting_Enable_AutoUpgrade_Text;
                    this.mAppAutoUpgrade = Boolean.FalseString;
                }
                else
                {
                    this.AutoUpgradeState.Text = ResourcesApp.Setting_AutoUpgrade_Enable_Text;
                    this.SetAutoUpgradeState.Text = ResourcesApp.Setting_Disable_AutoUpgrade_Text;
                    this.mAppAutoUpgrade = Boolean.TrueString;
                }
            }
            catch (Exception xe)
            {
                CoreUtils.Common.LogEx.ERROR("[General]", xe.Message + xe.StackTrace);
            }
        }


        /// <summary>
        /// 初始化视频配置
        /// </summary>
        private void InitVideoConfig()
        {
            // init video resolution
            _videoResolution = VideoInfoConverter.GetResolutionSetting();
            // androidResolution is null when the connected device's resolution cannot be read, and
            // the ternary below picks the fallback label for that case.
            String androidResolution = VideoInfoConverter.GetScreenResolution();
            String defaultResolution = VideoInfoConverter.GetDefaultResolution();
            // When the phone resolution cannot be read, the label tells the user that conversion
            // falls back to 320x240. This matches the designer defaults of the width and height
            // boxes.
            this.labelDeviceResolution.Text = androidResolution != null ? "(本设备:" + androidResolution + ")" : "(无法获取设备分辨率,将以320x240分辨率转换)";
            // Splitting on every character of Video_x expects the default resolution to be exactly
            // two parts, width then height. A value without the separator makes resolution[1]
            // throw.
            String[] resolution = defaultResolution.Split(ResourcesVideo.Video_x.ToCharArray());
            // For a default of "320x240" and a separator of "x", this gives "320" for width and
            // "240" for height. Any parts after the second are ignored.
            this.textBoxWidth.Text = resolution[0];
            this.textBoxHeight.Text = resolution[1];
            // The stored resolution mode is compared against resource strings. Any value other
            // than Current or Custom, including a missing one, selects auto-match to the screen.
            if (ResourcesVideo.Video_Resolution_Current.Equals(_videoResolution))
            {
                this.radioButtonCurrent.Checked = true;
            }
            else if (ResourcesVideo.Video_Resolution_Custom.Equals(_videoResolution))
            {
                this.radioButtonCustom.Checked = true;
                // Only the custom mode enables the width and height boxes here, because they start
                // disabled in the designer. radioButtonCustom_CheckedChanged keeps them in step
                // after that.
                this.EnableCustomResolution(true);
            }
            else
            {
                this.radioButtonAutoScreen.Checked = true;
            }

            // init convert format
            _videoConvertFormat = VideoInfoConverter.GetVideoFormatSetting();
            // Format matching works the same way: an unrecognised stored format falls back to
            // plain MP4.
            if (ResourcesVideo.Video_NoTran.Equals(_videoConvertFormat))
            {
                this.radioButtonNoTran.Checked = true;
            }
            else if (ResourcesVideo.Video_AVI.Equals(_videoConvertFormat))
            {
                this.radioButtonAVI.Checked = true;
            }
            else if (ResourcesVideo.Video_MP4_Libx264.Equals(_videoConvertFormat))
            {
                this.radioButtonMp4Libx264.Checked = true;
            } else {
                this.radioButtonMP4.Checked = true;
            }

            // init scan directory
            PathKind videoScanDirKind = (PathKind)int.Parse(UserSettings.GetKeyValue(UserSettings.Type.Video_Scan_PathKind));
            // The video custom path is loaded into the text box whatever kind is stored. Switching
            // to the custom option later then shows the last saved folder rather than an empty
            // box.
            String customVideoPath = UserSettings.GetKeyValue(UserSettings.Type.Video_Scan_CustomPath);
            this.mVideoCustomPath.Text = customVideoPath;
            // A kind that is neither DEFAULT_PATH nor CUSTOM_PATH leaves both radio buttons
            // unchecked. On save, an unchecked videoDefault is treated as the custom choice.
            switch (videoScanDirKind)
            {
                // These cases cover the two PathKind values the dialog writes. int.Parse throws on
                // a missing or non-numeric kind, and Load's catch then logs it and skips the
                // e-book, install and photo setup that follows.
                case PathKind.Default:
                    this.videoDefault.Checked = true;
                    break;
                case PathKind.CustomPath:
                    this.videoCustom.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// 设置自定义分辨率输入框是否可用
        /// </summary>
        /// <param name="enabled"></param>
        private void EnableCustomResolution(bool enabled)
        {
            // Disabled boxes keep their text, so switching away from custom and back restores the
            // size that was typed.
            this.textBoxWidth.Enabled = enabled;
            this.textBoxHeight.Enabled = enabled;
        }

        /// <summary>
        /// 保存视频配置
        /// </summary>
        private void SaveVideoConfig()
        {
            // If no resolution button is checked, no Video_Resolution value is written and the
            // stored one stays.
            if (this.radioButtonCurrent.Checked)
            {
                this.SaveUserSettings(UserSettings.Type.Video_Resolution, ResourcesVideo.Video_Resolution_Current);
            }
            else if (this.radioButtonCustom.Checked)
            {
                // The custom value is saved as width, separator and height. This is the same form
                // InitVideoConfig splits back apart, so for example "480", "x" and "320" give
                // "480x320".
                this.SaveUserSettings(UserSettings.Type.VideoResolutionCustom, this.textBoxWidth.Text + ResourcesVideo.Video_x + this.textBoxHeight.Text);
                this.SaveUserSettings(UserSettings.Type.Video_Resolution, ResourcesVideo.Video_Resolution_Custom);
            }
            else if (this.radioButtonAutoScreen.Checked)
            { 
                this.SaveUserSettings(UserSettings.Type.Video_Resolution, ResourcesVideo.Video_Resolution_AutoScreen);
            }

            // The format follows the same pattern. One of the four buttons is expected to be
            // checked, and if none is, nothing is written.
            if (this.radioButtonNoTran.Checked)
            {
                this.SaveUserSettings(UserSettings.Type.Video_ConvertFormat, ResourcesVideo.Video_NoTran);
            }
            else if (this.radioButtonAVI.Checked)
            {
                this.SaveUserSettings(UserSettings.Type.Video_ConvertFormat, ResourcesVideo.Video_AVI);
            }
            else if (this.radioButtonMp4Libx264.Checked)
            {
                this.SaveUserSettings(UserSettings.Type.Video_ConvertFormat, ResourcesVideo.Video_MP4_Libx264);
            }
            else if (this.radioButtonMP4.Checked)
            {
                this.SaveUserSettings(UserSettings.Type.Video_ConvertFormat, ResourcesVideo.Video_MP4);
            }

            // The default branch rewrites only the kind and the scan path. The last custom folder
            // stays stored for when the custom option is chosen again.
            if (videoDefault.Checked)
            {
                SaveUserSettings(UserSettings.Type.Video_Scan_PathKind, ((int)PathKind.Default).ToString());
                // The default directories are joined with ";" into one string, the same separator
                // the Split at the end of this method uses.
                SaveUserSettings(UserSettings.Type.Video_Scan_Path, String.Join(";", CoreUtils.Consts.MediaFormats.Video.videoDefaultDirectory));
            }
            else
            {
                SaveUserSettings(UserSettings.Type.Video_Scan_PathKind, ((int)PathKind.CustomPath).ToString());
                SaveUserSettings(UserSettings.Type.Video_Scan_CustomPath, this.mVideoCustomPath.Text);
                // This turns a phone-relative folder typed with backslashes into an absolute path
                // on the card. For example, "Movies\\Kids" becomes "/sdcard/Movies/Kids/".
                SaveUserSettings(UserSettings.Type.Video_Scan_Path, String.Format("/sdcard/{0}/", this.mVideoCustomPath.Text.Replace('\\', '/')));
            }
            // The scan list is read back from the store instead of being built from the values
            // just written, so it reflects exactly what was persisted. The default entry is a
            // ";"-joined list, and empty pieces are dropped. For example, "a;;b" becomes { "a",
            // "b" }.
            CoreUtils.Consts.MediaFormats.Video.videoScanDirectory = UserSettings.GetKeyValue(UserSettings.Type.Video_Scan_Path).Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// 初始化电子书配置
        /// </summary>
        private void InitEBookConfig()
        {
            // The e-book kind is parsed like the video kind and throws on a non-numeric value. Any
            // value other than READER falls through to the custom-path branch below.
            EBookPathKind ebookScanDirKind = (EBookPathKind)int.Parse(UserSettings.GetKeyValue(UserSettings.Type.EBook_PathKind));
            EBookReader currentReader = EBookReaderCollection.GetInstance().CurrentReader;
            List<EBookReader> readerList = EBookReaderCollection.GetInstance().GetEBookReaders();
            // Names are added in the order GetEBookReaders returns them. The combo box's Sorted
            // property is not set, so this order is kept.
            foreach(EBookReader reader in readerList) {
                this.ebookReaderList.Items.Add(reader.name);
            }
            // The reader's id is used directly as the combo box index. This assumes
            // GetEBookReaders returns the readers in id order starting at 0, so that Items[id] is
            // that reader.
            this.ebookReaderList.SelectedIndex = currentReader.id;
            // As with video, the custom path is loaded even when reader mode is stored.
            string customPath = UserSettings.GetKeyValue(UserSettings.Type.EBook_CustomPath);
            this.mCustomPath.Text = customPath;
            switch (ebookScanDirKind)
            {
                // byReader starts checked from the designer, so setting it again raises no
                // CheckedChanged event. That is why the reader list is enabled here directly.
                case EBookPathKind.EBookReader:
                    this.byReader.Checked = true;
                    this.ebookReaderList.Enabled = true;
                    break;
                case EBookPathKind.CustomPath:
                default:
                    // Checking byCustomPath unchecks byReader, and byReader's handler then
                    // disables the reader list. mCustomPath is enabled directly here as well.
                    this.byCustomPath.Checked = true;
                    this.mCustomPath.Enabled = true;
                    break;
            }
        }

        /// <summary>
        /// 保存电子书配置
        /// </summary>
        private void SaveEBookConfig()
        {
            // Reader mode stores the reader's id and location. It also switches the collection's
            // CurrentReader at once, before Commit runs.
            if (this.byReader.Checked)
            {
                SaveUserSettings(UserSettings.Type.EBook_PathKind, ((int)EBookPathKind.EBookReader).ToString());
                // The selected index is mapped back through the collection indexer. It has to
                // match the order in which names were added to ebookReaderList in InitEBookConfig.
                EBookReader selectReader = EBookReaderCollection.GetInstance()[this.ebookReaderList.SelectedIndex];
                EBookReaderCollection.GetInstance().CurrentReader = selectReader;
                SaveUserSettings(UserSettings.Type.EBook_CurrentReader, selectReader.id.ToString());
                SaveUserSettings(UserSettings.Type.EBook_Path, selectReader.location);
            }
            else
            {
                SaveUserSettings(UserSettings.Type.EBook_PathKind, ((int)EBookPathKind.CustomPath).ToString());
                SaveUserSettings(UserSettings.Type.EBook_CustomPath, this.mCustomPath.Text);
                // Custom mode leaves CurrentReader unchanged and builds the path the same way as
                // the video and photo folders. For example, "MyBook" gives "/sdcard/MyBook/".
                SaveUserSettings(UserSettings.Type.EBook_Path, String.Format("/sdcard/{0}/", this.mCustomPath.Text.Replace('\\', '/')));
            }
            // The e-book scan directory and the save directory both take the single WD_EBOOK_PATH
            // value. That value is the reader's location or the "/sdcard/<name>/" form built
            // above.
            CoreUtils.Consts.MediaFormats.EBook.currentScanDir = new string [] {UserSettings.GetKeyValue(UserSettings.Type.EBook_Path)};
            // 指定保存目录
            CoreUtils.Consts.MediaFormats.EBook.saveDir = UserSettings.GetKeyValue(UserSettings.Type.EBook_Path);
        }

        /// <summary>
        /// 选中手动设置目录时，自动设置阅读软件为不选中状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void byReader_CheckedChanged(object sender, EventArgs e)
        {
            // The reader list is usable only while reader mode is selected.
            if (this.byReader.Checked)
            {
                this.ebookReaderList.Enabled = true;
            }
            else
            {
                this.ebookReaderList.Enabled = false;
            }
        }

        /// <summary>
        /// 选中选择阅读软件时，自动设置目录为不选中状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void byCustomPath_CheckedChanged(object sender, EventArgs e)
        {
            if (this.byCustomPath.Checked)
            {
                this.mCustomPath.Enabled = true;
            }
            else
            {
                this.mCustomPath.Enabled = false;
            }
        }

        /// <summary>
        /// 校验输入的电子书保存路径是否有效
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mCustomPath_TextChanged(object sender, EventArgs e)
        {
            // Every custom-path box shares the single SettingSubmit button. Whichever box changed
            // last decides whether Submit is enabled, even if another box is still invalid.
            if (String.IsNullOrEmpty(this.mCustomPath.Text))
            {
                // This handler does not look at byCustomPath. An empty box therefore shows the
                // empty-folder message and disables Submit even while reader mode is selected.
                this.mCustomPathError.Text = Resources.Settings_Dir_Empty;
                this.SettingSubmit.Enabled = false;
                return;
            }

            if (!PathUtil.IsPathNameVaild(this.mCustomPath.Text))
            {
                this.mCustomPathError.Text = Resources.Settings_Dir_InvaildChars;
                this.SettingSubmit.Enabled = false;
                return;
            }
            
            this.mCustomPathError.Text = String.Empty;
            this.SettingSubmit.Enabled = true;
        }

        /// <summary>
        /// 初始化图片配置
        /// </summary>
        private void InitPhotoConfig()
        {
            // The camera and album kinds are parsed with int.Parse and throw on non-numeric
            // values. An unknown kind leaves both radio buttons unchecked, which SavePhotoConfig
            // then saves as custom.
            PathKind cameraScanDirKind = (PathKind)int.Parse(UserSettings.GetKeyValue(UserSettings.Type.Photo_Camera_PathKind));
            String cameraCustomPath = UserSettings.GetKeyValue(UserSettings.Type.Photo_Camera_CustomPath);
            // Assigning a different Text raises mCameraCustomPath_TextChanged, so a stored path
            // with invalid characters disables Submit as soon as the dialog loads. An empty stored
            // path leaves the box unchanged and raises nothing.
            this.mCameraCustomPath.Text = cameraCustomPath;
            switch (cameraScanDirKind)
            {
                case PathKind.Default:
                    this.cameraDefault.Checked = true;
                    break;
                case PathKind.CustomPath:
                    this.cameraCustom.Checked = true;
                    break;
            }

            // The album kind is parsed separately. A bad camera kind throws first and leaves the
            // album buttons in their designer state.
            PathKind albumScanDirKind = (PathKind)int.Parse(UserSettings.GetKeyValue(UserSettings.Type.Photo_Album_PathKind));
            String albumCustomPath = UserSettings.GetKeyValue(UserSettings.Type.Photo_Album_CustomPath);
            this.mAlbumCustomPath.Text = albumCustomPath;
            switch (albumScanDirKind)
            {
                case PathKind.Default:
                    this.albumDefalut.Checked = true;
                    break;
                case PathKind.CustomPath:
                    this.albumCustom.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// 保存图片配置
        /// </summary>
        private void SavePhotoConfig()
        {
            // As with video, the camera default branch rewrites only the kind and the scan path,
            // so the last custom folder stays stored.
            if (this.cameraDefault.Checked)
            {
                SaveUserSettings(UserSettings.Type.Photo_Camera_PathKind, ((int)PathKind.Default).ToString());
                // The camera default can be several folders, so they are joined with ";".
                SaveUserSettings(UserSettings.Type.Photo_Camera_Path, String.Join(";", CoreUtils.Consts.MediaFormats.Photo.cameraDefaultDirectories));
            }
            else
            {
                SaveUserSettings(UserSettings.Type.Photo_Camera_PathKind, ((int)PathKind.CustomPath).ToString());
                SaveUserSettings(UserSettings.Type.Photo_Camera_CustomPath, this.mCameraCustomPath.Text);
                SaveUserSettings(UserSettings.Type.Photo_Camera_Path, String.Format("/sdcard/{0}/", this.mCameraCustomPath.Text.Replace('\\', '/')));
            }

            if (this.albumDefalut.Checked)
            {
                SaveUserSettings(UserSettings.Type.Photo_Album_PathKind, ((int)PathKind.Default).ToString());
                // The album default is a single folder string, so it is stored without any join.
                SaveUserSettings(UserSettings.Type.Photo_Album_Path, CoreUtils.Consts.MediaFormats.Photo.albumDefaultDirectory);
            }
            else
            {
                SaveUserSettings(UserSettings.Type.Photo_Album_PathKind, ((int)PathKind.CustomPath).ToString());
                SaveUserSettings(UserSettings.Type.Photo_Album_CustomPath, this.mAlbumCustomPath.Text);
                // For example, a custom album of "Pictures\Trips" becomes
                // "/sdcard/Pictures/Trips/".
                SaveUserSettings(UserSettings.Type.Photo_Album_Path, String.Format("/sdcard/{0}/", this.mAlbumCustomPath.Text.Replace('\\', '/')));
            }

            // Camera paths may be several ";"-separated folders, while the album is always one
            // folder. The combined WD_PHOTO_PATH is camera folders first, then the album. For
            // example, "/sdcard/DCIM/;/sdcard/image/".
            String[] cameraScan = UserSettings.GetKeyValue(UserSettings.Type.Photo_Camera_Path).Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            // Empty pieces between separators are dropped. For example, "/sdcard/DCIM/;" yields a
            // single folder.
            String[] albumScan = new string[] { UserSettings.GetKeyValue(UserSettings.Type.Photo_Album_Path) };
            List<string> photoScan = new List<string>();
            photoScan.AddRange(cameraScan);
            photoScan.AddRange(albumScan);
            SaveUserSettings(UserSettings.Type.Photo_Path, String.Join(";", photoScan.ToArray()));

            // ToArray is called twice, so currentScanDirectories gets a different array from the
            // one joined into Photo_Path. The camera and album arrays are assigned as built.
            CoreUtils.Consts.MediaFormats.Photo.currentScanDirectories = photoScan.ToArray();
            CoreUtils.Consts.MediaFormats.Photo.albumScanDirectories = albumScan;
            CoreUtils.Consts.MediaFormats.Photo.cameraScanDirectories = cameraScan;

            // 指定保存目录
            CoreUtils.Consts.MediaFormats.Photo.saveDir = UserSettings.GetKeyValue(UserSettings.Type.Photo_Album_Path);
        }

        /// <summary>
        /// 照相机目录-选中自定义位置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cameraCustom_CheckedChanged(object sender, EventArgs e)
        {
            // The custom box is enabled only while the custom option is checked. Choosing the
            // default unchecks this button, which runs this handler and disables the box.
            if (this.cameraCustom.Checked)
            {
                this.mCameraCustomPath.Enabled = true;
            }
            else
            {
                this.mCameraCustomPath.Enabled = false;
            }
        }

        /// <summary>
        /// 个人相册目录-选中自定义位置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void albumCustom_CheckedChanged(object sender, EventArgs e)
        {
            if (this.albumCustom.Checked)
            {
                this.mAlbumCustomPath.Enabled = true;
            }
            else
            {
                this.mAlbumCustomPath.Enabled = false;
            }
        }

        /// <summary>
        /// 照相机目录-校验输入的保存路径是否有效
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mCameraCustomPath_TextChanged(object sender, EventArgs e)
        {
            // The checks are the same as for the e-book and video path boxes, with a separate
            // error label. They also run while the camera default is selected.
            if (String.IsNullOrEmpty(this.mCameraCustomPath.Text))
            {
                this.mCameraCustomPath_Error.Text = Resources.Settings_Dir_Empty;
                this.SettingSubmit.Enabled = false;
                return;
            }

            if (!PathUtil.IsPathNameVaild(this.mCameraCustomPath.Text))
            {
                this.mCameraCustomPath_Error.Text = Resources.Settings_Dir_InvaildChars;
                this.SettingSubmit.Enabled = false;
                return;
            }

            this.mCameraCustomPath_Error.Text = String.Empty;
            this.SettingSubmit.Enabled = true;
        }

        /// <summary>
        /// 个人相册目录-校验输入的保存路径是否有效
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mAlbumCustomPath_TextChanged(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(this.mAlbumCustomPath.Text))
            {
                this.mAlbumCustomPath_Error.Text = Resources.Settings_Dir_Empty;
                this.SettingSubmit.Enabled = false;
                return;
            }

            if (!PathUtil.IsPathNameVaild(this.mAlbumCustomPath.Text))
            {
                this.mAlbumCustomPath_Error.Text = Resources.Settings_Dir_InvaildChars;
                this.SettingSubmit.Enabled = false;
                return;
            }

            this.mAlbumCustomPath_Error.Text = String.Empty;
            this.SettingSubmit.Enabled = true;
        }

        /// <summary>
        /// 初始化安装配置
        /// </summary>
        private void InitInstallConfig()
        {
            // INSTALL_APP_TO is stored as "0" for default, "1" for phone and "2" for SD card.
            // SaveInstallConfig writes these same codes.
            string appInstallType = UserSettings.GetKeyValue(UserSettings.Type.App_DefaultInstalledLocation);
            // 目前强制安装到SD卡功能只支持 android api大于等于8
            if (AdapterParent.GetApiValue() >= 8 &&
                    CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.Connected)
            {
                // Phone and SD become selectable only when the API level is 8 or higher and the
                // device reports Connected.
                this.appInstalltoPhone.Enabled = true;
                this.appInstalltoSD.Enabled = true;

                // An unknown code on a capable device changes nothing, so the designer default,
                // appInstalltoDefault, stays checked.
                if ("0" == appInstallType)
                {
                    this.appInstalltoDefault.Checked = true;
                }
                else if ("1" == appInstallType)
                {
                    this.appInstalltoPhone.Checked = true;
                }
                else if ("2" == appInstallType)
                {
                    this.appInstalltoSD.Checked = true;
                }
            }
            else
            {
                // For example, API level 7 or a disconnected device forces the default choice and
                // disables the other two options.
                this.appInstalltoDefault.Checked = true;
                this.appInstalltoPhone.Enabled = false;
                this.appInstalltoSD.Enabled = false;
            }
        }

        /// <summary>
        /// 保存安装配置
        /// </summary>
        private void SaveInstallConfig()
        {
            // The initial "0" is also the result when no button is checked.
            string installConfig = "0";
            if (this.appInstalltoDefault.Checked)
            {
                installConfig = "0";
            }
            else if (this.appInstalltoPhone.Checked)
            {
                installConfig = "1";
            }
            else if (this.appInstalltoSD.Checked)
            {
                installConfig = "2";
            }

            string oldInstallConfig = UserSettings.GetKeyValue(UserSettings.Type.App_DefaultInstalledLocation);
            // The value is written only when it differs from the stored one. On an incapable or
            // disconnected device, the forced default therefore overwrites any earlier phone or SD
            // choice once the dialog is saved.
            if (installConfig != oldInstallConfig)
            {
                this.SaveUserSettings(UserSettings.Type.App_DefaultInstalledLocation, installConfig);
            }
        }

        /// <summary>
        /// 跳转已到SD卡帮助链接
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void appShould2Sd_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The help entry is opened by launching it through the shell. Failures are only
            // logged, because the link is not essential.
            try
            {
                // The resource string is passed to Process.Start as the file name, so what opens
                // depends on how the shell resolves it.
                Process pc = new Process();
                pc.StartInfo.FileName = ResourcesApp.App_MoveSD_Suggest;
                pc.StartInfo.CreateNoWindow = true;
                pc.Start();
            }
            catch (Exception exception)
            {
                CoreUtils.Common.LogEx.WARN("[APP]", exception.Message + exception.StackTrace);
            }
        }

        /// <summary>
        /// 自定义分辨率选中状态变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioButtonCustom_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the width and height boxes enabled exactly while custom resolution is chosen.
            // Unchecking custom disables them again.
            EnableCustomResolution(this.radioButtonCustom.Checked);
        }

        /// <summary>
        /// 强制安装到SD卡选中状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void appInstalltoSD_Click(object sender, EventArgs e)
        {
            // 设备未连接时提示安装位置无效
            if (CacheMultiDeviceStatus.GetInstance().GetConnectedStatus() == DeviceConnectionStatus.Disconnected)
            {
                // This is wired to Click, so it reacts only to a user click, not to
                // InitInstallConfig setting Checked. Only the Disconnected status triggers it.
                MessageBox.Show(ResourcesMainform.Setting_InstallLocation_Invalid_Text, ResourcesMainform.Setting_InstallLocation_Invalid_Caption);
                this.appInstalltoSD.Checked = false;
                // Checking the default button moves the group's selection back, so
                // SaveInstallConfig stores "0".
                this.appInstalltoDefault.Checked = true;
            }
        }

        /// <summary>
        /// 点击测试按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProxyTest_Click(object sender, EventArgs e)
        {
            // The test button sends the raw, untrimmed fields and does not save anything. Only
            // Submit's CheckProxySetting stores a proxy.
            ProxyMgr.Proxy pro = new ProxyMgr.Proxy();
            // User and password are sent as typed, including empty strings. CheckProxySetting
            // instead turns empty credentials into null.
            pro.Ip = textBox_Host.Text;
            pro.Port = textBox_Port.Text;
            pro.User = textBox_User.Text;
            pro.Password = textBox_Pwd.Text;
            ProxyTestResult.Text = "";

            // The button is disabled and relabelled while the synchronous test runs. It is
            // restored after the catch, so it comes back even when the test throws.
            ProxyTest.Text = Resources.Settings_Proxy_Testing;
            ProxyTest.Enabled = false;
            
            try
            {
                // The test does nothing but reset the button when the custom option is not
                // checked.
                if (this.radioBtn_Custom.Checked)
                {
                    // Host and port must both be non-empty. User and password may be blank.
                    if (!String.IsNullOrEmpty(pro.Ip) && !String.IsNullOrEmpty(pro.Port))
                    {
                        // The test blocks the UI thread until HttpService returns.
                        isValidProxy = HttpService.IsValidProxy(pro);
                        if (isValidProxy)
                        {
                            ProxyTestResult.ForeColor = System.Drawing.Color.Black;
                            ProxyTestResult.Text = Resources.Settings_ConnectedSuccess;
                        }
                        else
                        {
                            ProxyTestResult.ForeColor = System.Drawing.Color.Red;
                            ProxyTestResult.Text = Resources.Settings_ConnectedUnSuccess;
                        }
                    }
                    else
                    {
                        ProxyTestResult.ForeColor = System.Drawing.Color.Red;
                        ProxyTestResult.Text = Resources.Settings_NoAddress_Alert;
                    }                 
                }
            }
            catch (Exception xe)
            {
                // A test that throws is shown as a network error and logged only at trace level.
                CoreUtils.Common.LogEx.TRACE("[General]", xe.Message + xe.StackTrace);
                ProxyTestResult.ForeColor = System.Drawing.Color.Red;
                ProxyTestResult.Text = Resources.Error_Network;
            }

            ProxyTest.Text = Resources.Settings_Proxy_Test;
            ProxyTest.Enabled = true;

        }

        /// <summary>
        /// Any edit to the proxy fields clears the last test result, because it no longer describes
        /// the current values.
        /// </summary>
        private void textBox_Host_TextChanged(object sender, EventArgs e)
        {
            ProxyTestResult.Text = "";
        }

        private void textBox_User_TextChanged(object sender, EventArgs e)
        {
            ProxyTestResult.Text = "";
        }

        private void textBox_Pwd_TextChanged(object sender, EventArgs e)
        {
            ProxyTestResult.Text = "";
        }

        private void textBox_Port_TextChanged(object sender, EventArgs e)
        {
            ProxyTestResult.Text = "";
        }

        /// <summary>
        /// This handler is wired to label30.Click in InitializeComponent but has an empty body.
        /// Removing it means removing that subscription too, and the same holds for the empty
        /// handlers below.
        /// </summary>
        private void label30_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Wired to label22.Click and does nothing.
        /// </summary>
        private void label22_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Wired to label32.Click and does nothing.
        /// </summary>
        private void label32_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Wired to appInstalltoDefault.CheckedChanged and does nothing. Install choices are read
        /// only when SaveInstallConfig runs.
        /// </summary>
        private void appInstalltoDefault_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Wired to appTab.Click and does nothing.
        /// </summary>
        private void tabPage6_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Wired to cameraDefault.CheckedChanged and does nothing. cameraCustom_CheckedChanged
        /// handles the enabled state of the box.
        /// </summary>
        private void cameraDefault_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Wired to albumDefalut.CheckedChanged and does nothing. albumCustom_CheckedChanged
        /// handles the enabled state of the box.
        /// </summary>
        private void albumDefalut_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void videoCustom_CheckedChanged(object sender, EventArgs e)
        {
            // Only the custom button has a handler. Choosing videoDefault unchecks videoCustom, so
            // this same handler disables the box.
            this.mVideoCustomPath.Enabled = this.videoCustom.Checked;
        }

        /// <summary>
        /// 校验输入的视频保存路径是否有效
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mVideoCustomPath_TextChanged(object sender, EventArgs e)
        {
            // Runs on every edit, and also when InitVideoConfig loads a stored path that differs
            // from the current text.
            if (String.IsNullOrEmpty(this.mVideoCustomPath.Text))
            {
                this.mVideoCustomPath_Error.Text = Resources.Settings_Dir_Empty;
                this.SettingSubmit.Enabled = false;
                return;
            }

            if (!PathUtil.IsPathNameVaild(this.mVideoCustomPath.Text))
            {
                this.mVideoCustomPath_Error.Text = Resources.Settings_Dir_InvaildChars;
                this.SettingSubmit.Enabled = false;
                return;
            }

            this.mVideoCustomPath_Error.Text = String.Empty;
            this.SettingSubmit.Enabled = true;
        }

        private void resetSettings_Click(object sender, EventArgs e)
        {
            // Reset closes the dialog without saving, so the control values shown never overwrite
            // the defaults just restored.
            UserSettings.Reset();
            this.Close();
        }

        /// <summary>
        /// 只能输入数字
        /// </summary>
        private static void ValidatorNumbers(KeyPressEventArgs e)
        {
            // Only digits and backspace, char 8, are let through. Every other key, including other
            // control keys, is swallowed.
            if ((e.KeyChar >= '0' & e.KeyChar <= '9') | e.KeyChar == (char)8)
            {
                // Leaving Handled false lets the key through to the text box.
                e.Handled = false;
            }
            else
            {
                // Handled true drops the character, so letters, spaces and punctuation never reach
                // the box. Pasted text does not go through KeyPress, but Submit's regex still
                // checks it.
                e.Handled = true;
            }
        }

        private void textBoxWidth_KeyPress(object sender, KeyPressEventArgs e)
        {
            FormSettings.ValidatorNumbers(e);
        }

        private void textBoxWidth_TextChanged(object sender, EventArgs e)
        {
            // Editing or leaving either resolution box hides a validation tip that may still be
            // visible.
            _toolTip.Hide(this);
        }

        private void textBoxWidth_Leave(object sender, EventArgs e)
        {
            _toolTip.Hide(this);
        }

        private void textBoxHeight_KeyPress(object sender, KeyPressEventArgs e)
        {
            FormSettings.ValidatorNumbers(e);
        }

        private void textBoxHeight_Leave(object sender, EventArgs e)
        {
            _toolTip.Hide(this);
        }

        private void textBoxHeight_TextChanged(object sender, EventArgs e)
        {
            _toolTip.Hide(this);           
        }

        /// <summary>
        /// _isShow makes each ShowToolTip hide the tip only once. After that, the running timer's
        /// later ticks do nothing.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (!_isShow)
            {
                return;
            }
            _toolTip.Hide(this);
            this._isShow = false;
        }

        /// <summary>
        /// components owns timer1, so disposing it stops and releases the timer. The static
        /// _toolTip is not part of it and outlives the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates every control, sets positions and texts, attaches the event handlers and adds
        /// the seven tab pages in Setting order. Handlers attached here already fire for the
        /// Checked and Text changes made later by InitProxyValue and Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSettings));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.generalTab = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.CloseandExist = new System.Windows.Forms.RadioButton();
            this.CloseWithoutExit = new System.Windows.Forms.RadioButton();
            this.SetOfflinePath = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.OfflineDownloadPath = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.AutoTransferWhileConnect = new System.Windows.Forms.CheckBox();
            this.AutoTransferWhileStarted = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.AutoStart = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.privateTab = new System.Windows.Forms.TabPage();
            this.SetAutoUpgradeState = new System.Windows.Forms.Button();
            this.label15 = new System.Windows.Forms.Label();
            this.AutoUpgradeState = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.proxyTab = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.ProxyTestResult = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.ProxyTest = new System.Windows.Forms.Button();
            this.radioBtn_Custom = new System.Windows.Forms.RadioButton();
            this.label18 = new System.Windows.Forms.Label();
            this.textBox_Pwd = new System.Windows.Forms.TextBox();
            this.radioBtn_None = new System.Windows.Forms.RadioButton();
            this.textBox_Port = new System.Windows.Forms.TextBox();
            this.textBox_User = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.textBox_Host = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.appTab = new System.Windows.Forms.TabPage();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.label30 = new System.Windows.Forms.Label();
            this.appShould2Sd = new System.Windows.Forms.LinkLabel();
            this.appInstalltoSD = new System.Windows.Forms.RadioButton();
            this.appInstalltoDefault = new System.Windows.Forms.RadioButton();
            this.label31 = new System.Windows.Forms.Label();
            this.appInstalltoPhone = new System.Windows.Forms.RadioButton();
            this.label29 = new System.Windows.Forms.Label();
            this.videoTab = new System.Windows.Forms.TabPage();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.mVideoCustomPath_Error = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.videoNotes = new System.Windows.Forms.Label();
            this.videoCustom = new System.Windows.Forms.RadioButton();
            this.mVideoCustomPath = new System.Windows.Forms.TextBox();
            this.videoDefault = new System.Windows.Forms.RadioButton();
            this.videoSDCard = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.radioButtonMp4Libx264 = new System.Windows.Forms.RadioButton();
            this.radioButtonAVI = new System.Windows.Forms.RadioButton();
            this.radioButtonMP4 = new System.Windows.Forms.RadioButton();
            this.radioButtonNoTran = new System.Windows.Forms.RadioButton();
            this.label21 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label26 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.textBoxHeight = new System.Windows.Forms.TextBox();
            this.textBoxWidth = new System.Windows.Forms.TextBox();
            this.radioButtonCustom = new System.Windows.Forms.RadioButton();
            this.labelDeviceResolution = new System.Windows.Forms.Label();
            this.radioButtonAutoScreen = new System.Windows.Forms.RadioButton();
            this.radioButtonCurrent = new System.Windows.Forms.RadioButton();
            this.label13 = new System.Windows.Forms.Label();
            this.ebookTab = new System.Windows.Forms.TabPage();
            this.label25 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.mCustomPathError = new System.Windows.Forms.Label();
            this.mCustomPath = new System.Windows.Forms.TextBox();
            this.sdcard = new System.Windows.Forms.Label();
            this.ebookReaderList = new System.Windows.Forms.ComboBox();
            this.byCustomPath = new System.Windows.Forms.RadioButton();
            this.byReader = new System.Windows.Forms.RadioButton();
            this.directoryLbl = new System.Windows.Forms.Label();
            this.photoTab = new System.Windows.Forms.TabPage();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.mAlbumCustomPath_Error = new System.Windows.Forms.Label();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.albumNotes = new System.Windows.Forms.Label();
            this.albumCustom = new System.Windows.Forms.RadioButton();
            this.mAlbumCustomPath = new System.Windows.Forms.TextBox();
            this.albumDefalut = new System.Windows.Forms.RadioButton();
            this.albumSDCard = new System.Windows.Forms.Label();
            this.groupCamera = new System.Windows.Forms.GroupBox();
            this.mCameraCustomPath_Error = new System.Windows.Forms.Label();
            this.groupAlbum = new System.Windows.Forms.GroupBox();
            this.cameraNotes = new System.Windows.Forms.Label();
            this.cameraCustom = new System.Windows.Forms.RadioButton();
            this.mCameraCustomPath = new System.Windows.Forms.TextBox();
            this.cameraDefault = new System.Windows.Forms.RadioButton();
            this.cameraSDCard = new System.Windows.Forms.Label();
            this.labelAlbum = new System.Windows.Forms.Label();
            this.labelCamera = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.SettingSubmit = new System.Windows.Forms.Button();
            this.SettingCancel = new System.Windows.Forms.Button();
            this.resetSettings = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.tabControl.SuspendLayout();
            this.generalTab.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.privateTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            this.proxyTab.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.appTab.SuspendLayout();
            this.videoTab.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.ebookTab.SuspendLayout();
            this.photoTab.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupCamera.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.generalTab);
            this.tabControl.Controls.Add(this.privateTab);
            this.tabControl.Controls.Add(this.proxyTab);
            this.tabControl.Controls.Add(this.appTab);
            this.tabControl.Controls.Add(this.videoTab);
            this.tabControl.Controls.Add(this.ebookTab);
            this.tabControl.Controls.Add(this.photoTab);
            this.tabControl.Location = new System.Drawing.Point(12, 12);
            this.tabControl.MaximumSize = new System.Drawing.Size(550, 327);
            this.tabControl.MinimumSize = new System.Drawing.Size(550, 327);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(550, 327);
            this.tabControl.TabIndex = 0;
            // 
            // generalTab
            // 
            this.generalTab.Controls.Add(this.groupBox1);
            this.generalTab.Controls.Add(this.SetOfflinePath);
            this.generalTab.Controls.Add(this.label2);
            this.generalTab.Controls.Add(this.OfflineDownloadPath);
            this.generalTab.Controls.Add(this.label5);
            this.generalTab.Controls.Add(this.label4);
            this.generalTab.Controls.Add(this.AutoTransferWhileConnect);
            this.generalTab.Controls.Add(this.AutoTransferWhileStarted);
            this.generalTab.Controls.Add(this.label3);
            this.generalTab.Controls.Add(this.AutoStart);
            this.generalTab.Controls.Add(this.label1);
            this.generalTab.Controls.Add(this.pictureBox3);
            this.generalTab.Location = new System.Drawing.Point(4, 22);
            this.generalTab.Name = "generalTab";
            this.generalTab.Padding = new System.Windows.Forms.Padding(3);
            this.generalTab.Size = new System.Drawing.Size(542, 301);
            this.generalTab.TabIndex = 0;
            this.generalTab.Text = "基本设置";
            this.generalTab.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.CloseandExist);
            this.groupBox1.Controls.Add(this.CloseWithoutExit);
            this.groupBox1.Location = new System.Drawing.Point(111, 42);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(417, 91);
            this.groupBox1.TabIndex = 17;
            this.groupBox1.TabStop = false;
            // 
            // CloseandExist
            // 
            this.CloseandExist.AutoSize = true;
            this.CloseandExist.Checked = true;
            this.CloseandExist.Location = new System.Drawing.Point(9, 55);
            this.CloseandExist.Name = "CloseandExist";
            this.CloseandExist.Size = new System.Drawing.Size(193, 17);
            this.CloseandExist.TabIndex = 1;
            this.CloseandExist.TabStop = true;
            this.CloseandExist.Text = "点击窗口关闭按钮时关闭豌豆荚";
            this.CloseandExist.UseVisualStyleBackColor = true;
            // 
            // CloseWithoutExit
            // 
            this.CloseWithoutExit.AutoSize = true;
            this.CloseWithoutExit.Location = new System.Drawing.Point(9, 24);
            this.CloseWithoutExit.Name = "CloseWithoutExit";
            this.CloseWithoutExit.Size = new System.Drawing.Size(241, 17);
            this.CloseWithoutExit.TabIndex = 0;
            this.CloseWithoutExit.Text = "点击窗口关闭按钮时最小化到系统托盘区";
            this.CloseWithoutExit.UseVisualStyleBackColor = true;
            // 
            // SetOfflinePath
            // 
            this.SetOfflinePath.Location = new System.Drawing.Point(449, 257);
            this.SetOfflinePath.Name = "SetOfflinePath";
            this.SetOfflinePath.Size = new System.Drawing.Size(73, 23);
            this.SetOfflinePath.TabIndex = 14;
            this.SetOfflinePath.Text = "浏览";
            this.SetOfflinePath.UseVisualStyleBackColor = true;
            this.SetOfflinePath.Click += new System.EventHandler(this.SetOfflinePath_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(22, 68);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(37, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "关闭:";
            // 
            // OfflineDownloadPath
            // 
            this.OfflineDownloadPath.Location = new System.Drawing.Point(119, 259);
            this.OfflineDownloadPath.Name = "OfflineDownloadPath";
            this.OfflineDownloadPath.ReadOnly = true;
            this.OfflineDownloadPath.Size = new System.Drawing.Size(314, 20);
            this.OfflineDownloadPath.TabIndex = 13;
            this.OfflineDownloadPath.Text = "我的文档\\telvarex";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(117, 231);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(211, 13);
            this.label5.TabIndex = 12;
            this.label5.Text = "下载资源和备份文件的默认存放位置：";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label4.Location = new System.Drawing.Point(22, 231);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(63, 13);
            this.label4.TabIndex = 11;
            this.label4.Text = "保存位置:";
            // 
            // AutoTransferWhileConnect
            // 
            this.AutoTransferWhileConnect.AutoSize = true;
            this.AutoTransferWhileConnect.Checked = true;
            this.AutoTransferWhileConnect.CheckState = System.Windows.Forms.CheckState.Checked;
            this.AutoTransferWhileConnect.Location = new System.Drawing.Point(119, 182);
            this.AutoTransferWhileConnect.Name = "AutoTransferWhileConnect";
            this.AutoTransferWhileConnect.Size = new System.Drawing.Size(266, 17);
            this.AutoTransferWhileConnect.TabIndex = 10;
            this.AutoTransferWhileConnect.Text = "连接手机后自动传输或安装已下载完成的任务";
            this.AutoTransferWhileConnect.UseVisualStyleBackColor = true;
            // 
            // AutoTransferWhileStarted
            // 
            this.AutoTransferWhileStarted.AutoSize = true;
            this.AutoTransferWhileStarted.Checked = true;
            this.AutoTransferWhileStarted.CheckState = System.Windows.Forms.CheckState.Checked;
            this.AutoTransferWhileStarted.Location = new System.Drawing.Point(119, 150);
            this.AutoTransferWhileStarted.Name = "AutoTransferWhileStarted";
            this.AutoTransferWhileStarted.Size = new System.Drawing.Size(242, 17);
            this.AutoTransferWhileStarted.TabIndex = 9;
            this.AutoTransferWhileStarted.Text = "启动豌豆荚时自动继续上次未完成的任务";
            this.AutoTransferWhileStarted.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new System.Drawing.Point(21, 151);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(37, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "任务:";
            // 
            // AutoStart
            // 
            this.AutoStart.AutoSize = true;
            this.AutoStart.Checked = true;
            this.AutoStart.CheckState = System.Windows.Forms.CheckState.Checked;
            this.AutoStart.Location = new System.Drawing.Point(120, 16);
            this.AutoStart.Name = "AutoStart";
            this.AutoStart.Size = new System.Drawing.Size(206, 17);
            this.AutoStart.TabIndex = 4;
            this.AutoStart.Text = "设备连接到电脑时自动启动豌豆荚";
            this.AutoStart.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(22, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(37, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "启动:";
            // 
            // pictureBox3
            // 
            this.pictureBox3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox3.Location = new System.Drawing.Point(14, 213);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(514, 1);
            this.pictureBox3.TabIndex = 2;
            this.pictureBox3.TabStop = false;
            // 
            // privateTab
            // 
            this.privateTab.Controls.Add(this.SetAutoUpgradeState);
            this.privateTab.Controls.Add(this.label15);
            this.privateTab.Controls.Add(this.AutoUpgradeState);
            this.privateTab.Controls.Add(this.label14);
            this.privateTab.Controls.Add(this.label7);
            this.privateTab.Controls.Add(this.label12);
            this.privateTab.Controls.Add(this.label6);
            this.privateTab.Controls.Add(this.label11);
            this.privateTab.Controls.Add(this.label8);
            this.privateTab.Controls.Add(this.label9);
            this.privateTab.Controls.Add(this.label10);
            this.privateTab.Controls.Add(this.pictureBox5);
            this.privateTab.Controls.Add(this.pictureBox6);
            this.privateTab.Location = new System.Drawing.Point(4, 22);
            this.privateTab.Name = "privateTab";
            this.privateTab.Padding = new System.Windows.Forms.Padding(3);
            this.privateTab.Size = new System.Drawing.Size(542, 301);
            this.privateTab.TabIndex = 1;
            this.privateTab.Text = "隐私保护";
            this.privateTab.UseVisualStyleBackColor = true;
            // 
            // SetAutoUpgradeState
            // 
            this.SetAutoUpgradeState.Location = new System.Drawing.Point(204, 228);
            this.SetAutoUpgradeState.Name = "SetAutoUpgradeState";
            this.SetAutoUpgradeState.Size = new System.Drawing.Size(98, 23);
            this.SetAutoUpgradeState.TabIndex = 37;
            this.SetAutoUpgradeState.Text = "禁用自动升级";
            this.SetAutoUpgradeState.UseVisualStyleBackColor = true;
            this.SetAutoUpgradeState.Click += new System.EventHandler(this.SetAutoUpgradeState_Click);
            // 
            // label15
            // 
            this.label15.ForeColor = System.Drawing.SystemColors.GrayText;
            this.label15.Location = new System.Drawing.Point(117, 189);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(403, 36);
            this.label15.TabIndex = 36;
            this.label15.Text = "需要发送您已安装的软件信息到合作网站去帮助您搜索升级版应用程序，这一过程是匿名的，所有信息都不会和您的个人身份对应起来。";
            // 
            // AutoUpgradeState
            // 
            this.AutoUpgradeState.AutoSize = true;
            this.AutoUpgradeState.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.AutoUpgradeState.Location = new System.Drawing.Point(117, 233);
            this.AutoUpgradeState.Name = "AutoUpgradeState";
            this.AutoUpgradeState.Size = new System.Drawing.Size(46, 13);
            this.AutoUpgradeState.TabIndex = 35;
            this.AutoUpgradeState.Text = "已启用";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(117, 169);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(151, 13);
            this.label14.TabIndex = 34;
            this.label14.Text = "自动从服务器查找升级版本";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label7.Location = new System.Drawing.Point(117, 116);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(72, 13);
            this.label7.TabIndex = 33;
            this.label7.Text = "已自动启用";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(117, 92);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(403, 13);
            this.label12.TabIndex = 32;
            this.label12.Text = "不在电脑上保存短信内容，只在连接设备时临时读取数据，防止隐私泄露。";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label6.Location = new System.Drawing.Point(117, 42);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(72, 13);
            this.label6.TabIndex = 31;
            this.label6.Text = "已自动启用";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(117, 18);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(415, 13);
            this.label11.TabIndex = 30;
            this.label11.Text = "不在电脑上保存通讯录信息，只在连接设备时临时读取数据，防止隐私泄露。";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label8.Location = new System.Drawing.Point(21, 169);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(63, 13);
            this.label8.TabIndex = 23;
            this.label8.Text = "应用程序:";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label9.Location = new System.Drawing.Point(22, 92);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(37, 13);
            this.label9.TabIndex = 20;
            this.label9.Text = "短信:";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label10.Location = new System.Drawing.Point(22, 18);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(50, 13);
            this.label10.TabIndex = 18;
            this.label10.Text = "通讯录:";
            // 
            // pictureBox5
            // 
            this.pictureBox5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox5.Location = new System.Drawing.Point(14, 150);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(514, 1);
            this.pictureBox5.TabIndex = 16;
            this.pictureBox5.TabStop = false;
            // 
            // pictureBox6
            // 
            this.pictureBox6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox6.Location = new System.Drawing.Point(14, 72);
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new System.Drawing.Size(514, 1);
            this.pictureBox6.TabIndex = 15;
            this.pictureBox6.TabStop = false;
            // 
            // proxyTab
            // 
            this.proxyTab.Controls.Add(this.groupBox2);
            this.proxyTab.Location = new System.Drawing.Point(4, 22);
            this.proxyTab.Name = "proxyTab";
            this.proxyTab.Padding = new System.Windows.Forms.Padding(3);
            this.proxyTab.Size = new System.Drawing.Size(542, 301);
            this.proxyTab.TabIndex = 2;
            this.proxyTab.Text = "代理设置";
            this.proxyTab.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.groupBox2.Controls.Add(this.ProxyTestResult);
            this.groupBox2.Controls.Add(this.label27);
            this.groupBox2.Controls.Add(this.ProxyTest);
            this.groupBox2.Controls.Add(this.radioBtn_Custom);
            this.groupBox2.Controls.Add(this.label18);
            this.groupBox2.Controls.Add(this.textBox_Pwd);
            this.groupBox2.Controls.Add(this.radioBtn_None);
            this.groupBox2.Controls.Add(this.textBox_Port);
            this.groupBox2.Controls.Add(this.textBox_User);
            this.groupBox2.Controls.Add(this.label20);
            this.groupBox2.Controls.Add(this.textBox_Host);
            this.groupBox2.Controls.Add(this.label19);
            this.groupBox2.Controls.Add(this.label16);
            this.groupBox2.Controls.Add(this.label17);
            this.groupBox2.ForeColor = System.Drawing.Color.Black;
            this.groupBox2.Location = new System.Drawing.Point(3, 1);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(536, 298);
            this.groupBox2.TabIndex = 45;
            this.groupBox2.TabStop = false;
            // 
            // ProxyTestResult
            // 
            this.ProxyTestResult.AutoSize = true;
            this.ProxyTestResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.ProxyTestResult.Location = new System.Drawing.Point(231, 141);
            this.ProxyTestResult.Name = "ProxyTestResult";
            this.ProxyTestResult.Size = new System.Drawing.Size(0, 13);
            this.ProxyTestResult.TabIndex = 45;
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label27.Location = new System.Drawing.Point(454, 141);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(0, 13);
            this.label27.TabIndex = 44;
            // 
            // ProxyTest
            // 
            this.ProxyTest.AccessibleName = "ProxyTest";
            this.ProxyTest.Cursor = System.Windows.Forms.Cursors.Default;
            this.ProxyTest.Location = new System.Drawing.Point(424, 137);
            this.ProxyTest.Name = "ProxyTest";
            this.ProxyTest.Size = new System.Drawing.Size(80, 23);
            this.ProxyTest.TabIndex = 4;
            this.ProxyTest.Text = "测试代理";
            this.ProxyTest.UseVisualStyleBackColor = true;
            this.ProxyTest.Click += new System.EventHandler(this.ProxyTest_Click);
            // 
            // radioBtn_Custom
            // 
            this.radioBtn_Custom.AutoSize = true;
            this.radioBtn_Custom.Location = new System.Drawing.Point(113, 39);
            this.radioBtn_Custom.Name = "radioBtn_Custom";
            this.radioBtn_Custom.Size = new System.Drawing.Size(109, 17);
            this.radioBtn_Custom.TabIndex = 35;
            this.radioBtn_Custom.TabStop = true;
            this.radioBtn_Custom.Text = "自定义代理设置";
            this.radioBtn_Custom.UseVisualStyleBackColor = true;
            this.radioBtn_Custom.CheckedChanged += new System.EventHandler(this.radioBtn_Custom_CheckedChanged);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label18.Location = new System.Drawing.Point(6, 15);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(63, 13);
            this.label18.TabIndex = 32;
            this.label18.Text = "上网代理:";
            // 
            // textBox_Pwd
            // 
            this.textBox_Pwd.Location = new System.Drawing.Point(392, 100);
            this.textBox_Pwd.MaxLength = 32;
            this.textBox_Pwd.Name = "textBox_Pwd";
            this.textBox_Pwd.PasswordChar = '*';
            this.textBox_Pwd.Size = new System.Drawing.Size(112, 20);
            this.textBox_Pwd.TabIndex = 43;
            this.textBox_Pwd.TextChanged += new System.EventHandler(this.textBox_Pwd_TextChanged);
            // 
            // radioBtn_None
            // 
            this.radioBtn_None.AutoSize = true;
            this.radioBtn_None.Location = new System.Drawing.Point(113, 13);
            this.radioBtn_None.Name = "radioBtn_None";
            this.radioBtn_None.Size = new System.Drawing.Size(85, 17);
            this.radioBtn_None.TabIndex = 33;
            this.radioBtn_None.TabStop = true;
            this.radioBtn_None.Text = "不使用代理";
            this.radioBtn_None.UseVisualStyleBackColor = true;
            this.radioBtn_None.CheckedChanged += new System.EventHandler(this.radioBtn_None_CheckedChanged);
            // 
            // textBox_Port
            // 
            this.textBox_Port.Location = new System.Drawing.Point(392, 67);
            this.textBox_Port.MaxLength = 6;
            this.textBox_Port.Name = "textBox_Port";
            this.textBox_Port.Size = new System.Drawing.Size(112, 20);
            this.textBox_Port.TabIndex = 41;
            this.textBox_Port.Text = "80";
            this.textBox_Port.TextChanged += new System.EventHandler(this.textBox_Port_TextChanged);
            // 
            // textBox_User
            // 
            this.textBox_User.Location = new System.Drawing.Point(214, 100);
            this.textBox_User.MaxLength = 32;
            this.textBox_User.Name = "textBox_User";
            this.textBox_User.Size = new System.Drawing.Size(122, 20);
            this.textBox_User.TabIndex = 42;
            this.textBox_User.TextChanged += new System.EventHandler(this.textBox_User_TextChanged);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(131, 72);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(79, 13);
            this.label20.TabIndex = 37;
            this.label20.Text = "代理服务器：";
            // 
            // textBox_Host
            // 
            this.textBox_Host.Location = new System.Drawing.Point(214, 67);
            this.textBox_Host.MaxLength = 64;
            this.textBox_Host.Name = "textBox_Host";
            this.textBox_Host.Size = new System.Drawing.Size(122, 20);
            this.textBox_Host.TabIndex = 39;
            this.textBox_Host.TextChanged += new System.EventHandler(this.textBox_Host_TextChanged);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(353, 72);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(43, 13);
            this.label19.TabIndex = 36;
            this.label19.Text = "端口：";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(353, 103);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(43, 13);
            this.label16.TabIndex = 40;
            this.label16.Text = "密码：";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(131, 103);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(55, 13);
            this.label17.TabIndex = 38;
            this.label17.Text = "用户名：";
            // 
            // appTab
            // 
            this.appTab.Controls.Add(this.linkLabel1);
            this.appTab.Controls.Add(this.label30);
            this.appTab.Controls.Add(this.appShould2Sd);
            this.appTab.Controls.Add(this.appInstalltoSD);
            this.appTab.Controls.Add(this.appInstalltoDefault);
            this.appTab.Controls.Add(this.label31);
            this.appTab.Controls.Add(this.appInstalltoPhone);
            this.appTab.Controls.Add(this.label29);
            this.appTab.Location = new System.Drawing.Point(4, 22);
            this.appTab.Name = "appTab";
            this.appTab.Padding = new System.Windows.Forms.Padding(3);
            this.appTab.Size = new System.Drawing.Size(542, 301);
            this.appTab.TabIndex = 5;
            this.appTab.Text = "应用/游戏设置";
            this.appTab.UseVisualStyleBackColor = true;
            this.appTab.Click += new System.EventHandler(this.tabPage6_Click);
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.LinkColor = System.Drawing.Color.Gray;
            this.linkLabel1.Location = new System.Drawing.Point(194, 160);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(0, 13);
            this.linkLabel1.TabIndex = 59;
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label30.ForeColor = System.Drawing.SystemColors.GrayText;
            this.label30.Location = new System.Drawing.Point(168, 89);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(247, 13);
            this.label30.TabIndex = 58;
            this.label30.Text = "实验功能，且仅支持 Android 2.2 及以上系统。";
            this.label30.Click += new System.EventHandler(this.label30_Click);
            // 
            // appShould2Sd
            // 
            this.appShould2Sd.AutoSize = true;
            this.appShould2Sd.LinkColor = System.Drawing.SystemColors.GrayText;
            this.appShould2Sd.Location = new System.Drawing.Point(413, 89);
            this.appShould2Sd.Name = "appShould2Sd";
            this.appShould2Sd.Size = new System.Drawing.Size(31, 13);
            this.appShould2Sd.TabIndex = 57;
            this.appShould2Sd.TabStop = true;
            this.appShould2Sd.Text = "帮助";
            this.appShould2Sd.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.appShould2Sd_LinkClicked);
            // 
            // appInstalltoSD
            // 
            this.appInstalltoSD.AutoSize = true;
            this.appInstalltoSD.Location = new System.Drawing.Point(152, 69);
            this.appInstalltoSD.Name = "appInstalltoSD";
            this.appInstalltoSD.Size = new System.Drawing.Size(139, 17);
            this.appInstalltoSD.TabIndex = 55;
            this.appInstalltoSD.Text = "强制安装应用到 SD卡";
            this.appInstalltoSD.UseVisualStyleBackColor = true;
            this.appInstalltoSD.Click += new System.EventHandler(this.appInstalltoSD_Click);
            // 
            // appInstalltoDefault
            // 
            this.appInstalltoDefault.AutoSize = true;
            this.appInstalltoDefault.Checked = true;
            this.appInstalltoDefault.Location = new System.Drawing.Point(152, 22);
            this.appInstalltoDefault.Name = "appInstalltoDefault";
            this.appInstalltoDefault.Size = new System.Drawing.Size(73, 17);
            this.appInstalltoDefault.TabIndex = 49;
            this.appInstalltoDefault.TabStop = true;
            this.appInstalltoDefault.Text = "默认设置";
            this.appInstalltoDefault.UseVisualStyleBackColor = true;
            this.appInstalltoDefault.CheckedChanged += new System.EventHandler(this.appInstalltoDefault_CheckedChanged);
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label31.Location = new System.Drawing.Point(16, 24);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(130, 13);
            this.label31.TabIndex = 48;
            this.label31.Text = "应用/游戏安装位置：";
            // 
            // appInstalltoPhone
            // 
            this.appInstalltoPhone.AutoSize = true;
            this.appInstalltoPhone.Location = new System.Drawing.Point(152, 46);
            this.appInstalltoPhone.Name = "appInstalltoPhone";
            this.appInstalltoPhone.Size = new System.Drawing.Size(133, 17);
            this.appInstalltoPhone.TabIndex = 50;
            this.appInstalltoPhone.Text = "强制安装应用到手机";
            this.appInstalltoPhone.UseVisualStyleBackColor = true;
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.ForeColor = System.Drawing.Color.Red;
            this.label29.Location = new System.Drawing.Point(318, 150);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(0, 13);
            this.label29.TabIndex = 54;
            // 
            // videoTab
            // 
            this.videoTab.Controls.Add(this.groupBox7);
            this.videoTab.Controls.Add(this.label32);
            this.videoTab.Controls.Add(this.groupBox4);
            this.videoTab.Controls.Add(this.label21);
            this.videoTab.Controls.Add(this.groupBox3);
            this.videoTab.Controls.Add(this.label13);
            this.videoTab.Location = new System.Drawing.Point(4, 22);
            this.videoTab.Name = "videoTab";
            this.videoTab.Padding = new System.Windows.Forms.Padding(3);
            this.videoTab.Size = new System.Drawing.Size(542, 301);
            this.videoTab.TabIndex = 3;
            this.videoTab.Text = "视频设置";
            this.videoTab.UseVisualStyleBackColor = true;
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.mVideoCustomPath_Error);
            this.groupBox7.Controls.Add(this.label33);
            this.groupBox7.Controls.Add(this.groupBox8);
            this.groupBox7.Controls.Add(this.videoNotes);
            this.groupBox7.Controls.Add(this.videoCustom);
            this.groupBox7.Controls.Add(this.mVideoCustomPath);
            this.groupBox7.Controls.Add(this.videoDefault);
            this.groupBox7.Controls.Add(this.videoSDCard);
            this.groupBox7.Location = new System.Drawing.Point(123, 163);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(398, 125);
            this.groupBox7.TabIndex = 52;
            this.groupBox7.TabStop = false;
            // 
            // mVideoCustomPath_Error
            // 
            this.mVideoCustomPath_Error.AutoSize = true;
            this.mVideoCustomPath_Error.ForeColor = System.Drawing.Color.Red;
            this.mVideoCustomPath_Error.Location = new System.Drawing.Point(232, 68);
            this.mVideoCustomPath_Error.Name = "mVideoCustomPath_Error";
            this.mVideoCustomPath_Error.Size = new System.Drawing.Size(0, 13);
            this.mVideoCustomPath_Error.TabIndex = 53;
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.ForeColor = System.Drawing.Color.Red;
            this.label33.Location = new System.Drawing.Point(225, 72);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(0, 13);
            this.label33.TabIndex = 52;
            // 
            // groupBox8
            // 
            this.groupBox8.Location = new System.Drawing.Point(0, 140);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(385, 108);
            this.groupBox8.TabIndex = 40;
            this.groupBox8.TabStop = false;
            // 
            // videoNotes
            // 
            this.videoNotes.AutoSize = true;
            this.videoNotes.ForeColor = System.Drawing.SystemColors.GrayText;
            this.videoNotes.Location = new System.Drawing.Point(31, 101);
            this.videoNotes.Name = "videoNotes";
            this.videoNotes.Size = new System.Drawing.Size(246, 13);
            this.videoNotes.TabIndex = 50;
            this.videoNotes.Text = "输入您手机存储卡上的目录名，例如“Video”。";
            // 
            // videoCustom
            // 
            this.videoCustom.AutoSize = true;
            this.videoCustom.Location = new System.Drawing.Point(15, 43);
            this.videoCustom.Name = "videoCustom";
            this.videoCustom.Size = new System.Drawing.Size(85, 17);
            this.videoCustom.TabIndex = 1;
            this.videoCustom.TabStop = true;
            this.videoCustom.Text = "自定义位置";
            this.videoCustom.UseVisualStyleBackColor = true;
            this.videoCustom.CheckedChanged += new System.EventHandler(this.videoCustom_CheckedChanged);
            // 
            // mVideoCustomPath
            // 
            this.mVideoCustomPath.Enabled = false;
            this.mVideoCustomPath.Location = new System.Drawing.Point(101, 67);
            this.mVideoCustomPath.Name = "mVideoCustomPath";
            this.mVideoCustomPath.Size = new System.Drawing.Size(118, 20);
            this.mVideoCustomPath.TabIndex = 49;
            this.mVideoCustomPath.TextChanged += new System.EventHandler(this.mVideoCustomPath_TextChanged);
            // 
            // videoDefault
            // 
            this.videoDefault.AutoSize = true;
            this.videoDefault.Location = new System.Drawing.Point(15, 18);
            this.videoDefault.Name = "videoDefault";
            this.videoDefault.Size = new System.Drawing.Size(165, 17);
            this.videoDefault.TabIndex = 0;
            this.videoDefault.TabStop = true;
            this.videoDefault.Text = "默认位置（存储卡\\Video）";
            this.videoDefault.UseVisualStyleBackColor = true;
            // 
            // videoSDCard
            // 
            this.videoSDCard.AutoSize = true;
            this.videoSDCard.Location = new System.Drawing.Point(31, 73);
            this.videoSDCard.Name = "videoSDCard";
            this.videoSDCard.Size = new System.Drawing.Size(72, 13);
            this.videoSDCard.TabIndex = 48;
            this.videoSDCard.Text = "手机存储卡\\";
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label32.Location = new System.Drawing.Point(23, 173);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(101, 13);
            this.label32.TabIndex = 39;
            this.label32.Text = "扫描 (存储目录):";
            this.label32.Click += new System.EventHandler(this.label32_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.radioButtonMp4Libx264);
            this.groupBox4.Controls.Add(this.radioButtonAVI);
            this.groupBox4.Controls.Add(this.radioButtonMP4);
            this.groupBox4.Controls.Add(this.radioButtonNoTran);
            this.groupBox4.Location = new System.Drawing.Point(123, 11);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(398, 60);
            this.groupBox4.TabIndex = 36;
            this.groupBox4.TabStop = false;
            // 
            // radioButtonMp4Libx264
            // 
            this.radioButtonMp4Libx264.AutoSize = true;
            this.radioButtonMp4Libx264.Location = new System.Drawing.Point(166, 13);
            this.radioButtonMp4Libx264.Name = "radioButtonMp4Libx264";
            this.radioButtonMp4Libx264.Size = new System.Drawing.Size(124, 17);
            this.radioButtonMp4Libx264.TabIndex = 7;
            this.radioButtonMp4Libx264.TabStop = true;
            this.radioButtonMp4Libx264.Text = "MP4 (LIBX264 编码)";
            this.radioButtonMp4Libx264.UseVisualStyleBackColor = true;
            // 
            // radioButtonAVI
            // 
            this.radioButtonAVI.AutoSize = true;
            this.radioButtonAVI.Location = new System.Drawing.Point(166, 35);
            this.radioButtonAVI.Name = "radioButtonAVI";
            this.radioButtonAVI.Size = new System.Drawing.Size(42, 17);
            this.radioButtonAVI.TabIndex = 6;
            this.radioButtonAVI.TabStop = true;
            this.radioButtonAVI.Text = "AVI";
            this.radioButtonAVI.UseVisualStyleBackColor = true;
            // 
            // radioButtonMP4
            // 
            this.radioButtonMP4.AutoSize = true;
            this.radioButtonMP4.Location = new System.Drawing.Point(15, 35);
            this.radioButtonMP4.Name = "radioButtonMP4";
            this.radioButtonMP4.Size = new System.Drawing.Size(120, 17);
            this.radioButtonMP4.TabIndex = 4;
            this.radioButtonMP4.TabStop = true;
            this.radioButtonMP4.Text = "MP4 (MPEG4 编码)";
            this.radioButtonMP4.UseVisualStyleBackColor = true;
            // 
            // radioButtonNoTran
            // 
            this.radioButtonNoTran.AutoSize = true;
            this.radioButtonNoTran.Location = new System.Drawing.Point(15, 13);
            this.radioButtonNoTran.Name = "radioButtonNoTran";
            this.radioButtonNoTran.Size = new System.Drawing.Size(121, 17);
            this.radioButtonNoTran.TabIndex = 3;
            this.radioButtonNoTran.TabStop = true;
            this.radioButtonNoTran.Text = "保持原始视频格式";
            this.radioButtonNoTran.UseVisualStyleBackColor = true;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label21.Location = new System.Drawing.Point(25, 22);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(63, 13);
            this.label21.TabIndex = 35;
            this.label21.Text = "转码格式:";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label26);
            this.groupBox3.Controls.Add(this.label22);
            this.groupBox3.Controls.Add(this.textBoxHeight);
            this.groupBox3.Controls.Add(this.textBoxWidth);
            this.groupBox3.Controls.Add(this.radioButtonCustom);
            this.groupBox3.Controls.Add(this.labelDeviceResolution);
            this.groupBox3.Controls.Add(this.radioButtonAutoScreen);
            this.groupBox3.Controls.Add(this.radioButtonCurrent);
            this.groupBox3.Location = new System.Drawing.Point(123, 69);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(398, 94);
            this.groupBox3.TabIndex = 34;
            this.groupBox3.TabStop = false;
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(13, 18);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(175, 13);
            this.label26.TabIndex = 10;
            this.label26.Text = "原视频分辨率比例将保持不变。";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(190, 64);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(13, 13);
            this.label22.TabIndex = 9;
            this.label22.Text = "×";
            this.label22.Click += new System.EventHandler(this.label22_Click);
            // 
            // textBoxHeight
            // 
            this.textBoxHeight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxHeight.Enabled = false;
            this.textBoxHeight.Location = new System.Drawing.Point(208, 62);
            this.textBoxHeight.Name = "textBoxHeight";
            this.textBoxHeight.Size = new System.Drawing.Size(75, 20);
            this.textBoxHeight.TabIndex = 8;
            this.textBoxHeight.Text = "240";
            this.textBoxHeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBoxHeight.TextChanged += new System.EventHandler(this.textBoxHeight_TextChanged);
            this.textBoxHeight.Leave += new System.EventHandler(this.textBoxHeight_Leave);
            this.textBoxHeight.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxHeight_KeyPress);
            // 
            // textBoxWidth
            // 
            this.textBoxWidth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxWidth.Enabled = false;
            this.textBoxWidth.Location = new System.Drawing.Point(110, 62);
            this.textBoxWidth.Name = "textBoxWidth";
            this.textBoxWidth.Size = new System.Drawing.Size(75, 20);
            this.textBoxWidth.TabIndex = 7;
            this.textBoxWidth.Text = "320";
            this.textBoxWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBoxWidth.TextChanged += new System.EventHandler(this.textBoxWidth_TextChanged);
            this.textBoxWidth.Leave += new System.EventHandler(this.textBoxWidth_Leave);
            this.textBoxWidth.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxWidth_KeyPress);
            // 
            // radioButtonCustom
            // 
            this.radioButtonCustom.AutoSize = true;
            this.radioButtonCustom.Location = new System.Drawing.Point(15, 62);
            this.radioButtonCustom.Name = "radioButtonCustom";
            this.radioButtonCustom.Size = new System.Drawing.Size(97, 17);
            this.radioButtonCustom.TabIndex = 6;
            this.radioButtonCustom.TabStop = true;
            this.radioButtonCustom.Text = "自定义分辨率";
            this.radioButtonCustom.UseVisualStyleBackColor = true;
            this.radioButtonCustom.CheckedChanged += new System.EventHandler(this.radioButtonCustom_CheckedChanged);
            // 
            // labelDeviceResolution
            // 
            this.labelDeviceResolution.AutoSize = true;
            this.labelDeviceResolution.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelDeviceResolution.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.labelDeviceResolution.Location = new System.Drawing.Point(297, 62);
            this.labelDeviceResolution.Name = "labelDeviceResolution";
            this.labelDeviceResolution.Size = new System.Drawing.Size(0, 12);
            this.labelDeviceResolution.TabIndex = 5;
            // 
            // radioButtonAutoScreen
            // 
            this.radioButtonAutoScreen.AutoSize = true;
            this.radioButtonAutoScreen.Location = new System.Drawing.Point(15, 40);
            this.radioButtonAutoScreen.Name = "radioButtonAutoScreen";
            this.radioButtonAutoScreen.Size = new System.Drawing.Size(133, 17);
            this.radioButtonAutoScreen.TabIndex = 4;
            this.radioButtonAutoScreen.TabStop = true;
            this.radioButtonAutoScreen.Text = "自动匹配手机分辨率";
            this.radioButtonAutoScreen.UseVisualStyleBackColor = true;
            // 
            // radioButtonCurrent
            // 
            this.radioButtonCurrent.AutoSize = true;
            this.radioButtonCurrent.Location = new System.Drawing.Point(166, 39);
            this.radioButtonCurrent.Name = "radioButtonCurrent";
            this.radioButtonCurrent.Size = new System.Drawing.Size(133, 17);
            this.radioButtonCurrent.TabIndex = 3;
            this.radioButtonCurrent.TabStop = true;
            this.radioButtonCurrent.Text = "保持原始视频分辨率";
            this.radioButtonCurrent.UseVisualStyleBackColor = true;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label13.Location = new System.Drawing.Point(25, 76);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(76, 13);
            this.label13.TabIndex = 33;
            this.label13.Text = "转码分辨率:";
            // 
            // ebookTab
            // 
            this.ebookTab.Controls.Add(this.label25);
            this.ebookTab.Controls.Add(this.label24);
            this.ebookTab.Controls.Add(this.label23);
            this.ebookTab.Controls.Add(this.mCustomPathError);
            this.ebookTab.Controls.Add(this.mCustomPath);
            this.ebookTab.Controls.Add(this.sdcard);
            this.ebookTab.Controls.Add(this.ebookReaderList);
            this.ebookTab.Controls.Add(this.byCustomPath);
            this.ebookTab.Controls.Add(this.byReader);
            this.ebookTab.Controls.Add(this.directoryLbl);
            this.ebookTab.Location = new System.Drawing.Point(4, 22);
            this.ebookTab.Name = "ebookTab";
            this.ebookTab.Padding = new System.Windows.Forms.Padding(3);
            this.ebookTab.Size = new System.Drawing.Size(542, 301);
            this.ebookTab.TabIndex = 4;
            this.ebookTab.Text = "小说/杂志设置";
            this.ebookTab.UseVisualStyleBackColor = true;
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.ForeColor = System.Drawing.SystemColors.GrayText;
            this.label25.Location = new System.Drawing.Point(161, 180);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(261, 13);
            this.label25.TabIndex = 47;
            this.label25.Text = "输入您手机存储卡上的目录名，例如 “MyBook”。";
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.ForeColor = System.Drawing.SystemColors.GrayText;
            this.label24.Location = new System.Drawing.Point(161, 99);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(175, 13);
            this.label24.TabIndex = 46;
            this.label24.Text = "该阅读软件的默认存储目录中。";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.ForeColor = System.Drawing.SystemColors.GrayText;
            this.label23.Location = new System.Drawing.Point(161, 81);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(367, 13);
            this.label23.TabIndex = 45;
            this.label23.Text = "选择您正在使用的电子书阅读软件，我们会将下载好的电子书传输到";
            // 
            // mCustomPathError
            // 
            this.mCustomPathError.AutoSize = true;
            this.mCustomPathError.ForeColor = System.Drawing.Color.Red;
            this.mCustomPathError.Location = new System.Drawing.Point(319, 151);
            this.mCustomPathError.Name = "mCustomPathError";
            this.mCustomPathError.Size = new System.Drawing.Size(0, 13);
            this.mCustomPathError.TabIndex = 44;
            // 
            // mCustomPath
            // 
            this.mCustomPath.Enabled = false;
            this.mCustomPath.Location = new System.Drawing.Point(231, 146);
            this.mCustomPath.Name = "mCustomPath";
            this.mCustomPath.Size = new System.Drawing.Size(118, 20);
            this.mCustomPath.TabIndex = 42;
            this.mCustomPath.TextChanged += new System.EventHandler(this.mCustomPath_TextChanged);
            // 
            // sdcard
            // 
            this.sdcard.AutoSize = true;
            this.sdcard.Location = new System.Drawing.Point(161, 152);
            this.sdcard.Name = "sdcard";
            this.sdcard.Size = new System.Drawing.Size(72, 13);
            this.sdcard.TabIndex = 41;
            this.sdcard.Text = "手机存储卡\\";
            // 
            // ebookReaderList
            // 
            this.ebookReaderList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ebookReaderList.Enabled = false;
            this.ebookReaderList.FormattingEnabled = true;
            this.ebookReaderList.Location = new System.Drawing.Point(161, 50);
            this.ebookReaderList.Name = "ebookReaderList";
            this.ebookReaderList.Size = new System.Drawing.Size(188, 21);
            this.ebookReaderList.TabIndex = 39;
            // 
            // byCustomPath
            // 
            this.byCustomPath.AutoSize = true;
            this.byCustomPath.Location = new System.Drawing.Point(145, 125);
            this.byCustomPath.Name = "byCustomPath";
            this.byCustomPath.Size = new System.Drawing.Size(133, 17);
            this.byCustomPath.TabIndex = 38;
            this.byCustomPath.Text = "自定义存储目录路径";
            this.byCustomPath.UseVisualStyleBackColor = true;
            this.byCustomPath.CheckedChanged += new System.EventHandler(this.byCustomPath_CheckedChanged);
            // 
            // byReader
            // 
            this.byReader.AutoSize = true;
            this.byReader.Checked = true;
            this.byReader.Location = new System.Drawing.Point(145, 25);
            this.byReader.Name = "byReader";
            this.byReader.Size = new System.Drawing.Size(133, 17);
            this.byReader.TabIndex = 37;
            this.byReader.TabStop = true;
            this.byReader.Text = "选择电子书阅读软件";
            this.byReader.UseVisualStyleBackColor = true;
            this.byReader.CheckedChanged += new System.EventHandler(this.byReader_CheckedChanged);
            // 
            // directoryLbl
            // 
            this.directoryLbl.AutoSize = true;
            this.directoryLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.directoryLbl.Location = new System.Drawing.Point(22, 25);
            this.directoryLbl.Name = "directoryLbl";
            this.directoryLbl.Size = new System.Drawing.Size(124, 13);
            this.directoryLbl.TabIndex = 36;
            this.directoryLbl.Text = "扫描（存储）目录：";
            // 
            // photoTab
            // 
            this.photoTab.Controls.Add(this.groupBox5);
            this.photoTab.Controls.Add(this.groupCamera);
            this.photoTab.Controls.Add(this.labelAlbum);
            this.photoTab.Controls.Add(this.labelCamera);
            this.photoTab.Controls.Add(this.label28);
            this.photoTab.Location = new System.Drawing.Point(4, 22);
            this.photoTab.Name = "photoTab";
            this.photoTab.Padding = new System.Windows.Forms.Padding(3);
            this.photoTab.Size = new System.Drawing.Size(542, 301);
            this.photoTab.TabIndex = 6;
            this.photoTab.Text = "图片设置";
            this.photoTab.UseVisualStyleBackColor = true;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.mAlbumCustomPath_Error);
            this.groupBox5.Controls.Add(this.groupBox6);
            this.groupBox5.Controls.Add(this.albumNotes);
            this.groupBox5.Controls.Add(this.albumCustom);
            this.groupBox5.Controls.Add(this.mAlbumCustomPath);
            this.groupBox5.Controls.Add(this.albumDefalut);
            this.groupBox5.Controls.Add(this.albumSDCard);
            this.groupBox5.Location = new System.Drawing.Point(119, 148);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(385, 125);
            this.groupBox5.TabIndex = 51;
            this.groupBox5.TabStop = false;
            // 
            // mAlbumCustomPath_Error
            // 
            this.mAlbumCustomPath_Error.AutoSize = true;
            this.mAlbumCustomPath_Error.ForeColor = System.Drawing.Color.Red;
            this.mAlbumCustomPath_Error.Location = new System.Drawing.Point(225, 72);
            this.mAlbumCustomPath_Error.Name = "mAlbumCustomPath_Error";
            this.mAlbumCustomPath_Error.Size = new System.Drawing.Size(0, 13);
            this.mAlbumCustomPath_Error.TabIndex = 52;
            // 
            // groupBox6
            // 
            this.groupBox6.Location = new System.Drawing.Point(0, 140);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(385, 108);
            this.groupBox6.TabIndex = 40;
            this.groupBox6.TabStop = false;
            // 
            // albumNotes
            // 
            this.albumNotes.AutoSize = true;
            this.albumNotes.ForeColor = System.Drawing.SystemColors.GrayText;
            this.albumNotes.Location = new System.Drawing.Point(31, 101);
            this.albumNotes.Name = "albumNotes";
            this.albumNotes.Size = new System.Drawing.Size(243, 13);
            this.albumNotes.TabIndex = 50;
            this.albumNotes.Text = "输入您手机存储卡上的目录名，例如“照片”。";
            // 
            // albumCustom
            // 
            this.albumCustom.AutoSize = true;
            this.albumCustom.Location = new System.Drawing.Point(15, 43);
            this.albumCustom.Name = "albumCustom";
            this.albumCustom.Size = new System.Drawing.Size(85, 17);
            this.albumCustom.TabIndex = 1;
            this.albumCustom.TabStop = true;
            this.albumCustom.Text = "自定义位置";
            this.albumCustom.UseVisualStyleBackColor = true;
            this.albumCustom.CheckedChanged += new System.EventHandler(this.albumCustom_CheckedChanged);
            // 
            // mAlbumCustomPath
            // 
            this.mAlbumCustomPath.Enabled = false;
            this.mAlbumCustomPath.Location = new System.Drawing.Point(101, 67);
            this.mAlbumCustomPath.Name = "mAlbumCustomPath";
            this.mAlbumCustomPath.Size = new System.Drawing.Size(118, 20);
            this.mAlbumCustomPath.TabIndex = 49;
            this.mAlbumCustomPath.TextChanged += new System.EventHandler(this.mAlbumCustomPath_TextChanged);
            // 
            // albumDefalut
            // 
            this.albumDefalut.AutoSize = true;
            this.albumDefalut.Location = new System.Drawing.Point(15, 18);
            this.albumDefalut.Name = "albumDefalut";
            this.albumDefalut.Size = new System.Drawing.Size(166, 17);
            this.albumDefalut.TabIndex = 0;
            this.albumDefalut.TabStop = true;
            this.albumDefalut.Text = "默认位置（存储卡\\image）";
            this.albumDefalut.UseVisualStyleBackColor = true;
            this.albumDefalut.CheckedChanged += new System.EventHandler(this.albumDefalut_CheckedChanged);
            // 
            // albumSDCard
            // 
            this.albumSDCard.AutoSize = true;
            this.albumSDCard.Location = new System.Drawing.Point(31, 73);
            this.albumSDCard.Name = "albumSDCard";
            this.albumSDCard.Size = new System.Drawing.Size(72, 13);
            this.albumSDCard.TabIndex = 48;
            this.albumSDCard.Text = "手机存储卡\\";
            // 
            // groupCamera
            // 
            this.groupCamera.Controls.Add(this.mCameraCustomPath_Error);
            this.groupCamera.Controls.Add(this.groupAlbum);
            this.groupCamera.Controls.Add(this.cameraNotes);
            this.groupCamera.Controls.Add(this.cameraCustom);
            this.groupCamera.Controls.Add(this.mCameraCustomPath);
            this.groupCamera.Controls.Add(this.cameraDefault);
            this.groupCamera.Controls.Add(this.cameraSDCard);
            this.groupCamera.Location = new System.Drawing.Point(119, 9);
            this.groupCamera.Name = "groupCamera";
            this.groupCamera.Size = new System.Drawing.Size(385, 125);
            this.groupCamera.TabIndex = 0;
            this.groupCamera.TabStop = false;
            // 
            // mCameraCustomPath_Error
            // 
            this.mCameraCustomPath_Error.AutoSize = true;
            this.mCameraCustomPath_Error.ForeColor = System.Drawing.Color.Red;
            this.mCameraCustomPath_Error.Location = new System.Drawing.Point(225, 73);
            this.mCameraCustomPath_Error.Name = "mCameraCustomPath_Error";
            this.mCameraCustomPath_Error.Size = new System.Drawing.Size(0, 13);
            this.mCameraCustomPath_Error.TabIndex = 1;
            // 
            // groupAlbum
            // 
            this.groupAlbum.Location = new System.Drawing.Point(0, 140);
            this.groupAlbum.Name = "groupAlbum";
            this.groupAlbum.Size = new System.Drawing.Size(385, 108);
            this.groupAlbum.TabIndex = 40;
            this.groupAlbum.TabStop = false;
            // 
            // cameraNotes
            // 
            this.cameraNotes.AutoSize = true;
            this.cameraNotes.ForeColor = System.Drawing.SystemColors.GrayText;
            this.cameraNotes.Location = new System.Drawing.Point(31, 101);
            this.cameraNotes.Name = "cameraNotes";
            this.cameraNotes.Size = new System.Drawing.Size(273, 13);
            this.cameraNotes.TabIndex = 50;
            this.cameraNotes.Text = "输入您照相机的默认照片存储位置，例如 “DCIM”。";
            // 
            // cameraCustom
            // 
            this.cameraCustom.AutoSize = true;
            this.cameraCustom.Location = new System.Drawing.Point(15, 43);
            this.cameraCustom.Name = "cameraCustom";
            this.cameraCustom.Size = new System.Drawing.Size(85, 17);
            this.cameraCustom.TabIndex = 1;
            this.cameraCustom.TabStop = true;
            this.cameraCustom.Text = "自定义位置";
            this.cameraCustom.UseVisualStyleBackColor = true;
            this.cameraCustom.CheckedChanged += new System.EventHandler(this.cameraCustom_CheckedChanged);
            // 
            // mCameraCustomPath
            // 
            this.mCameraCustomPath.Enabled = false;
            this.mCameraCustomPath.Location = new System.Drawing.Point(101, 67);
            this.mCameraCustomPath.Name = "mCameraCustomPath";
            this.mCameraCustomPath.Size = new System.Drawing.Size(118, 20);
            this.mCameraCustomPath.TabIndex = 49;
            this.mCameraCustomPath.TextChanged += new System.EventHandler(this.mCameraCustomPath_TextChanged);
            // 
            // cameraDefault
            // 
            this.cameraDefault.AutoSize = true;
            this.cameraDefault.Location = new System.Drawing.Point(15, 18);
            this.cameraDefault.Name = "cameraDefault";
            this.cameraDefault.Size = new System.Drawing.Size(274, 17);
            this.cameraDefault.TabIndex = 0;
            this.cameraDefault.TabStop = true;
            this.cameraDefault.Text = "默认位置 (自动识别常用的照相机默认存储目录)";
            this.cameraDefault.UseVisualStyleBackColor = true;
            this.cameraDefault.CheckedChanged += new System.EventHandler(this.cameraDefault_CheckedChanged);
            // 
            // cameraSDCard
            // 
            this.cameraSDCard.AutoSize = true;
            this.cameraSDCard.Location = new System.Drawing.Point(31, 73);
            this.cameraSDCard.Name = "cameraSDCard";
            this.cameraSDCard.Size = new System.Drawing.Size(72, 13);
            this.cameraSDCard.TabIndex = 48;
            this.cameraSDCard.Text = "手机存储卡\\";
            // 
            // labelAlbum
            // 
            this.labelAlbum.AutoSize = true;
            this.labelAlbum.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelAlbum.Location = new System.Drawing.Point(28, 167);
            this.labelAlbum.Name = "labelAlbum";
            this.labelAlbum.Size = new System.Drawing.Size(98, 13);
            this.labelAlbum.TabIndex = 38;
            this.labelAlbum.Text = "个人相册目录：";
            // 
            // labelCamera
            // 
            this.labelCamera.AutoSize = true;
            this.labelCamera.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelCamera.Location = new System.Drawing.Point(28, 27);
            this.labelCamera.Name = "labelCamera";
            this.labelCamera.Size = new System.Drawing.Size(85, 13);
            this.labelCamera.TabIndex = 37;
            this.labelCamera.Text = "照相机目录：";
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(22, 37);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(0, 13);
            this.label28.TabIndex = 0;
            // 
            // SettingSubmit
            // 
            this.SettingSubmit.Location = new System.Drawing.Point(410, 347);
            this.SettingSubmit.Name = "SettingSubmit";
            this.SettingSubmit.Size = new System.Drawing.Size(73, 23);
            this.SettingSubmit.TabIndex = 1;
            this.SettingSubmit.Text = "确定";
            this.SettingSubmit.UseVisualStyleBackColor = true;
            this.SettingSubmit.Click += new System.EventHandler(this.SettingSubmit_Click);
            // 
            // SettingCancel
            // 
            this.SettingCancel.Location = new System.Drawing.Point(489, 347);
            this.SettingCancel.Name = "SettingCancel";
            this.SettingCancel.Size = new System.Drawing.Size(73, 23);
            this.SettingCancel.TabIndex = 2;
            this.SettingCancel.Text = "取消";
            this.SettingCancel.UseVisualStyleBackColor = true;
            this.SettingCancel.Click += new System.EventHandler(this.SettingCancel_Click);
            // 
            // resetSettings
            // 
            this.resetSettings.Location = new System.Drawing.Point(12, 347);
            this.resetSettings.Name = "resetSettings";
            this.resetSettings.Size = new System.Drawing.Size(89, 23);
            this.resetSettings.TabIndex = 3;
            this.resetSettings.Text = "恢复默认设置";
            this.resetSettings.UseVisualStyleBackColor = true;
            this.resetSettings.Click += new System.EventHandler(this.resetSettings_Click);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 10000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // FormSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(574, 375);
            this.Controls.Add(this.resetSettings);
            this.Controls.Add(this.SettingCancel);
            this.Controls.Add(this.SettingSubmit);
            this.Controls.Add(this.tabControl);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(590, 413);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(590, 413);
            this.Name = "FormSettings";
            this.Text = "设置";
            this.Load += new System.EventHandler(this.FormSettings_Load);
            this.tabControl.ResumeLayout(false);
            this.generalTab.ResumeLayout(false);
            this.generalTab.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.privateTab.ResumeLayout(false);
            this.privateTab.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            this.proxyTab.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.appTab.ResumeLayout(false);
            this.appTab.PerformLayout();
            this.videoTab.ResumeLayout(false);
            this.videoTab.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ebookTab.ResumeLayout(false);
            this.ebookTab.PerformLayout();
            this.photoTab.ResumeLayout(false);
            this.photoTab.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupCamera.ResumeLayout(false);
            this.groupCamera.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Holds the components created with it, here timer1, and Dispose releases them.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage generalTab;
        private System.Windows.Forms.TabPage privateTab;
        /// <summary>
        /// Every tab shares this one button. Each custom-path box's TextChanged handler enables or
        /// disables it.
        /// </summary>
        private System.Windows.Forms.Button SettingSubmit;
        private System.Windows.Forms.Button SettingCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.CheckBox AutoStart;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox AutoTransferWhileConnect;
        private System.Windows.Forms.CheckBox AutoTransferWhileStarted;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox OfflineDownloadPath;
        private System.Windows.Forms.Button SetOfflinePath;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.PictureBox pictureBox6;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label AutoUpgradeState;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Button SetAutoUpgradeState;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton CloseandExist;
        private System.Windows.Forms.RadioButton CloseWithoutExit;
        private System.Windows.Forms.TabPage proxyTab;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton radioBtn_Custom;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox textBox_Pwd;
        private System.Windows.Forms.RadioButton radioBtn_None;
        private System.Windows.Forms.TextBox textBox_Port;
        private System.Windows.Forms.TextBox textBox_User;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox textBox_Host;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TabPage videoTab;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton radioButtonNoTran;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.RadioButton radioButtonAVI;
        private System.Windows.Forms.RadioButton radioButtonMP4;
        private System.Windows.Forms.RadioButton radioButtonMp4Libx264;
        private System.Windows.Forms.Button resetSettings;
        private System.Windows.Forms.RadioButton radioButtonCurrent;
        private System.Windows.Forms.RadioButton radioButtonAutoScreen;
        private System.Windows.Forms.Label labelDeviceResolution;
        private System.Windows.Forms.RadioButton radioButtonCustom;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox textBoxHeight;
        private System.Windows.Forms.TextBox textBoxWidth;
        /// <summary>
        /// Enabled from construction with a 10000 ms interval. ShowToolTip relies on its next tick
        /// to hide the tip.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.TabPage ebookTab;
        private System.Windows.Forms.RadioButton byReader;
        private System.Windows.Forms.Label directoryLbl;
        private System.Windows.Forms.ComboBox ebookReaderList;
        private System.Windows.Forms.RadioButton byCustomPath;
        private System.Windows.Forms.Label sdcard;
        private System.Windows.Forms.TextBox mCustomPath;
        private System.Windows.Forms.Label mCustomPathError;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.TabPage appTab;
        private System.Windows.Forms.RadioButton appInstalltoDefault;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.RadioButton appInstalltoPhone;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.RadioButton appInstalltoSD;
        private System.Windows.Forms.LinkLabel appShould2Sd;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Button ProxyTest;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label ProxyTestResult;
        private System.Windows.Forms.TabPage photoTab;
        private System.Windows.Forms.Label labelCamera;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label labelAlbum;
        private System.Windows.Forms.GroupBox groupAlbum;
        private System.Windows.Forms.GroupBox groupCamera;
        private System.Windows.Forms.RadioButton cameraCustom;
        private System.Windows.Forms.RadioButton cameraDefault;
        private System.Windows.Forms.Label cameraNotes;
        private System.Windows.Forms.TextBox mCameraCustomPath;
        private System.Windows.Forms.Label cameraSDCard;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.Label albumNotes;
        private System.Windows.Forms.RadioButton albumCustom;
        private System.Windows.Forms.TextBox mAlbumCustomPath;
        private System.Windows.Forms.RadioButton albumDefalut;
        private System.Windows.Forms.Label albumSDCard;
        private System.Windows.Forms.Label mCameraCustomPath_Error;
        private System.Windows.Forms.Label mAlbumCustomPath_Error;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.Label videoNotes;
        private System.Windows.Forms.RadioButton videoCustom;
        private System.Windows.Forms.TextBox mVideoCustomPath;
        private System.Windows.Forms.RadioButton videoDefault;
        private System.Windows.Forms.Label videoSDCard;
        private System.Windows.Forms.Label mVideoCustomPath_Error;
		
    }
}
