/*
 * Holds the bindable state of a playback timeline view: visible time bounds and cursor, event
 * search filters, busy flags, download progress, alarm margins, cameras, bookmarks, and the days
 * or months that have data. Scalar setters raise PropertyChanged so bound controls refresh. The
 * observable collections notify on content changes, but replacing them through their setters
 * raises nothing. The two HasDataList properties are the reverse: replacing the list notifies,
 * while editing it does not.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using PlayBack.Define;
using PlayBack.DB;


namespace PlayBack.UIData
{
    public class TimelineUI : INotifyPropertyChanged
    {
        bool m_IsEnableBookmark;
        bool m_IsSearch_Motion;
        bool m_IsSearch_Alarm;
        bool m_IsSearch_Manual;
        bool m_IsBusyUI;
        bool m_IsBusyUI_SearchEvent;
        DateTime m_CurrentTime;
        DateTime m_MinTime;
        DateTime m_MaxTime;
        double m_Download;
        string m_DownloadChannelName;
        int m_PreAlaram;
        int m_PostAlaram;
        bool m_IsAVC2AVI;
        /// <summary>
        /// These are plain lists, so adding or removing dates raises nothing. Bound views only
        /// refresh when a whole new list is assigned through HasDataList_Day or HasDataList_Month.
        /// </summary>
        List<DateTime> m_HasDataList_Day;
        List<DateTime> m_HasDataList_Month;
        public DateTime LastRecordTime { get; set; }
        public TimelineUI()
        {
            // LastRecordTime starts at DateTime.MinValue and never notifies.
            LastRecordTime = DateTime.MinValue;
            m_HasDataList_Day = new List<DateTime>();
            m_HasDataList_Month = new List<DateTime>();
            SelectChannelList = new ObservableCollection<CameraData>();
            IsNVR = m_IsBusyUI = false;
            m_IsBusyUI_SearchEvent = false;
            m_CurrentTime = DateTime.Now;
            // Nothing here keeps CurrentTime within MinTime and MaxTime; each setter stores any
            // value it is given.
            m_MaxTime = new DateTime(2022, 1, 1);
            m_MinTime = new DateTime(2006, 11, 1);
            // All three event-type search filters start enabled.
            m_IsSearch_Alarm = true;
            m_IsSearch_Manual = true;
            m_IsSearch_Motion = true;
            CameraList = new ObservableCollection<CameraData>();
            BookmarkList = new ObservableCollection<Bookmarkdata>();
            // The alarm margins default to 20 after and 10 before, and their setters accept any
            // int.
            m_PostAlaram = 20;
            m_PreAlaram = 10;
            m_Download = 0;
        }

        public List<DateTime> HasDataList_Day { get { return m_HasDataList_Day; } set { m_HasDataList_Day = value; Update("HasDataList_Day"); } }
        public List<DateTime> HasDataList_Month { get { return m_HasDataList_Month; } set { m_HasDataList_Month = value; Update("HasDataList_Month"); } }
        public ObservableCollection<Bookmarkdata> BookmarkList { get; set; }
        public ObservableCollection<CameraData> SelectChannelList { get; set; }
        public bool IsEnableBookmark { get { return m_IsEnableBookmark; } set { m_IsEnableBookmark = value; Update("IsEnableBookmark"); } }
        /// <summary>
        /// Unlike the other setters, IsAVC2AVI notifies only when the value actually changes, so
        /// assigning the same value twice raises one event.
        /// </summary>
        public bool IsAVC2AVI { get { return m_IsAVC2AVI; } set { if (m_IsAVC2AVI != value) { m_IsAVC2AVI = value; Update("IsAVC2AVI"); } } }
        /// <summary>
        /// The string passed to Update matches the spelling PostAlram exactly. The property name
        /// and this literal must change together, or listeners stop seeing updates.
        /// </summary>
        public int PostAlram { get { return m_PostAlaram; } set { m_PostAlaram = value; Update("PostAlram"); } }
        public int PreAlarm { get { return m_PreAlaram; } set { m_PreAlaram = value; Update("PreAlarm"); } }
        public bool IsBusyUI_SearchEvent { get { return m_IsBusyUI_SearchEvent; } set { m_IsBusyUI_SearchEvent = value; Update("IsBusyUI_SearchEvent"); } }
        public bool IsBusyUI { get { return m_IsBusyUI; } set { m_IsBusyUI = value; Update("IsBusyUI"); } }
        public DateTime MinTime { get { return m_MinTime; } set { m_MinTime = value; Update("MinTime"); } }
        public DateTime MaxTime { get { return m_MaxTime; } set { m_MaxTime = value; Update("MaxTime"); } }
        public double Download { get { return m_Download; } set { m_Download = value; Update("Download"); } }
        public string DownloadChannelName { get { return m_DownloadChannelName; } set { m_DownloadChannelName = value; Update("DownloadChannelName"); } }
        public DateTime CurrentTime { get { return m_CurrentTime; } set { m_CurrentTime = value; Update("CurrentTime"); } }
        public ObservableCollection<CameraData> CameraList { get; set; }
        public bool IsSearch_Motion { get { return m_IsSearch_Motion; } set { m_IsSearch_Motion = value; Update("IsSearch_Motion"); } }
        public bool IsSearch_Alarm { get { return m_IsSearch_Alarm; } set { m_IsSearch_Alarm = value; Update("IsSearch_Alarm"); } }
        public bool IsSearch_Manual { get { return m_IsSearch_Manual; } set { m_IsSearch_Manual = value; Update("IsSearch_Manual"); } }
        /// <summary>
        /// IsNVR and IsDVR start false and are plain auto-properties, so changing either raises no
        /// notification.
        /// </summary>
        public bool IsNVR { get; set; }
        public bool IsDVR { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        void Update(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }

}
