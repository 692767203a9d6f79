/*
 * Describes one sample: its position and size, the stream it belongs to, its timing, key-frame and
 * GOP details, its wall-clock time and its codec.
 */
using System;

namespace QMediaFile
{
  public class CQMediaSampleIndex
  {
    public bool IsKeyFrame { set; get; }
    public Int64 Pos { set; get; }
    public int Size { set; get; }
    public int StreamIndex { set; get; }
    public QSampleTypes SampleType { set; get; }
    public TimeSpan Time { set; get; }
    public TimeSpan Duration { set; get; }
    public int KeyIndex { set; get; }
    public TimeSpan GOP_Duration { set; get; }
    public int GOP_Count { set; get; }
    public DateTime FrameDateTime { set; get; }

    public VideoCodecs VideoCodec { get; set; }
    public AudioCodecs AudioCodec { get; set; }
    public CQMediaSampleIndex()
    {
    }
    /// <summary>
    /// Copies all thirteen properties from data.
    /// </summary>
    public CQMediaSampleIndex(CQMediaSampleIndex data)
    {
      IsKeyFrame = data.IsKeyFrame;
      Pos = data.Pos;
      Size = data.Size;
      StreamIndex = data.StreamIndex;
      SampleType = data.SampleType;
      Time = data.Time;
      Duration = data.Duration;
      KeyIndex = data.KeyIndex;
      GOP_Duration = data.GOP_Duration;
      GOP_Count = data.GOP_Count;
      FrameDateTime = data.FrameDateTime;
      this.VideoCodec = data.VideoCodec;
      this.AudioCodec = data.AudioCodec;
    }
    public override string ToString()
    {
      // GOP_Duration is printed as total milliseconds. FrameDateTime uses a fixed pattern with the
      // invariant culture, so its text does not depend on the system locale. Time and Duration use
      // TimeSpan's default format.
      return string.Format("Type:{0} Time:{1} Duration:{2} KeyFrame:{3} Track:{4} Pos:{5} Size:{6} GOP_Count:{7} GOP_Duration:{8} KeyIndex:{9}, datetime:{10}",
      SampleType,
      Time.ToString(),
      Duration.ToString(),
      IsKeyFrame,
      StreamIndex,
      Pos,
      Size,
      GOP_Count,
      GOP_Duration.TotalMilliseconds,
      KeyIndex,FrameDateTime.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.DateTimeFormatInfo.InvariantInfo));
    }
  }
}
