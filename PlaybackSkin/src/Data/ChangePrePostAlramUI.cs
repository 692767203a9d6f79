using System;
using System.ComponentModel;

namespace PlaybackSkin.Data
{
    /// <summary>
    /// Data of the change-play-time dialog: the new window from PreTime to PostTime around a
    /// moment. It starts 10 seconds before and 20 seconds after that moment, the suite's default
    /// pre- and post-alarm times.
    /// </summary>
    public class ChangePrePostAlramUI : INotifyPropertyChanged
    {
        private DateTime m_PreTime;
        private DateTime m_PostTime;

        public ChangePrePostAlramUI(DateTime time)
        {
            m_PreTime = time.AddSeconds(-10);
            m_PostTime = time.AddSeconds(20);
        }

        /// <summary>Start of the new play window.</summary>
        public DateTime PreTime
        {
            get { return m_PreTime; }
            set { m_PreTime = value; Update("PreTime"); }
        }

        /// <summary>End of the new play window.</summary>
        public DateTime PostTime
        {
            get { return m_PostTime; }
            set { m_PostTime = value; Update("PostTime"); }
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        private void Update(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion
    }
}
