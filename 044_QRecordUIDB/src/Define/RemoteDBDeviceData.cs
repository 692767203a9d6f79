/*
 * Data holders for the device list read from the remote MySQL database and for timed recording
 * slots. RemoteDBDeviceData extends IPData with the remote database's ids, name and NVR/DVR
 * fields. Only its IsEnable and IsSupportModel setters call the inherited Update with the
 * property's name, and they do so on every assignment, even when the value is unchanged.
 */
namespace QRecordUIDB.Define
{
    public class RemoteDBDeviceData:IPData
    {
        private bool m_IsEnable;
        private bool m_IsSupportModel;

        public RemoteDBDeviceData()
        {
            // IsEnable starts true, while IsSupportModel starts false as the bool default.
            m_IsEnable = true;
        }

        /// <summary>
        /// 管道是否有效，默认有效
        /// </summary>
        public bool IsEnable
        {
            get
            {
                return m_IsEnable;
            }
            set
            {
                m_IsEnable = value;
                this.Update("IsEnable");
            }
        }

        public string Deviceid
        {
            get;
            set;
        }

        public string Groupid
        {
            get;
            set;
        }
        public string DeviceName
        {
            get;
            set;
        }
        /// <summary>
        /// Holds the raw strings read from the remote is_NVR and is_DVR columns, not converted to
        /// bool.
        /// </summary>
        public string IsNVR
        {
            get;
            set;
        }
        public string IsDVR
        {
            get;
            set;
        }
        /// <summary>
        /// 是否支持该模块
        /// </summary>
        public bool IsSupportModel
        {
            get
            {
                return m_IsSupportModel;
            }
            set
            {
                m_IsSupportModel = value;
                this.Update("IsSupportModel");
            }
        }
    }

    /// <summary>
    /// 定时器录制数据
    /// </summary>
    public class TimerRecordData
    {
        /// <summary>
        /// The arguments come in the order day, begin, end, flag.
        /// </summary>
        public TimerRecordData(int dayofweek,double begin,double end,bool isrecord)
        {
            this.Begin = begin;
            this.End = end;
            this.DayofWeek = dayofweek;
            this.IsRecord = isrecord;
        }

        public int DayofWeek
        {
            get;set;
        }

        public double Begin
        {
            get;
            set;
        }

        public double End
        {
            get;
            set;
        }

        public bool IsRecord
        {
            get;
            set;
        }
    }
}
