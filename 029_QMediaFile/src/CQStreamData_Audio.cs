/*
 * Carries an audio stream's codec, duration, channel count, sampling frequency and bit depth.
 */
using System;

namespace QMediaFile
{
  public class CQStreamData_Audio
  {
    public AudioCodecs Codec { set; get; }
    public TimeSpan Duration { set; get; }
    public uint Channels { set; get; }
    public double SamplingFrequency { set; get; }
    public uint BitDepth { set; get; }
  }
}
