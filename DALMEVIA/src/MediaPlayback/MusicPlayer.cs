/*
 * Wraps a Windows Media Player COM object to load, play, pause and stop one media file, and keeps
 * a MediaControlInfo copy (Mci) of its name, volume and state alongside it. The position and
 * volume setters do not touch the player directly. Each stores its value and restarts a Forms
 * timer, and the tick applies only the last value. A burst of slider moves therefore becomes one
 * seek after 500 ms or one volume change after 100 ms. If the player object cannot be created,
 * WindowsMediaPlayer stays null and the control methods return early.
 */
using System;
using System.Text;
using System.Windows.Forms;
using WMPLib;
using PositionDelegates;
 
namespace MediaPlayback
{
    class MusicPlayer
    {
        private readonly PositionChangedHandler mPoscallback;
        private readonly Timer mPositiontimer;
        private readonly Timer mVolumetimer;
        private int mPosition;
        internal enum State//播放器状态  
        {
            PLAYING = 1,  //正在播放  
            PUASE,   //暂停  
            STOP    //停止  
        }

        /// <summary>
        /// The timers are created before the try so the setters can still restart them if creating
        /// the COM player throws and the instance is left without a player.
        /// </summary>
        internal MusicPlayer(PositionChangedHandler positionCallback)
        {
            mPositiontimer = new Timer();
            mVolumetimer = new Timer();
            try
            {
                WindowsMediaPlayer = new WindowsMediaPlayerClass();
                mPoscallback = positionCallback;
                Mci.Mute = false;  //静音  
                Mci.Length = 0;      //获取指定媒体歌曲的时间（秒）  
                Mci.Volume2 = 0;      //音量  
                Mci.Balance = 0;      //指定音频的左右声道（0为左右声道的中部）  
                mPositiontimer.Tick += OnPositionTimerTick;
                mVolumetimer.Tick += OnVolumeTimerTick;
            }
            catch (System.Exception ex)
            {
                CoreUtils.Common.LogEx.WARN("[Music]", "MusicPlayer init failed " + ex.Message);
            }
        }

        /// <summary>
        /// The timer is stopped first so it acts as a one-shot. ApplyPosition then runs with
        /// whatever mPosition holds at that moment.
        /// </summary>
        private void OnPositionTimerTick(object sender, EventArgs e)
        {
            mPositiontimer.Stop();
            ApplyPosition(mPosition);
        }

        /// <summary>
        /// Reads the pending volume back from Mci.Volume2, where the Volume setter parked it.
        /// </summary>
        private void OnVolumeTimerTick(object sender, EventArgs e)
        {
            mVolumetimer.Stop();
            ApplyVolume(Mci.Volume2);
        }

        internal String FileName
        {
            get {return Mci.Name.ToString();}
            set
            {
                Mci.Name = new StringBuilder(value);
                if (WindowsMediaPlayer == null)
                {
                    return;
                }
                // autoStart is cleared before URL is assigned, so loading the file leaves it
                // stopped until Play is called.
                currentMedia = WindowsMediaPlayer.newMedia(value);
                WindowsMediaPlayer.settings.autoStart = false;
                WindowsMediaPlayer.URL = currentMedia.sourceURL;
                Mci.State = State.STOP;
            }
        }
        internal Int32 Duration { get { return (int)currentMedia.duration; } }
        internal Int32 CurrentPosition
        {
            get
            {
                if (WindowsMediaPlayer == null)
                {
                    return 0;
                }
                Mci.Pos = (Int32)WindowsMediaPlayer.currentPosition;
                return Mci.Pos;
            }
            // Each set restarts the 500 ms countdown, so only the value set last before a 500 ms
            // pause is applied.
            set
            {
                mPosition = value;
                mPositiontimer.Stop();
                mPositiontimer.Interval = 500;
                mPositiontimer.Start();
            }
        }

        /// <summary>
        /// Playback starts before the seek, so seeking a stopped or paused file also resumes it.
        /// The callback then reports the requested value, not the player's actual position.
        /// </summary>
        private void ApplyPosition(int value)
        {
            if (WindowsMediaPlayer == null)
            {
                return;
            }
            Play();
            WindowsMediaPlayer.currentPosition = (Double)value;
            if (mPoscallback != null)
            {
                mPoscallback(value);
            }
        }

        /// <summary>
        /// The getter reads the volume the player has applied, so during the 100 ms wait after a
        /// set it still reports the previous value.
        /// </summary>
        internal Int32 Volume
        {
            get
            {
                if (WindowsMediaPlayer == null)
                {
                    return 0;
                }
                return WindowsMediaPlayer.settings.volume;
            }
            set
            {
                Mci.Volume2 = value;
                mVolumetimer.Stop();
                mVolumetimer.Interval = 100;
                mVolumetimer.Start();
            }
        }

        private void ApplyVolume(int value)
        {
            if (WindowsMediaPlayer == null)
            {
                return;
            }
            WindowsMediaPlayer.settings.volume = value;
            Mci.Volume2 = value;
        }

        /// <summary>
        /// Returns 1 when there is no player and 0 once play was requested.
        /// </summary>
        internal int Play()
        {
            if (WindowsMediaPlayer == null)
            {
                return 1;
            }
            WindowsMediaPlayer.play();
            Mci.State = State.PLAYING;
            return 0;
        }

        internal void Stop()
        {
            if (WindowsMediaPlayer == null)
            {
                return;
            }
            WindowsMediaPlayer.stop();
            Mci.State = State.STOP;
        }

        internal void Pause()
        {
            if (WindowsMediaPlayer == null)
            {
                return;
            }
            WindowsMediaPlayer.pause();
            Mci.State = State.PUASE;
        }


        public WindowsMediaPlayerClass WindowsMediaPlayer;
        /// <summary>
        /// In-memory mirror of player settings. Volume2 holds the pending volume between the Volume
        /// setter and the timer tick.
        /// </summary>
        internal struct MediaControlInfo
        {
            public bool Mute;
            public int Length;
            public int Pos;
            public int Volume2;
            public int Balance;
            public StringBuilder Name;
            public State State;
        }

        private IWMPMedia currentMedia;
        MusicPlayer.MediaControlInfo Mci;
    }
}
