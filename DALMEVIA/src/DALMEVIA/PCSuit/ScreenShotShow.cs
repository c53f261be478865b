/*
 * Shows a borderless, maximized window that displays a stream of screenshot images pushed in from
 * other threads, with play, pause and close buttons that hide together with the cursor after three
 * seconds without activity. Frames and the hide request both enter through RelayMsgToForm, which
 * drops them unless playing and not closing, moves them onto the UI thread and hands them to
 * OnMessage. Play and pause flip mIsPlaying and announce the new state to ShowStateChaged
 * subscribers. The constructor sizes the picture box from cached device screen dimensions before
 * the event wiring and the timer are set up.
 */
using System;
using DALMEVIA.PCSuit;
using System.Drawing;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Threading;
using System.Timers;

using DALMEVIA.PCSuit.Properties;
using CoreUtils.Common;

namespace DALMEVIA.PCSuit
{
    // 投屏展示窗体    
    public class ScreenShotShow : Form
    {
        /// <summary>
        /// Set once in FormClosing and never cleared; RelayMsgToForm checks it so frames that
        /// arrive after closing has begun are not drawn.
        /// </summary>
        private bool mIsMainFormClosing = false;
        private bool mIsPlaying = false;        // 是否不间断的拉取屏幕或应用截屏
        /// <summary>
        /// Also records whether the cursor is currently shown. Only HideScreenControl sets it to
        /// false, and ShowScreenControl and OnFormLostFocus set it back to true.
        /// </summary>
        private bool mIsControlVisible = false; // 鼠标是否在投屏窗体里

        /// <summary>
        /// Backing delegate for ShowStateChaged. ScreenShowPause and ScreenShowPlay invoke it
        /// directly and check it for null first, because it stays null while nothing is subscribed.
        /// </summary>
        private ScreenMessageHandler ScreenShowStateHandler;
        private System.Timers.Timer timer;
        /// <summary>
        /// Last mouse position seen over the picture box, in its client coordinates.
        /// ScreenControlVisable uses it to tell real movement from repeated MouseMove events.
        /// </summary>
        private Point lastPosition;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox ScreenShotShowBox;
        private System.Windows.Forms.Label exitLabel;
        private System.Windows.Forms.PictureBox pbStart;
        private System.Windows.Forms.PictureBox pbClose;
        private System.Windows.Forms.PictureBox pbPause;

        // 当投屏窗体显示状态发生变化时触发该事件 
        public event ScreenMessageHandler ShowStateChaged
        {
            // The accessors forward to the private field so that the class itself can raise the
            // event through that field.
            add
            {
                this.ScreenShowStateHandler += value;
            }
            remove
            {
                this.ScreenShowStateHandler -= value;
            }
        }

        // 构造函数
        public ScreenShotShow()
        {
            InitializeComponent();
            // The form opens in the playing state, matching the pause button shown below.
            mIsPlaying = true;
            mIsControlVisible = true;
            // A null result leaves the designer layout in place: a box docked to fill the form
            // with the image centred.
            DALMEVIA.PCSuit.DeviceSystemInfo sys = DALMEVIA.PCSuit.Cache.CacheDeviceSystemSync.GetInstance().GetDeviceSystemInfo();
             if(sys != null)
            {
                int width;
                int height;
                // A missing or non-numeric size parses to 0, which skips the resize and avoids
                // dividing by zero.
                int.TryParse(sys.screenWidth, out width);
                int.TryParse(sys.screenHeight, out height);
                if(width != 0 && height != 0)
                {
                    // Fit is only recomputed when the phone is larger than the primary monitor;
                    // otherwise the box stays docked to fill the form and the image is centred at
                    // its own size. For example, a 1080x2340 phone on a 1920x1080 monitor gives
                    // ratio 0.4615, a 498x1080 box, placed at (711, 0).
                    double ratio = (double)width / (double)height;                    
                    if (height > SystemInformation.PrimaryMonitorSize.Height)
                    {
                        ScreenShotShowBox.Dock = DockStyle.None;
                        ScreenShotShowBox.SizeMode = PictureBoxSizeMode.Zoom;
                        ScreenShotShowBox.Height = SystemInformation.PrimaryMonitorSize.Height;
                        ScreenShotShowBox.Width = (int)(SystemInformation.PrimaryMonitorSize.Height * ratio);
                        // Fitting to height can still leave the box wider than the monitor for a
                        // very wide screen, so it is then fitted to width and its height derived
                        // from the ratio.
                        if(ScreenShotShowBox.Width > SystemInformation.PrimaryMonitorSize.Width)
                        {
                            ScreenShotShowBox.Width = SystemInformation.PrimaryMonitorSize.Width;
                            ScreenShotShowBox.Height = (int)(SystemInformation.PrimaryMonitorSize.Width / ratio);
                        }
                        ScreenShotShowBox.Location = new System.Drawing.Point(
                           SystemInformation.PrimaryMonitorSize.Width / 2 - (ScreenShotShowBox.Width / 2),
                           SystemInformation.PrimaryMonitorSize.Height / 2 - (ScreenShotShowBox.Height / 2));
                    }
                    else if(width > SystemInformation.PrimaryMonitorSize.Width)
                    {
                        ScreenShotShowBox.Dock = DockStyle.None;
                        ScreenShotShowBox.SizeMode = PictureBoxSizeMode.Zoom;
                        ScreenShotShowBox.Width = SystemInformation.PrimaryMonitorSize.Width;
                        ScreenShotShowBox.Height = (int)(SystemInformation.PrimaryMonitorSize.Width / ratio);
                        ScreenShotShowBox.Location = new System.Drawing.Point(
                           SystemInformation.PrimaryMonitorSize.Width / 2 - (ScreenShotShowBox.Width / 2),
                           SystemInformation.PrimaryMonitorSize.Height / 2 - (ScreenShotShowBox.Height / 2));

                    }
                    
                }
             }
            
            this.pbStart.Click += new EventHandler(onPlayClick);
            this.pbPause.Click += new EventHandler(onPauseClick);
            this.pbClose.Click += new EventHandler(onCloseClick);
            // Losing focus brings the cursor back but leaves the buttons hidden. The flag is set
            // to true here, so a later HideScreenControl can hide the cursor again.
            this.LostFocus += new EventHandler(OnFormLostFocus);
            this.GotFocus += new EventHandler(OnFormGotFocus);
            this.ScreenShotShowBox.MouseMove += new MouseEventHandler(ScreenControlVisable);
            
            // This is a System.Timers.Timer, so Elapsed runs off the UI thread. That is why
            // TimerElapsed relays its request instead of touching controls.
            this.timer = new System.Timers.Timer();
            this.timer.Interval = 3000;
            // One-shot timer. Each activity restarts it through Stop then Start, so the controls
            // hide three seconds after the last movement or focus.
            this.timer.AutoReset = false;
            this.timer.Elapsed += new ElapsedEventHandler(TimerElapsed);
            // Starts off-screen so the first MouseMove always counts as movement and shows the
            // controls.
            this.lastPosition = new Point(-10, -10);
            this.pbStart.Hide();
            this.pbPause.Show();
            this.pbClose.Show();
        }

        /// <summary>
        /// Regaining focus shows the controls and starts a new three-second countdown.
        /// </summary>
        private void OnFormGotFocus(object sender, EventArgs e)
        {
            ShowScreenControl();
            timer.Stop();
            timer.Start();
        }

        private void OnFormLostFocus(object sender, EventArgs e)
        {
            if (mIsControlVisible == false)
            {
                System.Windows.Forms.Cursor.Show();
                mIsControlVisible = true;
            }
        }

        /// <summary>
        /// Elapsed fires on a thread-pool thread, so the hide request goes through RelayMsgToForm
        /// to be marshalled onto the UI thread. RelayMsgToForm drops it while paused, so the
        /// controls stay visible when not playing.
        /// </summary>
        private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            RelayMsgToForm(new ScreenCallbackMessageEventArgs() { Operation = "TimerElapsed" });            
        }

        private void onCloseClick(object sender, EventArgs e)
        {
            this.Close();
        }

        private void onPauseClick(object sender, EventArgs e)
        {            
            ScreenShowPause();
        }

        private void onPlayClick(object sender, EventArgs e)
        {
            ScreenShowPlay();            
        }

        private void ScreenControlVisable(object sender, MouseEventArgs e)
        {
            // MouseMove can repeat with no real change of position; only an actual move restarts
            // the hide countdown.
            if (lastPosition.X - e.X != 0 || lastPosition.Y - e.Y != 0)
            {
                // Movement only counts while the form has focus. The position is still recorded
                // below either way, so the next focused move is measured from the latest point.
                if(this.Focused)
                {
                    ShowScreenControl();
                    timer.Stop();
                    timer.Start();
                }
            }        
            lastPosition = e.Location;
            
        }

        private void ShowScreenControl()
        {
            // Cursor.Show and Cursor.Hide calls are counted by Windows, so they are only made when
            // the visibility flag changes, to keep them paired.
            if (mIsControlVisible == false && this.Focused)
            {
                System.Windows.Forms.Cursor.Show();
            }
            mIsControlVisible = true;

            // Start and pause sit at the same spot and only one of them is shown, matching the
            // current state. Close is always shown.
            if (mIsPlaying == true)
            {
                pbStart.Visible = false;
                pbPause.Visible = true;
                pbClose.Visible = true;
            }
            else
            {
                pbStart.Visible = true;
                pbPause.Visible = false;
                pbClose.Visible = true;
            }
        }

        
        // 投屏窗体处理消息
        public void OnMessage(ScreenCallbackMessageEventArgs e)
        {
            try
            {
                if (e.Operation == "TimerElapsed")  // 超时3秒，隐藏鼠标和控制按钮
                {
                    HideScreenControl();
                    // The timer is one-shot, so this Stop only makes sure no countdown is left
                    // running after the hide.
                    timer.Stop();
                }
                else
                {
                    // A bad cast or null Arg is caught and logged below, so one broken frame does
                    // not end the display.
                    this.ScreenShotShowBox.Image = (Image)e.Arg;
                    // The hint label stays up only until the first frame has been drawn.
                    exitLabel.Visible = false;
                    // Refresh repaints at once instead of waiting for the message loop. This
                    // matters because the caller is blocked in Invoke until this returns.
                    this.Refresh();
                }
            }
            catch (Exception ex)
            {                
                LogEx.EXCEPT("[ScreenShot]", ex.Message + ex.StackTrace);
            }
        }

        // 投屏窗体播放展示截屏图片
        public void RelayMsgToForm(ScreenCallbackMessageEventArgs e)
        {
            // While paused, both incoming frames and the timer's hide request are dropped, so the
            // last frame stays on screen and the controls stay visible.
            if (mIsPlaying == true)
            {
                try
                {
                    // Invoke on a disposed form would throw, so such late messages are ignored
                    // instead.
                    if (this.IsDisposed)
                    {
                        return;
                    }

                    if (mIsMainFormClosing)
                    {
                        return;
                    }

                    if (this.InvokeRequired)
                    {
                        ScreenMessageHandler mh = new ScreenMessageHandler(this.OnMessage);
                        // Invoke blocks the caller until the UI thread has handled the message,
                        // which also limits how fast frames are shown.
                        this.Invoke(mh, new object[] { e });
                    }
                    else
                    {
                        this.OnMessage(e);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception while relaying is logged and closes the form. Closing runs
                    // FormClosing, which pauses playback and stops later frames.
                    CoreUtils.Common.LogEx.ERROR("[Form]", ex.Message + ex.StackTrace);
                    this.Close();
                }
            }            
        }
        // 关闭投屏窗体
        private void exitLabel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        // 退出投屏窗体
        private void ScreenShow_KeyUp(object sender, KeyEventArgs e)
        {
            // Escape on key release goes through the same close path as clicking the hint label.
            if (e.KeyCode == Keys.Escape)
            {
                exitLabel_Click(sender, e);
            }
        }

        // 当投屏窗体状态发生变化时，该事件被触发
        private void ScreenShow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Pausing first tells listeners that playback stopped; the closing flag then blocks
            // any further frames from being drawn.
            ScreenShowPause();
            mIsMainFormClosing = true;
        }

        // 投屏窗体的展示状态变为‘暂停’， 并发送信号
        private void ScreenShowPause()
        {
            pbStart.Show();
            pbPause.Hide();
            mIsPlaying = false;
            if (ScreenShowStateHandler != null)
            {
                // Arg carries the boxed bool false, so subscribers can read the new state without
                // querying the form.
                ScreenShowStateHandler(new ScreenCallbackMessageEventArgs() { Operation = "ShowState", Arg = mIsPlaying });
            }
        }

        // 投屏窗体的展示状态变为‘播放’， 并发送信号
        private void ScreenShowPlay()
        {
            pbStart.Hide();
            pbPause.Show();
            mIsPlaying = true;
            if (ScreenShowStateHandler != null)
            {
                // Arg carries the boxed bool true here.
                ScreenShowStateHandler(new ScreenCallbackMessageEventArgs() { Operation = "ShowState", Arg = mIsPlaying });
            }
        }

        /// <summary>
        /// The three buttons are hidden whatever the focus is. Only hiding the cursor depends on
        /// focus.
        /// </summary>
        private void HideScreenControl()
        {
            // The cursor is hidden only while the form has focus, so it is not hidden over other
            // windows.
            if (mIsControlVisible == true && this.Focused)
            {
                System.Windows.Forms.Cursor.Hide();
                mIsControlVisible = false;
            }
            pbStart.Visible = false;
            pbPause.Visible = false;
            pbClose.Visible = false;
        }

        // 释放投屏窗体
        protected override void Dispose(bool disposing)
        {
            // components is only disposed when it was created, and only on an explicit dispose,
            // not from the finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout: the borderless, maximized form fills the screen. Controls added earlier sit in
        /// front, so the buttons and the hint label stay above the docked picture box. Start and
        /// pause share position (30, 194) so that toggling their visibility swaps them in place.
        /// Close is anchored top-right and the play buttons bottom-left, so they keep to those
        /// corners when the form is maximized.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScreenShotShow));
            this.ScreenShotShowBox = new System.Windows.Forms.PictureBox();
            this.exitLabel = new System.Windows.Forms.Label();
            this.pbStart = new System.Windows.Forms.PictureBox();
            this.pbClose = new System.Windows.Forms.PictureBox();
            this.pbPause = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.ScreenShotShowBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbPause)).BeginInit();
            this.SuspendLayout();
            // 
            // ScreenShotShowBox
            // 
            this.ScreenShotShowBox.BackColor = System.Drawing.Color.Black;
            this.ScreenShotShowBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ScreenShotShowBox.Location = new System.Drawing.Point(0, 0);
            this.ScreenShotShowBox.Name = "ScreenShotShowBox";
            this.ScreenShotShowBox.Size = new System.Drawing.Size(703, 272);
            this.ScreenShotShowBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.ScreenShotShowBox.TabIndex = 0;
            this.ScreenShotShowBox.TabStop = false;
            // 
            // exitLabel
            // 
            this.exitLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.exitLabel.AutoSize = true;
            this.exitLabel.BackColor = System.Drawing.Color.Black;
            this.exitLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 50F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.exitLabel.ForeColor = System.Drawing.Color.White;
            this.exitLabel.Location = new System.Drawing.Point(109, 96);
            this.exitLabel.Name = "exitLabel";
            this.exitLabel.Size = new System.Drawing.Size(506, 76);
            this.exitLabel.TabIndex = 5;
            this.exitLabel.Text = "按ESC退出全屏";
            // 
            // pbStart
            // 
            this.pbStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pbStart.BackColor = System.Drawing.Color.Black;
            this.pbStart.Image = global::DALMEVIA.PCSuit.Properties.Resources.screen_shot_play;
            this.pbStart.Location = new System.Drawing.Point(30, 194);
            this.pbStart.Name = "pbStart";
            this.pbStart.Size = new System.Drawing.Size(50, 50);
            this.pbStart.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbStart.TabIndex = 6;
            this.pbStart.TabStop = false;
            // 
            // pbClose
            // 
            this.pbClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbClose.BackColor = System.Drawing.Color.Black;
            this.pbClose.Image = global::DALMEVIA.PCSuit.Properties.Resources.screen_shot_close;
            this.pbClose.Location = new System.Drawing.Point(648, 31);
            this.pbClose.Name = "pbClose";
            this.pbClose.Size = new System.Drawing.Size(21, 21);
            this.pbClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbClose.TabIndex = 6;
            this.pbClose.TabStop = false;
            // 
            // pbPause
            // 
            this.pbPause.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pbPause.BackColor = System.Drawing.Color.Black;
            this.pbPause.Image = global::DALMEVIA.PCSuit.Properties.Resources.screen_shot_pause;
            this.pbPause.Location = new System.Drawing.Point(30, 194);
            this.pbPause.Name = "pbPause";
            this.pbPause.Size = new System.Drawing.Size(50, 50);
            this.pbPause.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbPause.TabIndex = 6;
            this.pbPause.TabStop = false;
            // 
            // ScreenShotShow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(703, 272);
            this.Controls.Add(this.pbClose);
            this.Controls.Add(this.pbPause);
            this.Controls.Add(this.pbStart);
            this.Controls.Add(this.exitLabel);
            this.Controls.Add(this.ScreenShotShowBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ScreenShotShow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ScreenShow_KeyUp);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ScreenShow_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.ScreenShotShowBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbPause)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
    // 投屏消息结构体
    public class ScreenCallbackMessageEventArgs : EventArgs
    {
        public string ErrCode;
        /// <summary>
        /// Operation selects the handling. "TimerElapsed" hides the controls and "ShowState"
        /// reports play state with a bool in Arg. OnMessage treats any other value as a frame and
        /// casts Arg to Image.
        /// </summary>
        public String Operation;
        public object Arg;
    }
}
