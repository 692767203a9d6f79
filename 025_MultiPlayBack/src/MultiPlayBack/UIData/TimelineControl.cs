using System.Windows.Controls;

namespace MultiPlayBack.UIData
{
    /// <summary>
    /// The timeline shown for one playback entry (PlaybackData.Timeline).
    /// </summary>
    public class TimelineControl : UserControl
    {
    }
}
