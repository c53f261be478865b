/*
 * Event handlers for the main window: tab and toolbar buttons, the tray icon, the custom minimize,
 * maximize and close buttons, language switching and restart, and the hand-drawn title bar that
 * lets the borderless form be dragged and resized. Dragging and resizing share the fields
 * mStartPoint, mIsDragging, mMouseIsDown and mCursorState: mouse-move handlers classify the
 * pointer into a 5-pixel border zone and record it in mCursorState, and mouse-down handlers then
 * either start a move or call BeginResize. EndDrag clears the move flag, and ResetCursors puts
 * both title bar panels back to the default cursor.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Management;

using Google.ProtocolBuffers;

using DALMEVIA.PCSuit.Model;
using DALMEVIA.PCSuit.Properties;
using DALMEVIA.PCSuit.View.Toolbar;

using DALMEVIA.PCSuit.UserLog.Action.Performance;
using DALMEVIA.PCSuit.CloudServer;
using DALMEVIA.PCSuit.UserLog;

using CoreUtils.Common;

using DALMEVIA.PCSuit.View.Info;
namespace DALMEVIA.PCSuit
{
    public partial class MainForm : Form, IToolbarImp
    {
        /// <summary>
        /// Empty implementation of IToolbarImp: toolbar button clicks reported through the
        /// interface cause no action in this form.
        /// </summary>
        public void OnButtonClick(ToolbarButtons button)
        {
        }

        /// <summary>
        /// Empty implementation of IToolbarImp: drags reported through the interface do not move
        /// the window. Moving is handled by the toolbar mouse handlers below.
        /// </summary>
        public void OnMouseDrag(int x, int y)
        {
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Any exception thrown while disposing goes to the global exception handler instead of
            // leaving Dispose. Disposal then simply stops at the step that failed.
            try
            {
                // components is only released on an explicit dispose (disposing is true) and only
                // when the designer created it.
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (System.Exception _exception)
            {
                GlobalException.GetInstance().Handle(_exception);
            }
        }

        #region Events
        private void OnInfoClick(object sender,EventArgs e)
        {
            // The click is logged before the tab switch here, while the video, ebook and photo
            // handlers switch first and log afterwards.
            LogButtonClick("info");
            SwitchToInfoTab();
        }

        private void OnPlaceholderClick(object sender, EventArgs e)
        {
           
        }

        private void OnPanelPaint(object sender, PaintEventArgs e)
        {
            
        }

        #region Show window
        private void OnTrayIconMouseClick(object sender, MouseEventArgs e)
        {
            // Only the left button restores the window. Other buttons are ignored here, so they
            // can be used for other purposes, such as a tray menu.
            if (e.Button == MouseButtons.Left)
            {
                // A minimized or hidden window is first returned to Normal state and made visible.
                // Otherwise Show would leave it minimized or off screen.
                if (this.WindowState == FormWindowState.Minimized || !this.Visible)
                {
                    this.WindowState = FormWindowState.Normal;
                    this.Visible = true;
                }
                // Show and SetForegroundWindow run even when the window is already visible, so a
                // click also brings a window that is behind others to the front.
                base.Show();
                SetForegroundWindow(this.Handle);
            }
        }

        #endregion

        private void OnExitClick(object sender, EventArgs e)
        {
            this.Close();
        }

        private void OnNoOpClick(object sender, EventArgs e)
        {

        }

        #region Submit feedback
        private void OnFeedbackClick(object sender, EventArgs e)
        {
            // Nothing happens when no view is active. Otherwise the string that the current view's
            // SubmitFeedback returns is started as a process, so whatever file or address it names
            // is opened by the shell.
            if (this.mCurrentView != null)
            {
                new System.Diagnostics.Process()
                {
                    StartInfo =
                    {
                        FileName = this.mCurrentView.SubmitFeedback(),
                        CreateNoWindow = true
                    }
                }.Start();
            }
        }
        #endregion

        private void OnTrayIconDoubleClick(object sender, EventArgs e)
        {
            // A double-click is turned into a synthetic single left click at (0,0) so that both
            // tray gestures share one restore path.
            var newE = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
            this.OnTrayIconMouseClick(sender, newE);
        }

        private void OnSettingsClick(object sender, MouseEventArgs e)
        {
            // Settings open as a modal dialog centred over this form. The handler blocks until the
            // dialog closes.
            new FormSettings
            {
                WindowState = FormWindowState.Normal,
                StartPosition = FormStartPosition.CenterParent
            }.ShowDialog(this);
        }

        private void OnWelcomeClick(object sender, EventArgs e)
        {
            // The welcome view may not exist yet, so the SD card storage is opened only when the
            // factory already holds one.
            if (ViewFactory.WelcomeView != null)
            {
                ViewFactory.WelcomeView.OpenSDCardStorage();
            }
        }

        #endregion

        #region event handlers
        private void OnVideoClick(object sender, EventArgs e)
        {
            this.SwitchToVideoTab();
            this.LogButtonClick("video");
        }

        private void OnEbookClick(object sender, EventArgs e)
        {
            this.SwitchToEBookTab();
            this.LogButtonClick("ebook");
        }

        private void OnPhotoClick(object sender, EventArgs e)
        {
            this.SwitchToPhotoTab();
            this.LogButtonClick("photo");
        }

        private void ToggleLanguage(object sender, EventArgs e)
        {
            // Toggles the stored language: "en-US" becomes "zh-CN", and any other value, including
            // none at all, becomes "en-US". The setting is saved before the user is asked, so it
            // stays changed even if they cancel the restart.
            if ("en-US".Equals(UserSettings.GetKeyValue(UserSettings.Type.Common_Language)))
            {
                UserSettings.SetKeyValue(UserSettings.Type.Common_Language, "zh-CN");
            }
            else
            {
                UserSettings.SetKeyValue(UserSettings.Type.Common_Language, "en-US");
            }
            if (DialogResult.OK == MessageBox.Show(Resources.Language_Changed_Restart_Text, Resources.Language_Changed_Restart_Title, MessageBoxButtons.OKCancel))
            {
                // The single-instance mutex is released before the new copy of the executable
                // starts, while this process is still running. The new instance is then not held
                // back by the old one, which exits right after.
                Launcher.AppBootstrap.ReleaseSingleInstanceMutex();
                new Process
                {
                    StartInfo =
                        {
                            FileName = Application.ExecutablePath,
                            CreateNoWindow = true
                        }
                }.Start();
                Application.Exit();
            }
        }

        #region Minimize, maximize and close form
        private void OnMinimizeClick(object sender, EventArgs e)
        {
            // After minimizing, focus is handed back to the current view, if there is one.
            this.WindowState = FormWindowState.Minimized;

            if (this.mCurrentView != null)
            {
                this.mCurrentView.Focus();
            }
        }

        private void OnMaximizeClick(object sender, EventArgs e)
        {
            // Toggles only between Maximized and Normal. A minimized window is left as it is, but
            // the current view still gets focus.
            if (this.WindowState == FormWindowState.Maximized)
            {
                this.WindowState = FormWindowState.Normal;
            }
            else if (this.WindowState == FormWindowState.Normal)
            {
                this.WindowState = FormWindowState.Maximized;
            }

            if (this.mCurrentView != null)
            {
                this.mCurrentView.Focus();
            }
        }

        private void OnCloseClick(object sender, EventArgs e)
        {
            // The close option is stored as the text of a bool meaning "hide instead of exit". A
            // missing value means the user has never chosen, so they are asked.
            string option = UserSettings.GetKeyValue(UserSettings.Type.Common_Closeoption);
            if (null == option)
            {
                CloseOptionResult result = new CloseOptionResult();
                CloseOptionForm form = new CloseOptionForm(result);
                form.ShowDialog();

                // The choice is saved only when the user ticks remember. Either way, it applies to
                // this click. For example, choosing exit sets ExitWhenClose to true, and the
                // option becomes "False".
                if (result.RememberOption)
                {
                    UserSettings.SetKeyValue(UserSettings.Type.Common_Closeoption, (!result.ExitWhenClose).ToString());
                }
                option = (!result.ExitWhenClose).ToString();
            }

            // "False" means really exit. Any other stored text, "True" included, only hides the
            // window and keeps the application running in the tray.
            if (option == bool.FalseString)
            {
                // The memory performance log is stopped first. Only when it recorded a positive
                // sysmem is it serialized to JSON and added to the user action log under its class
                // name, and all of this happens before the form closes.
                MemoryPerformanceLog.GetInstance().Quit();

                if (MemoryPerformanceLog.GetInstance().sysmem > 0)
                {
                    /// 内存占用
                    UserActionLog.GetInstance().AddLog(new LogDataItem(MemoryPerformanceLog.GetInstance().GetClassName(), Newtonsoft.Json.JsonConvert.SerializeObject(MemoryPerformanceLog.GetInstance())));
                }

                Close();
            }
            else
            {
                this.Hide();
            }
        }
        #endregion
        #region MainForm Drag
        private void OnToolBarMouseDown(object sender, MouseEventArgs e)
        {
            // No dragging or resizing while maximized. The title bar panels use 5-pixel bands
            // along their outer edges as resize grips, and any other press starts a window move.
            if (this.WindowState != FormWindowState.Maximized)
            {
                if (sender == this.pnlToolBar)
                {
                    // pnlToolBar grips are on its top and left: a press at (3,2) is the top-left
                    // corner, (50,2) the top edge and (3,20) the left edge. Each grip stores the
                    // screen position of the press and starts a resize.
                    if ((e.X < 5) && (e.Y < 5))
                    {
                        this.mStartPoint = (sender as Control).PointToScreen(e.Location);
                        this.mMouseIsDown = true;
                        this.BeginResize(e.Location);
                    }
                    else if ((e.X >= 5) && (e.X <= this.pnlToolBar.Width) && (e.Y < 5))
                    {
                        this.mStartPoint = (sender as Control).PointToScreen(e.Location);
                        this.mMouseIsDown = true;
                        this.BeginResize(e.Location);
                    }
                    else if ((e.X < 5) && (e.Y >= 5) && (e.Y <= this.pnlToolBar.Height))
                    {
                        this.mStartPoint = (sender as Control).PointToScreen(e.Location);
                        this.mMouseIsDown = true;
                        this.BeginResize(e.Location);
                    }
                    else
                    {
                        // For a move, mStartPoint keeps the press position in panel coordinates.
                        // This is the offset that the move handler subtracts from the pointer to
                        // place the form.
                        this.mIsDragging = true;
                        this.mStartPoint = new Point(e.X, e.Y);
                    }
                }
                else if (sender == this.actionBtns)
                {
                    // actionBtns sits at the right end of the title bar, so its grips are the top
                    // edge and the right edge (X greater than Width - 5).
                    if ((e.X >= 0) && (e.X <= this.actionBtns.Width) && (e.Y < 5))
                    {
                        this.mStartPoint = (sender as Control).PointToScreen(e.Location);
                        this.mMouseIsDown = true;
                        this.BeginResize(e.Location);
                    }
                    else if ((e.X > this.actionBtns.Width - 5) && (e.Y < 5))
                    {
                        this.mStartPoint = (sender as Control).PointToScreen(e.Location);
                        this.mMouseIsDown = true;
                        this.BeginResize(e.Location);
                    }
                    else if ((e.X > this.actionBtns.Width - 5) && (e.Y >= 5) && (e.Y <= this.actionBtns.Height))
                    {
                        this.mStartPoint = (sender as Control).PointToScreen(e.Location);
                        this.mMouseIsDown = true;
                        this.BeginResize(e.Location);
                    }
                    else
                    {
                        this.mIsDragging = true;
                        this.mStartPoint = new Point(e.X, e.Y);
                    }
                }
                else
                {
                    // A press from any other control with this handler always starts a move.
                    this.mIsDragging = true;
                    this.mStartPoint = new Point(e.X, e.Y);
                }
            }
        }

        private void ResetCursors(object sender, EventArgs e)
        {
            // Restores the normal cursor on both title bar panels, so a resize cursor shown while
            // hovering an edge does not stay after the pointer leaves.
            this.actionBtns.Cursor = Cursors.Default;
            this.pnlToolBar.Cursor = Cursors.Default;
        }

        private void EndDrag(object sender, MouseEventArgs e)
        {
            // Ends only a window move. mMouseIsDown and the resize state are not changed here.
            this.mIsDragging = false;
        }

        private void OnToolBarMouseMove(object sender, MouseEventArgs e)
        {
            // When maximized, the title bar neither moves the window nor changes its cursor.
            if (this.WindowState != FormWindowState.Maximized)
            {
                if (sender == this.pnlToolBar)
                {
                    if (this.mIsDragging)
                    {
                        // While moving, the cursor is kept at the default and no resize zone is
                        // recorded, so a fast drag across an edge does not switch into resizing.
                        this.pnlToolBar.Cursor = Cursors.Default;
                        this.mCursorState = CursorState.None;

                        Point newP = new Point(e.X, e.Y);
                        Point p = this.PointToScreen(newP);
                        // New form location is the pointer position minus the press offset. For
                        // example, if the form's client origin is at screen (300,200) and the
                        // pointer moves to panel (120,12) after a press at (100,10), then p is
                        // (420,212) and the form moves to (320,202).
                        Point location = new Point(p.X - this.mStartPoint.X, p.Y - this.mStartPoint.Y);
                        this.Location = location;

                        // The connect-phone tip is checked after each move step because the
                        // buttons it measures move with the form.
                        this.ShowConnectPhoneTipsIfNeeded();
                    }
                    else
                    {
                        // Not moving: the pointer's zone is shown through the cursor and stored in
                        // mCursorState. The zones are the same top-left 5-pixel bands that the
                        // mouse-down handler treats as grips.
                        if ((e.X < 5) && (e.Y < 5))
                        {
                            this.pnlToolBar.Cursor = Cursors.SizeNWSE;
                            this.mCursorState = CursorState.NW;
                        }
                        else if ((e.X >= 5) && (e.X <= this.pnlToolBar.Width) && (e.Y < 5))
                        {
                            this.pnlToolBar.Cursor = Cursors.SizeNS;
                            this.mCursorState = CursorState.N;
                        }
                        else if ((e.X < 5) && (e.Y >= 5) && (e.Y <= this.pnlToolBar.Height))
                        {
                            this.pnlToolBar.Cursor = Cursors.SizeWE;
                            this.mCursorState = CursorState.W;
                        }
                        else
                        {
                            this.pnlToolBar.Cursor = Cursors.Default;
                            this.mCursorState = CursorState.None;
                        }
                    }
                }
                else if (sender == this.actionBtns)
                {
                    if (this.mIsDragging)
                    {
                        this.actionBtns.Cursor = Cursors.Default;
                        this.pnlToolBar.Cursor = Cursors.Default;
                        this.mCursorState = CursorState.None;

                        Point newP = new Point(e.X, e.Y);
                        Point p = this.PointToScreen(newP);
                        Point location = new Point(p.X - this.mStartPoint.X, p.Y - this.mStartPoint.Y);
                        this.Location = location;

                        this.ShowConnectPhoneTipsIfNeeded();
                    }
                    else
                    {
                        // On actionBtns the zones are the top edge away from the corners (N), the
                        // top-right corner (NE) and the right edge below it (E). Everywhere else
                        // clears the state.
                        if ((e.X >= 5) && (e.X <= this.actionBtns.Width - 5) && (e.Y < 5))
                        {
                            this.actionBtns.Cursor = Cursors.SizeNS;
                            this.mCursorState = CursorState.N;
                        }
                        else if ((e.X > this.actionBtns.Width - 5) && (e.Y < 5))
                        {
                            this.actionBtns.Cursor = Cursors.SizeNESW;
                            this.mCursorState = CursorState.NE;
                        }
                        else if ((e.X > this.actionBtns.Width - 5) && (e.Y >= 5) && (e.Y <= this.actionBtns.Height))
                        {
                            this.actionBtns.Cursor = Cursors.SizeWE;
                            this.mCursorState = CursorState.E;
                        }
                        else
                        {
                            this.actionBtns.Cursor = Cursors.Default;
                            this.mCursorState = CursorState.None;
                        }
                    }
                }
            }
        }
        #endregion

        #region 小图标按钮效果

        /// <summary>
        /// The hover and press handlers below only swap each caption button's background between
        /// its normal, hover and pressed images. The leave handlers restore the normal image.
        /// </summary>
        private void OnMinHoverEnter(object sender, EventArgs e)
        {
            this.btnMin.BackgroundImage = Resources.min_hover;
        }

        private void OnMinHoverLeave(object sender, EventArgs e)
        {
            this.btnMin.BackgroundImage = Resources.min;
        }

        private void OnCloseHoverEnter(object sender, EventArgs e)
        {
            this.btnClose.BackgroundImage = Resources.close_hover;
        }

        private void OnCloseHoverLeave(object sender, EventArgs e)
        {
            this.btnClose.BackgroundImage = Resources.close;
        }

        private void OnMaxHoverEnter(object sender, EventArgs e)
        {
            this.btnMax.BackgroundImage = Resources.max_hover;
        }

        private void OnMaxHoverLeave(object sender, EventArgs e)
        {
            this.btnMax.BackgroundImage = Resources.max;
        }

        private void OnFeedbackHoverEnter(object sender, EventArgs e)
        {
            this.btnFeedback.BackgroundImage = Resources.feedback_hover;
        }

        private void OnFeedbackHoverLeave(object sender, EventArgs e)
        {
            this.btnFeedback.BackgroundImage = Resources.feedback;
        }

        private void OnMinMouseDown(object sender, MouseEventArgs e)
        {
            this.btnMin.BackgroundImage = Resources.min_down;
        }

        private void OnMaxMouseDown(object sender, MouseEventArgs e)
        {
            this.btnMax.BackgroundImage = Resources.max_down;
        }

        private void OnCloseMouseDown(object sender, MouseEventArgs e)
        {
            this.btnClose.BackgroundImage = Resources.close_down;
        }
        #endregion

        private void OnRestartClick(object sender, EventArgs e)
        {
            // Same ordering as the language restart: the single-instance mutex is released before
            // Application.Restart starts the new instance.
            Launcher.AppBootstrap.ReleaseSingleInstanceMutex();
            Application.Restart();
        }

        private void OnPanelMainMouseDown(object sender, MouseEventArgs e)
        {
            // panelMain covers the form body, so all four sides are grips. With a width of 800 and
            // a height of 600, a press at (797,598) matches the bottom-right branch, because X >
            // 795 and Y > 595.
            if (this.WindowState != FormWindowState.Maximized)
            {
                if ((e.X < 5) && (e.Y < 5))
                {
                    // The eight branches differ only in the zone they match. They all store the
                    // screen press point, set mMouseIsDown and call BeginResize, and the zone
                    // itself is the one that OnPanelMainMouseMove last put in mCursorState.
                    // Presses in the interior match no branch and do nothing.
                    this.mStartPoint = (sender as Control).PointToScreen(e.Location);
                    this.mMouseIsDown = true;
                    this.BeginResize(e.Location);
                }
                else if ((e.X >= 5) && (e.X <= this.panelMain.Width - 5) && (e.Y < 5))
                {
                    this.mStartPoint = (sender as Control).PointToScreen(e.Location);
                    this.mMouseIsDown = true;
                    this.BeginResize(e.Location);
                }
                else if ((e.X > this.panelMain.Width - 5) && (e.Y < 5))
                {
                    this.mStartPoint = (sender as Control).PointToScreen(e.Location);
                    this.mMouseIsDown = true;
                    this.BeginResize(e.Location);
                }
                else if ((e.X > this.panelMain.Width - 5) && (e.Y >= 5) && (e.Y <= this.panelMain.Height - 5))
                {
                    this.mStartPoint = (sender as Control).PointToScreen(e.Location);
                    this.mMouseIsDown = true;
                    this.BeginResize(e.Location);
                }
                else if ((e.X > this.panelMain.Width - 5) && (e.Y > this.panelMain.Height - 5))
                {
                    this.mStartPoint = (sender as Control).PointToScreen(e.Location);
                    this.mMouseIsDown = true;
                    this.BeginResize(e.Location);
                }
                else if ((e.X >= 5) && (e.X <= this.panelMain.Width - 5) && (e.Y > this.panelMain.Height - 5))
                {
                    this.mStartPoint = (sender as Control).PointToScreen(e.Location);
                    this.mMouseIsDown = true;
                    this.BeginResize(e.Location);
                }
                else if ((e.X < 5) && (e.Y > this.panelMain.Height - 5))
                {
                    this.mStartPoint = (sender as Control).PointToScreen(e.Location);
                    this.mMouseIsDown = true;
                    this.BeginResize(e.Location);
                }
                else if ((e.X < 5) && (e.Y >= 5) && (e.Y <= this.panelMain.Height - 5))
                {
                    this.mStartPoint = (sender as Control).PointToScreen(e.Location);
                    this.mMouseIsDown = true;
                    this.BeginResize(e.Location);
                }
            }
        }

        private void OnPanelMainMouseMove(object sender, MouseEventArgs e)
        {
            if (this.WindowState != FormWindowState.Maximized)
            {
                // The zones are checked in order: right edge, bottom-right corner, bottom edge,
                // bottom-left corner, then left edge. Because the right and left edge tests start
                // at Y = 0, the top corners show a horizontal resize cursor rather than a diagonal
                // one.
                if ((e.X > this.panelMain.Width - 5) && (e.Y >= 0) && (e.Y <= this.panelMain.Height - 5))
                {
                    this.panelMain.Cursor = Cursors.SizeWE;
                    this.mCursorState = CursorState.E;
                }
                else if ((e.X > this.panelMain.Width - 5) && (e.Y > this.panelMain.Height - 5))
                {
                    this.panelMain.Cursor = Cursors.SizeNWSE;
                    this.mCursorState = CursorState.SE;
                }
                else if ((e.X >= 5) && (e.X <= this.panelMain.Width - 5) && (e.Y > this.panelMain.Height - 5))
                {
                    this.panelMain.Cursor = Cursors.SizeNS;
                    this.mCursorState = CursorState.S;
                }
                else if ((e.X < 5) && (e.Y > this.panelMain.Height - 5))
                {
                    this.panelMain.Cursor = Cursors.SizeNESW;
                    this.mCursorState = CursorState.SW;
                }
                else if ((e.X < 5) && (e.Y >= 0) && (e.Y <= this.panelMain.Height - 5))
                {
                    this.panelMain.Cursor = Cursors.SizeWE;
                    this.mCursorState = CursorState.W;
                }
                else
                {
                    this.panelMain.Cursor = Cursors.Default;
                    this.mCursorState = CursorState.None;
                }
            }
            else
            {
                // When maximized, the default cursor is forced and the zone is cleared, so no
                // resize cursor is shown on a window that cannot be resized.
                this.panelMain.Cursor = Cursors.Default;
                this.mCursorState = CursorState.None;
            }
        }
        #endregion

        private void OnTaskViewClick(object sender, EventArgs e)
        {
            // Flips the panel's visibility, then passes the new state on so that related UI
            // follows it.
            this.taskViewPanel.Visible = !this.taskViewPanel.Visible;
            this.SetTaskViewVisible(this.taskViewPanel.Visible);
            this.LogButtonClick("picBoxTask");
        }

        private void OnSwitchDevicesClick(object sender, EventArgs e)
        {
            // Leaves the welcome view first. The device list is refreshed only when the switch
            // control's Tag holds the string "True".
            LeaveWelcomeView();
            if (this.SwitchDevices.Tag.Equals(bool.TrueString))
            {
                this.RefreshDeviceList(sender);
            }
        }

        private void OnDeviceStatusTick(object sender, EventArgs e)
        {
            // Both the device status timer tick and a status refresh hide the task view when the
            // cursor is no longer over it.
            this.HideTaskViewIfCursorOutside();
        }

        private void OnDeviceStatusRefresh(object sender, EventArgs e)
        {
            this.HideTaskViewIfCursorOutside();
        }

        private void OnSwitchDevicesHoverEnter(object sender, EventArgs e)
        {
            this.panelSwitch.BackgroundImage = Resources.switch_device_hover;
        }

        private void OnSwitchDevicesHoverLeave(object sender, EventArgs e)
        {
            this.panelSwitch.BackgroundImage = Resources.switch_device;
        }

        private void OnSwitchDevicesMouseDown(object sender, MouseEventArgs e)
        {
            this.panelSwitch.BackgroundImage = Resources.switch_device_down;
        }

        #region Status Tip

        private void ShowConnectPhoneTipsIfNeeded()
        {
            // The button locations are converted to screen coordinates so they can be compared
            // directly with Cursor.Position.
            Point position = Cursor.Position;
            Point welcomeLocation = this.pnlToolBar.PointToScreen(this.buttonWelcome.Location);
            Point appLocation = this.pnlToolBar.PointToScreen(this.buttonApp.Location);
            Point photoLocation = this.pnlToolBar.PointToScreen(this.buttonPhoto.Location);

            // Once contacts or SMS are enabled, the tip is not needed. Any tip still showing is
            // removed and the flag is reset.
            if (this.buttonContacts.Enabled || this.buttonSMS.Enabled)
            {
                this.mIsShowingConnectPhoneTips = false;
                this.taskStatusTips.RemoveAll();
                return;
            }
            // The tip is shown only when the pointer is vertically within the welcome button's
            // height and horizontally either between the welcome button and the app button, or
            // over the photo button. Leaving this area resets the flag, so the tip can appear
            // again on the next entry.
            if (!(((position.X > welcomeLocation.X && position.X < appLocation.X) || (position.X > photoLocation.X && position.X < photoLocation.X + this.buttonPhoto.Width)) && position.Y > welcomeLocation.Y && position.Y < welcomeLocation.Y + this.buttonWelcome.Height))
            {
                this.mIsShowingConnectPhoneTips = false;
                return;
            }
            // The flag keeps repeated move events inside the area from showing the tip again while
            // it is already showing.
            if (this.mIsShowingConnectPhoneTips)
            {
                return;
            }
            this.mIsShowingConnectPhoneTips = true;

            // The tip is placed at the pointer's offset from the welcome button.
            taskStatusTips.Show(ResourcesMainform.Tips_Connect_Phone, this.pnlToolBar, (position.X - welcomeLocation.X), (position.Y - welcomeLocation.Y), 1000);
        }

        #endregion
    }
}
