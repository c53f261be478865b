/*
 * Wraps a Windows Media Player object to load a file, play, pause, stop, seek and set volume. The
 * position and volume setters only store the value and restart a one-shot timer, and the Tick
 * handler stops the timer and applies the last stored value. Rapid changes therefore collapse into
 * one call after 500 or 100 ms of quiet. Each player operation returns early when creating the
 * player failed and wmp stayed null.
 */
namespace Music.Playback {
	using WMPLib;
	using System.Windows.Forms;
	using CoreUtils.Common;
	using System;
	using System.Text;

	internal class MusicPlayer {

		internal struct MediaInfo {
			public bool Mute;
			public int Length;
			public int Pos;
			public int Volume2;
			public int Balance;
			public StringBuilder Name;
			public State State;
		}

		internal enum State {
			PLAYING = 0x1,
			PUASE = 0x2,
			STOP = 0x3
		}

		private readonly PositionDelegates.PositionChangedHandler mPoscallback;
		private readonly Timer mPositiontimer;
		private readonly Timer mVolumetimer;
		private int mPosition;

		private IWMPMedia currentMedia;
		private MediaInfo Mci;

		public WindowsMediaPlayerClass wmp = null;

		/// <summary>
		/// Timers are created before the try, so the setters can still use them if creating the
		/// player throws.
		/// </summary>
		internal MusicPlayer(PositionDelegates.PositionChangedHandler positionCallback) {
			mPositiontimer = new Timer();
			mVolumetimer = new Timer();
			try {
				wmp = new WindowsMediaPlayerClass();
				mPoscallback = positionCallback;
				Mci.Mute = false;
				Mci.Length = 0;
				Mci.Volume2 = 0;
				Mci.Balance = 0;

				mPositiontimer.Tick += Positiontimer_Tick;
				mVolumetimer.Tick += Volumetimer_Tick;

			} catch(Exception ex) {
				LogEx.WARN("[Music]", "MusicPlayer init failed " + ex.Message);
			}
		}

		private void Positiontimer_Tick(object sender, EventArgs e) {
			mPositiontimer.Stop();
			_SetCurrentPosition(mPosition);
		}

		private void Volumetimer_Tick(object sender, EventArgs e) {
			mVolumetimer.Stop();
			_SetCurrentVolume(Mci.Volume2);
		}

		internal string FileName {
			get {
				if(Mci.Name == null) return null;

				return Mci.Name.ToString();
			}
			set {
				if(wmp == null) return;

				// Builds a media object so Duration can read its length, then points the player at
				// its source URL.
				currentMedia = wmp.newMedia(value);
				wmp.URL = currentMedia.sourceURL;
				Mci.Name = new StringBuilder(value);
				Mci.State = State.STOP;
			}
		}

		internal int Duration {
			get {
				if(currentMedia == null) return 0;

				return (int)(currentMedia.duration);
			}
		}

		internal int CurrentPosition {
			get {
				if(wmp == null) return 0;

				Mci.Pos = (int)(wmp.currentPosition);
				return Mci.Pos;
			}
			set {
				// Example: setting 10 and then 20 within 500 ms restarts the timer, so only 20 is
				// applied.
				mPosition = value;
				mPositiontimer.Stop();
				mPositiontimer.Interval = 500;
				mPositiontimer.Start();
			}
		}

		private void _SetCurrentPosition(int pos) {
			if(wmp == null) return;

			// Seeking also starts playback, and the callback gets the requested position, not one
			// read back from the player.
			Play();
			wmp.currentPosition = pos;

			if(mPoscallback != null)
				mPoscallback(pos);
		}

		internal int Volume {
			get {
				if(wmp == null) return 0;

				return wmp.settings.volume;
			}
			set {
				Mci.Volume2 = value;
				mVolumetimer.Stop();
				mVolumetimer.Interval = 100;
				mVolumetimer.Start();
			}
		}

		private void _SetCurrentVolume(int vol) {
			if(wmp == null) return;

			wmp.settings.volume = vol;
			Mci.Volume2 = vol;
		}

		/// <summary>
		/// Returns 1 when no player exists, otherwise 0 after starting playback.
		/// </summary>
		internal int Play() {
			if(wmp == null) return 1;

			wmp.play();
			Mci.State = State.PLAYING;
			return 0;
		}

		internal void Stop() {
			if(wmp == null) return;

			wmp.stop();
			Mci.State = State.STOP;
		}

		internal void Pause() {
			if(wmp == null) return;

			wmp.pause();
			Mci.State = State.PUASE;
		}

	}
}
