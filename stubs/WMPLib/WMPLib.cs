// Stands in for the Windows Media Player COM interop (WMPLib.WindowsMediaPlayerClass, IWMPMedia,
// IWMPSettings) with the members the music player code uses. No sound is played: the object keeps the
// player state (URL, play/pause/stop state, position, volume); a media's duration is 0 (unknown).
namespace WMPLib
{
    public enum WMPPlayState
    {
        wmppsUndefined = 0,
        wmppsStopped = 1,
        wmppsPaused = 2,
        wmppsPlaying = 3
    }

    public interface IWMPMedia
    {
        string sourceURL { get; }
        double duration { get; }
    }

    public interface IWMPSettings
    {
        int volume { get; set; }
        bool autoStart { get; set; }
    }

    public class WindowsMediaPlayerClass
    {
        class Media : IWMPMedia
        {
            public string sourceURL { get; set; }
            public double duration { get { return 0; } }
        }

        class Settings : IWMPSettings
        {
            public int volume { get; set; }
            public bool autoStart { get; set; }
        }

        readonly Settings mSettings = new Settings { volume = 50, autoStart = true };
        string mUrl;

        public IWMPSettings settings
        {
            get { return mSettings; }
        }

        public WMPPlayState playState { get; private set; }

        public double currentPosition { get; set; }

        /// <summary>Setting a new URL loads that media at its start, playing when settings.autoStart is on (the default).</summary>
        public string URL
        {
            get { return mUrl; }
            set
            {
                mUrl = value;
                currentPosition = 0;
                playState = mSettings.autoStart ? WMPPlayState.wmppsPlaying : WMPPlayState.wmppsStopped;
            }
        }

        public IWMPMedia newMedia(string url)
        {
            return new Media { sourceURL = url };
        }

        public void play()
        {
            playState = WMPPlayState.wmppsPlaying;
        }

        public void pause()
        {
            playState = WMPPlayState.wmppsPaused;
        }

        public void stop()
        {
            currentPosition = 0;
            playState = WMPPlayState.wmppsStopped;
        }
    }
}
