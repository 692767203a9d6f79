// Stand-in for the ActiveX wrapper that aximp makes of the AMCCtrl control (AxInterop.ValteNex.dll,
// class AxValteNex.AxAMCCtrl). There is no COM here and the OCX cannot be had: this is a plain
// WinForms Control with the members the suite calls on the wrapper (001 OCXPlayer, 009 OCXPlayback,
// 049 QuickPlay). It keeps the state the calls set, keeps a playback clock for the opened download
// window, draws that state, saves it as an image, and raises its events when a caller asks it to.
namespace AxValteNex
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Globalization;
    using System.Windows.Forms;

    /// <summary>Handler of the live-info event (a live session reports its status).</summary>
    public delegate void _IAMCCtrlEvents_OnLiveInfoEventHandler(object sender, _IAMCCtrlEvents_OnLiveInfoEvent e);

    /// <summary>Handler of the download-info event (a download playback reports its progress).</summary>
    public delegate void _IAMCCtrlEvents_OnDownloadInfoEventHandler(object sender, _IAMCCtrlEvents_OnDownloadInfoEvent e);

    /// <summary>Handler of the playback-info event (a playback reports success, failure or status).</summary>
    public delegate void _IAMCCtrlEvents_OnPlaybackInfoEventHandler(object sender, _IAMCCtrlEvents_OnPlaybackInfoEvent e);

    /// <summary>Arguments of OnLiveInfo.</summary>
    public class _IAMCCtrlEvents_OnLiveInfoEvent
    {
        public int uid;
        public string info;

        public _IAMCCtrlEvents_OnLiveInfoEvent(int uid, string info)
        {
            this.uid = uid;
            this.info = info;
        }
    }

    /// <summary>Arguments of OnDownloadInfo.</summary>
    public class _IAMCCtrlEvents_OnDownloadInfoEvent
    {
        public string info;

        public _IAMCCtrlEvents_OnDownloadInfoEvent(string info)
        {
            this.info = info;
        }
    }

    /// <summary>Arguments of OnPlaybackInfo.</summary>
    public class _IAMCCtrlEvents_OnPlaybackInfoEvent
    {
        public int uid;
        public string info;

        public _IAMCCtrlEvents_OnPlaybackInfoEvent(int uid, string info)
        {
            this.uid = uid;
            this.info = info;
        }
    }

    /// <summary>
    /// The AMCCtrl live/playback control. Calls return 1 on success and 0 on failure, as the
    /// callers expect of the control.
    /// </summary>
    public class AxAMCCtrl : Control, ISupportInitialize
    {
        #region Variable Definitions

        private const string TimeFormat = "yyyy/MM/dd HH:mm:ss";
        private readonly Dictionary<string, string> m_State = new Dictionary<string, string>();
        private bool m_bDownloadOpen;
        private bool m_bPlaying;
        private DateTime m_DownloadBegin;
        private DateTime m_DownloadEnd;
        private DateTime m_Position;
        private DateTime m_PlayingSince;

        #endregion

        public AxAMCCtrl()
        {
            BackColor = Color.Black;
            ForeColor = Color.White;
        }

        #region Events

        public event _IAMCCtrlEvents_OnLiveInfoEventHandler OnLiveInfo;
        public event _IAMCCtrlEvents_OnDownloadInfoEventHandler OnDownloadInfo;
        public event _IAMCCtrlEvents_OnPlaybackInfoEventHandler OnPlaybackInfo;

        /// <summary>Raises OnLiveInfo as the control does when a live session reports.</summary>
        public void RaiseOnLiveInfo(int uid, string info)
        {
            Raise(() => OnLiveInfo?.Invoke(this, new _IAMCCtrlEvents_OnLiveInfoEvent(uid, info)));
        }

        /// <summary>Raises OnDownloadInfo as the control does while a download plays.</summary>
        public void RaiseOnDownloadInfo(string info)
        {
            Raise(() => OnDownloadInfo?.Invoke(this, new _IAMCCtrlEvents_OnDownloadInfoEvent(info)));
        }

        /// <summary>Raises OnPlaybackInfo as the control does when a playback starts or fails.</summary>
        public void RaiseOnPlaybackInfo(int uid, string info)
        {
            Raise(() => OnPlaybackInfo?.Invoke(this, new _IAMCCtrlEvents_OnPlaybackInfoEvent(uid, info)));
        }

        /// <summary>Events arrive on the control's own thread, as those of an ActiveX control do.</summary>
        private void Raise(Action raise)
        {
            if (IsHandleCreated && InvokeRequired)
            {
                Invoke(raise);
            }
            else
            {
                raise();
            }
        }

        #endregion

        #region State

        /// <summary>
        /// What the calls set, by name; per-session values are keyed "Name[uid]" (e.g. "Live[0]",
        /// "PTZ[0]", "DPTZ[0]", "ChannelTitle[0]").
        /// </summary>
        public IDictionary<string, string> State
        {
            get { return m_State; }
        }

        private int Set(string name, object value)
        {
            m_State[name] = Convert.ToString(value, CultureInfo.InvariantCulture);
            Invalidate();
            return 1;
        }

        private static string Key(string name, int uid)
        {
            return name + "[" + uid + "]";
        }

        private string Get(string name)
        {
            string value;
            return m_State.TryGetValue(name, out value) ? value : "";
        }

        #endregion

        #region ISupportInitialize

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        #endregion

        #region Live

        public int get_LiveOpen(int uid, string ip, int port, string uname, string upassword)
        {
            if (string.IsNullOrEmpty(ip) || port <= 0 || port > 65535)
            {
                return 0;
            }
            return Set(Key("Live", uid), uname + "@" + ip + ":" + port);
        }

        public int get_LiveClose(int uid)
        {
            bool bWasOpen = m_State.Remove(Key("Live", uid));
            Invalidate();
            return bWasOpen ? 1 : 0;
        }

        public int get_SetOverlayFlag(int flag)
        {
            return Set("OverlayFlag", flag);
        }

        public int get_SetFocusRectFlag(int flag)
        {
            return Set("FocusRectFlag", flag);
        }

        public int get_AudioOff(int uid)
        {
            return Set(Key("Audio", uid), "Off");
        }

        public int get_SetChannelTitle(int uid, string ChannelTitle)
        {
            return Set(Key("ChannelTitle", uid), ChannelTitle);
        }

        public int get_SetStreamFormat(int uid, string StreamFormat)
        {
            return Set(Key("StreamFormat", uid), StreamFormat);
        }

        public int get_SetResolution(int uid, string resolution)
        {
            return Set(Key("Resolution", uid), resolution);
        }

        public int get_SetMobilePath(int uid, int mobilepath)
        {
            return Set(Key("MobilePath", uid), mobilepath);
        }

        public int get_SetSingleChannel(int uid, int channel)
        {
            return Set(Key("SingleChannel", uid), channel);
        }

        public int get_PTZOn(int uid)
        {
            return Set(Key("PTZ", uid), "On");
        }

        public int get_PTZOff(int uid)
        {
            return Set(Key("PTZ", uid), "Off");
        }

        /// <summary>DPTZ keeps the resolution it was switched on with.</summary>
        public int get_DPTZOn(int uid, string resolution)
        {
            return Set(Key("DPTZ", uid), "On " + resolution);
        }

        public int get_DPTZOff(int uid, string resolution)
        {
            return Set(Key("DPTZ", uid), "Off");
        }

        #endregion

        #region Download playback

        public int get_SetDownloadPBMode(int uid, int mode, int channel)
        {
            return Set(Key("DownloadPBMode", uid), mode + "," + channel);
        }

        public int get_DownloadFilePath(string filepath)
        {
            return string.IsNullOrEmpty(filepath) ? 0 : Set("DownloadFilePath", filepath);
        }

        public int get_DownloadPBOpen(string DVRPB_Username, string DVRPB_Password, string DVRPB_IPAddr, int DVRPB_Port, int DVRPB_Channel, int DVRPB_HddNum, string DVRPB_StartDateTime, string DVRPB_EndDateTime, int DVRPB_IsDisplay)
        {
            return OpenDownload("DownloadPB", DVRPB_IPAddr, DVRPB_Port, DVRPB_Channel, DVRPB_StartDateTime, DVRPB_EndDateTime);
        }

        public int get_DownloadPBOpen2(string DVRPB_Username, string DVRPB_Password, string DVRPB_IPAddr, int DVRPB_Port, int DVRPB_Channel, int DVRPB_HddNum, string DVRPB_StartDateTime, string DVRPB_EndDateTime, int DVRPB_IsDisplay)
        {
            return OpenDownload("DownloadPB", DVRPB_IPAddr, DVRPB_Port, DVRPB_Channel, DVRPB_StartDateTime, DVRPB_EndDateTime);
        }

        public int get_CGIDownloadPBOpen(int uid, string DVRPB_Username, string DVRPB_Password, string DVRPB_IPAddr, int DVRPB_Port, int DVRPB_Channel, int DVRPB_HddNum, string DVRPB_StartDateTime, string DVRPB_EndDateTime, int DVRPB_IsDisplay)
        {
            return OpenDownload(Key("CGIDownloadPB", uid), DVRPB_IPAddr, DVRPB_Port, DVRPB_Channel, DVRPB_StartDateTime, DVRPB_EndDateTime);
        }

        /// <summary>
        /// Opens the download window "yyyy/MM/dd HH:mm:ss" to "yyyy/MM/dd HH:mm:ss"; the clock stands
        /// at its start until the playback control starts it.
        /// </summary>
        private int OpenDownload(string name, string ip, int port, int channel, string begin, string end)
        {
            DateTime dtBegin;
            DateTime dtEnd;
            if (string.IsNullOrEmpty(ip)
                || !DateTime.TryParseExact(begin, TimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtBegin)
                || !DateTime.TryParseExact(end, TimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtEnd)
                || dtEnd <= dtBegin)
            {
                return 0;
            }
            m_bDownloadOpen = true;
            m_bPlaying = false;
            m_DownloadBegin = m_Position = dtBegin;
            m_DownloadEnd = dtEnd;
            return Set(name, ip + ":" + port + " CH" + channel + " " + begin + " - " + end);
        }

        public int get_DownloadPBClose(int uid)
        {
            return CloseDownload("DownloadPB");
        }

        public int get_CGIDownloadPBClose(int uid)
        {
            return CloseDownload(Key("CGIDownloadPB", uid));
        }

        private int CloseDownload(string name)
        {
            if (!m_State.Remove(name))
            {
                return 0;
            }
            m_bDownloadOpen = m_bPlaying = false;
            Invalidate();
            return 1;
        }

        /// <summary>PlayControl 0 plays and 1 pauses; direction and speed are kept.</summary>
        public int get_DownloadPBControl(int PlayControl, int PlayDirection, int PlaySpeed)
        {
            if (!m_bDownloadOpen)
            {
                return 0;
            }
            SetPlaying(PlayControl == 0);
            return Set("DownloadPBControl", PlayControl + "," + PlayDirection + "," + PlaySpeed);
        }

        public int get_CGIDownloadPBControl(int uid, int lParam2, int lParam3, int lParam4)
        {
            return m_bDownloadOpen ? Set(Key("CGIDownloadPBControl", uid), lParam2 + "," + lParam3 + "," + lParam4) : 0;
        }

        public int get_CGIDownloadPBExtraControl(int uid, int lParam1, int lParam2, int lParam3, int lParam4)
        {
            return m_bDownloadOpen ? Set(Key("CGIDownloadPBExtraControl", uid), lParam1 + "," + lParam2 + "," + lParam3 + "," + lParam4) : 0;
        }

        /// <summary>Moves the clock to a time inside the open window.</summary>
        public int get_CGIDownloadPBSeek(int uid, string seektime, int seekpos)
        {
            DateTime dtSeek;
            if (!m_bDownloadOpen
                || !DateTime.TryParseExact(seektime, TimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtSeek)
                || dtSeek < m_DownloadBegin || dtSeek > m_DownloadEnd)
            {
                return 0;
            }
            m_Position = dtSeek;
            m_PlayingSince = DateTime.Now;
            Invalidate();
            return 1;
        }

        /// <summary>The playback clock while a download is open, else the machine's time.</summary>
        public string get_GetSysDateTime(int uid)
        {
            return (m_bDownloadOpen ? Position() : DateTime.Now).ToString(TimeFormat, CultureInfo.InvariantCulture);
        }

        private void SetPlaying(bool bPlay)
        {
            m_Position = Position();
            m_PlayingSince = DateTime.Now;
            m_bPlaying = bPlay;
        }

        private DateTime Position()
        {
            DateTime position = m_bPlaying ? m_Position + (DateTime.Now - m_PlayingSince) : m_Position;
            return position > m_DownloadEnd ? m_DownloadEnd : position;
        }

        #endregion

        #region Picture

        /// <summary>Saves the current picture: nFormat 1 as JPEG, otherwise as BMP.</summary>
        public int get_SaveCurrentImage(string filepath, int nFormat)
        {
            try
            {
                using (Bitmap bitmap = new Bitmap(Math.Max(Width, 320), Math.Max(Height, 240)))
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        Render(g, new Rectangle(Point.Empty, bitmap.Size));
                    }
                    bitmap.Save(filepath, nFormat == 1 ? ImageFormat.Jpeg : ImageFormat.Bmp);
                }
                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Render(e.Graphics, ClientRectangle);
        }

        /// <summary>Draws the session's title, source and modes, as text, on black.</summary>
        private void Render(Graphics g, Rectangle bounds)
        {
            g.FillRectangle(Brushes.Black, bounds);
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> item in m_State)
            {
                lines.Add(item.Key + ": " + item.Value);
            }
            if (m_bDownloadOpen)
            {
                lines.Add("Playback " + get_GetSysDateTime(0) + (m_bPlaying ? " >" : " ||"));
            }
            using (Font font = new Font(FontFamily.GenericSansSerif, 9F))
            {
                g.DrawString(string.Join(Environment.NewLine, lines), font, Brushes.White, bounds.Location + new Size(8, 8));
            }
        }

        #endregion
    }
}
