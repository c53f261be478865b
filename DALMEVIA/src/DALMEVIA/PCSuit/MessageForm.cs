/*
 * Shows a borderless, always-on-top popup for incoming short messages. The popup keeps a list of
 * them, shows one at a time with previous and next links, and lets the user reply to or open the
 * shown sender's conversation. The first message added is displayed at once. Later ones make the
 * next link flash, driven by a timer whose ticks reach the UI thread through RelayMsgToForm and
 * ProcessMessage. A second timer closes the form on its own unless the user clicks or types in it.
 * After a reply succeeds or fails on the last message, that timer is restarted with a shorter
 * countdown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DALMEVIA.PCSuit.View;
using DALMEVIA.PCSuit.Properties;
using DALMEVIA.PCSuit.Components;
using Newtonsoft.Json;
using System.IO;
using System.Threading;
using System.Timers;
using CoreUtils.DeviceMgr.Utility;
using System.Drawing.Drawing2D;

namespace DALMEVIA.PCSuit
{
    public class MessageForm : Form
    {
        /// <summary>
        /// Signature of ProcessMessage, so that RelayMsgToForm can pass it to BeginInvoke when
        /// called from a timer thread.
        /// </summary>
        public delegate void SyncCallBack(string command, object obj);

        /// <summary>
        /// 消息状态
        /// sending 发送中
        /// failed 发送失败
        /// suceess 发送成功
        /// none 未初始状态
        /// </summary>
        public class MsgState
        {
            /// <summary>
            /// SwitchState compares its argument with these values, so callers should pass these
            /// constants. A string spelled any other way falls to the default case and changes
            /// nothing except showing the status label.
            /// </summary>
            public const string sending = "sending";
            public const string failed = "failed";
            public const string success = "suceess";
            public const string none = "none";
            
        }


        /// <summary>
        /// Commands understood by ProcessMessage. AUTOCLOSEELAPSED is the first auto-close interval
        /// in milliseconds. AddMessage and ProcessMessage compare the timer's interval with 12000
        /// to tell this first countdown from the 3000 ms one set by OutCounting.
        /// </summary>
        private const string COLORCHANGED = "color";
        private const string AUTOCLOSED = "autoclose";
        private const int AUTOCLOSEELAPSED = 12000;


        #region members

        /// <summary>
        /// Designer height of the content label, taken before any message is set. SetMessage grows
        /// the form by how far the label's height moves from this baseline.
        /// </summary>
        private int mContentHeight;
        private ToolTip _toopTipContent;
        /// <summary>
        /// Native handle of the tooltip, read once through reflection from a non-public property.
        /// OnContentMouseEnter sends a window message to it.
        /// </summary>
        private Object toolTipHandle;
        /// <summary>
        /// Flash state. changed counts finished flash cycles, changecount counts timer ticks within
        /// a cycle, and r, g, b hold the per-channel gap between the form background and the next
        /// link's colour.
        /// </summary>
        private int changed = 0;
        private int r = 0;
        private int g = 0;
        private int b = 0;
        System.Timers.Timer mColorTimer = null;
        System.Timers.Timer mAutoCloseTimer = null;
        private int changecount = 0;
        /// <summary>
        /// The getter reports the list size, or 0 before the list exists. The setter stores
        /// nothing: it only hides both navigation links below two messages and shows them
        /// otherwise.
        /// </summary>
        public int MsgCount
        {
            get
            {
                if (smslist != null)
                {
                    return smslist.Count;
                }
                return 0;
            }
            private set
            {
                if (2 > value)
                {
                    lkPreview.Visible = false;
                    lkNext.Visible = false;
                }
                else
                {
                    lkPreview.Visible = true;
                    lkNext.Visible = true;
                }
            }
        }

        private SmsDTO sendedMsg = null;
        /// <summary>
        /// short message collectiion
        /// </summary>
        private List<SmsDTO> smslist = null;
        private SmsDTO currentsms = null;
        

        /// <summary>
        /// indicate if the message tip is AutoClose type.
        /// </summary>
        public bool IsAutoClose = false;

        private int _index;
        /// <summary>
        /// Every assignment recomputes the navigation links' Enabled state from the list size. Code
        /// elsewhere therefore assigns currentindex to itself to refresh the links. With one
        /// message both are disabled; at index 0 only next is enabled; at the last index only
        /// previous is enabled.
        /// </summary>
        private int currentindex
        {
            get
            {
                return _index;
            }
            set
            {
                _index = value;
                if (1 == smslist.Count)
                {
                    lkPreview.Enabled = false;
                    lkNext.Enabled = false;
                }
                else if (value == 0)
                {
                    lkPreview.Enabled = false;
                    lkNext.Enabled = true;
                }
                else if (smslist.Count - 1 == value)
                {
                    lkNext.Enabled = false;
                    lkPreview.Enabled = true;
                }
                else
                {
                    lkNext.Enabled = true;
                    lkPreview.Enabled = true;
                }

            }
        }


        #endregion

        #region controls

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel headerpanel;
        private System.Windows.Forms.Label lbCaption;
        private System.Windows.Forms.PictureBox pbIcon;
        private System.Windows.Forms.Panel mainpanel;
        private System.Windows.Forms.Label lbtitle;
        private System.Windows.Forms.Label lbTime;
        private System.Windows.Forms.PictureBox pbAvatar;
        private System.Windows.Forms.Label lbContent;
        private DALMEVIA.PCSuit.Components.ImageButton ibReply;
        private DALMEVIA.PCSuit.Components.GTextBox gtbReply;
        private System.Windows.Forms.LinkLabel lkSeeAllMsg;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lbStatus;
        private System.Windows.Forms.LinkLabel lkNext;
        private System.Windows.Forms.LinkLabel lkPreview;
        private DALMEVIA.PCSuit.Components.ImageButton ibClose;

        #endregion

        /// <summary>
        /// InitializeComponent must run first because the next lines read designer sizes and
        /// colours. The r, g, b gaps are taken after BackColor is set to #F7F7F7, so the flash
        /// fades toward that colour. The auto-close timer is only configured here and starts in
        /// OnFormShown.
        /// </summary>
        public MessageForm()
        {
            InitializeComponent();
            mContentHeight = this.lbContent.Height;
            _toopTipContent = new ToolTip();
            // Reads the ToolTip's non-public Handle property through reflection; the boxed result
            // is cast back to IntPtr when used.
            toolTipHandle = typeof(ToolTip).InvokeMember("Handle",
                              System.Reflection.BindingFlags.Instance |
                               System.Reflection.BindingFlags.NonPublic |
                                         System.Reflection.BindingFlags.GetProperty,
                              null, _toopTipContent, null);
            RegisterDragDropSrc(this.headerpanel);
            RegisterDragDropSrc(this.pbIcon);
            RegisterDragDropSrc(this.lbCaption);
            this.BackColor = System.Drawing.ColorTranslator.FromHtml("#F7F7F7");
            this.lbTime.ForeColor = System.Drawing.ColorTranslator.FromHtml("#999999");
            this.ibReply.Enabled = false;
            this.lkPreview.Enabled = false;
            this.lkNext.Enabled = false;
             
            smslist = new List<SmsDTO>();
            this.gtbReply.TextChanged += OnTextChanged;
            this.lbContent.MouseEnter += OnContentMouseEnter;

            r = BackColor.R - lkNext.LinkColor.R;
            g = BackColor.G - lkNext.LinkColor.G;
            b = BackColor.B - lkNext.LinkColor.B;
            this.Shown += OnFormShown;
            mAutoCloseTimer = new System.Timers.Timer();
            mAutoCloseTimer.Interval = AUTOCLOSEELAPSED;
            mAutoCloseTimer.AutoReset = false;
            mAutoCloseTimer.Elapsed += OnAutoCloseTimerElapsed;
        }

        /// <summary>
        /// Runs on a timer thread, so closing goes through RelayMsgToForm instead of touching the
        /// form directly.
        /// </summary>
        private void OnAutoCloseTimerElapsed(object sender, ElapsedEventArgs e)
        {
            this.RelayMsgToForm(AUTOCLOSED, null);
        }

        /// <summary>
        /// Once visible, a mouse-down on any control or a key in the reply box counts as user
        /// interaction, and both handlers cancel the running auto-close countdown.
        /// </summary>
        private void OnFormShown(object sender, EventArgs e)
        {
            WireCancelEvent(this.Controls, true);
            this.gtbReply.KeyDown += OnReplyKeyDown;
            mAutoCloseTimer.Start();
        }

        /// <summary>
        /// Typing in the reply box stops the countdown and removes all of the cancel handlers, so
        /// only the first interaction has an effect.
        /// </summary>
        private void OnReplyKeyDown(object sender, KeyEventArgs e)
        {
            mAutoCloseTimer.Stop();
            WireCancelEvent(this.Controls, false);
            this.gtbReply.KeyDown -= OnReplyKeyDown;
        }
        /// <summary>
        /// Adds or removes OnControlMouseDown on every control in the collection. It descends only
        /// into Panel children, so controls nested in other container types are not reached.
        /// </summary>
        private void WireCancelEvent(Control.ControlCollection cotflg, bool act)
        {
            foreach (Control ctl in cotflg)
            {
                if (act)
                {
                    ctl.MouseDown += OnControlMouseDown;
                }
                else
                {
                    ctl.MouseDown -= OnControlMouseDown;
                }
                Control pl = ctl as Panel;
                if (pl != null)
                {
                    WireCancelEvent(pl.Controls,act);
                }
            }
           
        }

        private void OnControlMouseDown(object sender, MouseEventArgs e)
        {
            mAutoCloseTimer.Stop();
            WireCancelEvent(this.Controls, false);
            this.gtbReply.KeyDown -= OnReplyKeyDown;
        }

        /// <summary>
        /// Acts only while the last message is shown. It restarts auto-close as a 3000 ms countdown
        /// and rewires the cancel handlers. A value other than 12000 later makes ProcessMessage set
        /// IsAutoClose to false.
        /// </summary>
        private void OutCounting()
        {
            if (MsgCount - 1 == currentindex)
            {
                mAutoCloseTimer.Stop();
                mAutoCloseTimer.Interval = 3000;
                mAutoCloseTimer.AutoReset = false;
                WireCancelEvent(this.Controls, true);
                this.gtbReply.KeyDown += OnReplyKeyDown;
                mAutoCloseTimer.Start();
            }
        }

        /// <summary>
        /// On hover, sends a window message to the tooltip handle with 300 as its last argument.
        /// </summary>
        private void OnContentMouseEnter(object sender, EventArgs e)
        {
            IntPtr lw = (IntPtr)toolTipHandle;
            Win32Api.SendMessage(lw, 0x0400 + 24, 0, 300);
        }

        /// <summary>
        /// The reply button is usable only while the reply box holds text.
        /// </summary>
        private void OnTextChanged(object sender, EventArgs e)
        {
            if (this.gtbReply.Text == "")
            {
                this.ibReply.Enabled = false;
                return;
            }
            this.ibReply.Enabled = true;
        }

        /// <summary>
        /// Switches the main window to the SMS tab, asks the list view to select the current
        /// sender's address, then closes. currentsms is set only once AddMessage has shown a
        /// message.
        /// </summary>
        private void lkSeeAllMsg_Click(object sender, EventArgs e)
        {
            MainForm.Api.SwitchTab(CommonApi.Tabs.SMS);
            ViewFactory.SMSListView.ProcessRequest("selectnavitem", this.currentsms.address);
            Close();
        }

        /// <summary>
        /// add message into 
        /// </summary>
        /// <param name="sms"></param>
        public void AddMessage(SmsDTO sms)
        {
            if (smslist.Contains(sms))
            {
                return;
            }
            if (smslist.Count == 0)
            {
                #region setter text and phote;
                SetMessage(sms);
                _index = 0;
                #endregion
            }
            else if (mColorTimer == null)
            {

                mColorTimer = new System.Timers.Timer();
                mColorTimer.Interval = 50;
                mColorTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnColorTimerElapsed);
                mColorTimer.Start();
            }

            smslist.Add(sms);
            currentindex = currentindex;
            this.MsgCount = smslist.Count;
            // Stops the timer only when it holds the short post-reply countdown. For example, an
            // interval of 3000 gives 9000 > epsilon, so a new arrival cancels the 3000 ms close.
            // An interval of 12000 gives 0, so the first countdown keeps running.
            if (12000 - this.mAutoCloseTimer.Interval > double.Epsilon)
            {
                this.mAutoCloseTimer.Stop();
            }
        }

        /// <summary>
        /// Ticks every 50 ms; one cycle is 32 ticks. Ticks 1–9 each move the next link's colour a
        /// tenth of the gap toward the background, and tick 10 snaps it to the background. Ticks
        /// 16–24 step back from the background, and tick 32 restores the previous link's colour.
        /// For example, with link (0,102,204) and background (247,247,247), r is 247 and tick 1
        /// gives red 24. After two cycles the timer is stopped and cleared.
        /// </summary>
        private void OnColorTimerElapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                changecount += 1;
                if (changecount < 10)
                {
                    RelayMsgToForm(COLORCHANGED, Color.FromArgb((int)( lkNext.LinkColor.R + 1.0 * r / 10), (int)(lkNext.LinkColor.G + 1.0 * g / 10), (int)(lkNext.LinkColor.B + 1.0 * b / 10)));
                }
                else if (10 == changecount)
                {
                    RelayMsgToForm(COLORCHANGED, this.BackColor);
                }
                else if (changecount > 15)
                {
                    if (changecount < 25)
                    {
                        RelayMsgToForm(COLORCHANGED, Color.FromArgb((int)(this.BackColor.R - 1.0 * r * (changecount - 15) / 10), (int)(this.BackColor.G - 1.0 * g * (changecount - 15) / 10), (int)(this.BackColor.B - 1.0 * b * (changecount - 15) / 10)));
                    }
                    else if (changecount >= 32)
                    {
                        changed += 1;
                        RelayMsgToForm(COLORCHANGED, this.lkPreview.LinkColor);
                        changecount = 0;
                        if (2 == changed)
                        {
                            changed = 0;
                            mColorTimer.Stop();
                            mColorTimer = null;
                        }
                    }
                }

            }
            catch (Exception )
            {
                // On any failure the link colour is restored and flashing ends, so the link is not
                // left partly faded.
                RelayMsgToForm(COLORCHANGED, this.lkPreview.LinkColor);
                changed = 0;
                if (mColorTimer != null)
                {
                    mColorTimer.Stop();
                }
                mColorTimer = null;
                
            }
        }



        /// <summary>
        /// Displays one message and resizes the popup to fit it. The body is measured wrapped at
        /// the label's maximum width. If taller than the maximum height, the label is fixed at its
        /// maximum size with an ellipsis; otherwise it sizes itself. The tooltip always carries the
        /// full body.
        /// </summary>
        private void SetMessage(SmsDTO sms)
        {
            currentsms = sms;
            // A null name becomes a single space, giving for example " (10086)".
            string title = (sms.name ?? " ") + "(" + sms.address + ")";
            lbtitle.Text =title;
            if (sms.body == null)
            {
                lbContent.Text = "";
                _toopTipContent.SetToolTip(this.lbContent, "");
            }
            else
            {
                System.Drawing.Graphics g = this.lbContent.CreateGraphics();
                SizeF sizeF = g.MeasureString(sms.body, this.lbContent.Font, new SizeF(this.lbContent.MaximumSize.Width, int.MaxValue));
                if (sizeF.Height > lbContent.MaximumSize.Height)
                {
                    this.lbContent.AutoSize = false;
                    this.lbContent.Size = lbContent.MaximumSize;
                    this.lbContent.AutoEllipsis = true;
                }
                else
                {
                    this.lbContent.AutoSize = true;
                    this.lbContent.AutoEllipsis = false;
                }

                this.lbContent.Text = sms.body;
                int oldh = this.Height;
                // diff is the content label's growth over its designer height. The new form height
                // is the form's minimum height plus diff.
                int diff = lbContent.Height - mContentHeight;
                if (this.Height != base.MinimumSize.Height + diff)
                {
                    this.mainpanel.Height = mainpanel.MinimumSize.Height + diff;
                    this.mainpanel.Location = new System.Drawing.Point(0, this.headerpanel.Height);
                    // Moves the top edge by the change in height so that the bottom edge stays
                    // where it was. For example, with a minimum height of 181 and diff 34, a
                    // 181-high form becomes 215 high and moves 34 pixels up.
                    this.SetDesktopBounds(this.Location.X, this.Location.Y + oldh - (base.MinimumSize.Height + diff), this.Width, base.MinimumSize.Height + diff);
                    this.Refresh();
                }
                _toopTipContent.SetToolTip(this.lbContent, sms.body);
            }
            lbTime.Text =sms.time.ToString("HH:mm");
            // The avatar is loaded from the photo path. A missing file, or a file that cannot be
            // read as a bitmap, shows the built-in avatar instead.
            if (File.Exists(sms.photo))
            {
                try
                {
                    Bitmap avatar = new Bitmap(sms.photo);
                    this.pbAvatar.Image = avatar;
                }
                catch (Exception)
                {
                    this.pbAvatar.Image = Properties.Resources.avatar;
                }
                
            }
            else
            {
                this.pbAvatar.Image = Properties.Resources.avatar;
            }
            
        }


        /// <summary>
        /// Marks the message read and remembers it in sendedMsg, so the next navigation removes it
        /// from the list. It then sends the reply text to the single sender address as JSON. The
        /// sending state disables navigation until something outside this form calls SwitchState
        /// with the outcome.
        /// </summary>
        private void ibReply_Click(object sender, EventArgs e)
        {
            SetReadSmsState();
            sendedMsg = this.currentsms;
            ViewFactory.SMSListView.SendSms(JsonConvert.SerializeObject(new SmsSender()
            {
                content = gtbReply.Text,
                numbers = new List<string>() { currentsms.address }
            }));
            SwitchState("sending");
        }

        /// <summary>
        /// Sends a readsms request with a one-element JSON list holding the id. The read flag keeps
        /// later calls for the same message from sending the request again.
        /// </summary>
        private void SetReadSmsState()
        {
            if (!currentsms.read)
            {
                ViewFactory.SMSListView.ProcessRequest("readsms", JsonConvert.SerializeObject(new List<string>() { currentsms.id }));
                currentsms.read = true;
            }
        }

        /// <summary>
        /// Removing the replied message first does not change which message is previous, because
        /// removal only shifts later items. For example, with [A,B,C], B replied at index 1:
        /// removal gives [A,C], and index 0 shows A.
        /// </summary>
        private void lkPreview_Click(object sender, EventArgs e)
        {
            SetReadSmsState();
            if (currentindex == 0)
            {
                return;
            }
            if (sendedMsg != null)
            {
              
                smslist.Remove(sendedMsg);
                sendedMsg = null;
                this.MsgCount = smslist.Count;
            }
            currentsms = smslist[currentindex = currentindex - 1];
            SetMessage(currentsms);
            SwitchState("none");
        }

        /// <summary>
        /// The end-of-list check runs before the replied message is removed. Clicking next also
        /// ends any flash and restores the link colour.
        /// </summary>
        private void lkNext_Click(object sender, EventArgs e)
        {
            SetReadSmsState();
            if (smslist.Count - 1 == currentindex)
            {
                return;
            }
            if (mColorTimer != null)
            {
                mColorTimer.Stop();
                mColorTimer = null;
                this.lkNext.LinkColor = this.lkPreview.LinkColor;
                changed = 0;
                changecount = 0;
            }
            if (sendedMsg != null)
            {
                
                smslist.Remove(sendedMsg);
                sendedMsg = null;
                // Removal shifts the following message into the current slot. Stepping the index
                // back keeps the +1 below pointing at it. For example, with [A,B,C], B replied at
                // index 1: removal gives [A,C], index 0, then index 1 shows C.
                currentindex -= 1;
                this.MsgCount = smslist.Count;
            }
            currentsms = smslist[currentindex = currentindex + 1];
            SetMessage(currentsms);
            SwitchState("none");
        }

        /// <summary>
        /// The status label is made visible first and hidden again only for none. Failed and
        /// success reassign currentindex to re-enable the links that sending disabled, then call
        /// OutCounting.
        /// </summary>
        public void SwitchState(string state)
        {
            this.lbStatus.Visible = true;
            switch (state)
            {
                case MsgState.sending:
                    this.ibReply.Visible = false;
                    this.lbStatus.Text = "正在发送...";
                    lkPreview.Enabled = false;
                    lkNext.Enabled = false;
                    break;
                case MsgState.none:
                    this.lbStatus.Visible = false;
                    this.ibReply.Visible = true;
                    this.lbStatus.Text = "";
                    break;
                case MsgState.failed:
                    this.ibReply.Visible = false;
                    this.lbStatus.Text = "发送失败！";
                    currentindex = currentindex;
                    OutCounting();
                    break;
                case MsgState.success:
                    this.ibReply.Visible = false;
                    this.lbStatus.Text = "发送成功！";
                    currentindex = currentindex;
                    OutCounting();
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Runs ProcessMessage on the UI thread. From another thread it queues the call with
        /// BeginInvoke; otherwise it calls it directly. A disposed form is skipped, and any
        /// exception is caught and ignored.
        /// </summary>
        public void RelayMsgToForm(string command, Object obj)
        {
            try
            {
                if (this == null)
                {
                    return;
                }
                if (this.IsDisposed)
                {
                    return;
                }
                if (this.InvokeRequired)
                {
                    SyncCallBack callback = new SyncCallBack(ProcessMessage);
                    this.BeginInvoke(callback, command, obj);
                }

                else
                {
                    ProcessMessage(command, obj);
                }
            }
            catch (Exception )
            { }
            
        }

        /// <summary>
        /// COLORCHANGED expects obj to be a Color. AUTOCLOSED sets IsAutoClose to true only while
        /// the timer still holds the 12000 ms interval, and to false after the 3000 ms post-reply
        /// countdown, before closing.
        /// </summary>
        private void ProcessMessage(string command, object obj)
        {
            switch (command)
            {
              
                case COLORCHANGED:
                    this.lkNext.LinkColor = (System.Drawing.Color)obj;
                    break;
                case AUTOCLOSED:
                    if (12000 - this.mAutoCloseTimer.Interval < double.Epsilon)
                    {
                        IsAutoClose = true;
                    }
                    else
                    {
                        IsAutoClose = false;
                    }
                    this.Close();
                    break;
                default:
                    break;
            }
        }

        #region drag form

        /// <summary>
        /// Drag state for moving the borderless form by its header. start_point is the cursor
        /// position inside the pressed control at mouse-down.
        /// </summary>
        bool drag = false;
        Point start_point = new Point(0, 0);

        private void RegisterDragDropSrc(Control control)
        {
            control.MouseDown += new MouseEventHandler(mouse_down);
            control.MouseMove += new MouseEventHandler(mouse_move);
            control.MouseUp += new MouseEventHandler(mouse_up);
        }


        #region drag configure

        private void mouse_down(object sender, MouseEventArgs e)
        {
            drag = true;
            start_point = new Point(e.X, e.Y);
        }

        /// <summary>
        /// The new form location is the cursor's screen point minus the offset recorded at
        /// mouse-down, keeping the grab point under the cursor.
        /// </summary>
        private void mouse_move(object sender, MouseEventArgs e)
        {
            if (drag)
            {
                Point cursorPoint = new Point(e.X, e.Y);
                Point screenPoint = this.PointToScreen(cursorPoint);
                Point newLocation = new Point(screenPoint.X - start_point.X, screenPoint.Y - start_point.Y);
                Location = newLocation;

            }
        }

        private void mouse_up(object sender, MouseEventArgs e)
        {
            drag = false;
        }

        #endregion
        #endregion

        /// <summary>
        /// Closing marks the shown message as read first.
        /// </summary>
        private void ibClose_Click(object sender, EventArgs e)
        {
            SetReadSmsState();
            this.Close();
        }



        #region draw Shade
        /// <summary>
        /// Draws a 2-pixel grey border along the same rounded outline that SetWindowRegion clips
        /// to.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            GraphicsPath path = GetRoundedRectanglePath(10);
            e.Graphics.DrawPath(new Pen(ColorTranslator.FromHtml("#999"), 2), path);

        }

        /// <summary>
        /// Clips the window to a rounded rectangle with corners of size 10.
        /// </summary>
        public void SetWindowRegion()
        {
            GraphicsPath FormPath;

            FormPath = new GraphicsPath();
            FormPath = GetRoundedRectanglePath(10);
            this.Region = new Region(FormPath);
        }


        /// <summary>
        /// radius is passed as both the width and the height of each corner arc's bounding box. The
        /// four arcs and four straight lines trace the form's full client size, clockwise from the
        /// top-left corner.
        /// </summary>
        private GraphicsPath GetRoundedRectanglePath(int radius)
        {
            // This function makes the rounded corners

            Rectangle rect = new Rectangle(new Point(0, 0), new Size(this.Width, this.Height));
            GraphicsPath roundedRect = new GraphicsPath();
            roundedRect.AddArc(rect.X, rect.Y, radius, radius, 180, 90);
            roundedRect.AddLine(rect.X + radius, rect.Y, rect.Right - radius, rect.Y);
            roundedRect.AddArc(rect.X + rect.Width - radius, rect.Y, radius, radius, 270, 90);
            roundedRect.AddLine(rect.Right, rect.Y, rect.Right, rect.Y + rect.Height);
            roundedRect.AddArc(rect.X + rect.Width - radius, rect.Y + rect.Height - radius, radius, radius, 0, 90);
            roundedRect.AddLine(rect.Right, rect.Bottom, rect.X + radius, rect.Bottom);
            roundedRect.AddArc(rect.X, rect.Bottom - radius, radius, radius, 90, 90);
            roundedRect.AddLine(rect.X, rect.Bottom - radius, rect.X, rect.Y + radius);
            roundedRect.CloseFigure();

            return roundedRect;
        }

        /// <summary>
        /// Rebuilds the region on every resize, for example after SetMessage grows the form, so the
        /// rounded clip matches the new size.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            this.Region = null;
            SetWindowRegion();
        }

        #endregion

        /// <summary>
        /// Disposes designer components before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region designer

        /// <summary>
        /// Designer layout. The header height of 24 plus the main panel height of 157 gives the
        /// form minimum height of 181 that SetMessage uses as its base. The content label's maximum
        /// size of 226x71 is the limit that SetMessage measures against.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageForm));
            this.headerpanel = new System.Windows.Forms.Panel();
            this.ibClose = new DALMEVIA.PCSuit.Components.ImageButton();
            this.lbCaption = new System.Windows.Forms.Label();
            this.pbIcon = new System.Windows.Forms.PictureBox();
            this.mainpanel = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ibReply = new DALMEVIA.PCSuit.Components.ImageButton();
            this.gtbReply = new DALMEVIA.PCSuit.Components.GTextBox();
            this.lbStatus = new System.Windows.Forms.Label();
            this.lkNext = new System.Windows.Forms.LinkLabel();
            this.lkPreview = new System.Windows.Forms.LinkLabel();
            this.lkSeeAllMsg = new System.Windows.Forms.LinkLabel();
            this.lbContent = new System.Windows.Forms.Label();
            this.lbTime = new System.Windows.Forms.Label();
            this.pbAvatar = new System.Windows.Forms.PictureBox();
            this.lbtitle = new System.Windows.Forms.Label();
            this.headerpanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ibClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).BeginInit();
            this.mainpanel.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ibReply)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbAvatar)).BeginInit();
            this.SuspendLayout();
            // 
            // headerpanel
            // 
            this.headerpanel.BackColor = System.Drawing.Color.Transparent;
            this.headerpanel.Controls.Add(this.ibClose);
            this.headerpanel.Controls.Add(this.lbCaption);
            this.headerpanel.Controls.Add(this.pbIcon);
            this.headerpanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.headerpanel.Location = new System.Drawing.Point(0, 0);
            this.headerpanel.Margin = new System.Windows.Forms.Padding(0);
            this.headerpanel.Name = "headerpanel";
            this.headerpanel.Size = new System.Drawing.Size(300, 24);
            this.headerpanel.TabIndex = 0;
            // 
            // ibClose
            // 
            this.ibClose.DialogResult = System.Windows.Forms.DialogResult.None;
            this.ibClose.DisableImage = null;
            this.ibClose.DownImage = null;
            this.ibClose.HoverImage = Properties.Resources.close_hover1;
            this.ibClose.Location = new System.Drawing.Point(253, 1);
            this.ibClose.Name = "ibClose";
            this.ibClose.NormalImage = Properties.Resources.close_normal;
            this.ibClose.Size = new System.Drawing.Size(33, 18);
            this.ibClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.ibClose.TabIndex = 2;
            this.ibClose.TabStop = false;
            this.ibClose.Click += new System.EventHandler(this.ibClose_Click);
            // 
            // lbCaption
            // 
            this.lbCaption.AutoSize = true;
            this.lbCaption.Font = new System.Drawing.Font("Microsoft YaHei", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lbCaption.Location = new System.Drawing.Point(26, 4);
            this.lbCaption.Margin = new System.Windows.Forms.Padding(0);
            this.lbCaption.Name = "lbCaption";
            this.lbCaption.Size = new System.Drawing.Size(56, 17);
            this.lbCaption.TabIndex = 1;
            this.lbCaption.Text = "短信提醒";
            // 
            // pbIcon
            // 
            this.pbIcon.Image = Properties.Resources.small_icon;
            this.pbIcon.Location = new System.Drawing.Point(4, 2);
            this.pbIcon.Margin = new System.Windows.Forms.Padding(0);
            this.pbIcon.Name = "pbIcon";
            this.pbIcon.Size = new System.Drawing.Size(20, 20);
            this.pbIcon.TabIndex = 1;
            this.pbIcon.TabStop = false;
            // 
            // mainpanel
            // 
            this.mainpanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mainpanel.BackColor = System.Drawing.Color.Transparent;
            this.mainpanel.Controls.Add(this.panel1);
            this.mainpanel.Controls.Add(this.lbContent);
            this.mainpanel.Controls.Add(this.lbTime);
            this.mainpanel.Controls.Add(this.pbAvatar);
            this.mainpanel.Controls.Add(this.lbtitle);
            this.mainpanel.Location = new System.Drawing.Point(0, 24);
            this.mainpanel.Margin = new System.Windows.Forms.Padding(0);
            this.mainpanel.MinimumSize = new System.Drawing.Size(300, 157);
            this.mainpanel.Name = "mainpanel";
            this.mainpanel.Size = new System.Drawing.Size(300, 157);
            this.mainpanel.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.ibReply);
            this.panel1.Controls.Add(this.gtbReply);
            this.panel1.Controls.Add(this.lbStatus);
            this.panel1.Controls.Add(this.lkNext);
            this.panel1.Controls.Add(this.lkPreview);
            this.panel1.Controls.Add(this.lkSeeAllMsg);
            this.panel1.Location = new System.Drawing.Point(0, 54);
            this.panel1.MinimumSize = new System.Drawing.Size(300, 102);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(300, 102);
            this.panel1.TabIndex = 7;
            // 
            // ibReply
            // 
            this.ibReply.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ibReply.DialogResult = System.Windows.Forms.DialogResult.None;
            this.ibReply.DisableImage = Properties.Resources.ButtonShort_Disable;
            this.ibReply.DownImage = Properties.Resources.ButtonShort_active;
            this.ibReply.Font = new System.Drawing.Font("Microsoft YaHei", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.ibReply.HoverImage = Properties.Resources.ButtonShort_hover;
            this.ibReply.Location = new System.Drawing.Point(220, 64);
            this.ibReply.Name = "ibReply";
            this.ibReply.NormalImage = Properties.Resources.ButtonShort_normal;
            this.ibReply.Size = new System.Drawing.Size(64, 25);
            this.ibReply.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.ibReply.TabIndex = 5;
            this.ibReply.TabStop = false;
            this.ibReply.Text = "回复";
            this.ibReply.Click += new System.EventHandler(this.ibReply_Click);
            // 
            // gtbReply
            // 
            this.gtbReply.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gtbReply.BackColor = System.Drawing.Color.White;
            this.gtbReply.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gtbReply.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.gtbReply.Location = new System.Drawing.Point(15, 9);
            this.gtbReply.Multiline = true;
            this.gtbReply.Name = "gtbReply";
            this.gtbReply.Size = new System.Drawing.Size(270, 43);
            this.gtbReply.TabIndex = 4;
            // 
            // lbStatus
            // 
            this.lbStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lbStatus.AutoSize = true;
            this.lbStatus.Font = new System.Drawing.Font("Microsoft YaHei", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lbStatus.Location = new System.Drawing.Point(223, 68);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(65, 17);
            this.lbStatus.TabIndex = 7;
            this.lbStatus.Text = "正在发送...";
            this.lbStatus.Visible = false;
            // 
            // lkNext
            // 
            this.lkNext.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lkNext.AutoSize = true;
            this.lkNext.DisabledLinkColor = System.Drawing.Color.FromArgb(0, 102, 204);
            this.lkNext.Font = new System.Drawing.Font("Microsoft YaHei", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lkNext.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.lkNext.LinkColor = System.Drawing.Color.FromArgb(0, 102, 204);
            this.lkNext.Location = new System.Drawing.Point(63, 68);
            this.lkNext.Name = "lkNext";
            this.lkNext.Size = new System.Drawing.Size(44, 17);
            this.lkNext.TabIndex = 6;
            this.lkNext.TabStop = true;
            this.lkNext.Text = "下一条";
            this.lkNext.VisitedLinkColor = System.Drawing.Color.FromArgb(0, 102, 204);
            this.lkNext.Click += new System.EventHandler(this.lkNext_Click);
            // 
            // lkPreview
            // 
            this.lkPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lkPreview.AutoSize = true;
            this.lkPreview.DisabledLinkColor = System.Drawing.Color.FromArgb(0, 102, 204);
            this.lkPreview.Font = new System.Drawing.Font("Microsoft YaHei", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lkPreview.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.lkPreview.LinkColor = System.Drawing.Color.FromArgb(0, 102, 204);
            this.lkPreview.Location = new System.Drawing.Point(13, 68);
            this.lkPreview.Name = "lkPreview";
            this.lkPreview.Size = new System.Drawing.Size(44, 17);
            this.lkPreview.TabIndex = 6;
            this.lkPreview.TabStop = true;
            this.lkPreview.Text = "上一条";
            this.lkPreview.VisitedLinkColor = System.Drawing.Color.FromArgb(0, 102, 204);
            this.lkPreview.Click += new System.EventHandler(this.lkPreview_Click);
            // 
            // lkSeeAllMsg
            // 
            this.lkSeeAllMsg.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lkSeeAllMsg.AutoSize = true;
            this.lkSeeAllMsg.DisabledLinkColor = System.Drawing.Color.FromArgb(0, 102, 204);
            this.lkSeeAllMsg.Font = new System.Drawing.Font("Microsoft YaHei", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lkSeeAllMsg.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.lkSeeAllMsg.LinkColor = System.Drawing.Color.FromArgb(0, 102, 204);
            this.lkSeeAllMsg.Location = new System.Drawing.Point(133, 68);
            this.lkSeeAllMsg.Name = "lkSeeAllMsg";
            this.lkSeeAllMsg.Size = new System.Drawing.Size(80, 17);
            this.lkSeeAllMsg.TabIndex = 6;
            this.lkSeeAllMsg.TabStop = true;
            this.lkSeeAllMsg.Text = "查看来往短信";
            this.lkSeeAllMsg.VisitedLinkColor = System.Drawing.Color.FromArgb(0, 102, 204);
            this.lkSeeAllMsg.Click += new System.EventHandler(this.lkSeeAllMsg_Click);
            // 
            // lbContent
            // 
            this.lbContent.AutoEllipsis = true;
            this.lbContent.AutoSize = true;
            this.lbContent.Font = new System.Drawing.Font("Microsoft YaHei", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lbContent.Location = new System.Drawing.Point(62, 36);
            this.lbContent.MaximumSize = new System.Drawing.Size(226, 71);
            this.lbContent.Name = "lbContent";
            this.lbContent.Size = new System.Drawing.Size(51, 17);
            this.lbContent.TabIndex = 3;
            this.lbContent.Text = "content";
            // 
            // lbTime
            // 
            this.lbTime.AutoSize = true;
            this.lbTime.Font = new System.Drawing.Font("Microsoft YaHei", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lbTime.Location = new System.Drawing.Point(249, 12);
            this.lbTime.Name = "lbTime";
            this.lbTime.Size = new System.Drawing.Size(39, 17);
            this.lbTime.TabIndex = 2;
            this.lbTime.Text = "20:20";
            // 
            // pbAvatar
            // 
            this.pbAvatar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pbAvatar.Location = new System.Drawing.Point(15, 12);
            this.pbAvatar.Margin = new System.Windows.Forms.Padding(0);
            this.pbAvatar.Name = "pbAvatar";
            this.pbAvatar.Size = new System.Drawing.Size(36, 36);
            this.pbAvatar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbAvatar.TabIndex = 1;
            this.pbAvatar.TabStop = false;
            // 
            // lbtitle
            // 
            this.lbtitle.AutoEllipsis = true;
            this.lbtitle.Font = new System.Drawing.Font("Microsoft YaHei", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.lbtitle.Location = new System.Drawing.Point(63, 12);
            this.lbtitle.Margin = new System.Windows.Forms.Padding(0);
            this.lbtitle.Name = "lbtitle";
            this.lbtitle.Size = new System.Drawing.Size(183, 23);
            this.lbtitle.TabIndex = 0;
            this.lbtitle.Text = "联系人 (+8613800000000)";
            // 
            // MessageForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(300, 181);
            this.Controls.Add(this.mainpanel);
            this.Controls.Add(this.headerpanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(300, 181);
            this.Name = "MessageForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "短息提醒";
            this.TopMost = true;
            this.headerpanel.ResumeLayout(false);
            this.headerpanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ibClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).EndInit();
            this.mainpanel.ResumeLayout(false);
            this.mainpanel.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ibReply)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbAvatar)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
