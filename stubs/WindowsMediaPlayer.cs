// Stand-in for the Windows Media Player ActiveX control (AxWMPLib.AxWindowsMediaPlayer and the
// WMPLib objects it hands out): a silent, plain Windows Forms Control that keeps what it was asked
// (file, volume, loop count, playing or not) readable. Only the members the game calls are declared.
using System.Windows.Forms;

namespace WMPLib
{
    /// <summary>The player's settings object.</summary>
    public class PlayerSettings
    {
        public bool autoStart { get; set; } = true;

        public int volume { get; set; } = 100;

        public int playCount { get; set; } = 1;
    }

    /// <summary>The player's transport controls; Playing tells whether play() was the last word.</summary>
    public class PlayerControls
    {
        internal PlayerControls(AxWMPLib.AxWindowsMediaPlayer player) { this.player = player; }

        private readonly AxWMPLib.AxWindowsMediaPlayer player;

        public bool Playing { get; internal set; }

        public void play() { Playing = !string.IsNullOrEmpty(player.URL); }

        public void stop() { Playing = false; }
    }
}

namespace AxWMPLib
{
    public class AxWindowsMediaPlayer : Control
    {
        private string url;

        public AxWindowsMediaPlayer() { Ctlcontrols = new WMPLib.PlayerControls(this); }

        public WMPLib.PlayerSettings settings { get; } = new WMPLib.PlayerSettings();

        public WMPLib.PlayerControls Ctlcontrols { get; }

        /// <summary>The file to play; null stops. With settings.autoStart a new file starts at once.</summary>
        public string URL
        {
            get => url;
            set
            {
                url = value;
                Ctlcontrols.Playing = settings.autoStart && !string.IsNullOrEmpty(value);
            }
        }

        public void EndInit() { }
    }
}
