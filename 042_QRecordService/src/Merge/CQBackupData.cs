/*
 * Holds backup spans: one class pairs a file with an index range and time span, the other carries
 * a time span and file, and each renders itself as text.
 */
using System;
using System.Globalization;

namespace QRecordService.Merge
{
    public class CQBackupData
    {
        public string File { get; set; }
        public int BeginIndex { get; set; }
        public int EndIndex { get; set; }
        public DateTime Begin { get; set; }
        public DateTime End { get; set; }   

        public override string ToString()
        {
            // Invariant format info keeps the slash and colon separators fixed in any culture;
            // times show whole seconds.
            return string.Format("BeginIndex:{0} EndIndex:{1} Begin:{2} End:{3} File:{4}",
                BeginIndex,
                EndIndex,
                Begin.ToString("yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo),
                End.ToString("yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo),
                File);
        }
    }

    public class CQBackupTimeRange
    {        
        public CQBackupTimeRange() { }
        public CQBackupTimeRange(DateTime begin, DateTime end)
        {
            Begin = begin;
            End = end;
        }

        public string File { get; set; }
        public DateTime Begin { get; set; }
        public DateTime End { get; set; }
        public override string ToString()
        {
            // Uses the current culture, so separators may vary; shows milliseconds and omits File.
            return string.Format("Begin:{0} End:{1}", Begin.ToString("yyyy/MM/dd HH:mm:ss.fff"), End.ToString("yyyy/MM/dd HH:mm:ss.fff"));
        }
    }
}
