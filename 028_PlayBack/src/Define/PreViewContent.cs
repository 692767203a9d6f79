/*
 * Tracks one preview playback session: the device address and credentials, the channel, the time
 * window, and the seek and load flags. Only IsLoad and IsPreviewPlay raise PropertyChanged through
 * Update, so bound views see changes to those two properties alone. ToString builds a log line
 * that hides the password.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace PlayBack.Define
{
    public class PreViewContent : INotifyPropertyChanged
    {
        private bool m_IsPreviewPlay = false;
        public DateTime LastSeek { get; set; }
		private bool m_IsLoad;

        public PreViewContent()
        {
            // This writes the seek flag and the backing field directly, so no change notification
            // fires during construction.
            this.IsSeek = m_IsPreviewPlay = false;
			this.SeeTimeout = 0;
        }

		public bool IsNVRBackup
		{
			get; set;
		}

		public bool IsLoad
		{
			get { return m_IsLoad; }
			set { m_IsLoad = value; this.Update("IsLoad"); }
		}
		public bool IsNVR { get; set; }
        public int SeeTimeout { get; set; }
        public bool IsSeek { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public string IP { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public int Channel { get; set; }
        public int Port { get; set; }
        public override string ToString()
        {
            StringBuilder s = new StringBuilder();
            s.Append("IP:" + IP);
            s.Append(" Port:" + Port.ToString());
            s.Append(" Account:" + Username);
            // Any non-empty password prints as six asterisks and a null or empty one prints
            // nothing, so the log never shows the real length.
            s.Append(" Password:" + (string.IsNullOrEmpty(Password) ? "" : "******"));
            s.Append(" Channel:" + Channel.ToString());
            s.Append(" StartTime:" + StartTime.ToString("yyyy/MM/dd HH:mm:ss"));
            s.Append(" EndTime:" + EndTime.ToString("yyyy/MM/dd HH:mm:ss"));
            return s.ToString();
        }

        public bool IsPreviewPlay
        {
            get
            {
                return this.m_IsPreviewPlay;
            }

            set
            {
                this.m_IsPreviewPlay = value;
                this.Update("IsPreviewPlay");
            }
        }
        
        /// <summary>
        /// Starting the event with an empty delegate lets Update call it without a null check, even
        /// when nobody has subscribed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        private void Update(string name)
        {
            this.PropertyChanged(this, new PropertyChangedEventArgs(name));
		}
    }
}
