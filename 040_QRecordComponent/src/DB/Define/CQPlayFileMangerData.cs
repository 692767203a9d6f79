using System;

namespace QRecordComponent.DB.Define
{
    /// <summary>
    /// The time range of one recorded play file, the base of a merge entry (CQMergePlayFileData).
    /// </summary>
    public class CQPlayFileMangerData
    {
        public CQPlayFileMangerData()
        {
        }

        /// <summary>
        /// Copies the range of another entry.
        /// </summary>
        public CQPlayFileMangerData(CQPlayFileMangerData data)
        {
            Begin = data.Begin;
            End = data.End;
        }

        /// <summary>
        /// Start time of the file
        /// </summary>
        public DateTime Begin { get; set; }

        /// <summary>
        /// End time of the file
        /// </summary>
        public DateTime End { get; set; }

        /// <summary>
        /// Invariant format with milliseconds, the same text on any system locale.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Begin:{0} End:{1}", Begin.ToString("yyyy/MM/dd HH:mm:ss.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo), End.ToString("yyyy/MM/dd HH:mm:ss.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo));
        }
    }
}
