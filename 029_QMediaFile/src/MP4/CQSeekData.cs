/*
 * Holds a GOP duration, a GOP count and a key index, with the duration starting at zero and a
 * one-line text dump.
 */
using System;

namespace QMediaFile.MP4
{
    public class CQSeekData
    {
        public CQSeekData()
        {
            GOP_Duration = new TimeSpan();
        }

        public TimeSpan GOP_Duration { get; set; }
        public int GOP_Count { get; set; }
        public int KeyIndex { get; set; }




        public override string ToString()
        {
            // Only the Hours through Milliseconds parts are printed, so 1h 2m 3.004s shows as
            // 01:02:03.004.
            return String.Format("GOP_Duration:{0} GOP_Count:{1} KeyIndex:{2}",
                String.Format("{0:00}:{1:00}:{2:00}.{3:000}", GOP_Duration.Hours, GOP_Duration.Minutes, GOP_Duration.Seconds, GOP_Duration.Milliseconds),
                GOP_Count, KeyIndex);
        }

    }
}
