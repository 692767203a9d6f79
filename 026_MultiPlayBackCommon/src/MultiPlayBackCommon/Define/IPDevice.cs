/*
 * Holds the connection settings and capabilities of one networked video device, and raises
 * PropertyChanged so bound views can refresh. Only the setters of DeviceName, IP, Port, Channel,
 * MappingCH, CanPlayback and CanBackup call Update. DeviceType, DeviceID, GroupID, ModelName,
 * Account and Password are plain auto-properties and never notify. The copy constructor duplicates
 * every value, and ToString gives a one-line summary with the password masked.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace MultiPlayBackCommon.Define
{
    public class IPDevice : INotifyPropertyChanged
    {
        public enum DeviceTypes
        {
            /// <summary>
            /// Camera is pinned to 0, so the rest count up from it: StorageCamera is 1 and Unknow
            /// is 5.
            /// </summary>
            Camera = 0,
            StorageCamera,//儲存型
            DVR,
            NVR,
            ServerStorage,
            Unknow
        }
        public DeviceTypes DeviceType { set; get; }
        public int DeviceID { get; set; }

        public int GroupID { get; set; }

        public String ModelName { set; get; }


        private String m_DeviceName;
        private String m_IP;
        private int m_Port;
        private int m_Channel;
        private int m_MappingCH;
        private bool m_CanPlayback;
        private bool m_CanBackup;

        public String Account { get; set; }

        public String Password { get; set; }


        public IPDevice()
        {
            // MappingCH starts at -1, while Channel keeps the default 0 and Account and Password
            // stay null.
            m_MappingCH = -1;
            ModelName = "";
            DeviceType = DeviceTypes.Camera;
            m_DeviceName = "";
            m_IP = "";
            m_Port = 0;
        }

        /// <summary>
        /// Subscribers are not carried over, because the event is not copied. The DeviceName and
        /// Channel setters run here, but the new object has no handlers yet, so nothing is raised.
        /// A null argument throws NullReferenceException.
        /// </summary>
        public IPDevice(IPDevice data)
        {
            m_MappingCH = data.m_MappingCH;
            m_IP = data.m_IP;
            m_Port = data.m_Port;
            Account = data.Account;
            Password = data.Password;
            DeviceName = data.DeviceName;
            DeviceType = data.DeviceType;
            Channel = data.Channel;
            DeviceID = data.DeviceID;
            GroupID = data.GroupID;
            ModelName = data.ModelName;
            m_CanBackup = data.m_CanBackup;
            m_CanPlayback = data.m_CanPlayback;
        }

        public String DeviceName
        {
            get
            {
                return m_DeviceName;
            }
            set
            {
                m_DeviceName = value;
                Update("DeviceName");
            }
        }

        public String IP
        {
            get
            {
                return m_IP;
            }
            set
            {
                m_IP = value;
                Update("IP");
            }
        }

        public int Port
        {
            get
            {
                return m_Port;
            }
            set
            {
                m_Port = value;
                Update("Port");
            }
        }

        public int Channel
        {
            get
            {
                return m_Channel;
            }
            set
            {
                m_Channel = value;
                Update("Channel");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The null check skips raising the event when nothing is subscribed. No setter compares
        /// old and new values, so assigning the same value still notifies.
        /// </summary>
        protected void Update(string name)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }


        public int MappingCH
        {
            get
            {
                return m_MappingCH;
            }
            set
            {
                m_MappingCH = value;
                Update("MappingCH");
            }
        }

        public bool CanPlayback
        {
            get
            {
                return m_CanPlayback;
            }
            set
            {
                m_CanPlayback = value;
                Update("CanPlayback");
            }
        }

        public bool CanBackup
        {
            get
            {
                return m_CanBackup;
            }
            set
            {
                m_CanBackup = value;
                Update("CanBackup");
            }
        }

        public override string ToString()
        {
            System.Text.StringBuilder str = new System.Text.StringBuilder();
            str.Append("IP:" + m_IP);
            str.Append(" Port:" + m_Port);
            str.Append(" Account:" + Account);
            // A null or empty Password prints nothing after the label. Any other value prints six
            // asterisks, whatever its length.
            str.Append(" Password:" + (String.IsNullOrEmpty(Password) ? "" : "******"));
            str.Append(" Channel:" + Channel);
            return str.ToString();
        }
    }
}
