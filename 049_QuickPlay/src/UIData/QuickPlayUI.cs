/*
 * Keeps the view state of the quick-play screen: the current mode, whether media controls and
 * backup are available, a status message and the collection of selected cameras. Mode,
 * IsMediaControl, IsCanBackup and Message raise PropertyChanged through Update on every set, while
 * SelectList and SelectEnable are plain properties.
 */
using System.ComponentModel;
using PlayBack.DB;
using System.Collections.ObjectModel;

namespace QuickPlay.UIData
{
    public class QuickPlayUI : INotifyPropertyChanged
    {
        bool m_IsMediaControl;
        bool m_IsCanBackup;
        string m_Message;
        EnumMode m_Mode;
        public QuickPlayUI()
        {
            // Set through the property, so Update runs, but no handler can be attached yet.
            Mode = EnumMode.Preview;
            m_IsMediaControl = false;
            // The collection raises its own change events when cameras are added or removed, even
            // though the SelectList property does not.
            SelectList = new ObservableCollection<CameraData>();
            SelectEnable = false;
            m_Message = "";
        }

        public enum EnumMode
        {
            Preview,
            Downlaod,
            Playback,
            OnlyDownloadPlayback,
            OnlyDownloadPlaybackWaitReplay,
            None
        }
        public EnumMode Mode
        {
            get { return m_Mode; }
            set { m_Mode = value; Update("Mode"); }
        }

        public bool IsMediaControl
        {
            get { return m_IsMediaControl; }
            set { m_IsMediaControl = value; Update("IsMediaControl"); }
        }

        public bool IsCanBackup
        {
            get { return m_IsCanBackup; }
            set { m_IsCanBackup = value; Update("IsCanBackup"); }
        }

        public string Message
        {
            get { return m_Message; }
            set { m_Message = value; Update("Message"); }
        }

        public ObservableCollection<CameraData> SelectList { get; set; }

        public bool SelectEnable { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when a handler is attached, passing the property name given
        /// by the setter.
        /// </summary>
        private void Update(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }


}
