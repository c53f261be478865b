/*
 * Runs a borderless dialog that turns frames streamed from a phone screen into an animated GIF,
 * using either a timed recording mode or a manual capture mode. The form asks its owner to start
 * or stop sending frames by raising ShowStateChaged with START_RECEIVE or STOP_RECEIVE. The owner
 * pushes frames back through RelayMsgToForm, which moves them onto the UI thread and into
 * OnMessage. Recording shows a 3-2-1 countdown, collects every incoming frame into
 * mImageCollection and then lists the frames as deletable thumbnails; capture adds the current
 * frame as a thumbnail each time the take button is clicked. Both modes end on a settings page,
 * built once, where a UI-thread timer loops the frames at the chosen speed. Saving encodes on a
 * BackgroundWorker behind a modal progress box, which the worker closes by relaying GIF_SAVED back
 * to the form.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using DALMEVIA.PCSuit.View.Welcome;
using DALMEVIA.PCSuit.Components;
using DALMEVIA.PCSuit.ImageUtils.Gif;
using System.IO;
using Newtonsoft.Json;
using CoreUtils.Common;
using DALMEVIA.PCSuit.UserLog.Action;
using DALMEVIA.PCSuit.CloudServer;

namespace DALMEVIA.PCSuit
{
    public class GifMakerForm : Form
    {
        public const string GIF_MARK = "gif";

        /// <summary>
        /// START_RECEIVE and STOP_RECEIVE are raised through ShowStateChaged by StartRecevice and
        /// StopCapture. WEI_BO is raised after a successful save when the user accepts the share
        /// prompt, with the saved file path as Arg.
        /// </summary>
        public const string STOP_RECEIVE = "stop";
        public const string START_RECEIVE = "start";
        public const string WEI_BO = "weibo";
        /// <summary>
        /// These are operations the form sends to itself through RelayMsgToForm: SHOW_RECORDING
        /// when the countdown ends and GIF_SAVED when encoding ends. Both are then handled by
        /// OnMessage on the UI thread.
        /// </summary>
        private const string SHOW_RECORDING = "recording";
        private const string GIF_SAVED = "saved";
        /// <summary>
        /// Backing delegate for ShowStateChaged. While it is null, StartRecevice and StopCapture do
        /// nothing and leave isReceiving unchanged, so recording mode collects no frames without a
        /// subscriber.
        /// </summary>
        private EventHandler<ScreenCallbackMessageEventArgs> mHandler;
        /// <summary>
        /// Screen rectangle for the live view: the constructor sizes and places pbView from it, and
        /// SaveGif passes it along when composing frames with the shell image.
        /// </summary>
        private ScreenShotParameter mParameter;
        /// <summary>
        /// Clone of the latest frame seen by OnMessage. OnTakeClick gives it to a new thumbnail,
        /// and OnPreviousClick shows a further clone of it.
        /// </summary>
        private Image mCurrentImage;
        private PictureBox pbView;
        /// <summary>
        /// Frames for the GIF, in display order. Recording appends every frame received while
        /// isReceiving is set; capture mode rebuilds the list from the thumbnails in
        /// OnPreviewClick. The preview timer, OnImageDelete and SaveGif all index into it.
        /// </summary>
        private List<Image> mImageCollection;
        /// <summary>
        /// Height in pixels of every encoded GIF frame; SaveGif derives the common width from the
        /// first frame's aspect ratio.
        /// </summary>
        private const int FIXED_HEIGH = 360;
        /// <summary>
        /// Next position for the preview timer to show; it runs one past the last frame before
        /// wrapping to 0.
        /// </summary>
        private int mCurrentIndex;
        /// <summary>
        /// Preview loop timer. The constructor sets its SynchronizingObject to the form, so its
        /// Elapsed handler runs on the UI thread.
        /// </summary>
        private System.Timers.Timer mPerviewTimer;
        /// <summary>
        /// Phone-shell image loaded by the constructor. It stays null when left or top is 0, when
        /// the file is missing or when loading fails; the settings page then disables the shell
        /// option and SaveGif ignores isOut.
        /// </summary>
        private Image mPhoneShapeImage;
        /// <summary>
        /// 标示是否用户主动处于录制状态
        /// </summary>
        private bool mIsRecord = false;
        /// <summary>
        /// 是否取消保存
        /// </summary>
        private bool mIsCancel = false;
        /// <summary>
        /// Progress box shown while a save runs; OnMessage closes it on GIF_SAVED. It is null until
        /// the first save.
        /// </summary>
        private GernelMsgBox msgBox;

        // 标示窗口是否正在销毁，必须跳出定时器线程
        private bool mOnClosing = false;

        // 标示是否从删除图片步骤退出的结果
        bool isFromDelete = false;

        // 标示是否正在接收数据
        bool isReceiving = false;

        /// <summary>
        /// These controls are created on demand by InitFirstPage, StartCApture_SecondWindow,
        /// StartRecord and InitSettingPage rather than by InitForm. plTake, lbTake and
        /// flowLayoutPanelPreview are reassigned by both mode builders, so they refer to the
        /// instances of whichever mode was started. Some stay null in the other mode, such as
        /// ibTake during recording or ibRerecord during capture.
        /// </summary>
        private Panel plTake;
        private Label lbTake;
        private ImageButton ibTake;
        private ImageButton ibTakeFinish;
        private Label lbRecord;
        private Label lbCapture;
        private ImageButton ibRecord;
        private ImageButton ibCaputure;
        private Label lbNotify;
        private FlowLayoutPanel flowLayoutPanelPreview;
        private Label stLbSpeed;
        private Label stLbOut;
        private Label stLbsetting;
        private RadioButton stRbOutShape;
        private RadioButton stRbNoOutShape;
        private RadioButton stRbFastSpeed;
        private RadioButton stRbNormalSpeed;
        private RadioButton stRbLowSpeed;
        private ImageButton ibDeletePic;
        private ImageButton ibBackToSetting;
        private ImageButton ibPrevious;
        private ImageButton ibRerecord;
        private ImageButton ibSave;
        private Label lbCountdown1;
        private Label lbCountdown2;
        private Label lbCountdown3;
        private Label lbRdNotify;
        private Label lbRecording;
        /// <summary>
        /// Caption drag state: start_point is the mouse position inside the caption when the button
        /// went down, and drag stays true until the button is released.
        /// </summary>
        private Point start_point;
        private bool drag;
        private System.ComponentModel.IContainer components;
        private Panel panelCaption;
        public Panel panelMain;
        private Label lblCaption;
        private PictureBox btnClose;
        private Panel plPreview;
        private Panel plPhoto;
        private ImageButton ibPreview;

        /// <summary>
        /// 监听截屏消息
        /// </summary>
        public event EventHandler<ScreenCallbackMessageEventArgs> ShowStateChaged
        {
            // Subscriptions are stored in mHandler under a lock on the form. The form raises this
            // event with START_RECEIVE and STOP_RECEIVE around frame reception, and with WEI_BO
            // after a save.
            add
            {
                lock (this)
                {
                    mHandler += value;
                }
            }
            remove
            {
                lock (this)
                {
                    mHandler -= value;
                }
            }
        }

        #region Panel1 上一步按钮
        private void OnPreviousClick(object sender, EventArgs e)
        {
            // Back from the capture preview. RestorePanel stops the loop and restarts frame
            // reception, and the view switches from the last previewed frame to a clone of the
            // latest live frame.
            RestorePanel();
            pbView.Image = (Image)mCurrentImage.Clone();
        }
        #endregion

        #region Panel1 按钮：完成取消
        private void OnSaveBoxClosed(object sender, EventArgs e)
        {
            // Closed handler of the save progress box. A Cancel result sets mIsCancel, which
            // SaveGif checks before each frame and worker_RunWorkerCompleted checks before
            // offering the share.
            GernelMsgBox msgBox = sender as GernelMsgBox;
            if (msgBox.Result == DialogResult.Cancel)
            {
                mIsCancel = true;
            }
        }
        #endregion

        #region Panel1

        #region ibSave 按钮：保存
        private void OnSaveClick(object sender, EventArgs e)
        {
            // 截取图片
            TakePictures(stRbOutShape.Checked);
        }
        #endregion

        #region ibPreview按钮：预览
        private void OnPreviewClick(object sender, EventArgs e)
        {
            // Only capture mode reaches this, because only StartCApture_SecondWindow attaches it.
            // Reception stops first. Then the frame list is rebuilt from the thumbnails in panel
            // order, so thumbnails deleted earlier are left out.
            StopCapture();
            mImageCollection = new List<Image>();
            // Each thumbnail's image is cloned, so the preview list shares no Image objects with
            // the panel.
            foreach (ImageItem item in flowLayoutPanelPreview.Controls)
            {
                mImageCollection.Add((Image)item.image.Clone());
            }
            // With no thumbnails it returns with reception already stopped, and the capture page
            // stays as it was.
            if (mImageCollection.Count == 0)
            {
                return;
            }
            mCurrentIndex = 0;
            // ChangePanel builds the settings page on its first call. This must happen before
            // GetGifSpeed reads the speed radio buttons. Playback then starts from frame 0 at the
            // selected speed.
            ChangePanel(false);
            mPerviewTimer.Interval = GetGifSpeed();
            mPerviewTimer.Start();
        }
        #endregion

        #region ibCaputure 按钮：手动连拍

        private void OnCaptureClick(object sender, EventArgs e)
        {
            // Manual mode builds the capture page with the take button disabled, then starts
            // reception. The first frame that arrives enables the button through OnMessage.
            mIsRecord = false;
            StartCApture_SecondWindow();
            StartRecevice();
        }
        #endregion

        #region ibTakeFinish 按钮：录完了
        private void OnRecordFinishClick(object sender, EventArgs e)
        {
            // Reception stops so no more frames are appended, and the settings page is shown in
            // its record variant.
            StopCapture();
            mCurrentIndex = 0;
            ChangePanel(true);
            isFromDelete = false;
            // Thumbnails are rebuilt from mImageCollection in the same order. OnImageDelete relies
            // on this to map a thumbnail's panel index to its frame. Each thumbnail shares the
            // Image object held in the collection.
            flowLayoutPanelPreview.Controls.Clear();
            // Save is enabled only when at least one frame was recorded, since SaveGif reads the
            // first frame to size the output.
            if (mImageCollection.Count > 0)
            {
                ibSave.Enabled = true;
            }
            else
            {
                ibSave.Enabled = false;
            }
            foreach (Image item in mImageCollection)
            {
                ImageItem image = new ImageItem();
                image.image = item;
                image.OnDelete += new EventHandler(OnImageDelete);
                flowLayoutPanelPreview.Controls.Add(image);
            }
            // The loop starts even with no frames; in that case its first tick clears the view and
            // stops the timer.
            mPerviewTimer.Interval = GetGifSpeed();
            mPerviewTimer.Start();
        }
        #endregion

        #region Panel2  重拍按钮
        private void OnRerecordClick(object sender, EventArgs e)
        {
            // These buttons exist only in the record variant of the settings page, which is the
            // only one that attaches this handler.
            ibDeletePic.Visible = false;
            ibBackToSetting.Visible = false;
            ibSave.Visible = false;
            ibRerecord.Visible = false;
            pbView.Image = null;
            // Clears the recorded frames before the countdown restarts. The old thumbnails stay in
            // the panel until the next Record Finish clears them. Reception, which RestorePanel
            // starts, is stopped again until the countdown ends, as for the first recording.
            mImageCollection = new List<Image>();
            RestorePanel();
            StopCapture();
            StartRecord_SecondWindow();
        }
        #endregion

        #region ibRecord 按钮：手机屏幕录像
        private void OnRecordClick(object sender, EventArgs e)
        {
            // Recording mode starts with a fresh frame list. StartRecord builds the recording
            // controls and StartRecord_SecondWindow starts the countdown. Reception begins only
            // when the countdown relays SHOW_RECORDING.
            mImageCollection = new List<Image>();
            mIsRecord = true;
            StartRecord();
            StartRecord_SecondWindow();
        }
        #endregion

        #endregion

        #region Panel2

        #region ibTake 按钮：抓取
        private void OnTakeClick(object sender, EventArgs e)
        {
            // Adds the latest frame as a thumbnail and scrolls it into view. OnMessage replaces
            // mCurrentImage with a new clone on the next frame, so each thumbnail keeps its own
            // image. ibTake stays disabled until the first frame arrives or the caption is
            // double-clicked.
            ImageItem image = new ImageItem();
            image.image = mCurrentImage;
            image.OnDelete += new EventHandler(OnImageDelete);
            flowLayoutPanelPreview.Controls.Add(image);
            flowLayoutPanelPreview.ScrollControlIntoView(image);
            ibPreview.Enabled = true;
        }
        #endregion

        private void OnImageDelete(object sender, EventArgs e)
        {
            var item = sender as ImageItem;
            // In record mode, a thumbnail's position in the panel equals its frame's index in
            // mImageCollection, so the frame is removed as well. Deleting the second of thumbnails
            // [A, B, C] finds index 1 and leaves [A, C]. The lock is the same one the preview
            // timer takes when it reads a frame.
            if (mIsRecord)
            {
                int index = flowLayoutPanelPreview.Controls.IndexOf(item);
                if (index > -1)
                {
                    lock (this)
                    {
                        if (mImageCollection.Count > index)
                        {
                            mImageCollection.RemoveAt(index);
                        }
                    }
                }
            }
            // In capture mode only the thumbnail goes, because OnPreviewClick rebuilds the list
            // from the panel.
            flowLayoutPanelPreview.Controls.Remove(item);
            // When the last thumbnail is removed, the button that would act on the empty list is
            // disabled: Save in record mode, Preview in capture mode.
            if (flowLayoutPanelPreview.Controls.Count == 0)
            {
                if (mIsRecord)
                {
                    ibSave.Enabled = false;
                }
                else
                {
                    ibPreview.Enabled = false;
                }
            }
        }
        #endregion

        #region panelCaption 双击事件
        private void OnCaptionDoubleClick(object sender, EventArgs e)
        {
            // Switches straight to the live capture controls without waiting for a first frame. It
            // uses the controls that StartCApture_SecondWindow creates.
            StartCApturePanel();
        }
        #endregion

        #region Panel1 背景

        private void OnPreviewPaint(object sender, PaintEventArgs e)
        {
            // Draws a grey 2-pixel border as a plain rectangle the size of plPreview. The radius
            // argument does not change the shape.
            var path = CreateRectPath(15, plPreview.Size);
            e.Graphics.DrawPath(new Pen(ColorTranslator.FromHtml("#999"), 2f), path);
        }

        #endregion

        private void ShowRecordingPanel()
        {
            // Called when the countdown relays SHOW_RECORDING, right after reception starts. The
            // digits give way to the recording labels and the panel holding the finish button.
            lbCountdown3.Visible = false;
            lbCountdown2.Visible = false;
            lbCountdown1.Visible = false;
            //录像中...
            lbRecording.Visible = true;
            //操作手机的时候，请不要速度太快，否则可能出现画面破损的情况
            lbRdNotify.Visible = true;

            plTake.Visible = true;
        }

        #region 方法

        /// <summary>
        /// 恢复到刚录完状态
        /// </summary>
        private void RestorePanel()
        {
            // Returns from the settings page to the live page: the preview loop stops, reception
            // restarts and the settings are hidden. Only capture mode re-shows its take panel and
            // thumbnails; in record mode the caller, OnRerecordClick, sets up the rest of the
            // layout.
            mPerviewTimer.Stop();
            StartRecevice();
            HideParameter();
            ibSave.Visible = false;
            // 非录制状态
            if (!mIsRecord)
            {
                // 非手动录制需要显示预览按钮
                ibPrevious.Visible = false;
                ibPreview.Visible = true;
                plTake.Visible = true;
                flowLayoutPanelPreview.Visible = true;
            }
        }
        /// <summary>
        /// 机上设置菜单隐藏
        /// </summary>
        private void HideParameter()
        {
            stLbOut.Visible = false;
            stLbsetting.Visible = false;
            stLbSpeed.Visible = false;
            stRbFastSpeed.Visible = false;
            stRbLowSpeed.Visible = false;
            stRbNoOutShape.Visible = false;
            stRbNormalSpeed.Visible = false;
            stRbOutShape.Visible = false;
        }
        /// <summary>
        /// 机上设置菜单显示
        /// </summary>
        private void ShowParameter()
        {
            stLbOut.Visible = true;
            stLbsetting.Visible = true;
            stLbSpeed.Visible = true;
            stRbFastSpeed.Visible = true;
            stRbLowSpeed.Visible = true;
            stRbNoOutShape.Visible = true;
            stRbNormalSpeed.Visible = true;
            stRbOutShape.Visible = true;
        }
        /// <summary>
        /// 改变显示画面
        /// </summary>
        /// <param name="showSetting">
        /// true:动态截图设置
        /// false:图片预览
        /// </param>
        private void ChangePanel(bool showSetting)
        {
            // The settings page is built only on the first call, and that call's argument picks
            // its buttons. True gives the record variant, with delete, back and re-record buttons;
            // false gives the capture variant, with a previous button. Later calls only toggle
            // visibility.
            if (stLbsetting == null)
            {
                InitSettingPage(showSetting);
            }
            plTake.Visible = false;
            ibSave.Visible = true;
            ShowParameter();
            // ibPrevious exists only in the capture variant, and ibRerecord and ibDeletePic only
            // in the record variant, so each branch touches only its own buttons.
            if (!showSetting)
            {
                ibPreview.Visible = false;
                flowLayoutPanelPreview.Visible = false;
                ibPrevious.Visible = true;
            }
            else
            {
                lbRdNotify.Visible = false;
                lbRecording.Visible = false;
                ibRerecord.Visible = true;
                ibDeletePic.Visible = true;
            }
        }
        /// <summary>
        /// 抓屏状态
        /// </summary>
        private void StartCApturePanel()
        {
            // Enters the live capture state: the mode-choice controls and the preparing notice are
            // hidden, the hint text changes and the take button is enabled. OnMessage calls this
            // on the first frame after StartCApture_SecondWindow, which it detects by ibTake still
            // being disabled. The caption double-click calls it directly.
            ibRecord.Visible = false;
            lbRecord.Visible = false;
            ibCaputure.Visible = false;
            lbCapture.Visible = false;
            lbNotify.Visible = false;
            lbTake.Text = "在手机上做完每个操作之后，请等到左侧画面静止不动再点击按钮";
            ibTake.Enabled = true;
            flowLayoutPanelPreview.Visible = true;
            plTake.Visible = true;
            ibPreview.Visible = true;
        }
        #endregion

        /// <summary>
        /// panel2 抓取时动态截图窗口
        /// </summary>
        private void StartCApture_SecondWindow()
        {
            // Builds the capture page inside plPreview: a thumbnail panel above a take panel with
            // a top border line, plus a preparing notice that stays until the first frame arrives.
            // The take button starts disabled, so nothing can be added before a frame exists.
            flowLayoutPanelPreview = new FlowLayoutPanel();
            lbNotify = new Label();
            plTake = new Panel();
            lbTake = new Label();
            ibTake = new ImageButton();

            plPreview.Controls.Add(flowLayoutPanelPreview);
            plPreview.Controls.Add(lbNotify);
            plPreview.Controls.Add(plTake);

            plTake.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(ibTake)).BeginInit();
            //
            // flowLayoutPanelPreview
            //
            flowLayoutPanelPreview.AutoScroll = true;
            flowLayoutPanelPreview.BackColor = System.Drawing.Color.Transparent;
            flowLayoutPanelPreview.Location = new System.Drawing.Point(1, 1);
            flowLayoutPanelPreview.Name = "flowLayoutPanelPreview";
            // A height of 328 leaves room for plTake, which starts at y 329 and is 89 tall, inside
            // the 419-pixel plPreview.
            flowLayoutPanelPreview.Size = new System.Drawing.Size(450, 328);
            flowLayoutPanelPreview.TabIndex = 5;
            //
            // lbNotify
            //
            lbNotify.Font = new System.Drawing.Font("Microsoft YaHei", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            lbNotify.ForeColor = Color.FromArgb(102, 102, 102);
            lbNotify.Location = new System.Drawing.Point(1, 149);
            lbNotify.Name = "lbNotify";
            lbNotify.Size = new System.Drawing.Size(plPreview.Width - 2, 62);
            lbNotify.TabIndex = 4;
            lbNotify.Text = " 正在准备...";
            lbNotify.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            lbNotify.TextAlign = ContentAlignment.TopCenter;

            //
            // plTake
            //
            plTake.BackColor = Color.Transparent;
            plTake.Controls.Add(lbTake);
            plTake.Controls.Add(ibTake);
            plTake.Location = new System.Drawing.Point(1, 329);
            plTake.Name = "plTake";
            plTake.Size = new System.Drawing.Size(450, 89);
            plTake.TabIndex = 1;
            plTake.Paint += new PaintEventHandler(OnTakePanelPaint);
            //
            // lbTake
            //
            lbTake.AutoSize = false;
            lbTake.ForeColor = Color.FromArgb(102, 102, 102);
            lbTake.Font = new System.Drawing.Font("Microsoft YaHei", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            lbTake.Location = new Point(1, 65);
            lbTake.Name = "lbTake";
            lbTake.Size = new System.Drawing.Size(plTake.Width - 2, 17);
            lbTake.TextAlign = ContentAlignment.TopCenter;
            lbTake.TabIndex = 2;
            lbTake.Text = "在手机上显示需要的画面后点击这里";
            //
            // ibTake
            //
            ibTake.DialogResult = System.Windows.Forms.DialogResult.None;
            ibTake.NormalImage = global::DALMEVIA.PCSuit.Properties.Resources.large_button_normal;
            ibTake.DownImage = global::DALMEVIA.PCSuit.Properties.Resources.large_button_normal;
            ibTake.HoverImage = global::DALMEVIA.PCSuit.Properties.Resources.large_button_normal;
            ibTake.DisableImage = global::DALMEVIA.PCSuit.Properties.Resources.large_button_disable;
            ibTake.Font = new System.Drawing.Font("Microsoft YaHei", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            ibTake.Location = new System.Drawing.Point(129, 12);
            ibTake.Name = "ibTake";
            ibTake.Size = new System.Drawing.Size(191, 41);
            ibTake.TabIndex = 1;
            ibTake.TabStop = false;
            ibTake.Text = "我拍我拍我拍拍拍";

            plTake.ResumeLayout(false);
            plTake.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(ibTake)).EndInit();
            //隐藏不需要东西
            flowLayoutPanelPreview.Visible = false;
            ibRecord.Visible = false;
            lbRecord.Visible = false;
            ibCaputure.Visible = false;
            lbCapture.Visible = false;
            //显示需要东西
            lbNotify.Visible = true;
            plTake.Visible = true;
            ibTake.Enabled = false;
            // Handlers are attached on each call. OnCaptureClick runs this only once, because the
            // mode buttons are hidden just above. This is the only place ibPreview gets its click
            // handler.
            ibTake.Click += OnTakeClick;
            ibPreview.Click += OnPreviewClick;
        }

        private void OnTakePanelPaint(object sender, PaintEventArgs e)
        {
            Control control = sender as Control;
            // Draws a grey 2-pixel line along the top edge of the take panel, separating it from
            // the thumbnails above.
            e.Graphics.DrawLine(new Pen(ColorTranslator.FromHtml("#999"), 2f), 0, 0, control.Width, 0);
        }

        /// <summary>
        /// 初始化第一个窗口界面
        /// </summary>
        private void InitFirstPage()
        {
            // Builds the mode-choice page: a record button and a manual-capture button, each with
            // a caption below it. It also attaches plPreview's border painting, which stays in
            // effect for every later page drawn in plPreview.
            ibRecord = new DALMEVIA.PCSuit.Components.ImageButton();
            ibCaputure = new DALMEVIA.PCSuit.Components.ImageButton();
            lbRecord = new System.Windows.Forms.Label();
            lbCapture = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(ibRecord)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(ibCaputure)).BeginInit();
            plPreview.SuspendLayout();

            plPreview.Controls.Add(lbRecord);
            plPreview.Controls.Add(lbCapture);
            plPreview.Controls.Add(ibRecord);
            plPreview.Controls.Add(ibCaputure);

            //
            // lbRecord
            //
            lbRecord.AutoSize = true;
            lbRecord.Font = new Font("Microsoft YaHei", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            lbRecord.Location = new Point(82, 151);
            lbRecord.Name = "lbRecord";
            lbRecord.Size = new Size(320, 17);
            lbRecord.TabIndex = 2;
            lbRecord.Text = "您只需要操作手机即可，云帆会为您自动录下每一个画面";
            //
            // lbCapture
            //
            lbCapture.AutoSize = true;
            lbCapture.Font = new Font("Microsoft YaHei", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            lbCapture.Location = new System.Drawing.Point(151, 279);
            lbCapture.Name = "lbCapture";
            lbCapture.Size = new System.Drawing.Size(152, 17);
            lbCapture.TabIndex = 2;
            lbCapture.Text = "手动指定每一张截取的图像";
            //
            // ibRecord
            //
            ibRecord.DialogResult = System.Windows.Forms.DialogResult.None;
            ibRecord.NormalImage = global::DALMEVIA.PCSuit.Properties.Resources.large_button_normal;
            ibRecord.DownImage = global::DALMEVIA.PCSuit.Properties.Resources.large_button_normal;
            ibRecord.HoverImage = global::DALMEVIA.PCSuit.Properties.Resources.large_button_normal;
            ibRecord.DisableImage = global::DALMEVIA.PCSuit.Properties.Resources.large_button_disable;
            ibRecord.Font = new Font("Microsoft YaHei", 20F, FontStyle.Bold, GraphicsUnit.Pixel);
            ibRecord.Location = new System.Drawing.Point(135, 98);
            ibRecord.Name = "ibRecord";
            ibRecord.Size = new System.Drawing.Size(191, 41);
            ibRecord.TabIndex = 1;
            ibRecord.TabStop = false;
            ibRecord.Text = "手机屏幕录像";
            // 
            // ibCaputure
            // 
            ibCaputure.NormalImage = global::DALMEVIA.PCSuit.Properties.Resources.large_button_normal;
            ibCaputure.DownImage = global::DALMEVIA.PCSuit.Properties.Resources.large_button_normal;
            ibCaputure.HoverImage = global::DALMEVIA.PCSuit.Properties.Resources.large_button_normal;
            ibCaputure.DisableImage = global::DALMEVIA.PCSuit.Properties.Resources.large_button_disable;
            ibCaputure.DialogResult = System.Windows.Forms.DialogResult.None;
            ibCaputure.Font = new Font("Microsoft YaHei", 20F, FontStyle.Bold, GraphicsUnit.Pixel);
            ibCaputure.Location = new Point(135, 225);
            ibCaputure.Name = "ibCaputure";
            ibCaputure.Size = new Size(191, 41);
            ibCaputure.TabIndex = 1;
            ibCaputure.TabStop = false;
            ibCaputure.Text = "手动连拍";

            ((System.ComponentModel.ISupportInitialize)(ibRecord)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(ibCaputure)).EndInit();
            plPreview.ResumeLayout(false);
            plPreview.PerformLayout();
            //
            // plPreview
            //
            plPreview.Paint += new System.Windows.Forms.PaintEventHandler(OnPreviewPaint);
            // 
            // ibRecord
            // 
            ibRecord.Click += new System.EventHandler(OnRecordClick);
            // 
            // ibCaputure
            // 
            ibCaputure.Click += new System.EventHandler(OnCaptureClick);
        }
        /// <summary>
        /// 初始化第动态截图设置窗口
        /// </summary>
        /// <param name="isFromDelete">是否从删除图片回来的按钮要调整</param>
        private void InitSettingPage(bool isFromDelete)
        {
            // Builds the settings page; ChangePanel calls it only while stLbsetting is null. The
            // parameter receives ChangePanel's showSetting: true builds the record variant's
            // buttons and false the capture variant's. It is not the isFromDelete field.
            stRbFastSpeed = new RadioButton();
            stRbNormalSpeed = new RadioButton();
            stRbLowSpeed = new RadioButton();
            stRbNoOutShape = new RadioButton();
            stRbOutShape = new RadioButton();
            stLbSpeed = new Label();
            stLbOut = new Label();
            stLbsetting = new Label();
            plPreview.Controls.Add(stLbsetting);

            // The shell options and the speed options sit in separate panels. WinForms groups
            // radio buttons by container, so each set keeps its own single checked choice.
            Panel plOut = new Panel();
            plOut.BackColor = Color.Transparent;
            plOut.Location = new System.Drawing.Point(1, 50);
            plOut.Size = new System.Drawing.Size(plPreview.Width - 2, 65);

            plOut.Controls.Add(stLbOut);
            plOut.Controls.Add(stRbNoOutShape);
            plOut.Controls.Add(stRbOutShape);

            Panel plSpeed = new Panel();
            plSpeed.BackColor = Color.Transparent;
            plSpeed.Location = new System.Drawing.Point(1, 116);
            plSpeed.Size = new System.Drawing.Size(plPreview.Width - 2, 100);


            plSpeed.Controls.Add(stRbFastSpeed);
            plSpeed.Controls.Add(stRbNormalSpeed);
            plSpeed.Controls.Add(stRbLowSpeed);
            plSpeed.Controls.Add(stLbSpeed);
            plPreview.Controls.Add(plOut);
            plPreview.Controls.Add(plSpeed);
            //
            // stRbFastSpeed
            //
            stRbFastSpeed.AutoSize = true;
            stRbFastSpeed.Font = new Font("Microsoft YaHei", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            stRbFastSpeed.Location = new System.Drawing.Point(60, 62);
            stRbFastSpeed.Name = "stRbFastSpeed";
            stRbFastSpeed.Size = new System.Drawing.Size(115, 21);
            stRbFastSpeed.TabIndex = 1;
            stRbFastSpeed.TabStop = true;
            stRbFastSpeed.Text = "光速 (0.3秒每帧)";
            stRbFastSpeed.UseVisualStyleBackColor = true;
            //
            // stRbNormalSpeed
            //
            stRbNormalSpeed.AutoSize = true;
            stRbNormalSpeed.Font = new Font("Microsoft YaHei", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            stRbNormalSpeed.Location = new System.Drawing.Point(60, 35);
            stRbNormalSpeed.Name = "stRbNormalSpeed";
            stRbNormalSpeed.Size = new System.Drawing.Size(139, 21);
            stRbNormalSpeed.TabIndex = 1;
            stRbNormalSpeed.TabStop = true;
            stRbNormalSpeed.Text = "正常速度 (0.5秒每帧)";
            stRbNormalSpeed.UseVisualStyleBackColor = true;
            //
            // stRbLowSpeed
            //
            stRbLowSpeed.AutoSize = true;
            stRbLowSpeed.Font = new Font("Microsoft YaHei", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            stRbLowSpeed.Location = new System.Drawing.Point(60, 8);
            stRbLowSpeed.Name = "stRbLowSpeed";
            stRbLowSpeed.Size = new System.Drawing.Size(115, 21);
            stRbLowSpeed.TabIndex = 1;
            stRbLowSpeed.TabStop = true;
            stRbLowSpeed.Text = "龟速 (0.8秒每帧)";
            stRbLowSpeed.UseVisualStyleBackColor = true;
            //
            // stRbNoOutShape
            //
            stRbNoOutShape.AutoSize = true;
            stRbNoOutShape.Font = new Font("Microsoft YaHei", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            stRbNoOutShape.Location = new System.Drawing.Point(60, 35);
            stRbNoOutShape.Name = "stRbNoOutShape";
            stRbNoOutShape.Size = new System.Drawing.Size(110, 21);
            stRbNoOutShape.TabIndex = 1;
            stRbNoOutShape.TabStop = true;
            stRbNoOutShape.Text = "不包含手机外壳";
            stRbNoOutShape.UseVisualStyleBackColor = true;
            //
            // stRbOutShape
            //
            stRbOutShape.AutoSize = true;
            stRbOutShape.Font = new Font("Microsoft YaHei", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            stRbOutShape.Location = new System.Drawing.Point(60, 8);
            stRbOutShape.Name = "stRbOutShape";
            stRbOutShape.Size = new System.Drawing.Size(98, 21);
            stRbOutShape.TabIndex = 1;
            stRbOutShape.TabStop = true;
            stRbOutShape.Text = "包含手机外壳";
            stRbOutShape.UseVisualStyleBackColor = true;
            //
            // stLbSpeed
            //
            stLbSpeed.AutoSize = true;
            stLbSpeed.Font = new Font("Microsoft YaHei", 12F, FontStyle.Bold, GraphicsUnit.Pixel);
            stLbSpeed.Location = new System.Drawing.Point(22, 10);
            stLbSpeed.Name = "stLbSpeed";
            stLbSpeed.Size = new System.Drawing.Size(32, 17);
            stLbSpeed.TabIndex = 0;
            stLbSpeed.Text = "速度";
            //
            // stLbOut
            //
            stLbOut.AutoSize = true;
            stLbOut.Font = new Font("Microsoft YaHei", 12F, FontStyle.Bold, GraphicsUnit.Pixel);
            stLbOut.Location = new System.Drawing.Point(22, 10);
            stLbOut.Name = "stLbOut";
            stLbOut.Size = new System.Drawing.Size(32, 17);
            stLbOut.TabIndex = 0;
            stLbOut.Text = "外观";
            //
            // stLbsetting
            //
            stLbsetting.AutoSize = true;
            stLbsetting.Font = new Font("Microsoft YaHei", 14F, FontStyle.Bold, GraphicsUnit.Pixel);
            stLbsetting.Location = new System.Drawing.Point(21, 21);
            stLbsetting.Name = "stLbsetting";
            stLbsetting.Size = new Size(93, 19);
            stLbsetting.TabIndex = 0;
            stLbsetting.Text = "动态截图设置";
            // Normal speed is the default. The shell option is checked only when a shell image was
            // loaded; otherwise it is disabled and the no-shell option is checked.
            stRbNormalSpeed.Checked = true;
            if(mPhoneShapeImage==null)
            {
                stRbOutShape.Enabled = false;
                stRbNoOutShape.Checked = true;
            }
            else
            {
                stRbOutShape.Checked = true;
            }

            #region 按钮区域

            ibSave = new ImageButton();
            ImageButton previousButton = new ImageButton();

            ((System.ComponentModel.ISupportInitialize)(ibSave)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(previousButton)).BeginInit();
            // 
            // panelMain
            // 

            panelMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            panelMain.BackColor = Color.White;
            panelMain.BorderStyle = BorderStyle.FixedSingle;
            panelMain.Controls.Add(ibPreview);
            panelMain.Controls.Add(plPhoto);
            panelMain.Controls.Add(previousButton);
            panelMain.Controls.Add(ibSave);

            // 
            // ibSave
            // 
            ibSave.DialogResult = System.Windows.Forms.DialogResult.None;
            ibSave.DisableImage = global::DALMEVIA.PCSuit.Properties.Resources.ButtonShort_Disable;
            ibSave.DownImage = global::DALMEVIA.PCSuit.Properties.Resources.ButtonShort_active;
            ibSave.HoverImage = global::DALMEVIA.PCSuit.Properties.Resources.ButtonShort_hover;
            ibSave.Location = new System.Drawing.Point(630, 460);
            ibSave.Name = "ibSave";
            ibSave.NormalImage = global::DALMEVIA.PCSuit.Properties.Resources.ButtonShort_normal;
            ibSave.Size = new Size(85, 25);
            ibSave.SizeMode = PictureBoxSizeMode.StretchImage;
            ibSave.TabIndex = 4;
            ibSave.TabStop = false;
            ibSave.Text = "保存";
            // 
            // previousButton
            // 
            previousButton.DialogResult = System.Windows.Forms.DialogResult.None;
            previousButton.DisableImage = global::DALMEVIA.PCSuit.Properties.Resources.ButtonShort_Disable;
            previousButton.DownImage = global::DALMEVIA.PCSuit.Properties.Resources.ButtonShort_active;
            previousButton.HoverImage = global::DALMEVIA.PCSuit.Properties.Resources.ButtonShort_hover;
            previousButton.Location = new System.Drawing.Point(530, 460);
            previousButton.NormalImage = global::DALMEVIA.PCSuit.Properties.Resources.ButtonShort_normal;
            previousButton.Size = new Size(85, 25);
            previousButton.SizeMode = PictureBoxSizeMode.StretchImage;
            previousButton.TabIndex = 4;
            previousButton.TabStop = false;

            ((System.ComponentModel.ISupportInitialize)(ibSave)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(previousButton)).EndInit();
            if (isFromDelete)
            {
                // ibDeletePic and ibBackToSetting share one spot at (270, 460); OnDeletePicClick
                // and OnBackToSettingClick swap which one is visible.
                ibDeletePic = new ImageButton();
                ibBackToSetting = new ImageButton();

                panelMain.Controls.Add(ibDeletePic);
                panelMain.Controls.Add(ibBackToSetting);

                // 
                // ibDeletePic
                // 
                ibDeletePic.DialogResult = DialogResult.None;
                ibDeletePic.DisableImage = global::DALMEVIA.PCSuit.Properties.Resources.ButtonLong_Disable;
                ibDeletePic.DownImage = global::DALMEVIA.PCSuit.Properties.Resources.ButtonLong_active;
                ibDeletePic.HoverImage = global::DALMEVIA.PCSuit.Properties.Resources.ButtonLong_hover;
                ibDeletePic.Location = new System.Drawing.Point(270, 460);
                ibDeletePic.NormalImage = global::DALMEVIA.PCSuit.Properties.Resources.ButtonLong_normal;
                ibDeletePic.Size = new Size(138, 25);
                ibDeletePic.SizeMode = PictureBoxSizeMode.StretchImage;
                ibDeletePic.Text = "删掉不想要的画面";
                ibDeletePic.Click += new EventHandler(OnDeletePicClick);

                // 
                // ibBackToSetting
                // 
                ibBackToSetting.DialogResult = System.Windows.Forms.DialogResult.None;
                ibBackToSetting.DisableImage = global::DALMEVIA.PCSuit.Properties.Resources.ButtonLong_Disable;
                ibBackToSetting.DownImage = global::DALMEVIA.PCSuit.Properties.Resources.ButtonLong_active;
                ibBackToSetting.HoverImage = global::DALMEVIA.PCSuit.Properties.Resources.ButtonLong_hover;
                ibBackToSetting.Location = new System.Drawing.Point(270, 460);
                ibBackToSetting.NormalImage = global::DALMEVIA.PCSuit.Properties.Resources.ButtonLong_normal;
                ibBackToSetting.Size = new Size(138, 25);
                ibBackToSetting.SizeMode = PictureBoxSizeMode.StretchImage;
                ibBackToSetting.Text = "动态截图设置";
                ibBackToSetting.Click += new EventHandler(OnBackToSettingClick);

                // The shared left-hand button becomes Re-record in the record variant and Previous
                // in the capture variant, and only the matching field is set.
                previousButton.Text = "重录";
                ibRerecord = previousButton;
                ibRerecord.Click += new EventHandler(OnRerecordClick);
            }
            else
            {
                ibPrevious = previousButton;
                previousButton.Text = "上一步";
                ibPrevious.Click += new EventHandler(OnPreviousClick);
            }
            ibSave.Click += new EventHandler(OnSaveClick);
            #endregion
            // These are attached after the default Checked values are set, so building the page
            // does not call OnSpeedChanged and restart the preview timer.
            stRbNormalSpeed.CheckedChanged += new EventHandler(OnSpeedChanged);
            stRbLowSpeed.CheckedChanged += new EventHandler(OnSpeedChanged);
            stRbFastSpeed.CheckedChanged += new EventHandler(OnSpeedChanged);
        }
        private void OnSpeedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires both for the button being unchecked and for the one being
            // checked. Only the checked one restarts the loop, so the timer is reset once per
            // change; switching from normal to fast moves the interval from 500 to 300.
            RadioButton btn = sender as RadioButton;
            if (!btn.Checked)
            {
                return;
            }
            mPerviewTimer.Stop();
            mPerviewTimer.Interval = GetGifSpeed();
            mPerviewTimer.Start();
        }

        private void OnBackToSettingClick(object sender, EventArgs e)
        {
            // Leaves the delete step: the thumbnails are hidden and the settings shown again.
            // isFromDelete stays true, so the usage log still records that the delete step was
            // used.
            ibBackToSetting.Visible = false;
            ibDeletePic.Visible = true;
            flowLayoutPanelPreview.Visible = false;
            ShowParameter();
        }

        private void OnDeletePicClick(object sender, EventArgs e)
        {
            // Opens the delete step: thumbnails replace the settings, and each thumbnail's delete
            // handler removes its frame. The flag is read only by the usage log after a save, and
            // OnRecordFinishClick clears it.
            isFromDelete = true;
            HideParameter();
            flowLayoutPanelPreview.Visible = true;
            ibDeletePic.Visible = false;
            ibBackToSetting.Visible = true;
        }

        /// <summary>
        /// 初始化录制窗口
        /// </summary>
        private void StartRecord()
        {
            // Builds the recording page: three countdown digits, the recording labels and a take
            // panel holding only the finish button. A thumbnail panel the full height of plPreview
            // is also added, which OnRecordFinishClick fills. StartRecord_SecondWindow and
            // ShowRecordingPanel then reveal the parts in turn.
            lbRdNotify = new Label();
            lbRecording = new Label();
            lbCountdown1 = new Label();
            lbCountdown2 = new Label();
            lbCountdown3 = new Label();
            plTake = new Panel();
            lbTake = new Label();
            ibTakeFinish = new ImageButton();
            //
            lbRdNotify.Visible = false;
            lbRecording.Visible = false;
            lbCountdown1.Visible = false;
            lbCountdown2.Visible = false;
            lbCountdown3.Visible = false;
            plPreview.Controls.Add(plTake);
            plPreview.Controls.Add(lbRdNotify);
            plPreview.Controls.Add(lbRecording);
            plPreview.Controls.Add(lbCountdown1);
            plPreview.Controls.Add(lbCountdown2);
            plPreview.Controls.Add(lbCountdown3);
            //
            // lbRdNotify
            //
            lbRdNotify.Font = new Font("Microsoft YaHei", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            lbRdNotify.Location = new System.Drawing.Point(1, 204);
            lbRdNotify.Name = "lbRdNotify";
            lbRdNotify.Size = new Size(plPreview.Width - 2, 51);
            lbRdNotify.TabIndex = 2;
            lbRdNotify.TextAlign = ContentAlignment.TopCenter;
            lbRdNotify.Text = "操作手机的时候，请不要速度太快，否则可能出现画面破损的情况";
            lbRdNotify.TextAlign = ContentAlignment.TopCenter;
            //
            // lbRecording
            //
            lbRecording.AutoSize = true;
            lbRecording.Font = new System.Drawing.Font("Microsoft YaHei", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            lbRecording.Location = new System.Drawing.Point(167, 156);
            lbRecording.Name = "lbRecording";
            lbRecording.Size = new System.Drawing.Size(131, 31);
            lbRecording.TabIndex = 1;
            lbRecording.Text = "正在录像...";
            //
            // lbCountdown1
            //
            lbCountdown1.AutoSize = true;
            lbCountdown1.Font = new System.Drawing.Font("Microsoft YaHei", 48F, FontStyle.Bold, GraphicsUnit.Pixel, ((byte)(0)));
            lbCountdown1.Location = new System.Drawing.Point(289, 143);
            lbCountdown1.Name = "lbCountdown1";
            lbCountdown1.Size = new System.Drawing.Size(58, 64);
            lbCountdown1.TabIndex = 0;
            lbCountdown1.Text = "1";
            // Grey (102, 102, 102) is the idle colour. OnCountdownTick reads these colours as its
            // countdown state, so all three digits must start grey.
            lbCountdown1.ForeColor = Color.FromArgb(102, 102, 102);
            //
            // lbCountdown2
            //
            lbCountdown2.AutoSize = true;
            lbCountdown2.Font = new System.Drawing.Font("Microsoft YaHei", 48F, FontStyle.Bold, GraphicsUnit.Pixel, ((byte)(0)));
            lbCountdown2.Location = new System.Drawing.Point(208, 143);
            lbCountdown2.Name = "lbCountdown2";
            lbCountdown2.Size = new System.Drawing.Size(58, 64);
            lbCountdown2.TabIndex = 0;
            lbCountdown2.Text = "2";
            lbCountdown2.ForeColor = Color.FromArgb(102, 102, 102);
            //
            // lbCountdown3
            //
            lbCountdown3.AutoSize = true;
            lbCountdown3.Font = new System.Drawing.Font("Microsoft YaHei", 48F, FontStyle.Bold, GraphicsUnit.Pixel, ((byte)(0)));
            lbCountdown3.Location = new System.Drawing.Point(128, 143);
            lbCountdown3.Name = "lbCountdown3";
            lbCountdown3.Size = new System.Drawing.Size(58, 64);
            lbCountdown3.TabIndex = 0;
            lbCountdown3.Text = "3";
            lbCountdown3.ForeColor = Color.FromArgb(102, 102, 102);
            //
            // plTake
            //
            plTake.BackColor = Color.Transparent;
            plTake.Controls.Add(ibTakeFinish);
            plTake.Location = new System.Drawing.Point(1, 345);
            plTake.Name = "plTake";
            plTake.Size = new System.Drawing.Size(450, 75);
            plTake.TabIndex = 1;
            plTake.Paint += new PaintEventHandler(OnTakePanelPaint);
            //
            // ibTakeFinish
            //
            ibTakeFinish.DialogResult = System.Windows.Forms.DialogResult.None;
            ibTakeFinish.NormalImage = global::DALMEVIA.PCSuit.Properties.Resources.large_button_normal;
            ibTakeFinish.DownImage = global::DALMEVIA.PCSuit.Properties.Resources.large_button_normal;
            ibTakeFinish.HoverImage = global::DALMEVIA.PCSuit.Properties.Resources.large_button_normal;
            ibTakeFinish.DisableImage = global::DALMEVIA.PCSuit.Properties.Resources.large_button_disable;
            ibTakeFinish.Font = new System.Drawing.Font("Microsoft YaHei", 20F, FontStyle.Bold, GraphicsUnit.Pixel);
            ibTakeFinish.Location = new System.Drawing.Point(129, 16);
            ibTakeFinish.Name = "ibTake";
            ibTakeFinish.Size = new Size(191, 41);
            ibTakeFinish.TabIndex = 1;
            ibTakeFinish.TabStop = false;
            ibTakeFinish.Text = "录完了";
            // 
            // flowLayoutPanelPreview
            // 
            flowLayoutPanelPreview = new FlowLayoutPanel();
            flowLayoutPanelPreview.AutoScroll = true;
            flowLayoutPanelPreview.BackColor = Color.Transparent;
            flowLayoutPanelPreview.Location = new System.Drawing.Point(1, 1);
            flowLayoutPanelPreview.Name = "flowLayoutPanelPreview";
            flowLayoutPanelPreview.Size = new System.Drawing.Size(450, plPreview.Height - 2);
            flowLayoutPanelPreview.TabIndex = 5;
            flowLayoutPanelPreview.Visible = false;
            plPreview.Controls.Add(flowLayoutPanelPreview);

            ibTakeFinish.Click += new EventHandler(OnRecordFinishClick);
        }

        /// <summary>
        /// panel2 录制时动态截图窗口
        /// </summary>
        private void StartRecord_SecondWindow()
        {
            // Starts the countdown: the mode choice and recording controls are hidden and the
            // three digits shown. This timer has no SynchronizingObject, so OnCountdownTick runs
            // on a thread-pool thread once a second. The handler stops the timer itself on the
            // fourth tick, and each call creates a new timer.
            ibRecord.Visible = false;
            lbRecord.Visible = false;
            ibCaputure.Visible = false;
            lbCapture.Visible = false;
            flowLayoutPanelPreview.Visible = false;
            plTake.Visible = false;
            lbRecording.Visible = false;
            lbRdNotify.Visible = false;
            lbCountdown1.Visible = true;
            lbCountdown2.Visible = true;
            lbCountdown3.Visible = true;
            System.Timers.Timer timer = new System.Timers.Timer();
            timer.Interval = 1000;
            timer.Elapsed += new System.Timers.ElapsedEventHandler(OnCountdownTick);
            timer.AutoReset = true;
            timer.Start();
        }
        /// <summary>
        /// path names the phone-shell image file. The constructor builds the frame with InitForm,
        /// then the mode-choice page, then places the live view pbView inside plPhoto at the size
        /// from parameter. The preview timer and the closing and wheel handlers are set up last.
        /// </summary>
        internal GifMakerForm(ScreenShotParameter parameter, string path)
        {
            pbView = new PictureBox();
            InitForm();
            mParameter = parameter;
            InitFirstPage();
            // Stretch makes each incoming frame fill the view at the size from parameter, whatever
            // the frame's own resolution.
            pbView.SizeMode = PictureBoxSizeMode.StretchImage;
            pbView.BackColor = Color.Black;
            pbView.Size = new Size(parameter.width, parameter.height);
            plPhoto.Controls.Add(pbView);
            plPhoto.BackgroundImageLayout = ImageLayout.None;
            // When both left and top are non-zero, the view sits at that offset over a shell image
            // loaded from path, and a load failure is only logged. Otherwise the view is centred
            // in the 236x436 plPhoto, so a 200x400 view lands at (18, 18).
            if (parameter.left != 0 && parameter.top != 0)
            {
                pbView.Location = new Point(parameter.left, parameter.top);
                try
                {
                    if (File.Exists(path))
                    {
                        mPhoneShapeImage = Image.FromFile(path);
                        // The background gets a clone, so mPhoneShapeImage stays a separate object
                        // that SaveGif can compose frames with.
                        plPhoto.BackgroundImage = (Image)mPhoneShapeImage.Clone();
                    }
                }
                catch (Exception ex)
                {
                    LogEx.ERROR("[GIFSHOT]", ex.Message);
                }
            }
            else
            {
                pbView.Location = new Point((plPhoto.Width - parameter.width) / 2, (plPhoto.Height - parameter.height) / 2);

            }
            this.panelCaption.DoubleClick += new EventHandler(OnCaptionDoubleClick);
            // 
            // mPerviewTimer
            // 
            mPerviewTimer = new System.Timers.Timer();
            mPerviewTimer.Interval = 500;
            // This moves Elapsed onto the form's thread, so OnPreviewTimerElapsed can set
            // pbView.Image directly.
            mPerviewTimer.SynchronizingObject = this;
            mPerviewTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnPreviewTimerElapsed);
            this.Closing += new System.ComponentModel.CancelEventHandler(GifMakerForm_Closing);
            MouseWheel += new MouseEventHandler(GifMakerForm_MouseWheel);
        }

        private void GifMakerForm_MouseWheel(object sender, MouseEventArgs e)
        {
            // 判断是否对预览区域
            if (flowLayoutPanelPreview != null)
            {
                // The form has no system border, so its client origin is its Location. Adding it
                // turns the event's client point into a screen point that can be compared with the
                // panel's screen rectangle.
                Point p = new Point(e.X + this.Location.X, e.Y + this.Location.Y);
                Rectangle r = flowLayoutPanelPreview.RectangleToScreen(flowLayoutPanelPreview.ClientRectangle);
                if (r.Contains(p))
                {
                    // Scrolls by the wheel delta. At a scroll value of 200, one notch up (Delta
                    // 120) sets the position to 80, and one notch down sets it to 320.
                    flowLayoutPanelPreview.AutoScrollPosition =
                    new
                    Point(0, flowLayoutPanelPreview.VerticalScroll.Value - e.Delta);
                }
            }

        }
        /// <summary>
        /// 获取动态截图速度
        /// </summary>
        /// <returns>间隔时间</returns>
        private int GetGifSpeed()
        {
            // Maps the speed buttons to milliseconds: 800 slow, 500 normal, 300 fast. The result
            // paces both the preview loop and the GIF frame delay. The settings page must already
            // exist, since the radio buttons are read here.
            if (stRbLowSpeed.Checked)
            {
                return 800;
            }
            if (stRbNormalSpeed.Checked)
            {
                return 500;
            }
            if (stRbFastSpeed.Checked)
            {
                return 300;
            }
            // Reached only when no speed is checked. Checking normal also raises OnSpeedChanged,
            // which restarts the preview timer at 500.
            stRbNormalSpeed.Checked = true;
            return 500;
        }
        /// <summary>
        /// 监听窗口关闭，销毁事件
        /// </summary>
        private void GifMakerForm_Closing(object sender, CancelEventArgs e)
        {
            // mOnClosing is set first, so RelayMsgToForm and the countdown stop delivering
            // messages; then the preview loop and frame reception are stopped.
            mOnClosing = true;
            mPerviewTimer.Stop();
            StopCapture();
        }

        /// <summary>
        /// 开始USB数据接收
        /// </summary>
        private void StartRecevice()
        {
            // isReceiving is set only when a subscriber exists. START_RECEIVE is then raised
            // synchronously on the calling thread.
            if (mHandler != null)
            {
                isReceiving = true;
                mHandler(this, new ScreenCallbackMessageEventArgs() { Operation = START_RECEIVE });
            }
        }
        /// <summary>
        /// 停止USB数据接收
        /// </summary>
        private void StopCapture()
        {
            if (mHandler != null)
            {
                // isReceiving is cleared before STOP_RECEIVE is raised, so frames that arrive
                // during or after the call are no longer appended in record mode.
                isReceiving = false;
                mHandler(this, new ScreenCallbackMessageEventArgs() { Operation = STOP_RECEIVE });
            }
        }

        /// <summary>
        /// 播放预览
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPreviewTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Runs on the UI thread: the timer's SynchronizingObject is the form. When the index
            // passes the end it wraps to 0 and loops; once the collection is empty the timer stops
            // itself and clears the view.
            if (mCurrentIndex < mImageCollection.Count)
            {
                // A frame that cannot be shown still advances the index, so a bad frame is skipped
                // rather than retried on every tick.
                try
                {
                    Image image;
                    lock (this)
                    {
                        image = mImageCollection[mCurrentIndex];
                        pbView.Image = image;
                    }
                    mCurrentIndex++;
                }
                catch (Exception)
                {
                    mCurrentIndex++;
                }
            }
            else
            {
                if (mImageCollection.Count == 0)
                {
                    pbView.Image = null;
                    mPerviewTimer.Stop();
                    return;
                }
                // With 3 frames, the ticks show indices 0, 1 and 2; the tick at index 3 only
                // resets to 0. The last frame therefore stays up for two intervals in each loop.
                mCurrentIndex = 0;
            }
        }

        private void TakePictures(bool isOut)
        {
            // Nothing happens if the dialog is dismissed. On OK, mIsCancel is reset, and the path
            // and shell choice go to the worker as a two-item list, path first.
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "GIF (*.gif)|*.gif";  //设置要选择的文件的类型
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                mIsCancel = false;
                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += new DoWorkEventHandler(Worker_DoWork);
                List<object> param = new List<object>();
                param.Add(saveFileDialog.FileName);
                param.Add(isOut);
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
                worker.RunWorkerAsync(param);

                // The worker is started before this modal box is shown. SaveGif (or Worker_DoWork,
                // when the save fails) closes it through GIF_SAVED, and ShowDialog blocks here until
                // that happens or the user cancels.
                msgBox = new GernelMsgBox("提示", "正在保存您制作的动态截图，请稍侯....");
                // Cancelling this box sets mIsCancel through OnSaveBoxClosed, which ends the
                // encoding loop early.
                msgBox.Closed += new EventHandler(OnSaveBoxClosed);
                msgBox.ShowDialog();
            }
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The share prompt and usage log are skipped when the user cancelled the progress box
            // or the save failed. The form closes either way.
            if (!mIsCancel && e.Result != null)
            {
                // e.Result is the saved file path set by Worker_DoWork. It becomes the Arg of
                // WEI_BO if the user answers Yes.
                GernelMsgBox msgbox = new GernelMsgBox("分享作品", "您制作的动态截图很漂亮，分享到新浪微博吧！", MessageBoxButtons.YesNo);
                msgbox.ShowDialog();
                //log
                GifMakerLog log = new GifMakerLog();
                // The log records the mode, whether the delete step was used (record mode only)
                // and whether sharing was chosen. It is serialized to JSON with Newtonsoft.Json
                // before being added to the user action log.
                if (mIsRecord)
                {
                    log.mode = GifMakerLog.GifMode.RECORD;
                    if (isFromDelete)
                    {
                        log.delete = 1;
                    }
                }
                else
                {
                    log.mode = GifMakerLog.GifMode.CAPTURE;
                }
                if (msgbox.Result == DialogResult.Yes)
                {
                    log.weibo = 1;
                    //分享到微博
                    if (mHandler != null)
                    {
                        mHandler(this, new ScreenCallbackMessageEventArgs() { Operation = WEI_BO, Arg = e.Result });
                    }
                }
                UserActionLog.GetInstance().AddLog(new DALMEVIA.PCSuit.UserLog.LogDataItem(log.GetClassName(), JsonConvert.SerializeObject(log)), false);
            }
            // Close raises Closing, which stops the preview loop and frame reception.
            Close();
        }
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread. param is the list built in TakePictures: index 0 is the
            // path and index 1 the shell flag.
            List<object> param = e.Argument as List<object>;
            if (param != null)
            {
                try
                {
                    // Any failure while encoding is logged and closes the progress box. e.Result is
                    // then left unset, so the completion handler skips the share and log steps.
                    SaveGif(param[0].ToString(), (bool)param[1]);
                    // A user cancel makes SaveGif return early without throwing, so the path is
                    // still stored. worker_RunWorkerCompleted then skips sharing because of
                    // mIsCancel.
                    e.Result = param[0];
                }
                catch (Exception exp)
                {
                    LogEx.ERROR("[GIFSHOT]", exp.Message);
                    RelayMsgToForm(new ScreenCallbackMessageEventArgs() { Operation = GIF_SAVED });
                }
            }
        }

        private void SaveGif(string path, bool isOut)
        {
            // Encodes mImageCollection into a GIF at path. Every frame is scaled to one size:
            // FIXED_HEIGH tall, with the width taken from the first frame, or from the first frame
            // composed with the shell when isOut is set. An empty collection throws at index 0,
            // and Worker_DoWork logs the error.
            int width = 0;
            // Without a shell image there is nothing to compose, so the shell option is dropped
            // whatever the caller asked for.
            if (mPhoneShapeImage == null)
            {
                isOut = false;
            }
            if (!isOut)
            {
                // Keeps the first frame's aspect ratio: a 720x1280 frame gives 360 * 720 / 1280 =
                // 202.5, truncated to a width of 202.
                width = (int)((FIXED_HEIGH * mImageCollection[0].Width) / (mImageCollection[0].Height * 1.0));
            }
            else
            {
                Image image = Model.ScreenShot.GetScreenShot(mImageCollection[0],  mParameter.top ,  mParameter.left,  mParameter.width ,  mParameter.height, true, mPhoneShapeImage, 0);
                width = (int)((FIXED_HEIGH * image.Width) / (image.Height * 1.0));
            }
            string outPath = path;
            AnimatedGifEncoder gif = new AnimatedGifEncoder();
            // A failed Start becomes an IOException carrying the path, so Worker_DoWork logs it
            // and closes the progress box.
            if (!gif.Start(outPath))
            {
                throw new IOException(outPath);
            }
            // The delay is the speed chosen on the settings page, the same value that paced the
            // preview loop.
            gif.SetDelay(GetGifSpeed());
            gif.SetRepeat(0);
            gif.SetQuality(1);
            foreach (Image item in mImageCollection)
            {
                // mIsCancel is set on the UI thread when the user cancels the progress box and is
                // checked before each frame. The early return skips both Finish and the GIF_SAVED
                // message, since the box is already closed.
                if (mIsCancel)
                {
                    return;
                }
                Image image;
                if (!isOut)
                {
                    image = PhotoMaker.CompressImage(item, width, FIXED_HEIGH, true);
                }
                else
                {
                    // With the shell, each frame is composed with mPhoneShapeImage at mParameter's
                    // rectangle before scaling, as the first frame was when the width was
                    // measured.
                    image = Model.ScreenShot.GetScreenShot(item, mParameter.top, mParameter.left, mParameter.width, mParameter.height, true, mPhoneShapeImage, 0);
                    image = PhotoMaker.CompressImage(image, width, FIXED_HEIGH, true);
                }
                gif.AddFrame(image);
            }
            if (!mIsCancel)
            {
                gif.Finish();
            }
            // Sent after the last frame to close the progress box, which releases the modal
            // ShowDialog in TakePictures.
            RelayMsgToForm(new ScreenCallbackMessageEventArgs() { Operation = GIF_SAVED });
        }
        /// <summary>
        /// 倒计时结束后显示正在录制的界面
        /// </summary>
        private void OnCountdownTick(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Uses the digit colours as its state: a black digit is the one currently highlighted,
            // and grey is idle. The checks run 1, 2, 3, so the highest highlighted digit wins; 4
            // means none is highlighted yet.
            int index = 4;
            if (lbCountdown1.ForeColor != Color.FromArgb(102, 102, 102))
            {
                index = 1;
            }
            if (lbCountdown2.ForeColor != Color.FromArgb(102, 102, 102))
            {
                index = 2;
            }
            if (lbCountdown3.ForeColor != Color.FromArgb(102, 102, 102))
            {
                index = 3;
            }
            // Starting from all grey, tick 1 highlights 3, tick 2 moves to 2 and tick 3 moves to
            // 1. Tick 4 sees 1, stops the timer and relays SHOW_RECORDING, about four seconds
            // after the countdown began.
            switch (index)
            {
                case 4:
                    lbCountdown3.ForeColor = Color.Black;
                    break;
                case 3:
                    {
                        lbCountdown2.ForeColor = Color.Black;
                        lbCountdown3.ForeColor = Color.FromArgb(102, 102, 102);
                        return;
                    }
                case 2:
                    {
                        lbCountdown1.ForeColor = Color.Black;
                        lbCountdown2.ForeColor = Color.FromArgb(102, 102, 102);
                        break;
                    }
                case 1:
                    {
                        // Stops the timer that raised this tick. If the form is closing, it leaves
                        // without relaying, so no recording starts on a closing form. Otherwise,
                        // resetting digit 1 to grey leaves all three idle for a later re-record
                        // countdown.
                        System.Timers.Timer time = sender as System.Timers.Timer;
                        if (time != null)
                        {
                            time.Stop();
                        }

                        if (mOnClosing)
                        {
                            break;
                        }
                        lbCountdown1.ForeColor = Color.FromArgb(102, 102, 102);
                        RelayMsgToForm(new ScreenCallbackMessageEventArgs() { Operation = SHOW_RECORDING });
                        break;
                    }
            }
        }

        #region ShowStatus
        private void BtnClose_MouseHover(object sender, EventArgs e)
        {
            // Shows the close button's hover image; the next two handlers switch to the pressed
            // and normal images.
            btnClose.BackgroundImage = global::DALMEVIA.PCSuit.Properties.Resources.close_02_Hover;
        }
        private void BtnClose_MouseDown(object sender, MouseEventArgs e)
        {
            btnClose.BackgroundImage = global::DALMEVIA.PCSuit.Properties.Resources.close_03_Down;
        }
        private void BtnClose_MouseLeave(object sender, EventArgs e)
        {
            btnClose.BackgroundImage = global::DALMEVIA.PCSuit.Properties.Resources.close_01_Normal;
        }
        private void BtnClose_Click(object sender, EventArgs e)
        {
            // Stops the preview loop before closing; Closing then also stops frame reception.
            mPerviewTimer.Stop();
            Close();
        }
        private void PanelCaption_MouseDown(object sender, MouseEventArgs e)
        {
            drag = true;
            // Remembers where in the caption the drag began, so that point stays under the cursor.
            start_point = new Point(e.X, e.Y);
        }
        private void PanelCaption_MouseMove(object sender, MouseEventArgs e)
        {
            if (drag)
            {
                // Converts the cursor to screen coordinates and subtracts the start offset. With a
                // start of (10, 5) and the cursor at screen (410, 205), the form moves to (400,
                // 200).
                Point pt = new Point(e.X, e.Y);
                Point screenP = PointToScreen(pt);
                Point p = new Point(screenP.X - start_point.X, screenP.Y - start_point.Y);
                Location = p;
            }
        }

        private void PanelCaption_MouseUp(object sender, MouseEventArgs e)
        {
            drag = false;
        }
        private GraphicsPath CreateRectPath(int r, Size s)
        {
            // Builds a closed rectangular path of size s at the origin; r takes no part in the
            // shape.
            Rectangle formRect = new Rectangle(new Point(0, 0), s);
            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(formRect);
            path.CloseFigure();
            return path;
        }
        /// <summary> 
        /// 清理所有正在使用的资源。 
        /// </summary> 
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param> 
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitForm()
        {
            // Builds the fixed frame: a 743x540 form with a 30-pixel caption holding the title,
            // the close button and the drag handlers. Below it, a main panel holds the live-view
            // panel plPhoto on the left, plPreview on the right for the mode pages, and the
            // preview button, which starts hidden and disabled.
            this.panelCaption = new System.Windows.Forms.Panel();
            this.btnClose = new System.Windows.Forms.PictureBox();
            this.lblCaption = new System.Windows.Forms.Label();
            this.panelMain = new System.Windows.Forms.Panel();
            this.plPreview = new System.Windows.Forms.Panel();
            this.ibPreview = new DALMEVIA.PCSuit.Components.ImageButton();
            this.plPhoto = new System.Windows.Forms.Panel();
            this.panelCaption.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnClose)).BeginInit();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ibPreview)).BeginInit();
            this.SuspendLayout();
            // 
            // panelCaption
            // 
            this.panelCaption.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.panelCaption.BackgroundImage = global::DALMEVIA.PCSuit.Properties.Resources.Dialog_BG_2;
            this.panelCaption.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelCaption.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelCaption.Controls.Add(this.btnClose);
            this.panelCaption.Controls.Add(this.lblCaption);
            this.panelCaption.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelCaption.Location = new System.Drawing.Point(0, 0);
            this.panelCaption.Margin = new System.Windows.Forms.Padding(1);
            this.panelCaption.Name = "panelCaption";
            this.panelCaption.Size = new System.Drawing.Size(743, 30);
            this.panelCaption.TabIndex = 0;
            this.panelCaption.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PanelCaption_MouseMove);
            this.panelCaption.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanelCaption_MouseDown);
            this.panelCaption.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PanelCaption_MouseUp);
            // 
            // btnClose
            // 
            this.btnClose.BackColor = System.Drawing.Color.Transparent;
            this.btnClose.BackgroundImage = global::DALMEVIA.PCSuit.Properties.Resources.close_01_Normal;
            this.btnClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnClose.Location = new System.Drawing.Point(700, 4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(31, 19);
            this.btnClose.TabIndex = 3;
            this.btnClose.TabStop = false;
            this.btnClose.MouseLeave += new System.EventHandler(this.BtnClose_MouseLeave);
            this.btnClose.Click += new System.EventHandler(this.BtnClose_Click);
            this.btnClose.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BtnClose_MouseDown);
            this.btnClose.MouseHover += new System.EventHandler(this.BtnClose_MouseHover);
            // 
            // lblCaption
            // 
            this.lblCaption.AutoSize = true;
            this.lblCaption.BackColor = System.Drawing.Color.Transparent;
            this.lblCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblCaption.ForeColor = System.Drawing.Color.Black;
            this.lblCaption.Location = new System.Drawing.Point(9, 4);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(91, 15);
            this.lblCaption.TabIndex = 0;
            this.lblCaption.Text = "云帆动态截图";
            // 
            // panelMain
            // 
            this.panelMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelMain.BackColor = System.Drawing.Color.White;
            this.panelMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelMain.Controls.Add(this.plPreview);
            this.panelMain.Controls.Add(this.ibPreview);
            this.panelMain.Controls.Add(this.plPhoto);
            this.panelMain.Location = new System.Drawing.Point(0, 27);
            this.panelMain.Margin = new System.Windows.Forms.Padding(1, 0, 1, 1);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(743, 513);
            this.panelMain.TabIndex = 1;
            // 
            // plPreview
            // 
            this.plPreview.BackColor = System.Drawing.Color.White;
            this.plPreview.Location = new System.Drawing.Point(268, 27);
            this.plPreview.Name = "plPreview";
            this.plPreview.Size = new System.Drawing.Size(452, 419);
            this.plPreview.TabIndex = 0;
            // 
            // ibPreview
            // 
            this.ibPreview.DialogResult = System.Windows.Forms.DialogResult.None;
            this.ibPreview.DisableImage = global::DALMEVIA.PCSuit.Properties.Resources.ButtonShort_Disable;
            this.ibPreview.DownImage = global::DALMEVIA.PCSuit.Properties.Resources.ButtonShort_active;
            this.ibPreview.Enabled = false;
            this.ibPreview.Font = new System.Drawing.Font("Microsoft YaHei", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.ibPreview.HoverImage = global::DALMEVIA.PCSuit.Properties.Resources.ButtonShort_hover;
            this.ibPreview.Location = new System.Drawing.Point(641, 462);
            this.ibPreview.Name = "ibPreview";
            this.ibPreview.NormalImage = global::DALMEVIA.PCSuit.Properties.Resources.ButtonShort_normal;
            this.ibPreview.Size = new System.Drawing.Size(64, 25);
            this.ibPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.ibPreview.TabIndex = 2;
            this.ibPreview.TabStop = false;
            this.ibPreview.Text = "预览";
            this.ibPreview.Visible = false;
            // 
            // plPhoto
            // 
            this.plPhoto.Location = new System.Drawing.Point(17, 18);
            this.plPhoto.Name = "plPhoto";
            this.plPhoto.Size = new System.Drawing.Size(236, 436);
            this.plPhoto.TabIndex = 1;
            // 
            // GifMakerForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(743, 540);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelCaption);
            // With no system border, the caption's mouse handlers move the form and btnClose
            // closes it.
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "GifMakerForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Dialog Form";
            this.panelCaption.ResumeLayout(false);
            this.panelCaption.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnClose)).EndInit();
            this.panelMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ibPreview)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region 第三方消息处理
        /// <summary>  
        /// 消息响应函数  
        /// </summary>  
        /// <param name="sender"></param>  
        /// <param name="e"></param>  
        public void OnMessage(object sender, ScreenCallbackMessageEventArgs e)
        {
            // Dispatches on Operation, on the UI thread whenever it is reached through
            // RelayMsgToForm. A null Operation with an Image in Arg is a live frame;
            // SHOW_RECORDING and GIF_SAVED come from this form's own countdown and save worker.
            // Any exception is logged rather than passed back to the sender.
            try
            {
                if (e.Operation == null)
                {
                    Image image = e.Arg as Image;
                    if (image != null)
                    {
                        // 录制图片
                        if (mIsRecord && isReceiving)
                        {
                            // Recording keeps the frame object itself. Reception must have been
                            // started by SHOW_RECORDING and not yet stopped.
                            mImageCollection.Add(image);
                        }
                        else if (ibTake != null && !ibTake.Enabled)
                        {
                            // In capture mode, the first frame after StartCApture_SecondWindow
                            // finds ibTake still disabled and switches to the live capture state.
                            StartCApturePanel();
                        }
                        // Every frame updates the live view, whether or not it is collected, and
                        // mCurrentImage gets a clone of it.
                        pbView.Image = image;
                        mCurrentImage = (Image)image.Clone();
                    }
                }
                else if (e.Operation == SHOW_RECORDING)
                {
                    // Reception starts only once the countdown has ended, so frames that arrive
                    // earlier are shown but not collected.
                    StartRecevice();
                    ShowRecordingPanel();
                }
                else if (e.Operation == GIF_SAVED && msgBox != null)
                {
                    // Closing the progress box ends the modal ShowDialog in TakePictures.
                    msgBox.Close();
                }
            }
            catch (Exception exp)
            {
                LogEx.EXCEPT("[ScreenShot]", exp.Message + exp.StackTrace);
            }
        }

        /// <summary>  
        /// 第三方调用此接口发送自定义消息到本窗口  
        /// </summary>  
        /// <param name="e"></param>  
        public void RelayMsgToForm(ScreenCallbackMessageEventArgs e)
        {
            // Entry point for frames and messages from any thread. Once Closing has started,
            // everything is dropped. Invoke is synchronous, so a calling thread such as the save
            // worker or the countdown timer waits until OnMessage has run on the UI thread.
            // Failures, including invoke errors, are logged here.
            try
            {
                if (mOnClosing)
                {
                    return;
                }
                if (this.InvokeRequired)
                {
                    EventHandler<ScreenCallbackMessageEventArgs> d = new EventHandler<ScreenCallbackMessageEventArgs>(OnMessage);
                    Invoke(d, new object[] { this, e });
                }
                else
                {
                    OnMessage(this, e);
                }
            }
            catch (Exception exp)
            {
                LogEx.ERROR("[Form]", exp.Message + exp.StackTrace);
            }
        }
        #endregion
    }
}
