using System.Collections.ObjectModel;
using EventMonitor.MultiLanguages;
using EventMonitorCommon.Define;

namespace EventMonitor.UIData
{
    /// <summary>
    /// The data of the event monitor (UserControl1's DataContext): the event list, the tiles of
    /// the video-decoder live grid, the language, and the live and playback times in seconds.
    /// </summary>
    public class EventMonitorUI
    {
        public EventMonitorUI()
        {
            EventList = new ObservableCollection<EventData>();
            MultiList = new ObservableCollection<MultiEventData>();
            Language = Languages.English;
            PlaybackPrev = -10;
            PlaybackNext = 30;
        }

        public ObservableCollection<EventData> EventList { get; private set; }
        public ObservableCollection<MultiEventData> MultiList { get; private set; }
        public string Language { get; set; }
        public int LiveKeep { get; set; }
        /// <summary>
        /// Start of an event's playback, added to its time (negative: before the event).
        /// </summary>
        public int PlaybackPrev { get; set; }
        /// <summary>
        /// End of an event's playback, added to its time.
        /// </summary>
        public int PlaybackNext { get; set; }
    }
}
