using System;

namespace MultiPlayBackCommon.Define
{
    /// <summary>
    /// 时间条上一个时间块: the begin and end of one recorded span of a channel, kept per channel by
    /// BufferShowDataManager and shown through ShowData.
    /// </summary>
    public class BufferShowData
    {
        /// <summary>
        /// 开始时间.
        /// </summary>
        public DateTime Begin { get; set; }

        /// <summary>
        /// 结束时间.
        /// </summary>
        public DateTime End { get; set; }
    }
}
