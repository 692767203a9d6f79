/*
 * Describes one block on the time bar: the time it stands for, its width and its left offset. Each
 * of the three setters stores the value and raises PropertyChanged with the property name, so
 * bound views follow every later change.
 */
using System;
using System.ComponentModel;

namespace MultiPlayBackCommon.Define
{
    /// <summary>
    /// 记录时间块数据.
    /// </summary>
    public class TimeBarData : INotifyPropertyChanged
    {
        /// <param name="time">时间.</param>
        /// <param name="width">宽度.</param>
        /// <param name="offset">偏移_左坐标.</param>
        public TimeBarData(DateTime time, double width, double offset)
        {
            // Fields are set directly, so constructing raises no PropertyChanged; only later
            // assignments through the properties notify.
            this.m_Width = width;
            this.m_Time = time;
            this.m_Offset = offset;
        }

        private DateTime m_Time;
        public DateTime Time
        {
            get
            {
                return this.m_Time;
            }
            set
            {
                this.m_Time = value;
                this.Update("Time");
            }
        }

        private double m_Width;
        public double Width
        {
            get
            {
                return this.m_Width;
            }
            set
            {
                this.m_Width = value;
                this.Update("Width");
            }
        }

        private double m_Offset;

        /// <summary>
        /// 左坐标.
        /// </summary>
        public double Offset
        {
            get
            {
                return this.m_Offset;
            }
            set
            {
                this.m_Offset = value;
                this.Update("Offset");
            }
        }


        #region "NofityPropertyChange"

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing while no handler is attached, so instances can be built and changed before
        /// any binding exists.
        /// </summary>
        private void Update(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion
    }
}
