using System;

namespace QMediaFile.MP4.Define
{
    /// <summary>
    /// 인덱스 데이터
    /// </summary>
    public class CQMP4Index
    {
        /// <summary>
        /// 영상의 길이
        /// </summary>
        public TimeSpan Duration { get; set; }
        /// <summary>
        /// 실행 시간
        /// </summary>
        public TimeSpan PlayTime { get; set; }
        /// <summary>
        /// 키 프레임 여부
        /// </summary>
        public bool IsKeyFrame { get; set; }
        /// <summary>
        /// 청크 사이즈
        /// </summary>
        public int Size { get; set; }
        /// <summary>
        /// 청크 번호
        /// </summary>
        public int ChunkNum { get; set; }
        /// <summary>
        /// 청크의 시작 offset
        /// </summary>
        public long CheckOffset { get; set; }
        /// <summary>
        /// 청크에서 음영 샘플의 시작 offset
        /// </summary>
        public long SampleOffset { get; set; }
        /// <summary>
        /// 키 프레임이 몇 번째 Sample인지
        /// </summary>
        public int KeyIndex { get; set; }
        /// <summary>
        /// 한 GOP 의 길이
        /// </summary>
        public TimeSpan GOP_Duration { get; set; }
        /// <summary>
        /// Intra-picture 부터 몇 개 있는지
        /// </summary>
        public int GOP_Count { get; set; }

        public override string ToString()
        {
            // PlayTime and Duration print as hours:minutes:seconds.milliseconds from their
            // components, so whole days are dropped; a value of 1 day 2 h prints as 02:00:00.000.
            return string.Format("PlayTime:{0} Duration:{1} Size:{2} ChunkNum:{3} ChunkOffset:{4} IsKey:{5} KeyIndex:{6} SampleOffset:{7} GOP_Count:{8} GOP_Duarion:{9}",
                string.Format("{0:00}:{1:00}:{2:00}.{3:000}", PlayTime.Hours, PlayTime.Minutes, PlayTime.Seconds, PlayTime.Milliseconds),
                string.Format("{0:00}:{1:00}:{2:00}.{3:000}", Duration.Hours, Duration.Minutes, Duration.Seconds, Duration.Milliseconds),
                Size, ChunkNum, CheckOffset, IsKeyFrame, KeyIndex, SampleOffset, GOP_Count, GOP_Duration.TotalMilliseconds);
        }
    }
}
