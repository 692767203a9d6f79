/*
 * Carries a video stream's size, codec and duration, along with raw SPS, PPS and codec-private
 * byte arrays.
 */
using System;

namespace QMediaFile
{
  public class CQStreamData_Video
  {
    public uint Width { set; get; }
    public uint Height { set; get; }
    public VideoCodecs Codec { set; get; }
    public TimeSpan Duration { set; get; }
    public byte[] SPS { set; get; }
    public byte[] PPS { set; get; }
    public byte[] PrivateCodec { set; get; }

  }
}
