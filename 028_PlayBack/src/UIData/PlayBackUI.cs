/*
 * A bindable view-model holding the playback view's mode, a load flag and a start/end time range.
 * Each property setter stores the value and then raises PropertyChanged with that property's name.
 * The event fires even when the new value equals the old one. The constructor writes the load flag
 * directly, so constructing the object raises no event.
 */
using System.ComponentModel;
namespace PlayBack.UIData
{
    public class PlayBackUI : INotifyPropertyChanged
    {
        /// <summary>
        /// None is the last value. An unset Mode field is QuickPlay, the first value, not None.
        /// </summary>
        public enum EnumMode
        {
            QuickPlay,
            Backup,
            Backuping,
            RemotePlayBack,
            ClientPlayback,
            ClientPlaybackAVI,
            None,
        };

        EnumMode m_Mode;
        public EnumMode Mode
        {
            get
            {
                return m_Mode;
            }
            set
            {
                m_Mode = value;
                Update("Mode");
            }
        }

        bool m_IsLoad;
        public bool IsLoad
        {
            get
            {
                return m_IsLoad;
            }
            set
            {
                m_IsLoad = value;
                Update("IsLoad");
            }
        }

        System.DateTime m_StartTime;
        public System.DateTime StartTime
        {
            get
            {
                return m_StartTime;
            }
            set
            {
                m_StartTime = value;
                Update("StartTime");
            }
        }

        System.DateTime m_EndTime;
        public System.DateTime EndTime
        {
            get
            {
                return m_EndTime;
            }
            set
            {
                m_EndTime = value;
                Update("EndTime");
            }
        }

        /// <summary>
        /// Assigning the field instead of IsLoad avoids raising PropertyChanged while the object is
        /// being constructed.
        /// </summary>
        public PlayBackUI()
        {
            m_IsLoad = false;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The name passed in must match the property name exactly, or bindings to that property
        /// will not refresh.
        /// </summary>
        void Update(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
