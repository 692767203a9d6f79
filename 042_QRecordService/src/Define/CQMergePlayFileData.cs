/*
 * Pairs a play-file record with a separate merge window, Begin_Merge and End_Merge, which either
 * starts equal to the record's own Begin and End or is set explicitly by the caller.
 */
using System;
using QRecordComponent.DB.Define;

namespace QRecordService.Define
{
    public class CQMergePlayFileData : CQPlayFileMangerData
    {
        public DateTime Begin_Merge
        {
            get;
            set;
        }

        public DateTime End_Merge
        {
            get;
            set;
        }

        public CQMergePlayFileData()
        {
        }

        /// <summary>
        /// With no window given, the merge window spans the whole source record, from data.Begin to
        /// data.End.
        /// </summary>
        public CQMergePlayFileData(CQPlayFileMangerData data) : base(data)
        {
            Begin_Merge = data.Begin;
            End_Merge = data.End;
        }

        public CQMergePlayFileData(CQPlayFileMangerData data, DateTime begin_merge, DateTime end_merge):base(data)
        {
            Begin_Merge = begin_merge;
            End_Merge = end_merge;
        }

        public override string ToString()
        {
            // The invariant culture keeps the appended times in the same format on every locale,
            // down to milliseconds.
            return string.Format("{0} Begin_Merge:{1} End_Merge:{2}", base.ToString(), Begin_Merge.ToString("yyyy/MM/dd HH:mm:ss.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo), End_Merge.ToString("yyyy/MM/dd HH:mm:ss.fff", System.Globalization.DateTimeFormatInfo.InvariantInfo));
        }
    }
}
