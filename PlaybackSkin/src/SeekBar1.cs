using System.Windows.Controls;

namespace PlaybackSkin
{
    /// <summary>
    /// The seek bar of the playback screens. Callers only tell it apart from other senders, so
    /// that a press on it starts no window drag.
    /// </summary>
    public class SeekBar1 : Slider
    {
    }
}
