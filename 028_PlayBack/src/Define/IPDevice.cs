/*
 * Observable state objects for playback: a quick-play download job that splits a chosen time range
 * into per-event download files, device connection records with backup and log variants, client
 * playback state for a local file, and bookmarks. Most classes raise PropertyChanged from selected
 * setters so bound views refresh, while plain auto-properties in the same classes change silently.
 * QuickPlayContent is filled by AddDownloadData and updated through its progress and mode
 * properties while a job runs. End resets that state and leaves the job's time range, paths and
 * download list in place.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace PlayBack.Define
{
    public class QuickPlayContent : INotifyPropertyChanged
    {
        /// <summary>
        /// Stages of a quick-play job. The constructor and End both put Mode at None, and nothing
        /// in this class moves it to any other value.
        /// </summary>
        public enum ContentMode
        {
            None,
            Downloading,
            DownloadOK_Play,
            DownloadOK,
            ClientPlaying
        };

        public QuickPlayContent()
        {
            // Savepath is the application base directory plus a folder name ending in a backslash,
            // so file names are appended to it directly. Thumbnailpath adds no trailing separator.
            Savepath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "QuickPlayFolder_Playback\\";
            Thumbnailpath = Savepath + "Thumbnail";
            HDDNum = 255;
            m_DownloadPercent = 0;
            Mode = ContentMode.None;
            m_Is2AVI = m_IsClientPlay = false;
            Speed = Direction = 0;
            IsSeek = false;
            // DownloadList starts empty. AddDownloadData appends without clearing, so a reused
            // instance accumulates entries from every call.
            DownloadList = new List<DownloadData>();
        }
        public List<DownloadData> DownloadList { get; set; }
        /// <summary>
        /// Turns timeline events into download entries covering start to end. The first entry's
        /// start is clipped to start and the last entry's end to end, while interior entries keep
        /// their event's own bounds. With one event both ends are clipped; with an empty list only
        /// StartTime and EndTime change.
        /// </summary>
        public void AddDownloadData(List<TimelineLibrary.TimelineEvent> data, DateTime start, DateTime end, string devicename = "", string avifolder = "")
        {
            StartTime = start;
            EndTime = end;
            for (int i = 0; i < data.Count; i++)
            {
                var dd = new DownloadData();
                dd.Channel = data[i].Channel;
                dd.IP = data[i].IP;
                dd.Port = data[i].Port;
                // For events A, B and C, the entries run from start to A.EndDate, from B.StartDate
                // to B.EndDate, and from C.StartDate to end.
                if (i == 0)
                    dd.Start = start;
                else
                    dd.Start = data[i].StartDate;
                if (i == data.Count - 1)
                    dd.End = end;
                else
                    dd.End = data[i].EndDate;
                // The device name, when given, prefixes only the .avi name. The .avc, .grp and
                // .idx names are just the entry's start stamp plus the channel padded to two
                // digits, so channel 3 yields a name ending in _03 and channel 12 one ending in
                // _12.
                string tempname = ""; if (!string.IsNullOrEmpty(devicename)) tempname = devicename + "_";
                // Timestamps use the invariant culture so file names do not vary with the
                // machine's locale.
                var savename_avi = tempname + dd.Start.ToString("yyyyMMdd_HHmmss", System.Globalization.DateTimeFormatInfo.InvariantInfo) + "_" + dd.Channel.ToString("d2");
                var savename = dd.Start.ToString("yyyyMMdd_HHmmss", System.Globalization.DateTimeFormatInfo.InvariantInfo) + "_" + dd.Channel.ToString("d2");
                var savepath = Savepath + savename;
                dd.FileName_avc = savepath + ".avc";
                dd.FileName_grp = savepath + ".grp";
                dd.FileName_idx = savepath + ".idx";
                savepath = Savepath + savename_avi;
                // avifolder is concatenated directly with the name, so it must end with a path
                // separator. When it is empty, the .avi goes into Savepath beside the other files.
                if (string.IsNullOrEmpty(avifolder))
                    dd.FileName_avi = savepath + ".avi";
                else
                    dd.FileName_avi = avifolder + savename_avi + ".avi";
                DownloadList.Add(dd);
            }
        }
        /// <summary>
        /// Speed, Direction, Mode and the other auto-properties raise no PropertyChanged. Only the
        /// properties backed by m_ fields call Updat.
        /// </summary>
        public int Speed { get; set; }
        public int Direction { get; set; }
        public ContentMode Mode { get; set; }
        public string IP { get; set; }
        public int Port { get; set; }
        public int Channel { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public DateTime StartTime { get { return m_StartTime; } set { m_StartTime = value; Updat("StartTime"); } }
        public DateTime EndTime { get { return m_EndTime; } set { m_EndTime = value; Updat("EndTime"); } }
        public string Savepath { get; set; }
        public string Thumbnailpath { get; set; }

        public string FileName_avi { get; set; }
        public string FileName_avc { get; set; }
        public string FileName_idx { get; set; }
        public string FileName_grp { get; set; }
        public int DownloadPlayPercent { get; set; }
        public string DBSavePath { get; set; }
        public string SnapPath { get; set; }

        bool m_IsClientPlay;
        public bool IsClientPlay { get { return m_IsClientPlay; } set { m_IsClientPlay = value; Updat("IsClientPlay"); } }
        bool m_IsDownload;
        public bool IsDownload { get { return m_IsDownload; } set { m_IsDownload = value; Updat("IsDownload"); } }
        public bool IsSeek { get; set; }
        public int HDDNum { get; set; }
        private int m_DownloadPercent;
        private int m_PlayPercent;
        private bool m_Is2AVI;
        private string m_DeviceName;
        private string m_PlayTime;
        private long m_DownloadTick;
        private DateTime m_StartTime;
        private DateTime m_EndTime;

        public int DownloadPercent { get { return m_DownloadPercent; } set { m_DownloadPercent = value; Updat("DownloadPercent"); } }
        public int PlayPercent { get { return m_PlayPercent; } set { m_PlayPercent = value; Updat("PlayPercent"); } }

        public string DeviceName { get { return m_DeviceName; } set { m_DeviceName = value; Updat("DeviceName"); } }
        public long DownloadBeginTick { get; set; }
        public string PlayTime { get { return m_PlayTime; } set { m_PlayTime = value; Updat("PlayTime"); } }
        public long DownloadTick { get { return m_DownloadTick; } set { m_DownloadTick = value; Updat("DownloadTick"); } }
        public bool Is2AVI { get { return m_Is2AVI; } set { m_Is2AVI = value; Updat("Is2AVI"); } }
        /// <summary>
        /// Resets progress and playback state for reuse. IsClientPlay, IsDownload, DownloadPercent
        /// and PlayPercent notify listeners, while IsSeek, DownloadPlayPercent, Mode, Speed and
        /// Direction change silently. The time range, file names, device name, Is2AVI, PlayTime and
        /// DownloadList are kept.
        /// </summary>
        public void End()
        {
            IsClientPlay = IsDownload = IsSeek = false;
            DownloadPercent = DownloadPlayPercent = PlayPercent = 0;
            Mode = ContentMode.None;
            Speed = Direction = 0;
        }
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("IP:" + IP);
            sb.Append(" Port:" + Port.ToString());
            sb.Append(" Account:" + UserName);
            sb.Append(" Password:" + (string.IsNullOrEmpty(Password) ? "" : "******"));
            sb.Append(" Channel:" + Channel.ToString());
            sb.Append(" StartTime:" + StartTime.ToString("yyyy/MM/dd HH:mm:ss"));
            sb.Append(" EndTime:" + EndTime.ToString("yyyy/MM/dd HH:mm:ss"));
            sb.Append(" Savepath:" + Savepath);
            sb.Append(" FileName_avc:" + FileName_avc);
            sb.Append(" FileName_idx:" + FileName_idx);
            sb.Append(" FileName_grp:" + FileName_grp);
            sb.Append(" FileName_avi:" + FileName_avi);
            sb.Append(" DBSavePath:" + DBSavePath);
            return sb.ToString();
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given name when anyone is subscribed. Names are passed
        /// as string literals, so renaming a property needs the matching string changed too.
        /// </summary>
        void Updat(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// Connection record for a device whose six connection properties notify on change. DeivceID is
    /// a plain auto-property and does not notify.
    /// </summary>
    public class IPDevice : INotifyPropertyChanged
    {
        private string m_IP;
        private int m_Port;
        private string m_Account;
        private string m_Password;
        private int m_Channel;
        private string m_Mac;
        /// <summary>
        /// Strings start empty rather than null, so ToString and readers get "" for unset values.
        /// </summary>
        public IPDevice() { m_IP = m_Mac = m_Account = m_Password = ""; m_Port = m_Channel = 0; }
        /// <summary>
        /// Copies the six connection values through the setters, and DeivceID stays 0. No handler
        /// can be attached yet, so these setters raise nothing.
        /// </summary>
        public IPDevice(IPDevice data)
        {
            IP = data.IP;
            Port = data.Port;
            Account = data.Account;
            Password = data.Password;
            Channel = data.Channel;
            Mac = data.Mac;
        }
        public int DeivceID { get; set; }
        public string IP { get { return m_IP; } set { m_IP = value; Update("IP"); } }
        public int Port { get { return m_Port; } set { m_Port = value; Update("Port"); } }
        public string Account { get { return m_Account; } set { m_Account = value; Update("Account"); } }
        public string Password { get { return m_Password; } set { m_Password = value; Update("Password"); } }
        public int Channel { get { return m_Channel; } set { m_Channel = value; Update("Channel"); } }
        public string Mac { get { return m_Mac; } set { m_Mac = value; Update("Mac"); } }

        /// <summary>
        /// Reads the backing fields directly and masks Password the same way as the other ToString
        /// methods.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("DeivceID:" + DeivceID);
            sb.Append(" IP:" + m_IP);
            sb.Append(" Port:" + m_Port);
            sb.Append(" Account:" + m_Account);
            sb.Append(" Password:" + (string.IsNullOrEmpty(m_Password) ? "" : "******"));
            sb.Append(" Channel:" + m_Channel);
            sb.Append(" Mac:" + m_Mac);
            return sb.ToString();

        }
        public event PropertyChangedEventHandler PropertyChanged ;
        /// <summary>
        /// Protected so derived records can raise notifications for their own properties. The two
        /// subclasses below never call it.
        /// </summary>
        protected void Update(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// Device record extended with backup metadata. It takes its connection values from an existing
    /// device, and BackupNVR holds a separate device record. Its added properties do not notify.
    /// </summary>
    public class NVRBackupDataFromNVR : IPDevice
    {
        public NVRBackupDataFromNVR(IPDevice data) : base(data) { }
        public string Types { get; set; }
        public string Comment { get; set; }
        public DateTime Time { get; set; }
        public IPDevice BackupNVR { get; set; }
        /// <summary>
        /// Appends Time, Comment and Types after the base summary. BackupNVR is not included.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(base.ToString());
            sb.Append(" Time:" + Time.ToString());
            sb.Append(" Comment:" + Comment);
            sb.Append(" Types:" + Types);
            return sb.ToString();
        }
    }
    public class NVRBackupLogData : IPDevice
    {
        public NVRBackupLogData(IPDevice data) : base(data) { }
        public DateTime Begin { get; set; }
        public DateTime End { get; set; }
        /// <summary>
        /// Orders by Begin, latest first. If this.Begin is 10:00 and the other's is 11:00, it
        /// returns 1, so this entry sorts after the later one. A null argument or an object of
        /// another type also returns 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            NVRBackupLogData data = obj as NVRBackupLogData;
            if (data == null)
                return 1;
            if (data.Begin > this.Begin)
                return 1;
            else if (data.Begin < this.Begin)
                return -1;
            else
                return 0;
        }
    }

    /// <summary>
    /// Playback state for a single file. Only PlayPercent and IsOpen notify; FileName starts empty,
    /// and Speed, Direction, IsSeek and SnapPath are set silently.
    /// </summary>
    public class ClientPlaybackAVI : INotifyPropertyChanged
    {
        public string SnapPath { get; set; }
        public bool IsSeek { get; set; }
        public ClientPlaybackAVI()
        {
            m_PlayPercent = 0;
            Speed = 0;
            Direction = 0;
            FileName = "";
            m_IsOpen = false;
            IsSeek = false;
        }
        public int Speed { get; set; }
        public int Direction { get; set; }
        public string FileName { get; set; }
        double m_PlayPercent;
        public double PlayPercent { get { return m_PlayPercent; } set { m_PlayPercent = value; Update("PlayPercent"); } }
        bool m_IsOpen;
        public bool IsOpen { get { return m_IsOpen; } set { m_IsOpen = value; Update("IsOpen"); } }
        public event PropertyChangedEventHandler PropertyChanged;
        void Update(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
    /// <summary>
    /// Holds the same state as ClientPlaybackAVI without PlayPercent, and adds ClientPlayBackID.
    /// Only IsOpen notifies.
    /// </summary>
    public class ClientPlayback : INotifyPropertyChanged
    {
        public string SnapPath { get; set; }
        public bool IsSeek { get; set; }
        public int ClientPlayBackID { get; set; }
        public ClientPlayback()
        {
            Speed = 0;
            Direction = 0;
            FileName = "";
            m_IsOpen = false;
            IsSeek = false;
        }
        public int Speed { get; set; }
        public int Direction { get; set; }
        public string FileName { get; set; }
        bool m_IsOpen;
        public bool IsOpen { get { return m_IsOpen; } set { m_IsOpen = value; Update("IsOpen"); } }
        public event PropertyChangedEventHandler PropertyChanged;
        void Update(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
    /// <summary>
    /// A named point in time. m_Time and m_Name are public fields, so writing them directly
    /// bypasses the Time and Name notifications. Both constructors also set them without notifying.
    /// </summary>
    public class Bookmarkdata : INotifyPropertyChanged
    {
        public DateTime m_Time;
        public string m_Name;
        public Bookmarkdata() { this.m_Name = ""; this.m_Time = DateTime.Now.ToLocalTime(); }
        public Bookmarkdata(DateTime time,string name) { this.m_Time = time; this.m_Name = name; }
        

        public DateTime Time { get { return m_Time; } set { this.m_Time = value; Update("Time"); } }

        public string Name { get { return m_Name; } set { m_Name = value; Update("Name"); } }
        public event PropertyChangedEventHandler PropertyChanged;
        void Update(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
