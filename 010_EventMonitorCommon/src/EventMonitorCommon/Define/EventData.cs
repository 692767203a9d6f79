using System;
using System.ComponentModel;

namespace EventMonitorCommon.Define
{
    /// <summary>
    /// One event of the event monitor: a row of av_status_log, with the live data of its camera
    /// and its place on the map. AlarmColor and SnapshotPath change while the event is listed, so
    /// they notify. AlarmColor holds a WPF Brush and EventTypeImage an ImageSource; both are typed
    /// object, so the event also loads where WPF does not (the database code runs without it).
    /// </summary>
    public class EventData : INotifyPropertyChanged
    {
        private object m_AlarmColor;
        private string m_SnapshotPath;

        public EventData()
        {
            Live = new LiveData();
            PreviewLive = new PreviewLiveData();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The row of the event in av_status_log.</summary>
        public long Rowid { get; set; }
        public DateTime EventTime { get; set; }
        /// <summary>When the event was logged; the list ages events by it.</summary>
        public DateTime DBTime { get; set; }
        public int DeviceID { get; set; }
        public string DeviceName { get; set; }
        public int EventTypeID { get; set; }
        public object EventTypeImage { get; set; }
        public string Language { get; set; }
        public LiveData Live { get; set; }
        public PreviewLiveData PreviewLive { get; set; }
        public string VideoDecoderOpenType { get; set; }
        public AreaData Area { get; set; }
        public FloorData Floor { get; set; }
        public BuildingData Building { get; set; }

        public object AlarmColor
        {
            get { return m_AlarmColor; }
            set { m_AlarmColor = value; Notify("AlarmColor"); }
        }

        public string SnapshotPath
        {
            get { return m_SnapshotPath; }
            set { m_SnapshotPath = value; Notify("SnapshotPath"); }
        }

        public override string ToString()
        {
            return Rowid + " " + DeviceID + " " + DeviceName + " " + DBTime.ToString("yyyy/MM/dd HH:mm:ss");
        }

        private void Notify(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// One tile of the video-decoder live grid: its label and the event it shows.
    /// </summary>
    public class MultiEventData
    {
        public string Label { get; set; }
        public EventData Data { get; set; }
    }
}
