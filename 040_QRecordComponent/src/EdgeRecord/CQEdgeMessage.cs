using System;

namespace QRecordComponent.EdgeRecord
{
    /// <summary>
    /// 边缘录像消息
    /// </summary>
    public class CQEdgeMessage
    {
        /// <summary>
        /// 状态
        /// </summary>
        public EdgeStates State { get; set; }
        /// <summary>
        /// 时间
        /// </summary>
        public DateTime Time { get; set; }
        /// <summary>
        /// 百分比
        /// </summary>
        public double Percent { get; set; }
        /// <summary>
        /// 参数
        /// </summary>
        public object Param { get; set; }

        public override string ToString()
        {
            // Time is formatted with the invariant culture and a fixed pattern, so the text is the
            // same on every system locale; Param is never included.
            return $"State:{State} Time:{Time.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo)} Percent:{Percent}";
        }
    }
}
