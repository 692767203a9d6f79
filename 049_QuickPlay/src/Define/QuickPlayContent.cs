/*
 * Holds the settings and live state of one quick-play item: the device address and login, the time
 * range to fetch, local save paths and file names, and download and playback progress. Properties
 * that a view may watch keep their value in a backing field and call Updat after each write, which
 * raises PropertyChanged with that property's name. The remaining auto-properties change without
 * notification. The constructor fills in defaults, including a save folder under the application
 * base directory and a PlayTime taken from the current clock through ToUTCTime.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;


namespace QuickPlay.Define
{
    //Define the object of quickplay
    public class QuickPlayContent : INotifyPropertyChanged
    {
        int m_DownloadPercent = 0;
        int m_PlayPercent = 0;
        bool m_IsDownload = false;
        bool m_IsClientPlay = false;
        bool m_Is2AVI = false;
        string m_DeviceName;
        DateTime m_PlayTime;
        long m_DownloadTick = 0;
        bool m_ShowZoom = true;
        double m_OnlyDownloadProgress = 0;
        /// <summary>
        /// Start and end of the requested range; the constructor leaves both at DateTime.MinValue
        /// until their setters are called.
        /// </summary>
        DateTime m_StartTime;
        DateTime m_EndTime;

        public int Deiveid { get; set; }

        public QuickPlayContent()
        {
            // The trailing backslash lets a file name be appended straight onto Savepath.
            Savepath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "QuickPlayFolder\\";
            HDDNum = 255;
            m_DownloadPercent = 0;
            Mode = ContentMode.None;
            m_Is2AVI = m_IsClientPlay = false;
            // Chained assignment: Direction and Speed get the int 0, which is then widened to the
            // double progress field.
            m_OnlyDownloadProgress = Speed = Direction = 0;
            m_ShowZoom = true;
            // Writes the field rather than the property, so no PropertyChanged is raised here; no
            // handler could be attached yet anyway.
            m_PlayTime = ToUTCTime(DateTime.Now);
            FileName = FileName1 = FileName2 = FileName_AVI = "";
            
        }
        

        /// <summary>
        /// Converts to UTC and then adds back the local UTC offset, so the result shows the same
        /// clock reading as the input while its Kind is Utc. At UTC+8, 10:00 local becomes 02:00
        /// UTC, and adding 8 hours gives 10:00 tagged as UTC.
        /// </summary>
        private DateTime ToUTCTime(DateTime datetime)
        {
            TimeZone localzone = TimeZone.CurrentTimeZone;
            //1 Converts the given local time to Coordinated universal time (UTC).
            DateTime utc = datetime.ToUniversalTime();

            //2, Returns the Coordinated Universal Time (UTC) offerset for the specified time.
            TimeSpan utcoffset = localzone.GetUtcOffset(datetime);

            //3, use the posted time(the current time) add the Coordinated Universal Time (UTC) offerset for the specified time
            return utc + utcoffset;
        }

        public bool ShowZoom
        {
            get { return m_ShowZoom; }
            set { m_ShowZoom = value; Updat("ShowZoom"); }
        }

        public string FileName_AVI { get; set; }

        public int Speed { get; set; }

        public int Direction { get; set; }

        public ContentMode Mode { get; set; }

        
        public string IP { get; set; }

        public int Port { get; set; }

        public int Channel { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public DateTime StartTime
        {
            get { return m_StartTime; }
            set { m_StartTime = value; Updat("StartTime"); }
        }

        public DateTime EndTime
        {
            get { return m_EndTime; }
            set { m_EndTime = value; Updat("EndTime"); }
        }

        public string Savepath { get; set; }

        public string FileName { get; set; }

        public string FileName1 { get; set; }

        public string FileName2 { get; set; }

        public int DownloadPlayPercent { get; set; }

        public string DBSavePath { get; set; }

        public string SnapPath { get; set; }

        public double OnlyDownload { get; set; }

        public double OnlyDownloadProgress
        {
            get { return m_OnlyDownloadProgress; }
            set { m_OnlyDownloadProgress = value; Updat("OnlyDownloadProgress"); }
        }

        public bool IsClientPlay
        {
            get { return m_IsClientPlay; }
            set { m_IsClientPlay = value; Updat("IsClientPlay"); }
        }

        public bool IsDownload
        {
            get { return m_IsDownload; }
            set { m_IsDownload = value; Updat("IsDownload"); }
        }

        public int HDDNum { get; set; }

        public int DownloadPercent
        {
            get { return m_DownloadPercent; }
            set { m_DownloadPercent = value; Updat("DownloadPercent"); }
        }

        public int PlayPercent
        {
            get { return m_PlayPercent; }
            set { m_PlayPercent = value;Updat("PlayPercent"); }
        }

        public string DeviceName
        {
            get { return m_DeviceName; }
            set { m_DeviceName = value; Updat("DeviceName"); }
        }

        public long DownloadBeginTick { get; set; }

        public bool Is2AVI
        {
            get { return m_Is2AVI; }
            set { m_Is2AVI = value; Updat("Is2AVI"); }
        }

        
        public DateTime PlayTime
        {
            get { return m_PlayTime; }
            set { m_PlayTime = value; Updat("PlayTime"); }
        }

        public long DownloadTick
        {
            get { return m_DownloadTick; }
            set { m_DownloadTick = value; Updat("DownloadTick"); }
        }

        /// <summary>
        /// States an item can be in; within this class only None is ever assigned, in the
        /// constructor.
        /// </summary>
        public enum ContentMode
        {
            None,
            Downloading,
            DownloadOK_Play,
            DownloadOK,
            ClientPlaying,

        }

        /// <summary>
        /// Builds a one-line summary of the connection and the time range. Times use the fixed
        /// pattern yyyy/MM/dd HH:mm:ss with the invariant culture, so the text does not change with
        /// regional settings. A null IP or DeviceName leaves the value after its label empty.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("IP:" + IP);
            sb.Append(" Port:" + Port);
            sb.Append(" Channel:" + Channel);
            sb.Append(" DeviceName:" + DeviceName);
            sb.Append(" Savepath:" + Savepath);
            sb.Append(" StartTime:" + StartTime.ToString("yyyy/MM/dd HH:mm:ss",DateTimeFormatInfo.InvariantInfo));
            sb.Append(" EndTime:" + EndTime.ToString("yyyy/MM/dd HH:mm:ss",DateTimeFormatInfo.InvariantInfo));
            return sb.ToString();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given name only when at least one handler is attached;
        /// the name must match the property's name for bindings to refresh.
        /// </summary>
        private void Updat(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
