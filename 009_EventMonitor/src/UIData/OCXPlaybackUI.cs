using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using EventMonitorCommon.Define;

namespace EventMonitor.UIData
{
    /// <summary>
    /// The data of an event playback (OCXPlayback's DataContext): the recorder it plays from, the
    /// event window and the position in it, and the play state the controls bind to.
    /// </summary>
    public class OCXPlaybackUI : INotifyPropertyChanged
    {
        private string m_PlaybackFail = "";
        private double m_Progress;
        private DateTime m_CurrentTime;
        private DateTime m_EndTime;
        private bool m_IsPlaying;

        public event PropertyChangedEventHandler PropertyChanged;

        public string IP { get; set; }
        public int Port { get; set; }
        public string Account { get; set; }
        public string Password { get; set; }
        public DateTime BeginTime { get; set; }
        public double PlayPercent { get; set; }
        public double DownloadPercent { get; set; }
        /// <summary>
        /// 0 forward, 1 rewind.
        /// </summary>
        public int Direction { get; set; }
        /// <summary>
        /// 0 to 4: speed1 to speed5.
        /// </summary>
        public int Speed { get; set; }

        public string PlaybackFail
        {
            get { return m_PlaybackFail; }
            set { Set(ref m_PlaybackFail, value); }
        }

        public double Progress
        {
            get { return m_Progress; }
            set { Set(ref m_Progress, value); }
        }

        public DateTime CurrentTime
        {
            get { return m_CurrentTime; }
            set { Set(ref m_CurrentTime, value); }
        }

        public DateTime EndTime
        {
            get { return m_EndTime; }
            set { Set(ref m_EndTime, value); }
        }

        public bool IsPlaying
        {
            get { return m_IsPlaying; }
            set { Set(ref m_IsPlaying, value); }
        }

        /// <summary>
        /// Takes the recorder's address and account from the event's live data.
        /// </summary>
        public void Copy(LiveData data)
        {
            IP = data.IP;
            Port = data.Port;
            Account = data.Account;
            Password = data.Password;
        }

        private void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
