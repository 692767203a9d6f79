/*
 * Describes one segment of a time bar: its begin and end, whether recorded data covers it, the
 * brush used to draw it and its drawn width. ShowColor and ShowWidth announce changes through
 * PropertyChanged; Begin, End and HasData do not. One constructor takes the times directly, and
 * the other takes them from a BufferShowData block.
 */
using System;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Windows.Media;

namespace MultiPlayBackCommon.Define
{
    /// <summary>
    /// 用于保存时间条上显示的节点数据.
    /// </summary>
    public class ShowData : INotifyPropertyChanged
    {
        /// <summary>
        /// 构造函数.
        /// </summary>
        /// <param name="begin">开始时间.</param>
        /// <param name="end">结束时间.</param>
        /// <param name="hasdata">是否包含所选时间数据段的数据.</param>
        public ShowData(DateTime begin, DateTime end, bool hasdata)
        {
            Begin = begin;
            End = end;
            HasData = hasdata;
            // The brush is chosen once from hasdata: true gives green and false gives red.
            // Changing HasData later does not repaint the segment; set ShowColor to change it.
            m_ShowColor = HasData ? Brushes.Green : Brushes.Red;
        }

        /// <param name="data">时间块数据.</param>
        /// <param name="hasdata">是否包含所选时间数据段的数据.</param>
        public ShowData(BufferShowData data, bool hasdata)
            : this(data.Begin, data.End, hasdata)
        {
        }

        /// <summary>
        /// 是否包含所选时间数据段的数据.
        /// true:包含数据 --- 绿色段.
        /// false：没有包含数据 --- 红色段.
        /// </summary>
        public bool HasData { get; set; }

        private Brush m_ShowColor;
        /// <summary>
        /// 时间条显示颜色.
        /// </summary>
        public Brush ShowColor
        {
            get { return this.m_ShowColor; }
            set
            {
                this.m_ShowColor = value;
                this.Update("ShowColor");
            }
        }

        public DateTime Begin { get; set; }

        public DateTime End { get; set; }

        /// <summary>
        /// Drawn width of the segment; bound controls are told of changes through PropertyChanged.
        /// </summary>
        private double m_ShowWidth;

        public double ShowWidth
        {
            get
            {
                return m_ShowWidth;
            }
            set
            {
                this.m_ShowWidth = value;
                this.Update("ShowWidth");
            }
        }

        #region "NofityPropertyChange"

        public event PropertyChangedEventHandler PropertyChanged;

        private void Update(string name)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion

        /// <summary>
        /// Builds text for logging and debugging. The dates use the current culture, so the '/' and
        /// ':' in the pattern become that culture's separators, unlike ExportData's invariant
        /// formatting.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Begin:" + Begin.ToString("yyyy/MM/dd HH:mm:ss"));
            sb.Append(" End:" + End.ToString("yyyy/MM/dd HH:mm:ss"));
            sb.Append(" ShowWidth:" + ShowWidth);
            sb.Append(" HasData:" + HasData.ToString());
            return sb.ToString();
        }
    }
}
